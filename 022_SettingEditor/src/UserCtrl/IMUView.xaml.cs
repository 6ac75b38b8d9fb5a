using System.Windows;
using System.Windows.Controls;
using Component.UObj;

namespace SettingEditor.UserCtrl
{
    /// <summary>
    ///     IMUView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class IMUView
    {
        /// <summary>
        /// Only builds the empty grid declared in IMUView.xaml; holds no state.
        /// </summary>
        public IMUView()
        {
            InitializeComponent();
        }
    }
}
