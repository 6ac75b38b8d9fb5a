namespace HostShare.Survey
{
    /// <summary>
    /// A project card was double-clicked; name is the project's name.
    /// </summary>
    public delegate void PrjItemDoubleClickHandler(object sender, string name);
}
