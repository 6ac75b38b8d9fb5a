using System.Windows;

namespace SettingEditor
{
  public partial class App : Application
  {
  }
}
