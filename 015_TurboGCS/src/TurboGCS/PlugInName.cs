/*
 * Derives a plug-in type name from its file name by dropping the four-character extension.
 */
namespace TurboGCS
{
    /// <summary>
    /// 插件文件名对应的插件类型名
    /// </summary>
    public static class PlugInName
    {
        public static string TypeName(string pgName)
        {
            // For example, abc.dll gives Abc.PlugIn.
            return pgName.Substring(0, 1).ToUpper() + pgName.Substring(1, pgName.Length - 5) + ".PlugIn";
        }
    }
}
