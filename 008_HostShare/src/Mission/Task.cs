using Component.Survey;

namespace HostShare.Mission
{
    /// <summary>
    /// The survey project the program works on.
    /// </summary>
    public class Task
    {
        private static readonly Task Instance = new Task();

        public static Task GetInstance() => Instance;

        public string CurrentTask { get; private set; }

        /// <summary>
        /// Selects the project of that name in PrjAdmin; no name keeps the current one.
        /// </summary>
        public void SetCurrentTask(string name)
        {
            if (string.IsNullOrEmpty(name))
                return;
            CurrentTask = name;
            PrjAdmin.SelectSurvey(name);
        }
    }
}
