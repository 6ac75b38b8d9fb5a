/*
 * Kind of a TargetPara value: text, or a date and time.
 */
namespace PluginAbs
{
    public enum PrimType
    {
        String,
        DateTime
    }
}
