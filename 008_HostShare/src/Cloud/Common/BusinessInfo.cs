/*
 * Holds login and style state in one shared instance. Values are stored as strings under one
 * registry key, in either the current-user or the local-machine hive. LoadSytle fills Style, using
 * "" when nothing is stored, and module checks are handed to MdfAuthFunction.
 */
using Microsoft.Win32;

namespace HostShare.Cloud.Common
{
    /// <summary>
    /// 登录与样式信息，保存在注册表 Software\TurboGCS 下（当前用户或本机）
    /// </summary>
    public class BusinessInfo
    {
        private const string KeyPath = @"Software\TurboGCS";

        public static BusinessInfo Instance { get; } = new BusinessInfo();

        /// <summary>
        /// 安全艾达状态
        /// </summary>
        public bool UAVControlVersion { get; set; }

        /// <summary>
        /// 样式参数，由 LoadSytle 从注册表读出
        /// </summary>
        public string Style { get; private set; }

        public void SaveRegistryValue(string name, string value, bool isCurrentUser)
        {
            // CreateSubKey creates the key when it is missing, so the first save succeeds.
            using (var key = (isCurrentUser ? Registry.CurrentUser : Registry.LocalMachine).CreateSubKey(KeyPath))
                key.SetValue(name, value);
        }

        public string LoadRegistryValue(string name, string defValue, bool isCurrentUser)
        {
            // A missing key gives null, and so does a missing or non-string value; both return
            // defValue.
            using (var key = (isCurrentUser ? Registry.CurrentUser : Registry.LocalMachine).OpenSubKey(KeyPath))
                return key?.GetValue(name) as string ?? defValue;
        }

        public void LoadSytle()
        {
            Style = LoadRegistryValue("Style", "", true);
        }

        public bool VerificationModule(string moduleName)
        {
            return MdfAuthFunction.VerificationModule(moduleName);
        }
    }
}
