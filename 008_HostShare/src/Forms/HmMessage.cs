/*
 * Shows a message box with one OK button and a caption and icon fixed per level; the constructor
 * is private, so the static levels such as Warning are the only instances.
 */
using System.Windows;

namespace HostShare.Forms
{
    /// <summary>
    /// Message boxes by level: HmMessage.Warning.Show(text).
    /// </summary>
    public class HmMessage
    {
        private readonly string _mCaption;
        private readonly MessageBoxImage _mImage;

        private HmMessage(string caption, MessageBoxImage image)
        {
            _mCaption = caption;
            _mImage = image;
        }

        public static HmMessage Warning { get; } = new HmMessage("警告", MessageBoxImage.Warning);

        public MessageBoxResult Show(string text)
        {
            return MessageBox.Show(text, _mCaption, MessageBoxButton.OK, _mImage);
        }
    }
}
