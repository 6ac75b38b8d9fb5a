/*
 * Lets the user pick one aircraft of the host's fleet by name, connect it, and close with its data
 * link in MTPLink. The constructor fills the combo box with the names in UAVAdmin.UavList and
 * preselects the current aircraft. The button runs OnConnect: an aircraft already connected
 * finishes at once, otherwise UAVUtil.Connect starts the link and its connected or failed event,
 * queued onto the window's thread, either finishes or reports the failure in the info line.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Component.TPLinkNS;
using Component.UAV;
using HostShare.UAV;

namespace PluginAbs
{
    /// <summary>
    /// Picks an aircraft of the fleet and connects it; MTPLink is its link once connected, null
    /// when the window is closed before.
    /// </summary>
    public class Connect : Window
    {
        private readonly ComboBox _mUavs = new ComboBox { Margin = new Thickness(4), MinWidth = 160 };
        private readonly TextBlock _mInfo = new TextBlock { Margin = new Thickness(4) };

        public TPLink MTPLink { get; private set; }

        public Connect(Window owner, Window parent)
        {
            Owner = owner;
            Title = parent.Title + " - 连接";
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            _mUavs.ItemsSource = UAVAdmin.UavList.Select(u => u.Name).ToList();
            _mUavs.SelectedItem = UAVAdmin.CurUav?.Name;
            var btn = new Button { Content = "连接", Margin = new Thickness(4), MinWidth = 80 };
            btn.Click += (s, e) => OnConnect();
            var row = new StackPanel { Orientation = Orientation.Horizontal };
            row.Children.Add(_mUavs);
            row.Children.Add(btn);
            var panel = new StackPanel { Margin = new Thickness(8) };
            panel.Children.Add(row);
            panel.Children.Add(_mInfo);
            Content = panel;
        }

        private void OnConnect()
        {
            // The aircraft is matched by name, so the first in the list with the selected name is
            // used.
            var item = UAVAdmin.UavList.FirstOrDefault(u => u.Name == (string)_mUavs.SelectedItem);
            if (item == null) return;
            if (item.IsConnected)
            {
                Done(item);
                return;
            }

            _mInfo.Text = "正在连接...";
            if (!UAVUtil.Connect(item))
            {
                _mInfo.Text = "无法连接";
                return;
            }
            // BeginInvoke queues Done onto the window's thread, where Close has to run.
            item.EvConnected += s => Dispatcher.BeginInvoke(new System.Action(() => Done(item)));
            item.EvConnectFail += s => Dispatcher.BeginInvoke(new System.Action(() => _mInfo.Text = "连接失败"));
        }

        private void Done(UAVItem item)
        {
            // MTPLink stays null if the window is closed any other way, which tells the caller
            // that no link was made.
            MTPLink = item.DataLink;
            Close();
        }
    }
}
