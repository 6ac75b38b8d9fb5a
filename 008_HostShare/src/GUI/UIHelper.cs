/*
 * Static WPF helpers for walking element trees, converting colours to and from strings, checking
 * for design mode, drawing arcs, rendering a brush into a bitmap and loading image and cursor
 * resources. Three tree searches go depth-first through child elements. The visual-tree iterator
 * returns every match. The visual and logical finders return the first element of the requested
 * type whose Name matches. DrawArc is the only public method that relies on another:
 * CreateArcDrawing builds the geometry that DrawArc paints. The class keeps no state, so calls can
 * come in any order.
 */
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Brush = System.Windows.Media.Brush;
using Brushes = System.Windows.Media.Brushes;
using MessageBox = System.Windows.MessageBox;
using Point = System.Windows.Point;

namespace HostShare.GUI
{
    public static class UIHelper
    {

        /// <summary>
        /// 递归查找子元素
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="depObj"></param>
        /// <returns></returns>
        public static IEnumerable<T> FindVisualChildren<T>(
            DependencyObject depObj)
            where T : DependencyObject
        {
            // A null root yields nothing; the child count is read again on every pass of the loop.
            if (depObj != null)
            {
                for (var i = 0;
                    i < VisualTreeHelper.GetChildrenCount(depObj);
                    i++)
                {
                    var child = VisualTreeHelper.GetChild(depObj, i);

                    // Pre-order walk: a matching child is yielded before its descendants, and its
                    // descendants are still searched, so nested matches all appear; being an
                    // iterator, the tree is only walked as far as the caller enumerates.
                    if (child != null && child is T)
                    {
                        yield return (T)child;
                    }

                    foreach (var childOfChild in
                        FindVisualChildren<T>(child))
                    {
                        yield return childOfChild;
                    }
                }
            }
        }

        /// <summary>
        /// 查找逻辑子对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static T GetLogicalChildObject<T>(DependencyObject obj, string name)
                where T : FrameworkElement
        {
            // Logical children can be plain objects such as strings; the `as` cast turns them into
            // null, and this check ends the recursion there.
            if (obj == null) return null;

            // 获取当前元素的所有逻辑子元素（包括 TabItem）
            System.Collections.IEnumerable children =
                LogicalTreeHelper.GetChildren(obj);

            foreach (object child in children)
            {
                // A null or empty name accepts the first element of type T; on a match the search
                // returns at once without looking inside that element.
                if (child is T t && (t.Name == name || string.IsNullOrEmpty(name)))
                {
                    return t; // 找到目标 TabItem
                }

                // 递归查找子元素
                T result = GetLogicalChildObject<T>(child as DependencyObject, name);
                if (result != null) return result;
            }

            return null; // 未找到
        }

        /// <summary>
        /// 查找子对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static T GetChildObject<T>(DependencyObject obj, string name) where T : FrameworkElement
        {
            if (obj == null) return null;

            // 传统 XAML/代码创建的UI 使用 VisualTreeHelper.GetChildrenCount
            int childrenCount = VisualTreeHelper.GetChildrenCount(obj);
            for (int i = 0; i < childrenCount; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);

                // UserControl 是 FrameworkElement，可以用 is T
                if ((child is T frameworkChild) && (frameworkChild.Name == name || string.IsNullOrEmpty(name)))
                {
                    return frameworkChild;
                }

                // 递归深入子控件
                var result = GetChildObject<T>(child, name);
                if (result != null) return result;
            }

            return null;
        }

        /// <summary>
        /// 转换颜色并为字符串，如 #FF070707
        /// </summary>
        /// <param name="cl"></param>
        /// <returns></returns>
        public static string Color2Str(Color cl)
        {
            // Writes alpha first, then red, green and blue, each as two hex digits; e.g. A=255,
            // R=16, G=32, B=48 gives "#FF102030", which Str2Color parses back to the same colour.
            return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", cl.A, cl.R, cl.G, cl.B);
        }

        /// <summary>
        /// 字符串转颜色 #FF070707
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static Color Str2Color(string str)
        {
            // Null or empty input yields opaque white rather than an exception; other text goes to
            // ColorConverter, which throws on a string it cannot parse.
            if (string.IsNullOrEmpty(str))
                return Color.FromArgb(255, 255, 255, 255);
            return (Color)System.Windows.Media.ColorConverter.ConvertFromString(str);
        }

        /// <summary>
        /// 测试程序是否在设计时，影响工具条的应用
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static bool InDesignMode(DependencyObject obj)
        {
            return System.ComponentModel.DesignerProperties.GetIsInDesignMode(obj);
        }

