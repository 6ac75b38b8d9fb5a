/*
 * The constant's value is its own name, taken with nameof.
 */
namespace HostShare.Cloud.Common
{
    public static class SysDefine
    {
        public const string ModuleMgr_FPeKbzzwHdmA = nameof(ModuleMgr_FPeKbzzwHdmA);
    }
}
