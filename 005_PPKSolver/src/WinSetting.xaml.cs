/*
 * A WPF settings dialog that edits the processing settings held in a project's Set object and
 * writes them back only when the user confirms. The constructor copies the stored UAV type and
 * real height, builds three hosted coordinate boxes, fills the UAV list and then loads every
 * stored value into the controls. The combo-box handlers switch the coordinate and height input
 * modes of those boxes and show or hide the measured-height inputs. Confirm runs CheckSetting,
 * which throws a message for the first invalid field. It then calls UpdateSetting and SaveConfig
 * unless _mIsRending is set, and closes with DialogResult true.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using CoordSetCE = QUADATIA.CoordSetCE.CoordSetCE;
using System.Windows.Media;
using CoordInterface;
using QUADATIA.CoordSetCE;
using System.Windows.Forms;
using Component.Share;

namespace PPKSolver
{
    /// <summary>
    /// WinSetting.xaml 的交互逻辑
    /// </summary>
    public partial class WinSetting
    {
        /// <summary>
        /// Holds the chosen UAV type. UpdateSetting saves this field rather than CbxUavType.Text,
        /// so it changes only when OnUavTypeSelectionChanged sees a non-blank item.
        /// </summary>
        private string _uavType;
        /// <summary>
        /// Fallback for RealHeight, used by UpdateSetting when NumRealH has no value.
        /// </summary>
        private string _realHeight;
        private readonly PrjItem _mPrjItem;
        /// <summary>
        /// Maps a UAV combo index to a real height. A missing index leaves NumRealH unchanged in
        /// InitUavType but resets it to 0 in OnUavTypeSelectionChanged.
        /// </summary>
        private readonly Dictionary<int, double> _mRealAltDict;
        /// <summary>
        /// When true, Confirm skips writing and saving the settings but still closes the dialog
        /// with DialogResult true.
        /// </summary>
        private bool _mIsRending;
        /// <summary>
        /// These three boxes hold the base station coordinates BasalLa, BasalLo and BasalHe.
        /// InitTextBox creates them, so code that can run earlier checks them for null.
        /// </summary>
        private QUADATIATextBox _mTextBx;
        private QUADATIATextBox _mTextLy;
        private QUADATIATextBox _mTextHz;

        public WinSetting(PrjItem prjItem)
        {
            // The stored values are read before InitializeComponent. InitTextBox must come after
            // it, because it assigns children to the NumBx, NumLy and NumHz elements.
            _mPrjItem = prjItem;
            _mRealAltDict = new Dictionary<int, double>();
            _uavType = _mPrjItem.Set.UavType;
            _realHeight = _mPrjItem.Set.RealHeight;
            InitializeComponent();
            InitTextBox();
        }

        /// <summary>
        /// 初始化文本框
        /// </summary>
        private void InitTextBox()
        {
            // All three boxes start as Lat_DMS. CbxCoorType_SelectionChanged later retypes X and Y
            // and only refreshes the output of Z.
            _mTextBx = new QUADATIATextBox(InputType.Lat_DMS, "X坐标");
            _mTextLy = new QUADATIATextBox(InputType.Lat_DMS, "Y坐标");
            _mTextHz = new QUADATIATextBox(InputType.Lat_DMS, "Z坐标");
            _mTextBx.ValueChanged += OnTextChanged;
            _mTextLy.ValueChanged += OnTextChanged;
            _mTextHz.ValueChanged += OnTextChanged;
            _mTextBx.BackColor = System.Drawing.Color.FromArgb(0x2f, 0x2f, 0x2f, 0x2f);
            _mTextLy.BackColor = System.Drawing.Color.FromArgb(0x2f, 0x2f, 0x2f, 0x2f);
            _mTextHz.BackColor = System.Drawing.Color.FromArgb(0x2f, 0x2f, 0x2f, 0x2f);
            _mTextBx.ForeColor = System.Drawing.Color.White;
            _mTextLy.ForeColor = System.Drawing.Color.White;
            _mTextHz.ForeColor = System.Drawing.Color.White;
            _mTextBx.BorderStyle = BorderStyle.None;
            _mTextLy.BorderStyle = BorderStyle.None;
            _mTextHz.BorderStyle = BorderStyle.None;
            // A single Font instance is shared by the three boxes.
            var myFont = new System.Drawing.Font("Arial", 14);
            _mTextBx.Font = myFont;
            _mTextLy.Font = myFont;
            _mTextHz.Font = myFont;
            NumBx.Child = _mTextBx;
            NumLy.Child = _mTextLy;
            NumHz.Child = _mTextHz;
            // InitUavType runs before LoadSetting, so the combo already has items when LoadSetting
            // matches the stored UavType against them.
            InitUavType();
            LoadSetting();
         }

        private void InitUavType()
        {
            // Items come from the values of DicFunc.UavTypeDic, in that dictionary's enumeration
            // order.
            foreach (var u in DicFunc.UavTypeDic)
            {
                CbxUavType.Items.Add(u.Value);
            }
            // The stored type is selected only if it equals an item exactly. Duplicate items just
            // set the same text again.
            foreach (string str in CbxUavType.Items.Cast<string>().Where(
                str => str == _uavType))
            {
                CbxUavType.Text = _uavType;
            }
            // If nothing matched, the first item is used. For example, a stored type "" with items
            // "A" and "B" gives Text "A".
            if (CbxUavType.Items.Count > 0 && string.IsNullOrWhiteSpace(CbxUavType.Text))
                CbxUavType.Text = CbxUavType.Items[0].ToString();
            double realHeight;
            // The selected index is the lookup key into _mRealAltDict.
            if (_mRealAltDict.TryGetValue(CbxUavType.SelectedIndex, out realHeight))
                NumRealH.Value = realHeight;
        }

        /// <summary>
        /// 编辑框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnTextChanged(object sender, EventArgs e)
        {
        }

        private void LoadSetting()
        {
            // Setting SelectedIndex can raise the SelectionChanged handlers below; by this point
            // the text boxes already exist, so those handlers reconfigure them.
            CbxCoorType.SelectedIndex = _mPrjItem.Set.CoorType;
            CbxRecType.SelectedIndex = _mPrjItem.Set.RecType;
            CbxMeasTo.SelectedIndex = _mPrjItem.Set.MeasTo;

            double x = _mPrjItem.Set.BasalLa;
            double y = _mPrjItem.Set.BasalLo;
            double z = _mPrjItem.Set.BasalHe;

            // The stored coordinates are placed in the boxes unchanged.
            _mTextBx.Value = x;
            _mTextLy.Value = y;
            _mTextHz.Value = z;

            NumMearH.Value = _mPrjItem.Set.MeasHigh;
            foreach (var item in CbxUavType.Items.Cast<string>().Where(
                item => item == _mPrjItem.Set.UavType))
            {
                CbxUavType.Text = item;
            }
            NumStopAng.Value = _mPrjItem.Set.StopAng;
            // NumMaxSnr carries IntervalTime, which CheckSetting validates as the solve interval
            // between 0 and 60.
            NumMaxSnr.Value = _mPrjItem.Set.IntervalTime;

            // ATable marks GPS, BDS and GLONASS by containing "0", "1" or "2". For example, "0S2"
            // checks GPS and GLONASS.
            CkGps.IsChecked = _mPrjItem.Set.Constellation.ATable.IndexOf("0") != -1;
            CkBds.IsChecked = _mPrjItem.Set.Constellation.ATable.IndexOf("1") != -1;
            CkGlonass.IsChecked = _mPrjItem.Set.Constellation.ATable.IndexOf("2") != -1;
        }

        //保存
        private void UpdateSetting()
        {
            _mPrjItem.Set.CoorType = CbxCoorType.SelectedIndex;
            _mPrjItem.Set.RecType = CbxRecType.SelectedIndex;
            _mPrjItem.Set.MeasTo = CbxMeasTo.SelectedIndex;
            _mPrjItem.Set.BasalLa = _mTextBx.Value;
            _mPrjItem.Set.BasalLo = _mTextLy.Value;
            _mPrjItem.Set.BasalHe = _mTextHz.Value;
            // This runs only after CheckSetting has accepted the inputs.
            _mPrjItem.Set.MeasHigh = (float)NumMearH.Value;
            _mPrjItem.Set.UavType = _uavType;
            // RealHeight is stored as a string and falls back to the value loaded at construction.
            _mPrjItem.Set.RealHeight = NumRealH.Value != null ? NumRealH.Value.ToString() : _realHeight;
            _mPrjItem.Set.StopAng = (int)NumStopAng.Value;
            _mPrjItem.Set.IntervalTime = (int)NumMaxSnr.Value;

            // Builds a three-character table with "S" for each unchecked system. For example, GPS
            // and BDS checked gives "01S", which LoadSetting reads back the same way.
            _mPrjItem.Set.Constellation.ATable = (CkGps.IsChecked == true ? "0" : "S") + (CkBds.IsChecked == true ? "1" : "S") +
                (CkGlonass.IsChecked == true ? "2" : "S");
        }

        private void CbxCoorType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index 0 makes X and Y latitude and longitude in DMS, and index 1 makes them
            // Cartesian X and Y. Any other index leaves both the inputs and the label unchanged.
            int type = CbxCoorType.SelectedIndex;
            switch (type)
            {
                case 0:
                    if (_mTextBx != null)
                    {
                        _mTextBx.LatLonInfo.InputType = InputType.Lat_DMS;
                        _mTextLy.LatLonInfo.InputType = InputType.Lon_DMS;
                        _mTextHz.UpdateOutput();
                    }
                    TextCoorType.Text = "大地坐标系(WGS-84)";
                    break;
                case 1:
                    if (_mTextBx != null)
                    {
                        _mTextBx.LatLonInfo.InputType = InputType.CartX;
                        _mTextLy.LatLonInfo.InputType = InputType.CartY;
                        _mTextHz.UpdateOutput();
                    }
                    TextCoorType.Text = "空间直角坐标系";
                    break;
            }
        }

        private void CbxRecType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index 0 selects ellipsoidal heights and 1 selects normal heights. Any other index,
            // including -1, selects orthometric, and that branch null-checks each box separately.
            int type = CbxRecType.SelectedIndex;
            switch (type)
            {
                case 0:
                    if (_mTextBx != null)
                    {
                        _mTextBx.HeightInfo.InputType = HeightInputType.Ellipsed;
                        _mTextLy.HeightInfo.InputType = HeightInputType.Ellipsed;
                        _mTextHz.HeightInfo.InputType = HeightInputType.Ellipsed;
                    }
                    break;
                case 1:
                    if (_mTextBx != null)
                    {
                        _mTextBx.HeightInfo.InputType = HeightInputType.Normal;
                        _mTextLy.HeightInfo.InputType = HeightInputType.Normal;
                        _mTextHz.HeightInfo.InputType = HeightInputType.Normal;
                    }
                    break;
                default:
                    if (_mTextBx != null)
                        _mTextBx.HeightInfo.InputType = HeightInputType.Orthometric;
                    if (_mTextLy != null)
                        _mTextLy.HeightInfo.InputType = HeightInputType.Orthometric;
                    if (_mTextHz != null)
                        _mTextHz.HeightInfo.InputType = HeightInputType.Orthometric;
                    break;
            }
        }

        private void CbxMeasTo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index 1 hides the measured-height, UAV type and real-height inputs. NumToRealH is
            // hidden in every case.
            Visibility v = CbxMeasTo.SelectedIndex == 1 ? Visibility.Hidden : Visibility.Visible;
            NumMearH.Visibility = v;
            CbxUavType.Visibility = v;
            NumRealH.Visibility = v;
            NumToRealH.Visibility = Visibility.Hidden;
        }

        public void CalcBasePara()
        {
            // In Lat_DMS mode, X and Y are passed through ConvertRadianToDegree and Z is left
            // alone. In any other mode, all three values are reassigned unchanged.
            var x = _mTextBx.Value;
            var y = _mTextLy.Value;
            var z = _mTextHz.Value;
            if (_mTextBx.LatLonInfo.InputType != InputType.Lat_DMS)
            {
                _mTextBx.Value = x;
                _mTextLy.Value = y;
                _mTextHz.Value = z;
            }
            else
            {
                _mTextBx.Value = x.ConvertRadianToDegree();
                _mTextLy.Value = y.ConvertRadianToDegree();
            }
        }

        public void CalcAntPara()
        {
            // A missing measured height becomes 0, but a missing UAV type, real height or
            // centre-to-ground height throws. After those checks, height and toHeight always come
            // from present values.
            double measH;
            if (NumMearH.Value != null)
            {
                 measH = (double)NumMearH.Value;
            }
            else
            {
                measH = 0;
            }
            if (string.IsNullOrWhiteSpace(CbxUavType.Text))
                throw new Exception("无人机类型不能为空。");
            if (NumRealH.Value == null)
                throw new Exception("实测地高不能为空。");
            if (NumToRealH.Value == null)
                throw new Exception("中心至地高不能为空。");
            double height, ant, offset, toHeight;
            if (!(NumRealH.Value is null))
                {
                height = (double)NumRealH.Value;
                }
            else
                {
                height = 0;
                }
            if (!(NumStopAng.Value is null))
            {
                ant = (double)NumStopAng.Value;
            }
            else
            {
                ant = 0;
            }
            if (!(NumMaxSnr.Value is null))
            {
                offset = (double)NumMaxSnr.Value;
            }
            else
            {
                offset = 0;
            }
            if (!(NumToRealH.Value is null))
            {
                toHeight = (double)NumToRealH.Value;
            }
            else
            {
                toHeight = 0;
            }
            // Five values are passed in this order: measured height, real height, the NumStopAng
            // value, the NumMaxSnr value and the centre-to-ground height.
            CoordSetCE.CalcAntPara(measH, height, ant, offset, toHeight);
        }

        private void BtnConfirm_Click(object sender, RoutedEventArgs e)
        {
            // CheckSetting either returns true or throws. A thrown message is shown and the dialog
            // stays open.
            try
            {
                if (!CheckSetting())
                    return;
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
                return;
            }
            if (!_mIsRending)
            {
                UpdateSetting();
                SaveConfig();
            }
            // Assigning DialogResult reports success to the code that called ShowDialog.
            DialogResult = true;
            Close();
        }

        private bool CheckSetting()
        {
            // Checks run in this order, and only the first failure's message reaches the user.
            if (string.IsNullOrWhiteSpace(TextCoorType.Text))
                throw new Exception("坐标系不能为空。");
            if (string.IsNullOrWhiteSpace(CbxCoorType.Text))
                throw new Exception("坐标类型不能为空。");
            if (string.IsNullOrWhiteSpace(CbxRecType.Text))
                throw new Exception("接收机类型不能为空。");
            // The four measured-to-ground checks apply only when CbxMeasTo is at index 0 and the
            // combo itself is visible.
            if (CbxMeasTo.SelectedIndex == 0 && CbxMeasTo.Visibility == Visibility.Visible)
            {
                if (NumMearH.Value == null)
                    throw new Exception("测量高不能为空。");
                double value = (double)NumMearH.Value;
                // The range is inclusive: 50 passes and 50.0001 fails.
                if (value < 0.0000 || value > 50.0000)
                    throw new Exception("测量高在0.0000-50.0000范围内。");
            }
            if (CbxMeasTo.SelectedIndex == 0 && CbxMeasTo.Visibility == Visibility.Visible)
            {
                if (string.IsNullOrWhiteSpace(CbxUavType.Text))
                    throw new Exception("无人机类型不能为空。");
            }
            if (CbxMeasTo.SelectedIndex == 0 && CbxMeasTo.Visibility == Visibility.Visible)
            {
                if (NumRealH.Value == null)
                    throw new Exception("实测地高不能为空。");
            }
            if (CbxMeasTo.SelectedIndex == 0 && CbxMeasTo.Visibility == Visibility.Visible)
            {
                if (NumToRealH.Value == null)
                    throw new Exception("中心至地高不能为空。");
            }

            if (NumStopAng.Value == null)
                throw new Exception("停滞角不能为空。");
            // StopAng must lie within 0 to 1000 inclusive.
            double num = (double)NumStopAng.Value;
            if (num < 0.0000 || num > 1000.0000)
            {
                throw new Exception("停滞角在0.0000-1000.0000范围内。");
            }
            if (NumMaxSnr.Value == null)
                throw new Exception("解算间隔不能为空。");
            // The interval must lie within 0 to 60 inclusive.
            double num2 = (double)NumMaxSnr.Value;
            if (num2 < 0 || num2 > 60.0000)
            {
                throw new Exception("解算间隔在0.0000-60.0000范围内。");
            }
            // At least one constellation must be checked, so ATable always keeps at least one
            // system digit.
            if (CkGps.IsChecked != true && CkBds.IsChecked != true && CkGlonass.IsChecked != true)
                throw new Exception("卫星星座不能为空。");
            return true;
        }

        /// <summary>
        /// 判断角度是否是弧度
        /// </summary>
        /// <param name="radian"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        private static bool IsRadian(object radian, InputType type)
        {
            // Only Lat_Rad and Lon_Rad count as radian modes. In those modes a string counts as
            // radians, and a number counts as radians only if its magnitude is 5 or less. For
            // example, 3.14 gives true and 45 gives false.
            if (type != InputType.Lat_Rad && type != InputType.Lon_Rad)
                return false;
            if (radian is string)
                return true;
            var tmpRad = Math.Abs(Convert.ToDouble(radian));
            if (tmpRad > 5)
                return false;
            return true;
        }

        private void OnUavTypeSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            double realHeight;
            var selIdx = CbxUavType.SelectedIndex;
            var selText = CbxUavType.SelectedItem as string;

            // A blank or non-string selection is ignored, so the previous _uavType is kept.
            if (string.IsNullOrWhiteSpace(selText))
                return;
            _uavType = selText;

            // An index with no dictionary entry resets the real height to 0.
            if (_mRealAltDict.TryGetValue(selIdx, out realHeight))
                NumRealH.Value = realHeight;
            else
                NumRealH.Value = 0;
        }

        private void BtnCoordSetting_Click(object sender, RoutedEventArgs e)
        {
            // The button does nothing when the project has no rover vectors.
            if (!_mPrjItem.CurPosRoveVec.Any())
                return;
            // The converter window opens modally, seeded with the BasePos of the first rover
            // vector.
            var winDecTran = new WinCoordConver(_mPrjItem.CurPosRoveVec.First().BasePos);
            winDecTran.ShowDialog();
        }

        private void SaveConfig()
        {
            // Persistence is left to Set.SaveConfig, called after UpdateSetting has copied the
            // controls into Set.
            _mPrjItem.Set.SaveConfig();
        }
    }
}
