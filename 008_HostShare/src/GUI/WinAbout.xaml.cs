/*
 * Shows the about window: the user name, station version and licence due time from `HostCfg`, plus
 * the newest firmware build in the firmware table and whether the aircraft identified by `_mUavSn`
 * has been updated to it. The constructor fills the text fields first, then loads the firmware
 * table and computes the highest build. `OnUObjGetDoneMsg` handles an upgrade-config query result
 * by walking its JSON reply and comparing the returned `unityVersion` with the displayed station
 * version. The buttons open modal child windows owned by this one.
 */
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Component.Share;
using Component.Transact;
using Component.UAV;
using Component.UObj;
using MahApps.Metro.Controls;

namespace HostShare.GUI;

public partial class WinAbout : MetroWindow
{
    private static readonly string CfgUpdate = $"{Helper.GetGcsRootPath()}/config/UpdateCfg.xml";

    /// <summary>
    /// Static default aircraft type, used by `FormatModel` and as the fallback when no current
    /// aircraft is set.
    /// </summary>
    private static UAVTYPE _mUavtype = UAVTYPE.PX4;

    private DataTable _mDtFirmware;
    /// <summary>
    /// Highest `buildVer` found in `_mDtFirmware`; starts at 0 and is only raised by `CheckIsLast`.
    /// </summary>
    private int _mBuildVer;

    /// <summary>
    ///     飞机SN号，空字符认为没插入飞控
    /// </summary>
    private string _mUavSn;

    private Task? _mTask;
    private bool _mIsClose;

    public WinAbout()
    {
        InitializeComponent();
        // `GetInfo` runs first so `TextGcsVer` holds the station version that `OnUObjGetDoneMsg`
        // later compares against.
        GetInfo();
        InitDataTable();
    }
    /// <summary>
    /// 授权中心，目的是更新授权时间，避免更改系统时间
    /// </summary>
    private void BtnAuth_OnClick(object sender, RoutedEventArgs e)
    {
        var win = new WinAuth();
        win.Owner = this;
        win.ShowDialog();
    }

    /// <summary>
    ///     取桌面基站配置
    /// </summary>
    private void GetInfo()
    {
        TextName.Text = HostCfg.Data.UserName;
        TextGcsVer.Text = HostCfg.Instance.GetGcsVer();
        TextGcsDueTime.Text = $"{CsLib.MacSign}{HostCfg.Instance.GetGcsDueTime():yyyy-MM-dd HH:mm:ss}";
    }

    private void OnUObjGetDoneMsg(TransactBase sender)
    {
        if (sender is not TsTUavUpgradeCfgGet tsMget)
        {
            return;
        }

        // An empty update list counts as failure, and the error names the `MUpdateRsp` value of
        // `DevUpgradeResult`.
        if (tsMget.MUavUpgradeCfgInfo.MTUpdateReq.ListMtUpdateInfo.Count <= 0)
        {
            Owner.ShowErrInfo(
                $@"查询飞机{_mUavSn}固件更新信息失败：{Enum.GetName(typeof(EnumTsBusiness.DevUpgradeResult),
                    tsMget.MUavUpgradeCfgInfo.MTUpdateReq.MUpdateRsp)}");

            return;
        }

        Owner.ShowInfoEx($"查询飞机{_mUavSn}固件更新信息：成功");

        // Only the first update entry's patch versions are examined.
        var versionsJson = tsMget.MUavUpgradeCfgInfo.MTUpdateReq.ListMtUpdateInfo.FirstOrDefault()?.ListPatchVersions;

        if (versionsJson is null)
        {
            return;
        }

        var jtResult = versionsJson.Data("result");
        if (jtResult is null)
        {
            return;
        }

        var err = jtResult.TagInt("err");

        // A nonzero `err` ends processing; its `error` text is shown only if present.
        if (err != 0)
        {
            var errInfo = jtResult.TagString("error");
            if (errInfo is not null)
            {
                Owner.ShowErrInfo($"{errInfo}");
            }

            return;
        }

        var data = jtResult.TagArray("data");
        if (data is null)
        {
            return;
        }

        var versionInfo = data.FirstOrDefault();
        if (versionInfo is null)
        {
            return;
        }
        var unityVersion = versionInfo["unityVersion"];
        if (unityVersion is null)
        {
            return;
        }

        // This is a plain string inequality, so any difference is reported, not only an older
        // version.
        if (TextGcsVer.Text != unityVersion.ToString())
        {
            Owner.ShowErrInfo($@"代码{unityVersion} 不是最新的
，开启自动检更选项打开基站自动更新
");
        }
    }

    private void CheckIsLast()
    {
        foreach (DataRow row in _mDtFirmware.Rows)
        {
            var buildVer = row.TagInt("buildVer");
            if (buildVer > _mBuildVer)
            {
                _mBuildVer = buildVer;
            }
        }

        // Fetches the rows carrying the highest build; the first one's `buildTime`, in UTC
        // milliseconds, is displayed.
        var buildTime = _mDtFirmware.Select($"buildVer={_mBuildVer}");
        if (buildTime is null || buildTime.Length == 0)
        {
            return;
        }

        TextAptBuildTime.Text = CsTime.FromUtcMilliseconds(buildTime[0].TagLong("buildTime"))
            .ToString(CultureInfo.CurrentCulture);

        // If the aircraft SN has no entry in `UavDict`, the update status text is left untouched.
        if (!HostCfg.Data.UavDict.Any(x => x.Key == _mUavSn))
        {
            return;
        }

        var lastBuildVer =
            HostCfg.Data.UavDict.First(x => x.Key == _mUavSn).Value.TagInt("buildVerUpdate");
        // For example, a recorded `buildVerUpdate` of 5 against a highest build of 7 shows 未更新.
        TextAptVer.Text = lastBuildVer >= _mBuildVer ? "已更新" : "未更新";
    }

    private void InitDataTable()
    {
        _mDtFirmware = HostCfg.Instance.GetFirmware();
        CheckIsLast();
        // The build is shown as eight lowercase hex digits, e.g. 6699 becomes 00001a2b.
        TextAptBuildVer.Text = _mBuildVer >= 0 ? $"{_mBuildVer:x8}" : null;
    }

    private static string FormatModel(object model)
    {
        return $"{_mUavtype}-V{model}";
    }
    /// <summary>
    /// 固件升级
    /// </summary>
    private void BtnFirmware_OnClick(object sender, RoutedEventArgs e)
    {
        // The firmware window receives the same `DataTable` instance this window loaded.
        new HostShare.Cloud.WinFirmware { Owner = this, DtFirmware = _mDtFirmware }.ShowDialog();
    }
    /// <summary>
    /// 设置飞机类型
    /// </summary>
    private void BtnSetModel_OnClick(object sender, RoutedEventArgs e)
    {
        new HostShare.UAV.SetUavModel(HostShare.UAV.UAVAdmin.CurUav?.UavType ?? _mUavtype) { Owner = this }.ShowDialog();
    }
}
