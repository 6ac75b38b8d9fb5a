/*
 * A WPF page that asks the user to pick a folder when constructed and shows the chosen path in
 * TbSelected. A button then builds a batch command from the names of that folder's subfolders and
 * writes it to APP\CF.bat inside the folder. It moves every .bat file from that APP folder into
 * the working directory's Data folder and shows the moved CF.bat, plus three app settings, in TBc.
 * Because the button handler reads TbSelected, it depends on PageInit having run first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Configuration;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System.Windows.Media.Animation;

namespace CCIndex
{
    /// <summary>
    /// PageModel.xaml 的交互逻辑
    /// </summary>
    public partial class PageModel : Page
    {
        public PageModel()
        {
            InitializeComponent();
            PageInit();

            return;
        }
        public PageModel(MainWindow mainWindow) : this()
        {
        }

        private void PageLoaded(object sender, RoutedEventArgs e)
        {
            return;

        }

        public void PageInit()
        {

            ModelGridsInfo ModelGridsClass = new ModelGridsInfo();


            TbSelected.Text = "Demo";

            // The models and the import scripts are kept in the Data folder.
            Directory.CreateDirectory(Environment.CurrentDirectory + "\\Data");
            List<string> inputPaths = new List<string>(Directory.GetFiles(Environment.CurrentDirectory + "\\Data", "*.xlsx"));

            try
            {
                FolderBrowserDialog dialog = new FolderBrowserDialog();


                dialog.Description = "Please select a folder";
                // The folder dialog opens only after the user confirms this prompt. On Cancel, or
                // if the dialog is dismissed, TbSelected keeps "Demo".
                if (MessageBoxResult.OK == (System.Windows.MessageBox.Show("Please select a folder", "System Tips", MessageBoxButton.OKCancel, MessageBoxImage.Warning)))
                {
                    if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        if (dialog.SelectedPath == Environment.CurrentDirectory)
                        {
                            System.Windows.MessageBox.Show("Please select another folder", "Info", MessageBoxButton.OK, MessageBoxImage.Error);
                            // Picking the working directory itself restarts PageInit, so the
                            // prompt repeats until another folder is chosen or the user cancels.
                            // The return keeps the outer call from going on.
                            PageInit();
                            return;
                        }
                        else
                            TbSelected.Text = dialog.SelectedPath;

                    }
                }

            }
            catch (Exception err)
            {
                System.Windows.MessageBox.Show(err.Message.ToString(), "Info", MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }

        private void BtnDataFilesClick(object sender, RoutedEventArgs e)
        {
            var filesCF = "@echo off\r\ncd %CD%\\Data\r\n" + "cfldr9 -cfpath [CF]V1\\Custom_FB_0.cf -scip localhost -sc 34952 -bfpath BINARY -re";

            // Only direct subfolder names are used, each appended after a backslash to the end of
            // the command. For example, subfolders A and B make the line end in "-re\A\B".
            var filesXXXXX = from file in new DirectoryInfo(TbSelected.Text).GetDirectories() select file.Name;
            foreach (var file in filesXXXXX)
            {
                filesCF += "\\" + file;
            }
            filesCF += "\r\npause";

            TBcomand.Text = filesCF;

            // The APP subfolder must already exist under the selected folder, because WriteAllText
            // does not create directories.
            System.IO.File.WriteAllText(@TbSelected.Text + "\\APP\\CF.bat", filesCF);

            string[] sss = Directory.GetFiles(TbSelected.Text + "\\APP\\", "*.bat");

            foreach (var a in sss)
            {
                var bb = System.Environment.CurrentDirectory + "\\Data\\" + System.IO.Path.GetFileName(a);
                // File.Move throws if the target exists, so any file of the same name in Data is
                // deleted first.
                if (System.IO.File.Exists(bb))
                    System.IO.File.Delete(bb);

                System.IO.File.Move(a, bb);

            }
            TBc.Dispatcher.Invoke(delegate
            {
                //字符串属性
                var textRange = new System.Windows.Documents.TextRange(TBc.Document.ContentStart, TBc.Document.ContentEnd);

                // CF.bat is read from Data because the move above has just placed it there.
                textRange.Text = System.IO.File.ReadAllText(System.Environment.CurrentDirectory + "\\Data\\CF.bat") +
                ConfigurationSettings.AppSettings["TextBox01_Info1"] + ConfigurationSettings.AppSettings["TextBox01_Info2"] + ConfigurationSettings.AppSettings["TextBox01_Info3"]
          ;

            });

        }

        private void BtnCopyClick(object sender, RoutedEventArgs e)
        {
            // If no folder was chosen, this copies "Demo".
            System.Windows.Clipboard.SetDataObject(TbSelected.Text);
        }
    }
}
