using System.Diagnostics;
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

        public void Update(UObjAdmin admin)
        {
        }

        public void Render(UObjAdmin admin)
        {
            // Store the admin first, because selecting index 0 raises SelectionChanged, and its
            // ShowData reads _mAdmin.
            _mAdmin = admin;
            CbxPidLoop.SelectedIndex = 0;
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ShowData();
        }

        private void ShowData()
        {
            // The combo items must be UAVTYPE values, or this cast throws.
            var avType = (UAVTYPE) CbxPidLoop.SelectedValue;

            var info = _mAdmin.GetPidLoopInfo(avType);
            // On a null result, the boxes keep showing the previous loop's values.
            if (info == null)
            {
                Debug.WriteLine($"Pid info is null for {avType}.");
                return;
            }

            // Gains show seven decimals, e.g. 0.0125 appears as "0.0125000".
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
