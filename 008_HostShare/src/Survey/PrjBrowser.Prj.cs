using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Input;
using Component.Survey;

namespace HostShare.Survey
{
    /// <summary>
    /// The project list of the browser: the project folders PrjAdmin finds (027).
    /// </summary>
    public partial class PrjBrowser
    {
        private readonly WaitInterface waitInterface = new WaitInterface();

        private void Init()
        {
            BtnSortByModify.IsChecked = true;
            SearchBtnByTxt();
        }

        /// <summary>
        /// Lists the projects whose name holds the search text, newest first by the chosen time.
        /// </summary>
        private void SearchBtnByTxt()
        {
            var items = PrjAdmin.Query(TextBoxSearch.Text);
            RenderPrjItem(BtnSortByCreate.IsChecked == true
                ? items.OrderByDescending(p => p.CreateTime)
                : items.OrderByDescending(p => Directory.GetLastWriteTime(Mission.External.GetPrjPath(p.Name))));
        }

        private static List<string> GetPrjNames()
        {
            return PrjAdmin.Query("").Select(p => p.Name).ToList();
        }

        /// <summary>
        /// The file dialogs open in the projects folder.
        /// </summary>
        private static void SetProjectsFolder(Microsoft.Win32.FileDialog dlg)
        {
            dlg.InitialDirectory = Path.GetFullPath(ExchangeConstant.TMP);
        }

        /// <summary>
        /// Runs a project operation with the wait cursor shown.
        /// </summary>
        private class WaitInterface
        {
            public bool Do(Func<bool> work)
            {
                Mouse.OverrideCursor = Cursors.Wait;
                try { return work(); }
                finally { Mouse.OverrideCursor = null; }
            }

            public void Do(Action work) => Do(() => { work(); return true; });

            public void Do(Action<object, object> work, object arg1, object arg2) => Do(() => work(arg1, arg2));
        }
    }
}
