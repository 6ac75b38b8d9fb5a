using System;
using System.IO;
using System.Windows;
using QUADATIA.CoordLib;

namespace PPKSolver
{
    /// <summary>The program's shared places: folders, the default datum, images and the services of IoC.</summary>
    public static class ProjectApp
    {
        public static ProjectIoC IoC { get; } = new ProjectIoC();

        /// <summary>Folder of the survey code tables (GPS测量数据编码.csv), beside the program.</summary>
        public static string GeoCodePath => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GeoCode");

        /// <summary>The datum used when the project names none: WGS-84 on both sides, no transformation.</summary>
        public static QUADATIADatumPar DatumPar { get; } = new QUADATIADatumPar
        {
            SEAxis = 6378137.0, SEOblate = 1 / 298.257223563, LEAxis = 6378137.0, LEOblate = 1 / 298.257223563
        };

        /// <summary>The image resource "Img{id}" of the running application, or null when it has none.</summary>
        public static object GetResources(int id)
        {
            return Application.Current?.TryFindResource("Img" + id);
        }
    }
}
