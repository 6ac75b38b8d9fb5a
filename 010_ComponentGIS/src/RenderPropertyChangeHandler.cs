namespace Component.GIS
{
    /// <summary>Raised by a MarkAdmin with its render property after that property changed.</summary>
    public delegate void RenderPropertyChangeHandler(object sender, RenderProperty.RenderProperty property);
}
