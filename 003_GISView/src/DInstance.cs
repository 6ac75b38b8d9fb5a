namespace GISView
{
    /// <summary>
    /// The one instance of a class the panels share.
    /// </summary>
    public static class DInstance<T> where T : new()
    {
        public static T Instance { get; } = new T();
    }
}
