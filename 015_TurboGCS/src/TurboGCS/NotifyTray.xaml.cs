/*
 * Keeps a horizontal strip of small icon rectangles, one for each plug-in title, with the owning
 * window stored in each rectangle's Tag. Double-clicking an icon shows or restores that window.
 * The strip's width is recalculated from the icon count after every add and remove.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using HostShare.Service;
using MahApps.Metro.Controls;

namespace TurboGCS
{
    /// <summary>
    ///     NotifyTray.xaml 的交互逻辑
    /// </summary>
    public partial class NotifyTray
    {
        public List<Rectangle> mTrayList = new List<Rectangle>();

        private const int TrayMargin = 2;

        private const int TrayWidth = 28;

        public NotifyTray()
        {
            InitializeComponent();
        }

        public void CreateTray(MetroWindow w, IPlugIn p)
        {
            if (p == null || w == null)
                return;
            var newTray = new Rectangle
            {
                Fill = new ImageBrush(p.Logo),
                Width = TrayWidth - 4,
                ToolTip = p.Title,
                Tag = w,
                Margin = new Thickness(TrayMargin)
            };
            //判断是否已经有过托盘
            if (mTrayList.Exists(r => p.Title == r.ToolTip as string))
                return;
            newTray.MouseLeftButtonDown += OnMouseLeftButtonDown;
            mPanel.Children.Add(newTray);
            mTrayList.Add(newTray);
            // Each icon takes TrayWidth plus one margin, plus an outer margin on both ends; for 3
            // icons this gives (28 + 2) * 3 + 2 * 2 = 94.
            Width = (TrayWidth + TrayMargin) * mTrayList.Count + TrayMargin * 2;
        }

        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Single clicks are ignored, so only a double click restores a window.
            if (e.ClickCount < 2)
                return;
            var index = mTrayList.IndexOf(sender as Rectangle);
            if (index < 0)
                return;
            var w = mTrayList[index].Tag as MetroWindow;
            if (w == null)
                return;
            if (!w.IsVisible)
                w.Show();
            if (w.WindowState == WindowState.Minimized)
                w.WindowState = WindowState.Normal;
        }

        public void RemoveTray(MetroWindow w, IPlugIn p)
        {
            if (p == null)
                return;
            Rectangle rect = null;
            // Matches by title alone, and only the first match is taken out of the panel.
            foreach (var r in mTrayList)
                if (p.Title == r.ToolTip as string)
                {
                    mPanel.Children.Remove(r);
                    rect = r;
                    break;
                }

            if (rect != null)
                mTrayList.Remove(rect);
            // The width is recalculated even when nothing matched; with no icons left it is 4.
            Width = (TrayWidth + TrayMargin) * mTrayList.Count + TrayMargin * 2;
        }
    }
}
