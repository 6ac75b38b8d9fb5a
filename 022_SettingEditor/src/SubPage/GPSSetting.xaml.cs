/*
 * Edits a GPS receiver's serial-link settings and its YawOft and OftX/OftY/OftZ values, using two
 * identical groups of drop-down lists and text boxes. RenderSetting first refills every list. It
 * then binds a copy of ConfigDockPage.WorkingUAV's GPS object into the first group through
 * Bind2UI, holding IsRendering true while it does so. UpdateSetting goes the other way: Backup2UAV
 * writes the first group's selections and text back into the working UAV's own GPS object. The
 * lists must be filled before Bind2UI selects items by position, and the second group is filled
 * but never bound or saved.
 */
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls.Dialogs;
using Component.UObj;
using Component.UAV;
using System.ComponentModel;


namespace SettingEditor.SubPage
{
    /// <summary>
    /// GPSSetting.xaml 的交互逻辑
    /// </summary>
    public partial class GPSSetting : UserControl, IBasePage
    {
        public GPSSetting()
        {
            InitializeComponent();
        }

        public bool IsModified { get; set; } = true;
        /// <summary>
        /// IsReadOnly starts true, so the first group comes up disabled unless this is set to false
        /// before RenderSetting runs.
        /// </summary>
        public bool IsReadOnly { get; set; } = true;
        /// <summary>
        /// True only while RenderSetting binds the copied GPS setting into the controls.
        /// </summary>
        public bool IsRendering { get; set; } = false;

