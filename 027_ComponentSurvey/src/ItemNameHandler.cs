namespace Component.Survey
{
    /// <summary>
    /// Callback type that receives a project item and a name.
    /// </summary>
    public delegate void ItemNameHandler(PrjItem item, string name);
}
