using System.Collections.Generic;

namespace Component.UAV
{
    /// <summary>
    /// Commands that go to the aircraft together: objects to write (UObjBase) and messages
    /// (MessageObj), or packages of them. The aircraft answers each; that answer is its echo.
    /// </summary>
    public class PackageBase
    {
        public PackageBase(IEnumerable<object> items)
        {
            Items = new List<object>(items);
        }

        public PackageCmd Cmd { get; } = new PackageCmd();

        public List<object> Items { get; }
    }
}