        public void RenderSetting()
        {
            // All twelve lists are emptied first, so calling RenderSetting again does not append a
            // second set of items.
            foreach (var cbx in new[] { CbxPortNum, CbxBaudRate, CbxParity, CbxDataBit, CbxStopBit, CbxType,
                         CbxPortNum2, CbxBaudRate2, CbxParity2, CbxDataBit2, CbxStopBit2, CbxType2 })
                cbx.Items.Clear();
            // Port list positions are: 0 is NONE, 1 to 8 are UART1 to UART8, and 9 to 12 are USB1
            // to USB4, giving 13 items in all. A stored PortNum of 9 therefore selects USB1.
            CbxPortNum.Items.Add("NONE");
            for (int i = 1; i <= 8;i++)
                CbxPortNum.Items.Add(string.Format("UART{0}",i));
            for (int i = 1; i <= 4; i++)
                CbxPortNum.Items.Add(string.Format("USB{0}", i));
            // Baud rates are added in ascending order, so position 0 is the entry for 9600 and
            // position 7 is the one for 921600. The shown text comes from SettingTable.GetName
            // under CateGPSBaud.
            CbxBaudRate.Items.Add(SettingTable.GetName(SettingTable.CateGPSBaud, (int)Component.UAV.Sensor.GPS.BaudRate._9600));
            CbxBaudRate.Items.Add(SettingTable.GetName(SettingTable.CateGPSBaud, (int)Component.UAV.Sensor.GPS.BaudRate._19200));
            CbxBaudRate.Items.Add(SettingTable.GetName(SettingTable.CateGPSBaud, (int)Component.UAV.Sensor.GPS.BaudRate._38400));
            CbxBaudRate.Items.Add(SettingTable.GetName(SettingTable.CateGPSBaud, (int)Component.UAV.Sensor.GPS.BaudRate._57600));
            CbxBaudRate.Items.Add(SettingTable.GetName(SettingTable.CateGPSBaud, (int)Component.UAV.Sensor.GPS.BaudRate._115200));
            CbxBaudRate.Items.Add(SettingTable.GetName(SettingTable.CateGPSBaud, (int)Component.UAV.Sensor.GPS.BaudRate._230400));
            CbxBaudRate.Items.Add(SettingTable.GetName(SettingTable.CateGPSBaud, (int)Component.UAV.Sensor.GPS.BaudRate._460800));
            CbxBaudRate.Items.Add(SettingTable.GetName(SettingTable.CateGPSBaud, (int)Component.UAV.Sensor.GPS.BaudRate._921600));
            // Parity positions 0 to 4 follow NONE, ODD, EVEN, MARK, SPACE. The value saved is the
            // position, and the enum value is used only to look up the display name.
            CbxParity.Items.Add(SettingTable.GetName(SettingTable.CateParityType, (int)Component.HostData.ParityType.NONE));
            CbxParity.Items.Add(SettingTable.GetName(SettingTable.CateParityType, (int)Component.HostData.ParityType.ODD));
            CbxParity.Items.Add(SettingTable.GetName(SettingTable.CateParityType, (int)Component.HostData.ParityType.EVEN));
            CbxParity.Items.Add(SettingTable.GetName(SettingTable.CateParityType, (int)Component.HostData.ParityType.MARK));
            CbxParity.Items.Add(SettingTable.GetName(SettingTable.CateParityType, (int)Component.HostData.ParityType.SPACE));
            // Data bits 5 to 8 sit at positions 0 to 3, so a stored DataBit of 3 shows the entry
            // for BIT8.
            CbxDataBit.Items.Add(SettingTable.GetName(SettingTable.CateDataBit, (int)Component.HostData.DataBitsType.BIT5));
            CbxDataBit.Items.Add(SettingTable.GetName(SettingTable.CateDataBit, (int)Component.HostData.DataBitsType.BIT6));
            CbxDataBit.Items.Add(SettingTable.GetName(SettingTable.CateDataBit, (int)Component.HostData.DataBitsType.BIT7));
            CbxDataBit.Items.Add(SettingTable.GetName(SettingTable.CateDataBit, (int)Component.HostData.DataBitsType.BIT8));
            // There are two stop-bit entries: position 0 for BIT1 and position 1 for BIT2.
            CbxStopBit.Items.Add(SettingTable.GetName(SettingTable.CateStopBit, (int)Component.HostData.StopBitsType.BIT1));
            CbxStopBit.Items.Add(SettingTable.GetName(SettingTable.CateStopBit, (int)Component.HostData.StopBitsType.BIT2));
            // Receiver models are added in the order VAL, UBLOX, NMEA, NOVATEL, at positions 0 to
            // 3.
            CbxType.Items.Add(SettingTable.GetName(SettingTable.CateGPSType, (int)Component.UAV.Sensor.GPS.MODEL.VAL));
            CbxType.Items.Add(SettingTable.GetName(SettingTable.CateGPSType, (int)Component.UAV.Sensor.GPS.MODEL.UBLOX));
            CbxType.Items.Add(SettingTable.GetName(SettingTable.CateGPSType, (int)Component.UAV.Sensor.GPS.MODEL.NMEA));
            CbxType.Items.Add(SettingTable.GetName(SettingTable.CateGPSType, (int)Component.UAV.Sensor.GPS.MODEL.NOVATEL));

            // The second group gets the same items in the same order as the first.
            CbxPortNum2.Items.Add("NONE");
            for (int i = 1; i <= 8; i++)
                CbxPortNum2.Items.Add(string.Format("UART{0}", i));
            for (int i = 1; i <= 4; i++)
                CbxPortNum2.Items.Add(string.Format("USB{0}", i));
            CbxBaudRate2.Items.Add(SettingTable.GetName(SettingTable.CateGPSBaud, (int)Component.UAV.Sensor.GPS.BaudRate._9600));
            CbxBaudRate2.Items.Add(SettingTable.GetName(SettingTable.CateGPSBaud, (int)Component.UAV.Sensor.GPS.BaudRate._19200));
            CbxBaudRate2.Items.Add(SettingTable.GetName(SettingTable.CateGPSBaud, (int)Component.UAV.Sensor.GPS.BaudRate._38400));
            CbxBaudRate2.Items.Add(SettingTable.GetName(SettingTable.CateGPSBaud, (int)Component.UAV.Sensor.GPS.BaudRate._57600));
            CbxBaudRate2.Items.Add(SettingTable.GetName(SettingTable.CateGPSBaud, (int)Component.UAV.Sensor.GPS.BaudRate._115200));
            CbxBaudRate2.Items.Add(SettingTable.GetName(SettingTable.CateGPSBaud, (int)Component.UAV.Sensor.GPS.BaudRate._230400));
            CbxBaudRate2.Items.Add(SettingTable.GetName(SettingTable.CateGPSBaud, (int)Component.UAV.Sensor.GPS.BaudRate._460800));
            CbxBaudRate2.Items.Add(SettingTable.GetName(SettingTable.CateGPSBaud, (int)Component.UAV.Sensor.GPS.BaudRate._921600));
            CbxParity2.Items.Add(SettingTable.GetName(SettingTable.CateParityType, (int)Component.HostData.ParityType.NONE));
            CbxParity2.Items.Add(SettingTable.GetName(SettingTable.CateParityType, (int)Component.HostData.ParityType.ODD));
            CbxParity2.Items.Add(SettingTable.GetName(SettingTable.CateParityType, (int)Component.HostData.ParityType.EVEN));
            CbxParity2.Items.Add(SettingTable.GetName(SettingTable.CateParityType, (int)Component.HostData.ParityType.MARK));
            CbxParity2.Items.Add(SettingTable.GetName(SettingTable.CateParityType, (int)Component.HostData.ParityType.SPACE));
            CbxDataBit2.Items.Add(SettingTable.GetName(SettingTable.CateDataBit, (int)Component.HostData.DataBitsType.BIT5));
            CbxDataBit2.Items.Add(SettingTable.GetName(SettingTable.CateDataBit, (int)Component.HostData.DataBitsType.BIT6));
            CbxDataBit2.Items.Add(SettingTable.GetName(SettingTable.CateDataBit, (int)Component.HostData.DataBitsType.BIT7));
            CbxDataBit2.Items.Add(SettingTable.GetName(SettingTable.CateDataBit, (int)Component.HostData.DataBitsType.BIT8));
            CbxStopBit2.Items.Add(SettingTable.GetName(SettingTable.CateStopBit, (int)Component.HostData.StopBitsType.BIT1));
            CbxStopBit2.Items.Add(SettingTable.GetName(SettingTable.CateStopBit, (int)Component.HostData.StopBitsType.BIT2));
            CbxType2.Items.Add(SettingTable.GetName(SettingTable.CateGPSType, (int)Component.UAV.Sensor.GPS.MODEL.VAL));
            CbxType2.Items.Add(SettingTable.GetName(SettingTable.CateGPSType, (int)Component.UAV.Sensor.GPS.MODEL.UBLOX));
            CbxType2.Items.Add(SettingTable.GetName(SettingTable.CateGPSType, (int)Component.UAV.Sensor.GPS.MODEL.NMEA));
            CbxType2.Items.Add(SettingTable.GetName(SettingTable.CateGPSType, (int)Component.UAV.Sensor.GPS.MODEL.NOVATEL));


            IsRendering = true;
            // Binding reads from a copy made by UAVBase.Copy, whereas UpdateSetting writes to
            // ConfigDockPage.WorkingUAV directly.
            UAVBase UAV = UAVBase.Copy(ConfigDockPage.WorkingUAV);
            Bind2UI(UAVBase.AssistedDO(UAV).GPS);
            IsRendering = false;
        }

