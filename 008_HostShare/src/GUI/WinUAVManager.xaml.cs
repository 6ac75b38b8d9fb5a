/*
 * Edits the host's UAV list in a grid. Loading copies each configured UAV into a bindable row and
 * shows its type as a text label. Saving turns the rows back into UAVConfig objects, checking each
 * row in order. It replaces HostConfig.Config.UAVs only if every row passes; the first bad row
 * restores the earlier list and stops. After a successful save, and whenever the window closes,
 * the in-memory configuration is reloaded, and closing also notifies the main form.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using Component.UObj;
using MessageBox = System.Windows.MessageBox;

namespace HostShare.GUI
{
    public partial class WinUAVManager 
    {
        public WinUAVManager()
        {
            InitializeComponent();
            Load();
        }

        /// <summary>
        /// The grid's item source; SaveConfig reads rows edited in the grid back from here.
        /// </summary>
        private readonly ObservableCollection<UavInfoItem> _mUavInfoList = new ObservableCollection<UavInfoItem>();

        public class UavInfoItem
        {
            public string Name { get; set; }
            public string Type { get; set; }
            public string Comm { get; set; }
            public string Remarks { get; set; }
        }

        /// <summary>
        /// Maps the enum to the label shown in the Type column; any value not listed gets the
        /// fallback label.
        /// </summary>
        private static string UavType2Str(UAVTYPE ut)
        {
            switch (ut)
            {
                case UAVTYPE.CAMERA: return "相机";
                case UAVTYPE.MULTIROTOR: return "多旋翼";
                case UAVTYPE.FIXEDWING: return "固定翼";
                case UAVTYPE.HELICOPTER: return "直升机";
                default: return "未配置";
            }
        }

        /// <summary>
        /// Inverse of UavType2Str, but it yields the enum's number as a string, which SaveConfig
        /// compares and then parses with Convert.ToInt32. An unknown or null label gives "0".
        /// </summary>
        private static string Str2UavType(object type)
        {
            switch ((string)type)
            {
                case "相机": return "1";
                case "多旋翼": return "2";
                case "固定翼": return "3";
                case "直升机": return "4";
            }
            return "0";
        }

        /// <summary>
        /// Must run after InitializeComponent, since it assigns UavGrid's source.
        /// </summary>
        private void Load()
        {
            HostConfig.Config.UAVs.ForEach(
                new Action<UAVConfig>(
                    (u) =>
                    {
                        _mUavInfoList.Add(new UavInfoItem()
                        {
                            Name = u.Name,
                            Type = UavType2Str(u.Type),
                            Comm = u.ConnName,
                            Remarks = u.Remarks
                        });
                    }));
            UavGrid.ItemsSource = _mUavInfoList;
        }

        private void SaveConfig()
        {
            // A copy taken before clearing, so a failed row can restore the list as it was.
            List<UAVConfig> previousUavs = new List<UAVConfig>(HostConfig.Config.UAVs);
            HostConfig.Config.UAVs.Clear();
            foreach (UavInfoItem ui in _mUavInfoList)
            {
                bool isNameOk = HostConfig.CfgNameCheckAllSpace(ui.Name);
                bool isCommOk = HostConfig.CfgNameCheckAllSpace(ui.Comm);
                bool isCfgOk = true;

                string uavType = Str2UavType(ui.Type);

                // Types "3" and "4" need Comm to name an existing COM configuration unless Comm
                // contains the given substring; other types only get the blank-text checks.
                if (
                    (uavType == "3" || uavType == "4")
                    &&
                    (!HostConfig.ComConfigExists(ui.Comm))
                    && (ui.Comm == null || !ui.Comm.Contains("控车器"))
                    )
                {
                    isCommOk = false;
                }

                // Called after the list was cleared, while it is being rebuilt row by row.
                if (HostConfig.UavNameExists(ui.Name))
                {
                    isCfgOk = false;
                }

                if (isNameOk && isCommOk && isCfgOk)
                {
                    UAVConfig uavCfg = new UAVConfig
                    {
                        Name = ui.Name,
                        Type = (UAVTYPE) Convert.ToInt32(uavType),
                        ConnName = ui.Comm,
                        Remarks = ui.Remarks
                    };
                    HostConfig.Config.UAVs.Add(uavCfg);
                }
                else
                {
                    // All or nothing: rows already added are dropped, the copy is restored, and
                    // the reload below is skipped.
                    HostConfig.Config.UAVs.Clear();
                    HostConfig.Config.UAVs.AddRange(previousUavs);
                    MessageBox.Show("无响应名称或通讯方式");
                    return;
                }
            }

            // Reached only when every row passed.
            Common.LoadAllConfigFromMem(true);
        }

        private void BtnCfg_Click(object sender, RoutedEventArgs e)
        {
            SaveConfig();
            // Runs even when SaveConfig rejected a row.
            GMapConfig.Config.Save();

        }

        private void WinUAVManager_OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Reloads whether or not a save succeeded, then tells the main form the configuration
            // changed.
            Common.LoadAllConfigFromMem(true);
            Common.MainFrm.RaiseManagerConfigChanged();
            
        }
    }
}
