/*
 * User control pairing a shape painted by a drawing brush with a text label, exposed as two
 * settable properties.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace HostShare.GUI {
    /// <summary>
    /// ImgLabel.xaml 的交互逻辑
    /// </summary>
    public partial class ImgLabel : UserControl {
        public ImgLabel() {
            InitializeComponent();
        }
        public string Info {
            get => LabCtrl.Content.ToString();
            set => LabCtrl.Content = value;
        }
        /// <summary>
        /// The getter casts Fill, so it throws if the shape was filled with another brush type.
        /// </summary>
        public DrawingBrush Img {
            get => (DrawingBrush)ImgCtrl.Fill;
            set => ImgCtrl.Fill = value;
        }
    }
}