        public void UpdateSetting()
        {
            UAVBase UAV = ConfigDockPage.WorkingUAV;
            UObjGPSSetting Obj = UAVBase.AssistedDO(UAV).GPS;
            Backup2UAV(Obj);
        }

        /// <summary>
        /// Shows the receiver's setting in the first group; each list's index is the setting's code.
        /// </summary>
        private void Bind2UI(UObjGPSSetting gps)
        {
            // Each stored byte is used directly as a list position. RenderSetting must already
            // have filled the lists for it to select an item.
            CbxPortNum.SelectedIndex = gps.Member.PortNum;
            CbxBaudRate.SelectedIndex = gps.Member.BaudRate;
            CbxParity.SelectedIndex = gps.Member.Parity;
            CbxDataBit.SelectedIndex = gps.Member.DataBit;
            CbxStopBit.SelectedIndex = gps.Member.StopBit;
            CbxType.SelectedIndex = gps.Member.Type;
            // Offsets are shown as plain decimal text through string interpolation.
            EdtYawOft.Text = $"{gps.Member.YawOft}";
            EdtOftX.Text = $"{gps.Member.OftX}";
            EdtOftY.Text = $"{gps.Member.OftY}";
            EdtOftZ.Text = $"{gps.Member.OftZ}";
            // The first group is editable only when IsReadOnly is false; the second group is
            // disabled on every bind.
            GrpBoxGPS1.IsEnabled = !IsReadOnly;
            GrpBoxGPS2.IsEnabled = false;
        }

        private void Backup2UAV(UObjGPSSetting gps)
        {
            // Each selection's position is cast to byte and stored, the reverse of Bind2UI.
            gps.Member.PortNum = (byte)CbxPortNum.SelectedIndex;
            gps.Member.BaudRate = (byte)CbxBaudRate.SelectedIndex;
            gps.Member.Parity = (byte)CbxParity.SelectedIndex;
            gps.Member.DataBit = (byte)CbxDataBit.SelectedIndex;
            gps.Member.StopBit = (byte)CbxStopBit.SelectedIndex;
            gps.Member.Type = (byte)CbxType.SelectedIndex;
            // short.Parse throws on text that is not an integer or falls outside -32768 to 32767,
            // for example 40000. Fields written before the failing one keep their new values.
            gps.Member.YawOft = short.Parse(EdtYawOft.Text);
            gps.Member.OftX = short.Parse(EdtOftX.Text);
            gps.Member.OftY = short.Parse(EdtOftY.Text);
            gps.Member.OftZ = short.Parse(EdtOftZ.Text);
        }
    }
}
