// Stand-in for ICSharpCode.AvalonEdit (ICSharpCode.AvalonEdit.TextEditor): a plain multi-line text
// box with the editor's colours; no highlighting, folding, completion or line numbers are drawn.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ICSharpCode.AvalonEdit
{
    public class TextEditor : ContentControl
    {
        public static readonly DependencyProperty ShowLineNumbersProperty = DependencyProperty.Register(
            nameof(ShowLineNumbers), typeof(bool), typeof(TextEditor), new PropertyMetadata(false));

        private readonly TextBox _textBox = new TextBox
        {
            AcceptsReturn = true,
            AcceptsTab = true,
            HorizontalScrollBarVisibility = ScrollBarVisibility.Auto,
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto
        };

        public TextEditor()
        {
            // The text box's own style sets its colours, so they are bound to the editor's.
            _textBox.SetBinding(ForegroundProperty, new Binding(nameof(Foreground)) { Source = this });
            _textBox.SetBinding(BackgroundProperty, new Binding(nameof(Background)) { Source = this });
            Content = _textBox;
        }

        public bool ShowLineNumbers
        {
            get => (bool)GetValue(ShowLineNumbersProperty);
            set => SetValue(ShowLineNumbersProperty, value);
        }

        public string Text
        {
            get => _textBox.Text;
            set => _textBox.Text = value;
        }
    }
}
