/*
 * Runs a window that reads an aircraft's chip id, exports it to a .ChipId file, imports a .lic
 * file's license and indate, and writes those two values back to the aircraft. The constructor
 * sets up the prompt box and title, and the Loaded handler may open a connect dialog, start
 * auto-update and hook device changes. Attaching a device, and the read buttons, all go through
 * GetUObj. OnUObjGetDoneMsg, on a successful transaction, stores the chip id in _mUid, which the
 * export uses and device removal clears. A generated Resources class builds the assembly's
 * ResourceManager on first use.
 */
#pragma warning disable 1591

namespace Authorization
{
    using System;
    using System.Diagnostics;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media.Animation;
    using MahApps.Metro.Controls;
    using PluginAbs;
    using Component.TPLinkNS;
    using Component.Transact;
    using Component.Comm;
    using HostShare;
    using System.IO;
    using Component.UAV;
    using Component.UObj;
    using Microsoft.Win32;
    using Newtonsoft.Json;
    using Component.Share;

    public partial class MainWindow : MetroWindow
    {
        /// <summary>
        /// Number of PlugIn entries in the host's plug-in list, counted once in the constructor; a
        /// count of exactly one makes the Loaded handler do nothing.
        /// </summary>
        private int _mPluginCnt;
        private TPLink _mLink;
        /// <summary>
        /// Chip id from the last successful read; null at start and after the aircraft is removed.
        /// </summary>
        private string _mUid;

        public MainWindow()
        {
            this.InitializeComponent();
            // Loaded by the host as its plug-in, the tool works on the host's link.
            this._mPluginCnt = HostShare.Service.PluginService.PlugInsList.OfType<PlugIn>().Count();

            var pc = new PromptBox(this, this);
            // Host prompts from here on are shown by this window's prompt box, including the
            // outcome of the license write.
            Host.PromptProc = pc.Prompt;
            this.Title += Host.GetHostVer().FileDate;
            this.Loaded += (s, e) =>
            {
                // With exactly one plug-in, Loaded returns at once: no connect dialog, no
                // auto-update, no device callback, and _mLink is not assigned here.
                if (1 == this._mPluginCnt)
                {
                    return;
                }

                var c = new Connect(this, this);
                c.ShowDialog();
                this._mLink = c.MTPLink;
                if (null == this._mLink)
                {
                    // Closing the connect dialog without a link closes this window before AutoUpdate
                    // or any device callback is set up.
                    this.Close();
                    return;
                }

                Host.AutoUpdate(this._mLink);
                UcLink.Singleton.InitProc();

                Host.DeviceChangedCallBack += this.OnDevChangedEvent;
                // A device already connected when the window loads is handled like a newly
                // attached one, so its chip id is read right away.
                if (UcLink.Singleton.IsConnected)
                {
                    this.OnDevChangedEvent(UcLink.Singleton.DevName, false);
                }
            };

            // Runs on every close, including closes where Loaded returned before the handler was
            // added.
            this.Closed += (s, e) => Host.DeviceChangedCallBack -= this.OnDevChangedEvent;
        }

        private void OnDevChangedEvent(string devName, bool isRemove)
        {
            if (!isRemove)
            {
                this.GetUObj();
                return;
            }

            // The aircraft is gone: its chip id with it, and the link starts anew.
            this._mUid = null;
            this.TextChipId.Text = null;
            this.LabInfo.Text = "未连接飞机";
            // Calls the same link setup that Loaded runs after connecting.
            UcLink.Singleton.InitProc();
        }

        private void BtnReadChipIdOnClick(object sender, RoutedEventArgs e) => this.GetUObj();

