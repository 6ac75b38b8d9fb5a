using System;
using System.Globalization;
using System.Windows.Forms;
using QUADATIA.CoordLib;

namespace CoordInterface
{
    /// <summary>
    /// A text box holding one coordinate value. Latitude and longitude are kept in radians and shown
    /// as d:mm:ss.sssss (the *_DMS types) or as radians; other types show the number. Text typed in
    /// is read back when the box is left; text that is no value restores the last one.
    /// </summary>
    public class QUADATIATextBox : TextBox
    {
        private double _mValue;

        public QUADATIATextBox(InputType inputType, string caption)
        {
            LatLonInfo.InputType = inputType;
            AccessibleName = caption;
            UpdateOutput();
        }

        public LatLonInfo LatLonInfo { get; } = new LatLonInfo();

        public HeightInfo HeightInfo { get; } = new HeightInfo();

        public event EventHandler ValueChanged;

        public double Value
        {
            get => _mValue;
            set
            {
                _mValue = value;
                UpdateOutput();
                ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>Shows the value in the box's current input type.</summary>
        public void UpdateOutput()
        {
            var type = LatLonInfo.InputType;
            Text = type == InputType.Lat_DMS || type == InputType.Lon_DMS
                ? Coord.Radian2DMS(1, _mValue, false, type == InputType.Lat_DMS)
                : _mValue.ToString(type == InputType.Lat_Rad || type == InputType.Lon_Rad ? "F11" : "F4", CultureInfo.InvariantCulture);
        }

        protected override void OnLeave(EventArgs e)
        {
            var type = LatLonInfo.InputType;
            try
            {
                Value = type == InputType.Lat_DMS || type == InputType.Lon_DMS
                    ? Coord.GetRadian(1, Text, type == InputType.Lat_DMS)
                    : double.Parse(Text, NumberStyles.Float, CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
                UpdateOutput();
            }
            base.OnLeave(e);
        }
    }
}
