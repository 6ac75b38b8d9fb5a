using System.Windows;

namespace PPKSolver
{
    /// <summary>The PPK post-processing program; TurboGCS and the Launcher start it as PPKSolver.exe.</summary>
    public partial class App : Application
    {
    }
}