        private void BtnSaveChipIdOnClick(object sender, RoutedEventArgs e)
        {
            var saveFileDialog = new SaveFileDialog() { Title = "导出ChipId" };
            saveFileDialog.Filter = "[ChipId]文件(*.ChipId)|*.ChipId";
            // Prefills the export name with the chip id, so the default file is named after the
            // chip.
            saveFileDialog.FileName = this._mUid;
            var b = saveFileDialog.ShowDialog(this).GetValueOrDefault();
            if (!b)
            {
                return;
            }

            // Only reached when the dialog returns true; cancelling writes nothing.
            LicenseFile.SaveChipId(saveFileDialog.FileName, this._mUid);
        }

        private void BtnOpenLicenseOnClick(object sender, RoutedEventArgs e)
        {
            var openFileDialog = new OpenFileDialog() { Title = "导入License" };
            openFileDialog.Filter = "[lic]文件(*.lic)|*.lic";
            var b = openFileDialog.ShowDialog(this).GetValueOrDefault();
            if (!b)
            {
                return;
            }

            var filePath = openFileDialog.FileName;
            LicenseFile.ReadLicense(filePath, out var license, out var indate);

            this.TextLicense.Text = license;
            // Shown in 24-hour form, so 2:05:09 PM appears as 14:05:09 after the date part.
            this.TextIndate.Text = indate.ToString("yyyy-MM-dd HH:mm:ss");
        }

        private void BtnApplyOnClick(object sender, RoutedEventArgs e)
        {
            // The export waits for the read to come back.
            this.GetUObj(() => this.BtnSaveChipIdOnClick(sender, e));
        }
        
        private void BtnObtainOnClick(object sender, RoutedEventArgs e)
        {
            this.GetUObj();
        }

        private void BtnWriteLicenseOnClick(object sender, RoutedEventArgs e)
        {
            var obj = new UObj();
            var state = UcLink.Singleton.CurState;
            // The write is sent only when RefView finds the UavStatus entry; otherwise the click
            // does nothing.
            if (state.RefView(TreeTable.UavStatus, ref obj))
            {
                // The value written is whatever the indate box holds when the button is pressed,
                // so edits after importing reach the device.
                var tmp = this.TextIndate.Text.AsDateTime();
                // Two values go out in one call: license as a string and indate as a DateTime.
                var paraList = new TargetParaList
                {
                    new TargetPara
                    {
                        Name = "license",
                        Type = PrimType.String,
                        Value = this.TextLicense.Text
                    },
                    new TargetPara
                    {
                        Name = "indate",
                        Type = PrimType.DateTime,
                        Value = tmp
                    }
                };

                // The result is not awaited here; the write tells its outcome through
                // Host.PromptProc, this window's prompt box.
                UAV.SetMultValueAsync(paraList);
            }
        }

        private void OnUObjGetDoneMsg(TransactBase sender)
        {
            // Any style other than Success returns before the boxes are touched, so they keep
            // their last value.
            var isOk = Equals(StatusStyle.Success, sender.CurStatus.Style);
            if (!isOk)
            {
                return;
            }

            var state = UcLink.Singleton.CurState;
            if (null == state)
            {
                return;
            }

            // The chip id is taken from the first drone entry only; with none the boxes keep their
            // value.
            var uav = state.UObjDic.FirstOrDefault(e => acState.CateUav == e.Value.CateIndex).Value;
            if (null == uav)
            {
                return;
            }

            // One value fills three places: the field the export reads, the status label and the
            // chip id box.
            this._mUid = uav.Uid;
            this.LabInfo.Text = this._mUid;
            this.TextChipId.Text = this._mUid;
        }

        private void OnUObjSetDoneMsg(TransactBase sender)
        {
        }

        private void OnSaveSettingDoneMsg(TransactBase sender)
        {
        }
    }
}

namespace Authorization.Properties
{
    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources
    {
        /// <summary>
        /// Null until the ResourceManager getter first runs; after that the same instance is
        /// returned.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// Only stored and returned by Culture; nothing else in this class reads it.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    // The base name must match the embedded resource's name in this assembly for
                    // lookups to find it.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Authorization.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }

                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }

            set
            {
                resourceCulture = value;
            }
        }
    }
}
