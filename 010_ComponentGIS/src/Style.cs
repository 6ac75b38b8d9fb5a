namespace Component.GIS.RenderProperty
{
    /// <summary>
    /// How the map draws a collection of marks; a collection keeps its own in Etc["Style"].
    /// </summary>
    public class Style
    {
    }
}
