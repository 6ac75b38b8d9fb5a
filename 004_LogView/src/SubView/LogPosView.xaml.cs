/*
 * A WPF user control that hands a table of log positions to its MapControl for display and clears
 * that map on request. Both fields are static, so every instance shares the same table and clear
 * flag.
 */
using System;
using System.Data;
using HostShare;
using System.Windows;
using System.Windows.Controls;

namespace LogView.SubView
{
    public partial class LogPosView : UserControl
    {
        /// <summary>
        /// Shared by all instances; each call to the table-taking constructor replaces the
        /// previously stored table.
        /// </summary>
        private static DataTable _mPosData = new DataTable();
        private static bool _mNeedClear = true;

        public LogPosView()
        {
            try
            {
                // A failure while building the XAML tree only writes its stack trace to debug
                // output, so construction still returns a control.
                InitializeComponent();
               
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex.StackTrace);
            }
        }

        /// <summary>
        /// Shows the positions of a converted log.
        /// </summary>
        public LogPosView(DataTable posData) : this()
        {
            _mPosData = posData;
            // MapControl is usable here because this() has already run InitializeComponent.
            MapControl.Bind(posData);
        }

        internal void ClearData()
        {
            Clear();
        }

        internal void OnLoadDone(object sender)
        {
        }

        internal void Clear()
        {
            MapControl.Clear();
            // The flag is static, so setting it marks every instance.
            _mNeedClear = true;
        }

       

        private static void OnVisualRangeChanged(double start, double end)
        {
           
        }

        private static void OnDoubleClickPoint(double ts)
        {
        }

        
        private static void ShowShutter()
        {
           
        }

         private static void ShowBinLogTrace()
        {
           
        }

        private static void ShowGpsTrace()
        {
           
        }

        private static void ShowInsTrace()
        {
           
        }
    }
}
