using System;
using Microsoft.Win32;

namespace PPKSolver
{
    /// <summary>The open project: creating and opening project files, and the events around them.</summary>
    public static class Workbench
    {
        private const string PrjFilter = "PPK项目|*.ppk";

        /// <summary>The open project; before one is created or opened, an unsaved one.</summary>
        public static PrjItem CurPrj { get; private set; } = new PrjItem();

        /// <summary>Raised after a project is created or opened.</summary>
        public static event Action PrjLoadEvent;

        /// <summary>Raised with the solver when a solve ends.</summary>
        public static event Action<object> ProcDoneEvent;

        /// <summary>Asks for a new project file (prjType 0 is the PPK project, the only kind) and opens it.</summary>
        public static void NewProject(int prjType)
        {
            var dlg = new SaveFileDialog { Filter = PrjFilter };
            if (dlg.ShowDialog() == true)
                Load(dlg.FileName);
        }

        /// <summary>Asks for a project file (prjType as in NewProject) and opens it.</summary>
        public static void OpenProject(int prjType)
        {
            var dlg = new OpenFileDialog { Filter = PrjFilter };
            if (dlg.ShowDialog() == true)
                Load(dlg.FileName);
        }

        /// <summary>Opens the project file (a new one when it does not exist) and raises PrjLoadEvent.</summary>
        public static void Load(string filePath)
        {
            ObjectStorage.Open(filePath);
            CurPrj = new PrjItem();
            PrjLoadEvent?.Invoke();
        }

        internal static void OnProcDone(object solver)
        {
            ProcDoneEvent?.Invoke(solver);
        }
    }
}
