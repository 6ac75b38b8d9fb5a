namespace QUADATIA.Wuhan
{
    /// <summary>
    /// 地方投影面高程格网（GR3DF97A）内容；参数文件只记录其文件名
    /// </summary>
    public class NTF_RGF93
    {
    }
}
