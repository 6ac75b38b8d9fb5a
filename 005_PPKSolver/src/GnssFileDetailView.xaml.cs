/*
 * Shows the selected GNSS file's revised points in a grid and drives the PPK workflow from its
 * toolbar buttons. The constructor subscribes to SolverDataPubSub's SelectedGnssFileProjectTree
 * delegate. A selection rebinds DetailGrid to that file's RevisedPoints. Import checks the rover
 * and base settings, receiver types and antenna frequencies before PPKHelper loads data.
 * Processing shows the progress window and waits for ProcDoneEvent, whose handler re-raises the
 * rover selection so the grid rebinds to the refreshed points. Save exports the table to a path
 * the user picks.
 */
using Component.Share;
using HostShare;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace PPKSolver
{
    /// <summary>
    /// GnssFileDetailView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class GnssFileDetailView : UserControl
    {
        /// <summary>
        /// The value _lopen returns when it cannot open the file.
        /// </summary>
        static readonly IntPtr HFILE_ERROR = new IntPtr(-1);

        /// <summary>
        /// Opened with mode 0 (read only) by FileIsOpen to probe whether a file can be opened.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern IntPtr _lopen(string lpPathName, int iReadWrite);

        [DllImport("kernel32.dll")]
        private static extern bool CloseHandle(IntPtr hObject);

        public GnssFileDetailView()
        {
            InitializeComponent();

            Init();
        }

        public void Init()
        {
            // Each call to Init adds one more handler, and every handler runs on each selection.
            SolverDataPubSub.Instance.SelectedGnssFileProjectTree
                += OnSelectGnssFile;

            // Hidden until the first non-null selection makes it visible.
            ToolBarGrid.Visibility = Visibility.Hidden;
        }

        void OnSelectGnssFile(GnssFileItem gfi)
        {
            if (gfi is null)
                return;

            // Only backslashes split the path: "C:\data\rov.obs" gives 3 parts, so ss is
            // "rov.obs". A path without a backslash is kept whole.
            var n = gfi.FilePath.Split('\\').Length;
            var ss = gfi.FilePath.Split('\\')[n - 1];

            PPKHelper.FileName = ss;

            if (true
                && gfi is not null
                )
            {
                // ItemsSource must be cleared first, because WPF throws on Items.Clear while
                // ItemsSource is set.
                DetailGrid.ItemsSource = null;
                DetailGrid.Items.Clear();

                // Queued on the dispatcher, so the grid is still empty when this method returns
                // and is filled later.
                Dispatcher.BeginInvoke(new Action(delegate {
                    ToolBarGrid.Visibility = Visibility.Visible;

                    DetailGrid.ItemsSource = gfi.RevisedPoints;

                    SolverDataPubSub.Instance.SignalToRender();
                }));
            }
        }

        /// <summary>
        /// Checks the same three conditions that the buttons test inline: a rover file and at least
        /// one base file.
        /// </summary>
        static bool IsPrjValid()
        {
            var solverDataPubSub = SolverDataPubSub.Instance;

            var revFile = solverDataPubSub.SelectedRevFile;
            var baseFiles = solverDataPubSub.BaseFiles;

            if (revFile is null)
                return false;

            if (baseFiles is null)
                return false;

            if (baseFiles.Count == 0)
                return false;

            return true;
        }

        void BtnImport_Click(object sender, RoutedEventArgs e)
        {
            var solverDataPubSub = SolverDataPubSub.Instance;

            var revFile = solverDataPubSub.SelectedRevFile;
            var baseFiles = solverDataPubSub.BaseFiles;

            if (revFile is null
                || baseFiles is null
                || baseFiles.Count == 0
                )
            {
                MessageBox.Show("Rover File is empty .. " + '\n' +
                                "Check Base File Rover File Setting", "ERROR",
                                MessageBoxButton.OK,
                                MessageBoxImage.Asterisk);

                return;
            }

            // 장비 미지원 종류 메세지박스
            int num = baseFiles.Count - 1;
            bool bReceiverSupport = true;
            // Each base is checked together with the rover's type. The first failing index stops
            // the import, and its message counts from 1. For example, a failure at i = 1 reports
            // "Base File 2", and an unsupported rover is reported as "Base File 1".
            for (int i = 0; i <= num; i++)
            {
                var recType = revFile.RecType;
                var baseFile = baseFiles[i];

                if (PPKHelper.Instance.HasRecType(recType) == false
                    || PPKHelper.Instance.HasRecType(baseFile.RecType) == false
                    )
                {
                    string message = "Base File " + (i + 1).ToString()
                                     + " The receiver is not supported / not match";

                    MessageBox.Show(message, "Platform.NET",
                                        MessageBoxButton.OK, MessageBoxImage.Asterisk);

                    bReceiverSupport = false;

                    return;
                }
            }

            if (bReceiverSupport == false)
            {
                return;
            }

            // 수신기 FreqID와 Hue(Rover안테나) 비교하여 L1, L2 다르면 에러
            var freqIds = new List<FreqID>();

            // A rover antenna type missing from AntennaList, or mapped to null, logs an error and
            // ends the import.
            if (true
                && AntennaBase.AntennaList.TryGetValue(revFile.AntType, out var antReverse)
                && antReverse is not null
                )
            {
                // Collects distinct frequency IDs and stops once more than two are held.
                foreach (var antHue in antReverse.AntHue.Values)
                {
                    freqIds.AddIfNotContains(antHue.FreqID);

                    if (freqIds.Count > 2)
                        break;
                }
            }
            else
            {
                Logger.Error(nameof(freqIds), "Rover Base files have mixed L1 / L1+L2 freq. Not supported");

                return;
            }

            // Declared outside the loop, so it gathers the IDs of all bases so far, and each base
            // is compared against that union.
            var freqIdBases = new List<FreqID>();

            foreach (var uri in baseFiles)
            {
                if (AntennaBase.AntennaList.TryGetValue(uri.AntType, out var antBase)
                    && antBase is not null
                    )
                {
                    foreach (var antHue in antBase.AntHue.Values)
                    {
                        freqIdBases.AddIfNotContains(antHue.FreqID);

                        if (freqIdBases.Count > 2)
                            break;
                    }

                    // For example, a rover with {L1, L2} against a first base with {L1} gives
                    // counts of 2 versus 1. A mismatch only logs a warning and leaves the loop,
                    // and LoadData still runs.
                    if (false
                        || freqIds.Count != freqIdBases.Count
                        || freqIds.Intersect(freqIdBases).Any() == false
                        )
                    {
                        Logger.Warn(nameof(BtnImport_Click), $"rover:{freqIds.Count},base:{freqIdBases.Count},match:{freqIds.Intersect(freqIdBases).Count()}");
                        break;
                    }
                }
                else
                {
                    // A base antenna missing from AntennaList ends the import without loading.
                    Logger.Error($"[MISSING ANTENNA]{uri.AntType}");
                    return;
                }
            }

            PPKHelper.Instance.LoadData();
        }

        void BtnSetting_Click(object sender, RoutedEventArgs e)
        {
            var solverDataPubSub = SolverDataPubSub.Instance;

            var revFile = solverDataPubSub.SelectedRevFile;
            var baseFiles = solverDataPubSub.BaseFiles;

            if (revFile is null
                || baseFiles is null
                || baseFiles.Count == 0
                )
            {
                MessageBox.Show("Rover File is empty .. " +
                                Environment.NewLine +
                                "Check Base File Rover File Setting", "ERROR",
                                MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else
            {
                // Runs before the dialog opens. ShowDialog blocks until the user closes the
                // dialog.
                ConfigIniCtrl.SetData();

                PPKOptionSetting pPKOptionSetting = new();
                pPKOptionSetting.Owner = Application.Current.MainWindow;
                pPKOptionSetting.ShowDialog();
            }
        }

        void BtnProc_Click(object sender, RoutedEventArgs e)
        {
            // Uses whichever FormProgress window is already open. If there is none, processing
            // still starts without progress display.
            var fc = Application.Current.Windows.OfType<FormProgress>().FirstOrDefault();
            fc?.Show();

            // Subscribed before Processing starts so completion is caught. OnProcDoneEvent removes
            // the handler again, so each click adds one handler that fires once.
            PPKHelper.Instance.ProcDoneEvent += OnProcDoneEvent;
            PPKHelper.Instance.Processing();
        }

        void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            LogManager.AddLog(LogManager.LOG_USER, LogManager.INFORM, "GnssFileDetailView BtnProc_Click");

            SaveFileDialog saveFileDialog = new SaveFileDialog();
            try
            {
                bool? bResult = saveFileDialog.ShowDialog();
                // A cancelled dialog returns false, and a null result counts as cancel, so neither
                // exports anything.
                if (bResult ?? false)
                {
                    string path = saveFileDialog.FileName.ToString();

                    Export.SaveTableData(path);
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the dialog or the export are logged and shown to the user, not
                // rethrown.
                Logger.Error(nameof(BtnSave_Click), ex.Message);
                MessageBox.Show("Save failed .. " + Environment.NewLine + ex.Message, "ERROR",
                                MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Returns -1 if the file does not exist, 0 if _lopen fails on an existing file, and 1 if
        /// it opened. In that last case the handle is closed at once.
        /// </summary>
        private static int FileIsOpen(object fileFullName)
        {
            int result;
            if (!File.Exists(fileFullName.ToString()))
            {
                result = -1;
            }
            else
            {
                IntPtr hfileRcv = GnssFileDetailView._lopen(fileFullName.ToString(), 0);
                if (hfileRcv == GnssFileDetailView.HFILE_ERROR)
                {
                    result = 0;
                }
                else
                {
                    GnssFileDetailView.CloseHandle(hfileRcv);
                    result = 1;
                }
            }
            return result;
        }

        static void DoRender()
        {
            SolverDataPubSub.Instance.SignalToRender();
        }

        // 작업 완료
        void OnProcDoneEvent(PPKHelper p)
        {
            // Detached first so the next Processing run does not stack handlers.
            p.ProcDoneEvent -= OnProcDoneEvent;

            var fc = Application.Current.Windows.OfType<FormProgress>().FirstOrDefault();
            if (fc is not null)
            {
                fc.SetPB(100);
                fc.SetMessage("Done");
                fc.Hide();
                // Reset to 0 after hiding, so the next run starts from an empty bar.
                fc.SetPB(0);
            }

            Dispatcher.BeginInvoke(new Action(delegate {
                var solverDataPubSub = SolverDataPubSub.Instance;
                // Invokes the selection delegate directly with the rover file, which reruns
                // OnSelectGnssFile and any other subscribers. A null rover file makes
                // OnSelectGnssFile return without rebinding.
                solverDataPubSub.SelectedGnssFileProjectTree(solverDataPubSub.SelectedRevFile);
                SolverDataPubSub.Instance.SignalToRender();
            }));

            Logger.Info("result", "end");
        }
    }
}
