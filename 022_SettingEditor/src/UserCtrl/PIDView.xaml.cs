/*
 * Edits one PID loop at a time from an aircraft's object administrator. init fills the combo with
 * the named loops of UAV and calls Render, which stores the administrator and selects the first
 * loop. ShowData then copies that loop's gains and limits into the text boxes, and Update or
 * Commit parse them back into a new PidLoopInfo for the selected loop number. UAV must be set
 * before init, and Render must run before ShowData can read anything.
 */
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Component.UObj;

namespace SettingEditor.UserCtrl
{
    /// <summary>
    ///     PIDView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PIDView
    {
        private UObjAdmin _mAdmin;

        public PIDView()
        {
            InitializeComponent();
        }

        internal IBasePage OwnerPage { get; set; }

        /// <summary>
        /// The aircraft whose loops the list offers (set before init).
        /// </summary>
        public Component.UAV.UAVBase UAV { get; set; }

        /// <summary>
        /// Lists the PID loops of the aircraft's type and shows the first.
        /// </summary>
        public void init()
        {
            CbxPidLoop.DisplayMemberPath = "Value";
            CbxPidLoop.SelectedValuePath = "Key";
            // Probes loop numbers 0 to 31 and stops at the first without a name, so if loop 6 has
            // none only loops 0 to 5 are listed, even when later numbers have names.
            CbxPidLoop.ItemsSource = Enumerable.Range(0, 32).Select(i => new { Key = i, Value = UAV.UObjAdmin.GetPidLoopInfo(i)?.Name })
                .TakeWhile(loop => loop.Value != null).ToList();
            Render(UAV.UObjAdmin);
        }

        /// <summary>
        /// Writes the shown loop's boxes into the aircraft's objects.
        /// </summary>
        public void Commit(Component.UAV.UAVBase uav)
        {
            Update(uav.UObjAdmin);
        }

        public void Update(UObjAdmin admin)
        {
            if (CbxPidLoop.SelectedValue == null) return;
            admin.SetPidLoopInfo((int)CbxPidLoop.SelectedValue, new PidLoopInfo
            {
                Kp = float.Parse(EdtKp.Text), Ki = float.Parse(EdtKi.Text), Kd = float.Parse(EdtKd.Text), Kff = float.Parse(EdtKff.Text),
                Cutoff = float.Parse(EdtCutoff.Text), ILimit = float.Parse(EdtILimit.Text), Max = float.Parse(EdtMax.Text), Min = float.Parse(EdtMin.Text)
            });
        }

        public void Render(UObjAdmin admin)
        {
            _mAdmin = admin;
            // With index 0 already selected no selection change occurs, so the data is shown
            // directly; otherwise moving to 0 leaves the display to the selection-change handler.
            if (CbxPidLoop.SelectedIndex == 0)
                ShowData();
            else
                CbxPidLoop.SelectedIndex = 0;
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ShowData();
        }

        private void ShowData()
        {
            // The combo's value is the loop number.
            if (CbxPidLoop.SelectedValue == null) return;
            var loop = (int) CbxPidLoop.SelectedValue;

            var info = _mAdmin.GetPidLoopInfo(loop);
            if (info == null)
            {
                Debug.WriteLine($"Pid info is null for {loop}.");
                return;
            }

            // F07 shows seven decimals, so 0.5 appears as "0.5000000".
            EdtKp.Text = $"{info.Kp:F07}";
            EdtKi.Text = $"{info.Ki:F07}";
            EdtKd.Text = $"{info.Kd:F07}";
            EdtKff.Text = $"{info.Kff:F07}";
            EdtCutoff.Text = info.Cutoff.ToString();
            EdtILimit.Text = info.ILimit.ToString();
            EdtMax.Text = info.Max.ToString();
            EdtMin.Text = info.Min.ToString();
        }
    }
}
