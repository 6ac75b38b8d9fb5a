/*
 * Runs a WPF page that lists the camera settings held in DaFile.Instance.AllCameraSetting, shows
 * the selected one, and lets the user create, edit or delete entries in a form that takes the
 * place of the display grid. The list box holds "ModelName CameraType" text. Its selection handler
 * splits that text and looks up the matching entry into _selectedCs, which the display, edit,
 * delete and ConfirmCameraSetting code all read. Saving derives pixel size and field-of-view
 * angles from resolution and focal length and writes them into the shared list. ReSetCameraList
 * then persists through DaFile.Instance.Save and rebuilds the list, and _mLastClickCs carries the
 * last chosen model name across that rebuild.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using HostShare.GUI;
using HostShare.Model;
using HostShare.Utility;
using Component.Share;
using CCIndex.Tools;

namespace CCIndex
{
    public partial class PageCamera : Page
    {
        private readonly MainWindow _pW;
        /// <summary>
        /// List that save and delete search for the entry named by _selectedCs.
        /// </summary>
        private List<CameraSetting> _mClist;
        private CameraSetting _selectedCs;
        /// <summary>
        /// The only single characters NumberTextBoxPreviewTextInput lets through.
        /// </summary>
        private readonly string[] _numberChars;
        private int _mSetIndex;
        /// <summary>
        /// Model-name part of the last list selection, used to select the same camera again after
        /// the list is rebuilt.
        /// </summary>
        private string _mLastClickCs;

        public PageCamera(MainWindow mainWindow)
        {
            InitializeComponent();
            _pW = mainWindow ?? throw new ArgumentNullException(nameof(mainWindow));
            // Edit and delete work on the saved camera library.
            _mClist = DaFile.Instance.AllCameraSetting;
            _selectedCs = new CameraSetting();
            _numberChars = new[] { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", ".", "-", "+" };
            _mSetIndex = 1;
            _mLastClickCs = string.Empty;
            Loaded += PageLoaded;
        }

        private void PageLoaded(object sender, RoutedEventArgs e)
        {
            var models = DaFile.Instance.GetCameraModels() ?? new List<CameraSetting>();
            // Items are joined with '/', and BtnCreateClick and CbModeltypeSelectionChanged split
            // on that character to get the name and the type back.
            CbModelType.ItemsSource = models.Select(p => p.ModelName + "/" + p.CameraType);
            ReSetCameraList();
        }

        private void ReSetCameraList()
        {
            // Saving comes first, so every create, save and delete that ends here is persisted
            // before the list is rebuilt.
            DaFile.Instance.Save();
            // Name and type are joined by a single space. ConfirmCameraSetting and the selection
            // handler split on ' ', so they rely on the model name containing no space.
            CBoxModelList.ItemsSource = DaFile.Instance.AllCameraSetting.Select(p => p.ModelName + " " + p.CameraType).ToList();
            GridEdit.Width = new GridLength(0);
            GridShow.Width = new GridLength(1, GridUnitType.Star);
            BtnCreate.Visibility = Visibility.Visible;
            BtnDelete.Visibility = Visibility.Visible;
            BtnEdit.Visibility = Visibility.Visible;
            SelectCameraSetting();
        }

        /// <summary>
        /// Returns a new CameraSetting copied field by field from the selected entry, so callers
        /// can change it without touching the library. If the lookup fails, a message is shown and
        /// the previous _selectedCs is copied instead. Null is returned only if copying throws.
        /// </summary>
        public CameraSetting ConfirmCameraSetting()
        {
            string wCs;
            string wCt;
            try
            {
                var names = CBoxModelList.SelectedItem?.ToString()?.Split(' ');
                // When names is null the comparison is false and nothing is thrown here; First
                // below then finds no match and ends in the catch.
                if (names?.Length < 2) throw new Exception("请去设置项添加相机");
                wCs = names?[0].Trim();
                wCt = names?[1].Trim();
                // First throws when no entry has this name and type, and the catch below turns
                // that into a message.
                _selectedCs = DaFile.Instance.AllCameraSetting.First(p => p.ModelName == wCs && p.CameraType == wCt);
            }
            catch (Exception ex)
            {
                this.Po("选中相机存在问题，请尝试重新处理 " + ex.Message);
            }

            try
            {
                return new CameraSetting
                {
                    ModelName = _selectedCs.ModelName,
                    CameraType = _selectedCs.CameraType,
                    Ccd = _selectedCs.Ccd,
                    Focal = _selectedCs.Focal,
                    PixelSize = _selectedCs.PixelSize,
                    RowNum = _selectedCs.RowNum,
                    ColNum = _selectedCs.ColNum,
                    HideAngle = _selectedCs.HideAngle,
                    FovHorizontal = _selectedCs.FovHorizontal,
                    FovVertical = _selectedCs.FovVertical,
                    LensFocusOmega = _selectedCs.LensFocusOmega,
                    LensFocusPhi = _selectedCs.LensFocusPhi,
                    LensFocusKappa = _selectedCs.LensFocusKappa
                };
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                this.Po("选中相机存在问题，请尝试重新处理 " + e.Message);
            }

            return null;
        }

        private void NumberTextBoxPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Only single-character input is filtered; longer composition text passes unchecked.
            if (e.Text.Length != 1) return;
            // Rejects any character outside _numberChars, and rejects '-' anywhere but position 0.
            // '.' and '+' are accepted at any position, so "1.2.3" can be typed.
            if (sender is TextBox tx) e.Handled = (tx.CaretIndex != 0 && e.Text == "-") || !_numberChars.Contains(e.Text);
        }

        private void BtnCreateClick(object sender, RoutedEventArgs e)
        {
            if (CbModelType.SelectedItem == null) { this.Inf("请输入相机名称和型号").ShowDialog(); return; }
            _mSetIndex = 1;
            // A blank setting has no names, so the lookup in BtnSaveClick finds nothing and saving
            // adds a new entry.
            _selectedCs = new CameraSetting();
            DaGrid.MeasureColIndex(6, GridOpk2, 0);
            GridEdit.Width = new GridLength(1, GridUnitType.Star);
            GridShow.Width = new GridLength(0);
            BtnCreate.Visibility = Visibility.Collapsed;
            BtnDelete.Visibility = Visibility.Collapsed;
            BtnEdit.Visibility = Visibility.Collapsed;
            var modelType = CbModelType.SelectedItem + string.Empty;
            // "Model/Type" gives TbName "Model" and type text "Type"; an item without '/' would
            // throw at [1].
            TbName.Text = modelType.Split('/')[0];
            CbModelType.Text = modelType.Split('/')[1];
            GridOpk2.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Only the layout switches back; the form fields and _selectedCs keep their values.
        /// </summary>
        private void BtnCancelClick(object sender, RoutedEventArgs e)
        {
            GridEdit.Width = new GridLength(0);
            GridShow.Width = new GridLength(1, GridUnitType.Star);
            BtnCreate.Visibility = Visibility.Visible;
            BtnDelete.Visibility = Visibility.Visible;
            BtnEdit.Visibility = Visibility.Visible;
        }

        private void BtnSaveClick(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(TbName.Text) || string.IsNullOrEmpty(CbModelType.Text)) { this.Inf("请输入相机名称和型号").ShowDialog(); return; }
            // All six boxes must parse as double, but only the three Zheng boxes feed the values
            // below. TbZhengWith and TbZhengLen are then parsed as int.
            if (double.TryParse(TbZhengLen.Text, out _) && double.TryParse(TbCeWith.Text, out _)
                && double.TryParse(TbZhengFoc.Text, out _) && double.TryParse(TbZhengWith.Text, out _)
                && double.TryParse(TbZhengPix.Text, out _) && double.TryParse(TbCePix.Text, out _))
            {
                // The entry is matched by its old names from _selectedCs, so saving can rename it.
                var q = _mClist.FirstOrDefault(p => _selectedCs.ModelName == p.ModelName && _selectedCs.CameraType == p.CameraType);
                if (q != null)
                {
                    q.ModelName = TbName.Text;
                    q.CameraType = CbModelType.Text;
                    q.ColNum = int.Parse(TbZhengWith.Text);
                    q.RowNum = int.Parse(TbZhengLen.Text);
                    q.Focal = double.Parse(TbZhengFoc.Text);
                    // Sensor size is fixed at 35.82 for every saved camera, whatever was entered.
                    q.Ccd = 35.82;
                    // Example: ColNum 6000 gives 35.82 / 6000 * 1000 = 5.97.
                    q.PixelSize = Math.Round(35.82 / q.ColNum * 1000, 5);
                    // Full angle in degrees from the sensor size and focal length. Example: focal
                    // 24 gives 2 * atan(35.82 / 48) ≈ 73.46°.
                    q.FovVertical = 2 * Math.Atan(q.Ccd / (2 * double.Parse(TbZhengFoc.Text))) * 180 / Math.PI;
                    // Same formula with Ccd scaled by 1.414; focal 24 gives about 93.1°.
                    q.HideAngle = 2 * Math.Atan(q.Ccd * 1.414 / (2 * double.Parse(TbZhengFoc.Text))) * 180 / Math.PI;
                    // Fixed to three quarters of the vertical angle, e.g. 73.46° gives about
                    // 55.1°.
                    q.FovHorizontal = 0.75 * q.FovVertical;
                }
                else
                {
                    // Computed once and reused for FovHorizontal. This branch rounds pixel size to
                    // 2 decimals, while the update branch rounds to 5.
                    var fovVertical = 2 * Math.Atan(35.82 / (2 * double.Parse(TbZhengFoc.Text))) * 180 / Math.PI;
                    DaFile.Instance.AllCameraSetting.Add(new CameraSetting
                    {
                        ModelName = TbName.Text,
                        CameraType = CbModelType.Text,
                        ColNum = int.Parse(TbZhengWith.Text),
                        RowNum = int.Parse(TbZhengLen.Text),
                        Focal = double.Parse(TbZhengFoc.Text),
                        Ccd = 35.82,
                        PixelSize = Math.Round(35.82 / int.Parse(TbZhengWith.Text) * 1000, 2),
                        FovVertical = fovVertical,
                        HideAngle = 2 * Math.Atan(35.82 * 1.414 / (2 * double.Parse(TbZhengFoc.Text))) * 180 / Math.PI,
                        FovHorizontal = 0.75 * fovVertical
                    });
                }

                // This second lookup uses the names now in the form, so it targets the entry just
                // renamed or added when _mClist is the same list as AllCameraSetting. If no entry
                // matches, a separate entry holding only the names and the three angles is added.
                if (_mClist.Any(p => p.ModelName == TbName.Text && p.CameraType == CbModelType.Text))
                {
                    var q2 = _mClist.First(p => p.ModelName == TbName.Text && p.CameraType == CbModelType.Text);
                    q2.LensFocusOmega = double.Parse(TbQianOmega.Text);
                    q2.LensFocusPhi = double.Parse(TbQianPhi.Text);
                    q2.LensFocusKappa = double.Parse(TbQianKappa.Text);
                }
                else
                {
                    DaFile.Instance.AllCameraSetting.Add(new CameraSetting
                    {
                        ModelName = TbName.Text,
                        CameraType = CbModelType.Text,
                        LensFocusOmega = double.Parse(TbQianOmega.Text),
                        LensFocusPhi = double.Parse(TbQianPhi.Text),
                        LensFocusKappa = double.Parse(TbQianKappa.Text)
                    });
                }
                // Persists the changes and returns the page to display mode.
                ReSetCameraList();
            }
            else this.Inf("请重试").ShowDialog();
        }

        private void CbModeltypeSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedItem is null when the selection is cleared, and then the form is left
            // untouched.
            if (CbModelType.SelectedItem == null) return;
            var modelType = CbModelType.SelectedItem + string.Empty;
            TbName.Text = modelType.Split('/')[0];
            CbModelType.Text = modelType.Split('/')[1];
        }

        private void BtnEditClick(object sender, RoutedEventArgs e)
        {
            // Cancel in the warning leaves the page in display mode with nothing changed.
            if (this.Inf("警告", "修改当前相机参数可能对正在使用的工程造成影响，已经保存的工程不会跟随改变, 是否确认修改: " + _selectedCs.ModelName + ":是否确认修改?").ShowDialog() == InfoBoxResult.Cancel) return;
            _mSetIndex = 2;
            GridEdit.Width = new GridLength(1, GridUnitType.Star);
            GridShow.Width = new GridLength(0);
            BtnCreate.Visibility = Visibility.Collapsed;
            BtnDelete.Visibility = Visibility.Collapsed;
            BtnEdit.Visibility = Visibility.Collapsed;
            // The form is filled from the selected entry, so BtnSaveClick finds it again by these
            // names before any rename.
            TbName.Text = _selectedCs.ModelName;
            CbModelType.Text = _selectedCs.CameraType;
            TbZhengLen.Text = _selectedCs.RowNum + string.Empty;
            TbZhengWith.Text = _selectedCs.ColNum + string.Empty;
            TbZhengFoc.Text = _selectedCs.Focal + string.Empty;
            TbZhengPix.Text = _selectedCs.PixelSize + string.Empty;
            GridOpk2.Visibility = Visibility.Visible;
            // The same three lens angles are copied into all four groups of boxes.
            TbQianOmega.Text = _selectedCs.LensFocusOmega + string.Empty;
            TbQianPhi.Text = _selectedCs.LensFocusPhi + string.Empty;
            TbQianKappa.Text = _selectedCs.LensFocusKappa + string.Empty;
            TbHouOmega.Text = _selectedCs.LensFocusOmega + string.Empty;
            TbHouPhi.Text = _selectedCs.LensFocusPhi + string.Empty;
            TbHouKappa.Text = _selectedCs.LensFocusKappa + string.Empty;
            TbZuoOmega.Text = _selectedCs.LensFocusOmega + string.Empty;
            TbZuoPhi.Text = _selectedCs.LensFocusPhi + string.Empty;
            TbZuoKappa.Text = _selectedCs.LensFocusKappa + string.Empty;
            TbYouOmega.Text = _selectedCs.LensFocusOmega + string.Empty;
            TbYouPhi.Text = _selectedCs.LensFocusPhi + string.Empty;
            TbYouKappa.Text = _selectedCs.LensFocusKappa + string.Empty;
        }

        private void BtnDeleteClick(object sender, RoutedEventArgs e)
        {
            CameraSetting q;
            try
            {
                q = _mClist.FirstOrDefault(p => _selectedCs.ModelName == p.ModelName && _selectedCs.CameraType == p.CameraType);
            }
            catch (Exception ex)
            {
                this.Po("选中相机存在问题，请尝试重新处理 " + ex.Message);
                // Rethrows after the message, so the exception still leaves the handler.
                throw;
            }

            // A null result means no entry matches _selectedCs; deleting happens only on Yes.
            if (q == null) this.Inf("请选中相机").ShowDialog();
            else if (this.Inf("警告", "修改当前相机参数可能对正在使用的工程造成影响，已经保存的工程不会跟随改变, 是否确认修改: " + q.ModelName + ":是否确认删除?").ShowDialog() == InfoBoxResult.Yes)
            {
                // ReSetCameraList saves the shorter list. If the removed model was the last one
                // clicked, selection falls back to the first item.
                _mClist.Remove(q);
                ReSetCameraList();
            }
        }

        private void SelectCamera(string cs, int ct)
        {
            var list = DaFile.Instance.AllCameraSetting;
            // CameraType is matched against ct as an invariant integer string. Without a match the
            // first entry is used, and list[0] throws when the library is empty.
            _selectedCs = list.FirstOrDefault(p => p.ModelName == cs && p.CameraType == ct.ToString(CultureInfo.InvariantCulture)) ?? list[0];
            // An omega of exactly zero is taken to mean no lens angles, and their grid is hidden.
            GridOpk2.Visibility = Math.Abs(_selectedCs.LensFocusOmega) < double.Epsilon ? Visibility.Collapsed : Visibility.Visible;
            SelectCsName.Text = _selectedCs.ModelName;
            SelectCsTypeName.Text = _selectedCs.CameraType;
            LabCe.Text = _selectedCs.Ccd + string.Empty;
            LabZhengLen.Text = _selectedCs.RowNum + string.Empty;
            LabZhengWith.Text = _selectedCs.ColNum + string.Empty;
            LabZhengFoc.Text = _selectedCs.Focal + string.Empty;
            LabZhengPix.Text = _selectedCs.PixelSize + string.Empty;
            LabCeLen.Text = _selectedCs.RowNum + string.Empty;
            LabCeWith.Text = _selectedCs.ColNum + string.Empty;
            LabCeFoc.Text = _selectedCs.Focal + string.Empty;
            LabCePix.Text = _selectedCs.PixelSize + string.Empty;
        }

        /// <summary>
        /// Selects the camera clicked last, or else the first, and shows it as the current camera.
        /// </summary>
        private void SelectCameraSetting()
        {
            var items = CBoxModelList.Items.Cast<string>().ToList();
            if (items.Count == 0) return;
            // Only the model-name part is compared, so when one model has two types the first one
            // listed is picked.
            var index = items.FindIndex(p => p.Split(' ')[0] == _mLastClickCs);
            // Changing SelectedIndex raises SelectionChanged, which runs SelectCamera and
            // refreshes _selectedCs before the lines below read it. If the index does not change,
            // the previous _selectedCs is shown.
            CBoxModelList.SelectedIndex = index < 0 ? 0 : index;
            MCameraModel.Text = _selectedCs.ModelName;
            MPixelSizeX.Text = MPixelSizeY.Text = _selectedCs.PixelSize.ToString(CultureInfo.CurrentCulture);
            MResolution.Text = $"{_selectedCs.ColNum}*{_selectedCs.RowNum}";
            // The cast truncates to whole degrees, e.g. 55.1 shows as 55.
            MHorizonalFov.Text = ((int)_selectedCs.FovHorizontal).ToString();
            MVerticalFov.Text = ((int)_selectedCs.FovVertical).ToString();
            MFocalLength.Text = _selectedCs.Focal.ToString(CultureInfo.CurrentCulture);
            MStepLength.Text = _selectedCs.StepLength.ToString();
        }

        private void CBoxModelListOnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selection is null while the list has no items, for example after the last camera is
            // deleted.
            if (CBoxModelList.SelectedItem == null)
            {
                this.Inf("请去设置创建相机").ShowDialog();
                return;
            }

            var names = CBoxModelList.SelectedItem.ToString().Split(' ');
            _mLastClickCs = names[0];
            // names[1] must parse as an int, or int.Parse throws a FormatException.
            SelectCamera(names[0].Trim(), int.Parse(names[1]));
        }
    }
}
