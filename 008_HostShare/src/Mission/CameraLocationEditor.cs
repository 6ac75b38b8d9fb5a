using System;

namespace HostShare.Mission
{
    /// <summary>
    /// The camera location editor: an imported project closes it through OnCloseEvent.
    /// </summary>
    public class CameraLocationEditor
    {
        private static readonly CameraLocationEditor Instance = new CameraLocationEditor();

        public static CameraLocationEditor GetInstance() => Instance;

        public Action OnCloseEvent;
    }
}
