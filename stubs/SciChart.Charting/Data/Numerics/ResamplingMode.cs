// Stand-in for SciChart (SciChart.Data.Numerics.ResamplingMode): how a series thins its points
// before drawing; only the modes the project sets.
namespace SciChart.Data.Numerics
{
    public enum ResamplingMode
    {
        None,
        LTTB
    }
}
