namespace HostShare.Survey
{
    /// <summary>
    /// A project card was clicked; name is the project's name.
    /// </summary>
    public delegate void PrjItemClickHandler(object sender, string name);
}
