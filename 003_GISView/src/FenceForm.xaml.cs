/*
 * Lets the user edit one geographic fence, either a circle or a polygon of up to six corners, and
 * then upload or delete it. The shape is fixed when the window is constructed. Render fills the
 * controls for that shape. The upload and delete handlers check the GIS permission and the input,
 * then start a transaction with UplinkMsgBuilder.BuildItem. That transaction calls back
 * OnWriteUObj or OnWriteDelUObj, which build a FenceItem for the UObj admin, and OnComplete, which
 * reports a null result. The controls are read twice: once by the click handler to check them, and
 * again by the callback to build the item.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Component.GIS;
using Component.Transact;
using Component.UAV;
using Component.UObj;
using GMap.NET;
using HostShare;
using HostShare.UAV;
using HostShare.GUI;
using MahApps.Metro.Controls;

namespace GISView
{
    /// <summary>
    /// FenceForm defines the fence(geographic fence) parameters and contains a button 
    /// to upload this data to the GIS Server.
    /// </summary>
    public partial class FenceForm : MetroWindow
    {
        private readonly bool _mIsPolygonFence;      // False for circle fence, True for polygon fence
        /// <summary>
        /// Fetched once in the constructor and shared by both write callbacks, which pass it the
        /// fence to configure or remove.
        /// </summary>
        private readonly UObjAdmin _mUobjAdmin;

        public FenceForm(bool isPolygonFence)
        {
            _mIsPolygonFence = isPolygonFence;

            InitializeComponent();

            // Binds the window to the DeptOnlineManager singleton, so XAML bindings resolve
            // against it rather than against this form.
            DataContext = DeptOnlineManager.GetInstance();

            _mUobjAdmin = UObjManager.GetInstance().GetUObjAdmin();

            // Only the group for the chosen shape is shown. Hidden keeps the other group's layout
            // space, unlike Collapsed.
            GbCircleFence.Visibility = isPolygonFence ? Visibility.Hidden : Visibility.Visible;
            GbPolyFence.Visibility = isPolygonFence ? Visibility.Visible : Visibility.Hidden;

            // Both ID lists start empty. Render's selId lookup only finds items that something
            // else adds after construction.
            CbxCFenceID.Items.Clear();
            CbxPFenceID.Items.Clear();
        }

        /// <summary>
        /// Render data to UI. 
        /// 'selId' is only useful for circle fence. 
        /// </summary>
        public void Render(List<PointLatLng> listPoint, double radius = 1.0, double alt = 0, string selId = "", bool inverted = false)
        {
            // Precondition: listPoint needs at least one point, since index 0 is read in both
            // branches; an empty list throws.
            if (!_mIsPolygonFence)
            {
                // When no item's FenceId equals selId, the current selection is left as it was.
                if (!string.IsNullOrEmpty(selId))
                {
                    foreach (FenceItem t in CbxCFenceID.Items)
                    {
                        if (t.FenceId != selId) continue;
                        CbxCFenceID.SelectedItem = t;
                        break;
                    }
                }

                TextLat.Text = listPoint[0].Lat.ToString();
                TextLng.Text = listPoint[0].Lng.ToString();
                // Radius arrives in the same unit that OnWriteUObj produces by dividing by 1000,
                // so it is scaled up here. Example: 1.5 becomes 1500, and OnWriteUObj turns 1500
                // back into 1.5. The int cast truncates, so 0.0015 becomes 1.
                NumRadius.Value = (int)(radius * 1000);
                NumAlt.Value = (int)alt;
                CkInverted.IsChecked = inverted;
            }
            else
            {
                // Corners fill in order from P1. Corners beyond the list's count keep their
                // earlier text, and points past the sixth are ignored.
                TextP1Lat.Text = listPoint[0].Lat.ToString();
                TextP1Lng.Text = listPoint[0].Lng.ToString();

                if (listPoint.Count > 1)
                {
                    TextP2Lat.Text = listPoint[1].Lat.ToString();
                    TextP2Lng.Text = listPoint[1].Lng.ToString();
                }
                if (listPoint.Count > 2)
                {
                    TextP3Lat.Text = listPoint[2].Lat.ToString();
                    TextP3Lng.Text = listPoint[2].Lng.ToString();
                }
                if (listPoint.Count > 3)
                {
                    TextP4Lat.Text = listPoint[3].Lat.ToString();
                    TextP4Lng.Text = listPoint[3].Lng.ToString();
                }
                if (listPoint.Count > 4)
                {
                    TextP5Lat.Text = listPoint[4].Lat.ToString();
                    TextP5Lng.Text = listPoint[4].Lng.ToString();
                }
                if (listPoint.Count > 5)
                {
                    TextP6Lat.Text = listPoint[5].Lat.ToString();
                    TextP6Lng.Text = listPoint[5].Lng.ToString();
                }

                // Altitude is truncated to an int, so 120.9 shows as 120.
                NumPAlt.Value = (int)alt;
                CkPInverted.IsChecked = inverted;
            }
        }

        private void BtnUpload_OnClick(object sender, RoutedEventArgs e)
        {
            // Both upload and delete require the PERM_GIS license permission before any input is
            // checked.
            if (!Host.GetLicenseManager().Verify("PERM_GIS"))
            {
                InfoBox.Show("您没有GIS权限");
                return;
            }

            string gfId;
            if (!_mIsPolygonFence)
            {
                var id = CbxCFenceID.Text;
                if (string.IsNullOrEmpty(id))
                {
                    InfoBox.Show("请输入ID");
                    return;
                }

                gfId = CbxCFenceID.Text;
                if (string.IsNullOrEmpty(gfId))
                {
                    InfoBox.Show("航线ID不能为空");
                    return;
                }

                // The accepted range is 100 to 15000 in control units, which OnWriteUObj divides
                // by 1000. Example: 2500 passes and is sent as 2.5, while 50 is rejected.
                var radius = (int)NumRadius.Value;
                if (radius < 100 || radius > 15000)
                {
                    InfoBox.Show("请输入100~15000米的半径");
                    return;
                }

                var alt = (int)NumAlt.Value;
                if (alt < 0 || alt > 5000)
                {
                    InfoBox.Show("请输入0~5000米的高度");
                    return;
                }

                double lat;
                // TryParse fails on empty or non-numeric text. Values outside the usual latitude
                // and longitude ranges are rejected as well.
                if (!double.TryParse(TextLat.Text, out lat) || lat < -90 || lat > 90)
                {
                    InfoBox.Show("请设置正确的纬度");
                    return;
                }

                double lng;
                if (!double.TryParse(TextLng.Text, out lng) || lng < -180 || lng > 180)
                {
                    InfoBox.Show("请设置正确的经度");
                    return;
                }

                // The upload only starts when UAVAdmin has no item with this ID. The actual
                // FenceItem is built later, in OnWriteUObj.
                if (UAVAdmin.FindById(gfId) == null)
                {
                    var complete = new TransactCompleteDelegate(OnComplete);
                    var act = new TransactWriteDelegate(OnWriteUObj);
                    UplinkMsgBuilder.BuildItem(UAVItem.ItemCategory.Fence, 2, 1, new[] { gfId }, complete, act);
                }
                else
                {
                    Host.ActiveForm.DisplayWarnLog(this, "已经有相同编号的地理围栏存在,不应再上传"); 
                }
            }
            else
            {
                var id = CbxPFenceID.Text;
                if (string.IsNullOrEmpty(id))
                {
                    InfoBox.Show("请输入ID");
                    return;
                }

                gfId = CbxPFenceID.Text;
                if (string.IsNullOrEmpty(gfId))
                {
                    InfoBox.Show("航线ID不能为空");
                    return;
                }

                var alt = (int)NumPAlt.Value;
                if (alt < 0 || alt > 5000)
                {
                    InfoBox.Show("请输入0~5000米的高度");
                    return;
                }

                // P1 must always hold two numbers. P2 to P6 may be switched off with a latitude of
                // 360 or more, matching the filter in OnWriteUObj. This only checks that the text
                // parses, not that it lies within the latitude and longitude ranges.
                if (!IsCornerValid(TextP1Lat.Text, TextP1Lng.Text, true) ||
                    !IsCornerValid(TextP2Lat.Text, TextP2Lng.Text, false) ||
                    !IsCornerValid(TextP3Lat.Text, TextP3Lng.Text, false) ||
                    !IsCornerValid(TextP4Lat.Text, TextP4Lng.Text, false) ||
                    !IsCornerValid(TextP5Lat.Text, TextP5Lng.Text, false) ||
                    !IsCornerValid(TextP6Lat.Text, TextP6Lng.Text, false))
                {
                    InfoBox.Show("请设置正确的经纬度");
                    return;
                }

                if (UAVAdmin.FindById(gfId) == null)
                {
                    var complete = new TransactCompleteDelegate(OnComplete);
                    var act = new TransactWriteDelegate(OnWriteUObj);
                    UplinkMsgBuilder.BuildItem(UAVItem.ItemCategory.Fence, 2, 1, new[] { gfId }, complete, act);
                }
                else
                {
                    Host.ActiveForm.DisplayWarnLog(this, "已经有相同编号的地理围栏存在,不应再上传"); 
                }
            }
        }

        /// <summary>
        /// Runs as the transaction's write callback, after BtnUpload_OnClick has passed its checks.
        /// It uses double.Parse, so it relies on the controls still holding the text that was
        /// validated.
        /// </summary>
        private void OnWriteUObj(TransactBase sender)
        {
            FenceItem item;
            if (!_mIsPolygonFence)
            {
                item = new FenceItem(FenceItem.FenceType.Circle, new List<PointLatLng>
                {
                    new PointLatLng(double.Parse(TextLat.Text), double.Parse(TextLng.Text)),
                })
                {
                    // The fence name comes from the transaction's Info, not from the form.
                    Name = sender.Info,
                    Radius = double.Parse(NumRadius.Value.ToString()) / 1000.0,
                    Altitude = double.Parse(NumAlt.Value.ToString()),
                    FenceId = CbxCFenceID.Text,
                    TriggerAction = (byte)(CkInverted.IsChecked != null && CkInverted.IsChecked.Value ? 0x01 : 0x00),
                };
            }
            else
            {
                var listPoint = new List<PointLatLng>
                {
                    new PointLatLng(double.Parse(TextP1Lat.Text), double.Parse(TextP1Lng.Text)),
                };

                // Example: if P3 latitude is 360 and the others are below it, the polygon gets P1,
                // P2, P4, P5 and P6, in that order.
                if (double.Parse(TextP2Lat.Text) < 360)
                    listPoint.Add(new PointLatLng(double.Parse(TextP2Lat.Text), double.Parse(TextP2Lng.Text)));
                if (double.Parse(TextP3Lat.Text) < 360)
                    listPoint.Add(new PointLatLng(double.Parse(TextP3Lat.Text), double.Parse(TextP3Lng.Text)));
                if (double.Parse(TextP4Lat.Text) < 360)
                    listPoint.Add(new PointLatLng(double.Parse(TextP4Lat.Text), double.Parse(TextP4Lng.Text)));
                if (double.Parse(TextP5Lat.Text) < 360)
                    listPoint.Add(new PointLatLng(double.Parse(TextP5Lat.Text), double.Parse(TextP5Lng.Text)));
                if (double.Parse(TextP6Lat.Text) < 360)
                    listPoint.Add(new PointLatLng(double.Parse(TextP6Lat.Text), double.Parse(TextP6Lng.Text)));

                item = new FenceItem(FenceItem.FenceType.Polygon, listPoint)
                {
                    Name = sender.Info,
                    Altitude = double.Parse(NumPAlt.Value.ToString()),
                    FenceId = CbxPFenceID.Text,
                    TriggerAction = (byte)(CkPInverted.IsChecked != null && CkPInverted.IsChecked.Value ? 0x01 : 0x00),
                };
            }

            // The duplicate-ID check is repeated here because time passes between the click and
            // this callback, so only a still-unknown ID reaches ConfigFence.
            if (UAVAdmin.FindById(item.FenceId) == null)
            {
                _mUobjAdmin.ConfigFence(item);
            }
            else
            {
                HostShare.Host.ActiveForm.DisplayWarnLog(this, "已经有相同编号的地理围栏存在,不应再上传");
            }
        }

        /// <summary>
        /// Mirrors the parsing in OnWriteUObj: the latitude must be a number, and the longitude
        /// too when the corner is always sent or its latitude is below 360.
        /// </summary>
        private static bool IsCornerValid(string latText, string lngText, bool always)
        {
            double lat, lng;
            if (!double.TryParse(latText, out lat)) return false;
            // Example: latitude "400" with an empty longitude passes when always is false, because
            // the corner will be skipped. With always true, the same input fails because the
            // longitude must then parse.
            if (!always && lat >= 360) return true;
            return double.TryParse(lngText, out lng);
        }

        /// <summary>
        /// Only a null item is reported, as a communication timeout. A successful result produces
        /// no message here.
        /// </summary>
        private void OnComplete(UAVItem uavItem, bool isDel)
        {
            if (uavItem == null)
                InfoBox.Show(this, "服务器通讯超时，无法完成参数设置"); 
        }

        private void BtnDelete_OnClick(object sender, RoutedEventArgs e)
        {
            if (!Host.GetLicenseManager().Verify("PERM_GIS"))
            {
                InfoBox.Show("您没有GIS权限"); 
                return;
            }

            string gfId;
            if (!_mIsPolygonFence)
            {
                var id = CbxCFenceID.Text;
                if (string.IsNullOrEmpty(id))
                {
                    InfoBox.Show("请输入ID");
                    return;
                }

                gfId = CbxCFenceID.Text;
                if (string.IsNullOrEmpty(gfId))
                {
                    InfoBox.Show("航线ID不能为空");
                    return;
                }

                // If the ID is unknown, no delete transaction is sent. Answering Yes only updates
                // LabInfo, and the handler returns either way.
                if (UAVAdmin.FindById(gfId) == null)
                {
                    var result = InfoBox.Show("不存在ID为[" + gfId + "]的数据，是否删除编辑区域?", InfoBoxButtons.YesNo);
                    if (result == InfoBoxResult.Yes)
                        LabInfo.Content = "编辑完成";

                    return;
                }
            }
            else
            {
                var id = CbxPFenceID.Text;
                if (string.IsNullOrEmpty(id))
                {
                    InfoBox.Show("请输入ID");
                    return;
                }

                gfId = CbxPFenceID.Text;
                if (string.IsNullOrEmpty(gfId))
                {
                    InfoBox.Show("航线ID不能为空");
                    return;
                }

                if (UAVAdmin.FindById(gfId) == null)
                {
                    var result = InfoBox.Show("不存在ID为[" + gfId + "]的数据，是否删除编辑区域?", InfoBoxButtons.YesNo);
                    if (result == InfoBoxResult.Yes)
                        LabInfo.Content = "编辑完成";

                    return;
                }
            }

            // This is reached only when the ID matches an existing item. Compared with upload, it
            // passes different numeric arguments, an extra true, and the delete callback.
            var complete = new TransactCompleteDelegate(OnComplete);
            var act = new TransactWriteDelegate(OnWriteDelUObj);
            UplinkMsgBuilder.BuildItem(UAVItem.ItemCategory.Fence, 4, 1, new[] { gfId }, complete, act, true);
        }

        /// <summary>
        /// Removal needs only the shape and the ID, so the point list is null. Passing true to
        /// ConfigFence asks for deletion instead of configuration.
        /// </summary>
        private void OnWriteDelUObj(TransactBase sender)
        {
            FenceItem item;
            if (!_mIsPolygonFence)
            {
                item = new FenceItem(FenceItem.FenceType.Circle, null)
                {
                    FenceId = CbxCFenceID.Text,
                };
            }
            else
            {
                item = new FenceItem(FenceItem.FenceType.Polygon, null)
                {
                    FenceId = CbxPFenceID.Text,
                };
            }

            _mUobjAdmin.ConfigFence(item, true);
        }
    }
}
