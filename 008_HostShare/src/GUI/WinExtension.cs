/*
 * Extension helpers for the GUI. The message calls on windows and elements go to InfoBox's static
 * Error and Info. Inf builds a question box that is not yet shown, for the caller to show with
 * ShowDialog. The Tag methods read typed fields from DataRow cells and Json.NET tokens.
 */
using System.Data;
using System.Windows;
using Newtonsoft.Json.Linq;

namespace HostShare.GUI
{
    public static class WinExtension
    {
        public static void ShowErrInfo(this Window owner, string text)
        {
            InfoBox.Error(text);
        }

        public static void ShowInfoEx(this Window owner, string text)
        {
            InfoBox.Info(text);
        }

        /// <summary>
        /// 询问框：确定/取消，ShowDialog 返回 Yes 或 Cancel
        /// </summary>
        public static InfoBox Inf(this FrameworkElement owner, string caption, string text)
        {
            // The caption serves as both the window title and the label text, and Cancel is shown
            // in place of No.
            var box = new InfoBox(0, text) { Title = caption };
            box.LabInfo.Content = caption;
            box.BtnNo.Visibility = Visibility.Collapsed;
            box.BtnCancel.Visibility = Visibility.Visible;
            return box;
        }

        public static void InfoBoxOk(this FrameworkElement owner, string text)
        {
            InfoBox.Info(text);
        }

        public static int TagInt(this DataRow row, string name)
        {
            // Convert.ToInt32 accepts any convertible cell, such as a long or a numeric string; a
            // DBNull cell throws.
            return System.Convert.ToInt32(row[name]);
        }

        public static long TagLong(this DataRow row, string name)
        {
            return System.Convert.ToInt64(row[name]);
        }

        public static JToken Data(this JToken token, string name)
        {
            return token[name];
        }

        public static int TagInt(this JToken token, string name)
        {
            // A missing key or a JSON null gives a null int?, which reads as 0.
            return (int?)token[name] ?? 0;
        }

        public static string TagString(this JToken token, string name)
        {
            // Null when the key is missing.
            return (string)token[name];
        }

        public static JArray TagArray(this JToken token, string name)
        {
            // Null when the key is missing or its value is not an array.
            return token[name] as JArray;
        }
    }
}
