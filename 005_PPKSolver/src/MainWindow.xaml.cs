using System.Windows;

namespace PPKSolver
{
    /// <summary>
    /// The program's window: file lists, the selected file's points, the map with its legend and the
    /// status bar. The detail view wires itself; the list and map views are wired here, once.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            FileListView.Init();
            MapView.Init();
            // Processing shows this window when it finds one (GnssFileDetailView.BtnProc_Click).
            new FormProgress { Owner = this };
        }

        private void BtnPrjSetting_Click(object sender, RoutedEventArgs e)
        {
            new WinSetting(Workbench.CurPrj) { Owner = this }.ShowDialog();
        }
    }
}
