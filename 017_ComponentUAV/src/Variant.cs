namespace Component.UAV
{
    /// <summary>
    /// An argument of a board function a WinTransact calls (Add).
    /// </summary>
    public struct Variant
    {
        public object Value;
    }
}
