namespace HostShare.Cloud.Common
{
    /// <summary>
    /// Stand-in for the module licence service, which cannot be had here: it refuses every module.
    /// </summary>
    public static class MdfAuthFunction
    {
        public enum ModuleRunningEnvironment
        {
            Office,
            Field
        }

        public static ModuleRunningEnvironment ModuleRunEnvironment { get; set; } = ModuleRunningEnvironment.Office;

        public static bool VerificationModule(string moduleName)
        {
            return false;
        }
    }
}
