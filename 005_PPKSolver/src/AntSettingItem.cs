/*
 * Plain public-field record holding a name, R0, arrays L1 and L2, and dh.
 */
using System.Windows;
using Component.Share;

namespace PPKSolver
{
    public class AntSettingItem
    {
        public string Name;
        public double R0;
        public double[] L1;
        public double[] L2;
        public double dh;
    }
}
