namespace PluginAbs
{
    /// <summary>
    /// The views of the link state, each the device of one category.
    /// </summary>
    public enum TreeTable
    {
        UavStatus = acState.CateUav
    }
}
