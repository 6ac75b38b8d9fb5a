/*
 * Shows a fixed-size, screen-centred window holding only a progress bar while one file downloads,
 * then reports the outcome through the caller's callbacks. Download opens the window itself and
 * closes it on both paths before calling onError with the exception's message or onDone, so
 * neither callback runs with the window still open.
 */
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Component.Share;
using HostShare.Cloud.Common;

namespace LogView
{
    /// <summary>
    /// A progress window for a download from the cloud server: the file of a channel, from
    /// GetCloudUrl()/channel/file into the program's Download folder.
    /// </summary>
    public class MetroProgressDialog : Window
    {
        private readonly ProgressBar _mBar = new ProgressBar { Height = 16, Margin = new Thickness(16), Width = 320 };

        public MetroProgressDialog(string title)
        {
            Title = title;
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            Content = _mBar;
        }

        public async Task Download(string file, string channel, Func<Task> onDone, Func<string, Task> onError)
        {
            Show();
            try
            {
                using (var web = new WebClient())
                {
                    // Each progress report moves the bar to the download's percentage.
                    web.DownloadProgressChanged += (s, e) => _mBar.Value = e.ProgressPercentage;
                    await web.DownloadFileTaskAsync(new Uri($"{GeneralMethod.GetCloudUrl()}/{channel}/{file}"),
                        Path.Combine(SysShare.GetSubdir("Download"), file));
                }
            }
            catch (Exception ex)
            {
                Close();
                await onError(ex.Message);
                return;
            }
            // onDone runs outside the try, so an exception it throws reaches the caller instead of
            // onError.
            Close();
            await onDone();
        }
    }
}
