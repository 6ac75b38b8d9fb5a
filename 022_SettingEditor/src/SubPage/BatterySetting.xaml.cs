/*
 * Shows and edits the settings of two battery gauges held in the client's ATS configuration.
 * RenderSetting reads each gauge's type, offset, scale, warning voltage, port number, address and
 * two ADC values from MainWindow.Client.ConfigDataAts into the page's controls. UpdateSetting
 * parses the controls back and writes them under the same key strings with SetData, so a key
 * changed in one method must be changed in the other. Whether the groups can be edited depends on
 * IsReadOnly and on each gauge's type at render time.
 */
using System;
using System.Windows.Controls;
using Component.Share;
using Component.UAV;

namespace SettingEditor.SubPage
{
    /// <summary>
    ///     BatterySetting.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class BatterySetting : IBasePage
    {
        public BatterySetting()
        {
            InitializeComponent();
        }

        public bool IsModified { get; set; } = true;
        public bool IsRendering { get; set; } = false;
        /// <summary>
        /// Starts true, so a render done before it is cleared leaves both gauge groups disabled.
        /// </summary>
        public bool IsReadOnly { get; set; } = true;

        public void RenderSetting()
        {
            // Fills both type lists from the enum only on the first render; later renders keep the
            // lists and change only the selection.
            if (CbxBat1Type.ItemsSource == null)
            {
                CbxBat1Type.ItemsSource = Enum.GetValues(typeof(BATTERYTYPE));
                CbxBat2Type.ItemsSource = Enum.GetValues(typeof(BATTERYTYPE));
            }

            var configAts = MainWindow.Client.ConfigDataAts;

            var bat1Type = (BATTERYTYPE) configAts.GetData("d_AD_CHAN.BAT1_Gauge.type");
            var bat2Type = (BATTERYTYPE) configAts.GetData("d_AD_CHAN.BAT2_Gauge.type");

            // A gauge of type NONE gets a fixed header such as "Battery1 (Disable)"; any other
            // type shows its enum name.
            GrpBat1.Header = bat1Type != BATTERYTYPE.NONE ? bat1Type.ToString() : "Battery1 (Disable)";
            GrpBat2.Header = bat2Type != BATTERYTYPE.NONE ? bat2Type.ToString() : "Battery2 (Disable)";
            
            CbxBat1Type.SelectedItem = bat1Type;
            // F05 prints five decimals, so a stored offset of 0.1 shows as "0.10000"; the port,
            // address and ADC fields use default formatting.
            EdtBat1Oft.Text = $"{configAts.GetData("d_AD_CHAN.BAT1_Gauge.fOffset"):F05}";
            EdtBat1Scale.Text = $"{configAts.GetData("d_AD_CHAN.BAT1_Gauge.fScale"):F05}";
            EdtBat1Warn.Text = $"{configAts.GetData("d_AD_CHAN.BAT1_Gauge.fWarningVoltage"):F05}";

            EdtBat1PortNum.Text = $"{configAts.GetData("d_AD_CHAN.BAT1_Gauge.nPortNumber")}";
            EdtBat1Addr.Text = $"{configAts.GetData("d_AD_CHAN.BAT1_Gauge.dwSMBIOSAddress")}";
            EdtBat1AdcVolt.Text = $"{configAts.GetData("d_AD_CHAN.BAT1_Gauge.wPID_AdcValue_Volt")}";
            EdtBat1AdcCurr.Text = $"{configAts.GetData("d_AD_CHAN.BAT1_Gauge.wPID_AdcValue_Amp")}";

            CbxBat2Type.SelectedItem = bat2Type;
            EdtBat2Oft.Text = $"{configAts.GetData("d_AD_CHAN.BAT2_Gauge.fOffset"):F05}";
            EdtBat2Scale.Text = $"{configAts.GetData("d_AD_CHAN.BAT2_Gauge.fScale"):F05}";
            EdtBat2Warn.Text = $"{configAts.GetData("d_AD_CHAN.BAT2_Gauge.fWarningVoltage"):F05}";

            EdtBat2PortNum.Text = $"{configAts.GetData("d_AD_CHAN.BAT2_Gauge.nPortNumber")}";
            EdtBat2Addr.Text = $"{configAts.GetData("d_AD_CHAN.BAT2_Gauge.dwSMBIOSAddress")}";
            EdtBat2AdcVolt.Text = $"{configAts.GetData("d_AD_CHAN.BAT2_Gauge.wPID_AdcValue_Volt")}";
            EdtBat2AdcCurr.Text = $"{configAts.GetData("d_AD_CHAN.BAT2_Gauge.wPID_AdcValue_Amp")}";

            // Editing needs both a writable page and a type other than NONE; in read-only mode
            // both groups are disabled whatever their type.
            if (!IsReadOnly)
            {
                GrpBat1.IsEnabled = bat1Type != BATTERYTYPE.NONE;
                GrpBat2.IsEnabled = bat2Type != BATTERYTYPE.NONE;
            }
            else
            {
                GrpBat1.IsEnabled = false;
                GrpBat2.IsEnabled = false;
            }
        }

        public void UpdateSetting()
        {
            var configAts = MainWindow.Client.ConfigDataAts;

            // The selected enum item is cast to byte before storing.
            configAts.SetData("d_AD_CHAN.BAT1_Gauge.type", (byte)CbxBat1Type.SelectedItem);
            // Each Parse or Convert call throws on text that is not a number in the current
            // culture or is out of range, such as 40000 for an Int16 ADC field. Keys written
            // before the failing line keep their new values.
            configAts.SetData("d_AD_CHAN.BAT1_Gauge.fOffset", float.Parse(EdtBat1Oft.Text));
            configAts.SetData("d_AD_CHAN.BAT1_Gauge.fScale", float.Parse(EdtBat1Scale.Text));
            configAts.SetData("d_AD_CHAN.BAT1_Gauge.fWarningVoltage", float.Parse(EdtBat1Warn.Text));
            configAts.SetData("d_AD_CHAN.BAT1_Gauge.nPortNumber", int.Parse(EdtBat1PortNum.Text));
            configAts.SetData("d_AD_CHAN.BAT1_Gauge.dwSMBIOSAddress", Convert.ToUInt32(EdtBat1Addr.Text));
            configAts.SetData("d_AD_CHAN.BAT1_Gauge.wPID_AdcValue_Volt", Convert.ToInt16(EdtBat1AdcVolt.Text));
            configAts.SetData("d_AD_CHAN.BAT1_Gauge.wPID_AdcValue_Amp", Convert.ToInt16(EdtBat1AdcCurr.Text));

            configAts.SetData("d_AD_CHAN.BAT2_Gauge.type", (byte)CbxBat2Type.SelectedItem);
            configAts.SetData("d_AD_CHAN.BAT2_Gauge.fOffset", float.Parse(EdtBat2Oft.Text));
            configAts.SetData("d_AD_CHAN.BAT2_Gauge.fScale", float.Parse(EdtBat2Scale.Text));
            configAts.SetData("d_AD_CHAN.BAT2_Gauge.fWarningVoltage", float.Parse(EdtBat2Warn.Text));
            configAts.SetData("d_AD_CHAN.BAT2_Gauge.nPortNumber", int.Parse(EdtBat2PortNum.Text));
            configAts.SetData("d_AD_CHAN.BAT2_Gauge.dwSMBIOSAddress", Convert.ToUInt32(EdtBat2Addr.Text));
            configAts.SetData("d_AD_CHAN.BAT2_Gauge.wPID_AdcValue_Volt", Convert.ToInt16(EdtBat2AdcVolt.Text));
            configAts.SetData("d_AD_CHAN.BAT2_Gauge.wPID_AdcValue_Amp", Convert.ToInt16(EdtBat2AdcCurr.Text));
        }
    }
}
