namespace Insight
{
    /// <summary>
    /// The names the fields are known by to the user: the member names, with no prefix.
    /// </summary>
    internal class NameSpaceMapper
    {
        public string MapUObjField(string name, out string prefix)
        {
            prefix = "";
            return name;
        }
    }
}
