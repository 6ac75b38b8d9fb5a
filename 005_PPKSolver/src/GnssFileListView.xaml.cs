/*
 * Keeps two lists of GNSS observation files, base and rover, in sync with ObjectStorage and passes
 * chosen files to SolverDataPubSub. Nothing reacts until Init wires the buttons, double-clicks and
 * Workbench events. Each edit saves the whole list as a new snapshot under a key ending in an
 * incremented version number, then saves that number. OnPrjLoadEvent reads the number back and
 * restores the matching snapshot. Double-clicking a base item publishes only that item, while a
 * rover double-click also publishes the whole base list and the chosen rover.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Component;

namespace PPKSolver
{
    /// <summary>
    /// GnssFileListView.xaml 的交互逻辑
    /// </summary>
    public partial class GnssFileListView : UserControl
    {
        public GnssFileListView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Call this once after construction, because each call attaches every handler again, so
        /// one click would then run its handler twice.
        /// </summary>
        public void Init()
        {
            this.BtnNew.Click += BtnNew_Click;
            this.BtnOpen.Click += BtnOpen_Click;
            this.BtnBaseAdd.Click += BtnBaseAdd_Click;
            this.BtnBaseClear.Click += BtnBaseClear_Click;
            this.BtnRoverAdd.Click += BtnRoverAdd_Click;
            this.BtnRoverDel.Click += BtnRoverDel_Click;
            this.BtnRoverClear.Click += BtnRoverClear_Click;
            this.BaseList.MouseDoubleClick += BaseList_MouseDoubleClick;
            this.RoverList.MouseDoubleClick += RoverList_MouseDoubleClick;
            Workbench.ProcDoneEvent += OnProcDoneEvent;
            Workbench.PrjLoadEvent += OnPrjLoadEvent;
        }

        static void OnProcDoneEvent(object p)
        {
        }

        void OnPrjLoadEvent()
        {
            // Both lists are emptied first, so a loaded project replaces the current entries
            // instead of adding to them.
            this.BaseList.Items.Clear();
            this.RoverList.Items.Clear();

            {
                // The stored version picks the snapshot: if BASE-VER holds 3, the list is read
                // from key BASE-DATA3.
                Int64 ver = ObjectStorage.GetInt64("BASE-VER");
                var lst = ObjectStorage.Restore<List<GnssFileItem>>("BASE-DATA" + ver.ToString());
                // If no list is restored, the base list stays empty.
                if (lst != null)
                {
                    foreach (var i in lst)
                        this.BaseList.Items.Add(i);
                }
            }

            {
                Int64 ver = ObjectStorage.GetInt64("ROVER-VER");
                var lst = ObjectStorage.Restore<List<GnssFileItem>>("ROVER-DATA" + ver.ToString());
                if (lst != null)
                {
                    foreach (var i in lst)
                        this.RoverList.Items.Add(i);
                }
            }
        }

        #region 新建和打开项目

        private void BtnNew_Click(object sender, RoutedEventArgs e)
        {
            Workbench.NewProject(0);
        }

        private void BtnOpen_Click(object sender, RoutedEventArgs e)
        {
            Workbench.OpenProject(0);
        }

        #endregion

        #region 基准文件界面

        private void BtnBaseAdd_Click(object sender, RoutedEventArgs e)
        {
            var openfiledialog = new Microsoft.Win32.OpenFileDialog
            {
                RestoreDirectory = true,
                Filter = GnssExecutor.rnxFilter
            };
            // ShowDialog returns a nullable bool, so this returns only on an explicit cancel.
            if (openfiledialog.ShowDialog() == false)
                return;
            // Multiselect is not set, so FileNames holds just the one chosen path.
            foreach (var i in openfiledialog.FileNames)
            {
                this.BaseList.Items.Add(new GnssFileItem(i));
            }

            // The snapshot is written before the version, so the version key only ever names a
            // snapshot that exists. From version 3 this writes BASE-DATA4, then sets BASE-VER to
            // 4. Older snapshots are left in place.
            Int64 ver = ObjectStorage.GetInt64("BASE-VER") + 1;
            List<GnssFileItem> lst = new List<GnssFileItem>();
            foreach (var i in this.BaseList.Items)
                lst.Add(i as GnssFileItem);
            ObjectStorage.Store("BASE-DATA" + ver.ToString(), lst);
            ObjectStorage.Store("BASE-VER", ver);
        }
        private void BtnBaseClear_Click(object sender, RoutedEventArgs e)
        {
            this.BaseList.Items.Clear();
            // An empty snapshot is stored too, so reloading the project keeps the list cleared.
            Int64 ver = ObjectStorage.GetInt64("BASE-VER") + 1;
            ObjectStorage.Store("BASE-DATA" + ver.ToString(), new List<GnssFileItem>());
            ObjectStorage.Store("BASE-VER", ver);
        }

        /// <summary>Shows the base file's points.</summary>
        private void BaseList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // If nothing is selected, null is passed to the subscriber. If there is no subscriber,
            // nothing happens.
            SolverDataPubSub.Instance.SelectedGnssFileProjectTree?.Invoke(this.BaseList.SelectedItem as GnssFileItem);
        }

        #endregion

        #region 流动站文件界面

        private void BtnRoverAdd_Click(object sender, RoutedEventArgs e)
        {
            var openfiledialog = new Microsoft.Win32.OpenFileDialog
            {
                RestoreDirectory = true,
                Filter = GnssExecutor.rnxFilter
            };
            if (openfiledialog.ShowDialog() == false)
                return;

            foreach (var i in openfiledialog.FileNames)
            {
                this.RoverList.Items.Add(new GnssFileItem(i));
            }

            // Uses the same versioned snapshot scheme as the base list, but with the ROVER keys.
            Int64 ver = ObjectStorage.GetInt64("ROVER-VER") + 1;
            List<GnssFileItem> lst = new List<GnssFileItem>();
            foreach (var i in this.RoverList.Items)
                lst.Add(i as GnssFileItem);
            ObjectStorage.Store("ROVER-DATA" + ver.ToString(), lst);
            ObjectStorage.Store("ROVER-VER", ver);
        }

        private void BtnRoverClear_Click(object sender, RoutedEventArgs e)
        {
            this.RoverList.Items.Clear();
            // Clearing also stores an empty snapshot, as the base clear does.
            Int64 ver = ObjectStorage.GetInt64("ROVER-VER") + 1;
            ObjectStorage.Store("ROVER-DATA" + ver.ToString(), new List<GnssFileItem>());
            ObjectStorage.Store("ROVER-VER", ver);
        }

        private void BtnRoverDel_Click(object sender, RoutedEventArgs e)
        {
            // SelectedIndex is -1 when no rover is selected, so deleting does nothing.
            int idx = this.RoverList.SelectedIndex;
            if (idx < 0)
                return;
            // The item below the removed one moves up to idx, so idx selects it.
            this.RoverList.Items.RemoveAt(idx);
            // If the last row was removed, the selection steps back one. With 3 items, deleting
            // index 2 leaves 2 items and selects index 1. Deleting the only item gives -1, and no
            // selection is set.
            if (idx >= this.RoverList.Items.Count)
                idx--;
            if (idx >= 0)
                this.RoverList.SelectedIndex = idx;

            Int64 ver = ObjectStorage.GetInt64("ROVER-VER") + 1;
            List<GnssFileItem> lst = new List<GnssFileItem>();
            foreach (var i in this.RoverList.Items)
                lst.Add(i as GnssFileItem);
            ObjectStorage.Store("ROVER-DATA" + ver.ToString(), lst);
            ObjectStorage.Store("ROVER-VER", ver);
        }

        /// <summary>Chooses the rover file to solve, against every base file listed, and shows its points.</summary>
        private void RoverList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var solverDataPubSub = SolverDataPubSub.Instance;
            // The base list is copied when the rover is double-clicked, so later base edits reach
            // the publisher only on the next double-click.
            solverDataPubSub.BaseFiles = this.BaseList.Items.Cast<GnssFileItem>().ToList();
            // This is null if no rover row is selected when the double-click occurs.
            solverDataPubSub.SelectedRevFile = this.RoverList.SelectedItem as GnssFileItem;
            solverDataPubSub.SelectedGnssFileProjectTree?.Invoke(solverDataPubSub.SelectedRevFile);
        }

        #endregion
    }
}
