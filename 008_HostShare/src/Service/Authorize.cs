/*
 * Reports the result of Security.Verify; only a failed check with showTip set shows the
 * unauthorized tip.
 */
namespace HostShare.Service
{
    /// <summary>
    /// 宿主授权校验：保存的授权码须是本机机器码的授权码（Security）
    /// </summary>
    public static class Authorize
    {
        public static bool Verify(bool showTip)
        {
            bool isAuthed = Security.Verify();
            if (!isAuthed && showTip)
                Term.TipError("本机未授权");
            return isAuthed;
        }
    }
}
