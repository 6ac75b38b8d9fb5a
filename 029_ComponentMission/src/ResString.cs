/*
 * Looks up texts by key in the resources that belong to this type.
 */
using System.Resources;

namespace Component.Mission
{
    /// <summary>
    /// The texts in ResString.resx.
    /// </summary>
    static class ResString
    {
        static readonly ResourceManager s_Res = new ResourceManager(typeof(ResString));

        public static string GetResString(string key)
        {
            // Returns null when the key is not found.
            return s_Res.GetString(key);
        }
    }
}
