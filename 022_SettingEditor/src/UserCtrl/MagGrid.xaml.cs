namespace SettingEditor.UserCtrl
{
    /// <summary>
    ///     MagGrid.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MagGrid
    {
        /// <summary>
        /// Only builds the empty grid declared in MagGrid.xaml; holds no state.
        /// </summary>
        public MagGrid()
        {
            InitializeComponent();
        }
    }
}
