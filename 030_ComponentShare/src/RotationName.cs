namespace Component.Share
{
    public partial class Rotation
    {
        /// <summary>
        /// The catalogue's names are kept out of the source behind ids, and no table of them ships
        /// here, so an entry is named by its id.
        /// </summary>
        private static object GetRotationName(int id)
        {
            return id.ToString();
        }
    }
}