        //Function to draw arc
        /// <summary>
        /// 画圆弧的方法
        /// </summary>
        /// <param name="dc"></param>
        /// <param name="pen"></param>
        /// <param name="brush"></param>
        /// <param name="rect"></param>
        /// <param name="startDegrees"></param>
        /// <param name="sweepDegrees"></param>
        public static void DrawArc(DrawingContext dc, Pen pen, Brush brush, Rect rect, double startDegrees,
            double sweepDegrees)
        {
            // Both brush and pen apply to the whole group from CreateArcDrawing: the full ellipse,
            // both radius lines and the arc.
            dc.DrawGeometry(brush, pen, CreateArcDrawing(rect, startDegrees, sweepDegrees).Geometry);
        }

        //Create arc drawing. This function is used by DrawArc function
        /// <summary>
        /// 创建圆弧
        /// </summary>
        /// <param name="rect"></param>
        /// <param name="startDegrees"></param>
        /// <param name="sweepDegrees"></param>
        /// <returns></returns>
        private static GeometryDrawing CreateArcDrawing(Rect rect, double startDegrees, double sweepDegrees)
        {
            // Angles are in degrees and are turned into radians; WPF's y axis points down, so
            // growing angles move clockwise on screen. Example: rect (0,0,100,100), start 0, sweep
            // 90 gives centre (50,50), start point (100,50) and end point about (50,100).
            double radiusX = rect.Width / 2;
            double radiusY = rect.Height / 2;
            Point center = new(rect.Left + radiusX, rect.Top + radiusY);

            double x1 = center.X + (Math.Cos(startDegrees * Math.PI / 180) * radiusX);
            double y1 = center.Y + (Math.Sin(startDegrees * Math.PI / 180) * radiusY);

            double x2 = center.X + (Math.Cos((startDegrees + sweepDegrees) * Math.PI / 180) * radiusX);
            double y2 = center.Y + (Math.Sin((startDegrees + sweepDegrees) * Math.PI / 180) * radiusY);

            GeometryGroup gpGroup = new();

            // The full ellipse is part of the group, so it is drawn as well as the two radii and
            // the arc.
            EllipseGeometry elGeom = new(rect);
            gpGroup.Children.Add(elGeom);

            LineGeometry l1 = new(center, new Point(x1, y1));
            gpGroup.Children.Add(l1);

            LineGeometry l2 = new(center, new Point(x2, y2));
            gpGroup.Children.Add(l2);

            ArcSegment arSegment = new()
            {
                Point = new Point(x2, y2),
                Size = new Size(radiusX, radiusY),
                IsLargeArc = Math.Abs(sweepDegrees) >= 180
            };

            // A positive sweep runs clockwise; zero and negative sweeps take the counterclockwise
            // branch.
            if (sweepDegrees > 0)
            {
                arSegment.SweepDirection = SweepDirection.Clockwise;
            }
            else
            {
                arSegment.SweepDirection = SweepDirection.Counterclockwise;
            }

            PathFigure pf = new()
            {
                StartPoint = new Point(x1, y1),
                Segments = { arSegment }
            };
            PathGeometry pg = new();
            pg.Figures.Add(pf);
            gpGroup.Children.Add(pg);
            GeometryDrawing drawing = new()
            {
                Geometry = gpGroup
            };
            return drawing;
        }

        /// <summary>
        /// 创建一定大小的光标
        /// </summary>
        /// <param name="drawingBrush"></param>
        /// <param name="size"></param>
        /// <param name="dpi"></param>
        /// <returns></returns>
        public static BitmapSource BitmapSourceFromBrush(Brush drawingBrush, int size = 32, int dpi = 96)
        {
            // The Border is not in any visual tree, so Measure and Arrange must run before Render
            // or it would have no layout size to draw at.
            var b = new System.Windows.Controls.Border {BorderThickness = new Thickness(0), Width = size, Height = size};

            b.Background = drawingBrush;
            var target = new RenderTargetBitmap(size, size, dpi, dpi, PixelFormats.Pbgra32);
            b.Measure(new Size(size, size));
            b.Arrange(new Rect(0.0, 0.0, size, size));
            target.Render(b);

            // Freezing makes the bitmap read-only, so it can be shared and used from other
            // threads.
            target.Freeze();

            return target;
        }

        /// <summary>
        /// 程序集中的图片资源，如 "Planner;component/Resources/logo.png"
        /// </summary>
        public static BitmapImage GetImageResource(string path)
        {
            // The path is appended to the application pack URI as given, and every call creates a
            // new BitmapImage with no caching.
            return new BitmapImage(new Uri("pack://application:,,,/" + path));
        }

        /// <summary>
        /// 定制光标
        /// </summary>
        /// <returns></returns>
        public static Cursor CusCursor()
        {
            // Each call builds a new Cursor from the bytes of the SelArrow resource, read through
            // a memory stream.
            return new Cursor(new MemoryStream(Properties.Resources.SelArrow));
        }
    }
}
