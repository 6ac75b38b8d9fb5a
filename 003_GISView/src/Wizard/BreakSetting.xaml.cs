/*
 * A wizard page where the user picks how a broken-off mission resumes: at the break point,
 * ignoring it, from the line start, or from a custom line. Init must run before the page is shown.
 * It resets the four checkboxes and shows or hides the custom-line controls according to
 * GL.UseUseCustomLine. Each checkbox click records one choice as a label in _mBreakType. On OK,
 * that label selects an operate log entry with a BrkProcType and a value, then the static
 * ShowStartPointEvent is raised with false. IDataErrorInfo checks the custom line text, and
 * SetValues fills in the break position of the current aircraft.
 */
using HostShare;
using HostShare.Service;
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace GISView.Wizard
{
    /// <summary>
    /// BreakSetting.xaml 的交互逻辑
    /// </summary>
    public partial class BreakSetting : UserControl,IDataErrorInfo
    {

        /// <summary>
        /// Holds the label of the chosen resume mode, or empty before any choice; OnBtnClick
        /// switches on it, so an empty value makes OK do nothing.
        /// </summary>
        private string _mBreakType = String.Empty;
        public delegate void ShowSettingHandler(object sender,bool isShow);
        /// <summary>
        /// Static, so handlers attached once receive the event from every instance; it is raised
        /// only after OK finds a recognised choice.
        /// </summary>
        public static event ShowSettingHandler ShowStartPointEvent; 
        public BreakSetting()
        {
            InitializeComponent();
        }
        public void Init()
        {
            // Hidden rather than Collapsed, so the custom controls keep their layout space when
            // they are not offered.
            if (GL.UseUseCustomLine == false)
            {
                CkCustom.Visibility = Visibility.Hidden;
                TextCustomLine.Visibility = Visibility.Hidden;
            }
            else
            {
                CkCustom.Visibility = Visibility.Visible;
                TextCustomLine.Visibility = Visibility.Visible;

            }
            CkBreakPoint.IsChecked = false;
            CkIgnore.IsChecked = false;
            CkLineStart.IsChecked = false;
            CkCustom.IsChecked = false;
            // OnBreakTypeCheck never clears the label when all boxes end up unchecked, so it has
            // to be reset here, or an old choice would survive into the next run.
            _mBreakType = String.Empty;
        }
        private int _mCustomLineIndex = 0;
        /// <summary>
        /// The setter shows the index shifted by GL.CustomLineBaseIndex; for example, index 4 with
        /// a base of 1 displays "5".
        /// </summary>
        public int CustomLineIndex
        {
            get
            {
                return _mCustomLineIndex;
            }
            set
            {
                _mCustomLineIndex = value;
                TextCustomLine.Text = (_mCustomLineIndex + GL.CustomLineBaseIndex).ToString();
            }
        }

        /// <summary>
        /// Only per-field errors are reported, so the object-level error is always empty.
        /// </summary>
        public string Error => String.Empty;

        /// <summary>
        /// Validates only "TextCustomLine", and only while CkCustom is checked; empty or
        /// non-integer text yields a message, and an empty result means the field is valid.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                string result = string.Empty;
                if (columnName == "TextCustomLine")
                {
                    if(CkCustom.IsChecked == true)
                    {

                        int customLineIndex = _mCustomLineIndex + 1;

                        if (string.IsNullOrEmpty(TextCustomLine.Text))
                        {
                            result = "行数不能为空";
                        }
                        else
                        if (!int.TryParse(TextCustomLine.Text, out customLineIndex))
                        {

                            result = "行数必须为数字";
                        }

                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Checks run in a fixed order and the first checked box wins; for example, with both
        /// CkBreakPoint and CkCustom checked, the label is the break-point one.
        /// </summary>
        private void OnBreakTypeCheck(object sender, RoutedEventArgs e)
        {
            if (CkBreakPoint.IsChecked == true)
            {
                _mBreakType = "断点";
            }
            else
            if (CkIgnore.IsChecked == true)
            {
                _mBreakType = "忽略";
            }
            else
            if (CkLineStart.IsChecked == true)
            {
                _mBreakType = "开端";
            }
            else
            if (CkCustom.IsChecked == true)
            {
                _mBreakType = "自定义";

            }

        }

        private void OnBtnClick(object sender, RoutedEventArgs e)
        {
            if (sender == BtnOk)
            {

                // Labels must match the strings assigned in OnBreakTypeCheck exactly, or the
                // choice falls to the default branch.
                switch (_mBreakType)
                {

                    case "断点":
                        {
                            Hashtable ht = Hashtable.Synchronized(new Hashtable { { "Proc", HostShare.MisGen.BrkProcType.BreakPoint }, { "value", 1 } });
                            LogHelper.WriteMsg(LogHelper.LogType.Operate, _mBreakType, ht);
                            break;

                        }

                    case "开端":
                        {
                            Hashtable ht = Hashtable.Synchronized(new Hashtable { { "Proc", HostShare.MisGen.BrkProcType.LineStart }, { "value", 3 } });
                            LogHelper.WriteMsg(LogHelper.LogType.Operate, _mBreakType, ht);
                            break;
                        }

                    case "自定义":
                        {
                            int customLine;
                            // The displayed text is parsed, so the logged value includes the base
                            // offset rather than _mCustomLineIndex; non-numeric text leaves the
                            // page open with nothing logged.
                            if (!int.TryParse(TextCustomLine.Text, out customLine))
                            {
                                return;
                            }

                            Hashtable ht = Hashtable.Synchronized(new Hashtable { { "Proc", HostShare.MisGen.BrkProcType.Custom }, { "value", customLine } });
                            LogHelper.WriteMsg(LogHelper.LogType.Operate, _mBreakType, ht);
                            break;
                        }
                    // Ignoring logs nothing but still raises ShowStartPointEvent below.
                    case "忽略":
                        break;
                    // With nothing chosen the page stays open.
                    default:
                        return;

                }
                ShowStartPointEvent?.Invoke(this, false);


            }
        }

        /// <summary>
        /// The break point shows while resuming at it is chosen; its coordinates then go up with
        /// the route.
        /// </summary>
        public Visibility BreakPointVisibility => CkBreakPoint.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;

        public void SetValues()
        {
            // GL.UAV may be null, in which case a null name is passed on to GetUavData.
            SetBreakValues(GlobalData.GetUavData(GL.UAV?.Name));
        }

        /// <summary>
        /// Shows where the aircraft's broken-off mission resumes.
        /// </summary>
        public void SetBreakValues(UavData uav)
        {
            // Shows the no-break text for a null aircraft or an empty position; otherwise it shows
            // latitude, then longitude, each to 7 decimals.
            TbBreakPos.Text = uav == null || uav.LonLat.IsEmpty ? "无断点" : $"断点: {uav.LonLat.Lat:F7},{uav.LonLat.Lng:F7}";
        }

        /// <summary>
        /// Unlike Init, this leaves _mBreakType and control visibility untouched, so a later OK
        /// still acts on the earlier choice.
        /// </summary>
        public void UnchkGridChkbox()
        {
            CkBreakPoint.IsChecked = false;
            CkIgnore.IsChecked = false;
            CkLineStart.IsChecked = false;
            CkCustom.IsChecked = false;
        }

        /// <summary>
        /// Marks the break point on the map.
        /// </summary>
        public void SetUAVBreakMark()
        {
            GisView.MyGisViewModel.SetTempBreakMark(true);
        }
    }
}
