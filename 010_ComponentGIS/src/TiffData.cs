using BitMiracle.LibTiff.Classic;
using Component.Share;
using ICSharpCode.SharpZipLib.Zip;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace Component.GIS
{
    public partial class TiffData
    {
        /// <summary>
        /// Static, so one handler serves every TiffData instance.
        /// </summary>
        private static RenderHandler renderTiffHandler;
        public string FileName;
        public int Width, Height;
        public int Bits;
        public RectLatLng Area;
        /// <summary>
        /// Tie point: pixel (PixelI, PixelJ, PixelK) sits at model point (ModelX, ModelY, ModelZ);
        /// Xscale, Yscale, Zscale give model units per pixel along each axis.
        /// </summary>
        public double PixelI, PixelJ, PixelK;
        public double ModelX, ModelY, ModelZ;
        public double Xscale, Yscale, Zscale;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool LoadFile(string filename, bool load = false)
        {
            return true;
        }
        public static event RenderHandler RenderTiff
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add { }
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove { }
        }
        public bool CacheAble
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return true; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OnRenderTiff(object file,bool isPosition) { }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RenderAll() { }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Delete(string fileName) { }
    }
}
