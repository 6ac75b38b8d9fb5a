// Stand-in for MahApps.Metro (MahApps.Metro.Controls.NumericUpDown): a text box that keeps a number
// clamped to Minimum..Maximum, shows it with StringFormat, reads typed text back on Enter or on
// leaving the box, and steps it by 1 with the Up and Down keys.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MahApps.Metro.Controls
{
    public class NumericUpDown : TextBox
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            nameof(Value), typeof(double?), typeof(NumericUpDown),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                OnValueChanged, CoerceValue));

        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(
            nameof(Minimum), typeof(double), typeof(NumericUpDown),
            new PropertyMetadata(double.MinValue, OnLimitChanged));

        /// <summary>
        /// Nothing here keeps Maximum at or above Minimum, as MahApps.Metro's coercion does; with
        /// Minimum 5 and Maximum 2, CoerceValue turns every number into 5.
        /// </summary>
        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(
            nameof(Maximum), typeof(double), typeof(NumericUpDown),
            new PropertyMetadata(double.MaxValue, OnLimitChanged));

        public static readonly DependencyProperty StringFormatProperty = DependencyProperty.Register(
            nameof(StringFormat), typeof(string), typeof(NumericUpDown),
            new PropertyMetadata(string.Empty, (d, e) => ((NumericUpDown)d).ShowValue()));

        public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent(
            nameof(ValueChanged), RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<double?>),
            typeof(NumericUpDown));

        public double? Value
        {
            get => (double?)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public double Minimum
        {
            get => (double)GetValue(MinimumProperty);
            set => SetValue(MinimumProperty, value);
        }

        public double Maximum
        {
            get => (double)GetValue(MaximumProperty);
            set => SetValue(MaximumProperty, value);
        }

        public string StringFormat
        {
            get => (string)GetValue(StringFormatProperty);
            set => SetValue(StringFormatProperty, value);
        }

        public event RoutedPropertyChangedEventHandler<double?> ValueChanged
        {
            add => AddHandler(ValueChangedEvent, value);
            remove => RemoveHandler(ValueChangedEvent, value);
        }

        private static object CoerceValue(DependencyObject d, object baseValue)
        {
            var box = (NumericUpDown)d;
            var value = (double?)baseValue;
            return value.HasValue ? Math.Max(box.Minimum, Math.Min(box.Maximum, value.Value)) : value;
        }

        private static void OnLimitChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.CoerceValue(ValueProperty);
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var box = (NumericUpDown)d;
            box.ShowValue();
            box.RaiseEvent(new RoutedPropertyChangedEventArgs<double?>(
                (double?)e.OldValue, (double?)e.NewValue, ValueChangedEvent));
        }

        private string FormattedValue => Value?.ToString(StringFormat) ?? string.Empty;

        private void ShowValue()
        {
            Text = FormattedValue;
        }

        /// <summary>
        /// Unedited text keeps the value as it is, whatever digits the format drops; empty text clears
        /// the value; text that is no number leaves the value as it was.
        /// </summary>
        private void ReadText()
        {
            if (Text == FormattedValue)
                return;
            if (string.IsNullOrWhiteSpace(Text))
                Value = null;
            else if (double.TryParse(Text, out var value))
                Value = value;
            ShowValue();
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            ReadText();
            base.OnLostKeyboardFocus(e);
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Up and Down step by a fixed 1 and no spin buttons are drawn; MahApps.Metro steps by
            // its Interval property, 1 by default, and shows both buttons.
            if (e.Key == Key.Enter)
                ReadText();
            else if (e.Key == Key.Up)
                Value = (Value ?? 0) + 1;
            else if (e.Key == Key.Down)
                Value = (Value ?? 0) - 1;
            base.OnPreviewKeyDown(e);
        }
    }
}
