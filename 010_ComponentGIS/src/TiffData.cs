using BitMiracle.LibTiff.Classic;
using Component.Share;
using GMap.NET;
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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
        /// <summary>
        /// Overlays loaded for the map, at most one per file name.
        /// </summary>
        private static readonly List<TiffData> Overlays = new List<TiffData>();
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
            // Reads size, bits, tie point and pixel scale of a GeoTIFF, or of the first .tif in a
            // .zip. False when no TIFF could be read. With load, a georeferenced one becomes a map
            // overlay and is drawn at once, the view moved onto it.
            FileName = filename;
            Tiff tif;
            if (Path.GetExtension(filename).Equals(".zip", StringComparison.OrdinalIgnoreCase))
            {
                var data = new MemoryStream();
                using (var zip = new ZipFile(filename))
                {
                    var entry = zip.Cast<ZipEntry>().FirstOrDefault(e => Path.GetExtension(e.Name).StartsWith(".tif", StringComparison.OrdinalIgnoreCase));
                    if (entry == null)
                        return false;
                    zip.GetInputStream(entry).CopyTo(data);
                }
                data.Position = 0;
                tif = Tiff.ClientOpen(filename, "r", data, new TiffStream());
            }
            else
                tif = Tiff.Open(filename, "r");
            if (tif == null)
                return false;
            using (tif)
            {
                Width = tif.GetField(TiffTag.IMAGEWIDTH)[0].ToInt();
                Height = tif.GetField(TiffTag.IMAGELENGTH)[0].ToInt();
                Bits = tif.GetField(TiffTag.BITSPERSAMPLE)?[0].ToInt() ?? 1;
                var tie = tif.GetField(TiffTag.GEOTIFF_MODELTIEPOINTTAG)?[1].ToDoubleArray();
                var scale = tif.GetField(TiffTag.GEOTIFF_MODELPIXELSCALETAG)?[1].ToDoubleArray();
                if (tie != null && scale != null)
                {
                    PixelI = tie[0]; PixelJ = tie[1]; PixelK = tie[2];
                    ModelX = tie[3]; ModelY = tie[4]; ModelZ = tie[5];
                    Xscale = scale[0]; Yscale = scale[1]; Zscale = scale[2];
                }
            }
            // Rows run south from the top, so the tie point lies PixelJ rows below the top edge.
            Area = new RectLatLng(ModelY + PixelJ * Yscale, ModelX - PixelI * Xscale, Width * Xscale, Height * Yscale);
            if (load && CacheAble)
            {
                lock (Overlays)
                {
                    Overlays.RemoveAll(m => m.FileName == filename);
                    Overlays.Add(this);
                }
                OnRenderTiff(this, true);
            }
            return true;
        }
        public static event RenderHandler RenderTiff
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add { renderTiffHandler += value; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove { renderTiffHandler -= value; }
        }
        /// <summary>
        /// Only a georeferenced image (tie point and pixel scale read) can be kept as an overlay.
        /// </summary>
        public bool CacheAble
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Xscale > 0 && Yscale > 0; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OnRenderTiff(object file,bool isPosition) { renderTiffHandler?.Invoke(file, isPosition); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RenderAll()
        {
            lock (Overlays)
                foreach (var tiff in Overlays.ToList())
                    OnRenderTiff(tiff, false);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Delete(string fileName)
        {
            lock (Overlays)
                Overlays.RemoveAll(m => m.FileName == fileName);
        }
    }
}
