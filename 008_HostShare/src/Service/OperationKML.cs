/*
 * Builds KML documents with SharpKml and writes them to the path held in FileName. One
 * ManufactureKML overload turns a survey plan region into nested MultipleGeometry objects, going
 * from region to stripes to task polygons. The other turns a list of absolute positions into a
 * single LineString placemark. Both serialize the Kml object to XML and write it only when
 * FileName is non-empty. FileName is the shared state: it is the output path and the placemark
 * name, and ExportKMLFile may change it before writing.
 */
using GMap.NET;
using SharpKml.Base;
using SharpKml.Dom;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace HostShare.Service {
    /// <summary>
    /// 导出KML文件
    /// </summary>
    public class OperationKML {
        /// <summary>
        /// Read by ExportKMLFile and both ManufactureKML overloads, and also used as the Name of
        /// every placemark created here.
        /// </summary>
        private string _fileName;

        /// <summary>
        /// 导出的文件名
        /// </summary>
        public string FileName { get => _fileName; set => _fileName = value; }

        public OperationKML() { }

        public OperationKML(string fileName) => FileName = fileName;

        /// <summary>
        /// 根据规划区生成KML
        /// </summary>
        /// <param name="region"></param>
        /// <param name="isExprot"></param>
        public void ManufactureKML(Component.Survey.PlanRegion region, bool isExprot = true) {
            // With no file name nothing is built or written, and the call returns silently.
            if (!string.IsNullOrEmpty(FileName)) {
                if (File.Exists(FileName))
                    File.Delete(FileName);

                // A region without stripes still produces a written placemark, with a null
                // geometry.
                Kml kml = CreateKML(new Placemark() { Name = FileName, Geometry = PlanContainer2KMLGeometry(region) });

                // Runs after the delete, so FileName gets a numbered suffix only if a file of that
                // name still exists at this point.
                ExportKMLFile();
                var serializer = new Serializer();
                serializer.Serialize(kml);
                // Creates or overwrites the file at FileName, which ExportKMLFile may have changed
                // just above.
                File.WriteAllText(FileName, serializer.Xml);
            }
        }

        /// <summary>
        /// 根据绝对坐标生成kml
        /// </summary>
        /// <param name="absPos">坐标</param>
        public void ManufactureKML(List<Component.GIS.AbsPos> absPos, bool isExprot = true) {
            if(!string.IsNullOrEmpty(FileName)) {
                // The geometry is built before the old file is deleted, the reverse of the region
                // overload; the written result is the same.
                Kml kml = CreateKML(CreateMark(absPos));

                if (File.Exists(FileName))
                    File.Delete(FileName);

                ExportKMLFile();
                var serializer = new Serializer();
                serializer.Serialize(kml);
                File.WriteAllText(FileName, serializer.Xml);
            }
        }

        /// <summary>
        /// 创建kml
        /// </summary>
        /// <param name="feature"></param>
        /// <returns></returns>
        private Kml CreateKML(Feature feature) {
            // Returns null for a null feature; both callers here always pass a newly created
            // placemark.
            if (feature == null)
                return null;

            return new Kml() { Feature = feature };
        }

        /// <summary>
        /// 有时间属性时创建标记，目前只有轨迹
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="geometry"></param>
        /// <returns></returns>
        private SharpKml.Dom.Feature CreateMark<T>(List<T> geometry) where T : Geometry {
            // The GX Track serves only as an accumulator for the coordinates and times gathered
            // below.
            var track = new SharpKml.Dom.GX.Track();

            foreach (T item in geometry) {
                // Tracks contribute both times and coordinates, Points contribute only their
                // coordinate, and any other geometry type is ignored.
                if(item is SharpKml.Dom.GX.Track tt) {
                    tt.When.ToList().ForEach(f => track.AddWhen(f));
                    tt.Coordinates.ToList().ForEach(f => track.AddCoordinate(f));
                } else if (item is SharpKml.Dom.Point point)
                    track.AddCoordinate(point.Coordinate);
            }

            // Only the collected coordinates reach the output, and track times are not written.
            // The line uses absolute altitude, so Alt values are heights above sea level, not
            // above ground.
            var line = new LineString() {
                AltitudeMode = AltitudeMode.Absolute,
                Coordinates = new CoordinateCollection(track.Coordinates)
            };

            return new Placemark() { Name = FileName, Geometry = line };
        }

        /// <summary>
        /// 创建kml。
        /// </summary>
        /// <param name="absPos"></param>
        /// <returns></returns>
        private Feature CreateMark(List<Component.GIS.AbsPos> absPos) {
            var track = new SharpKml.Dom.GX.Track();
            // Each position becomes one vertex with its altitude taken from Alt. An
            // empty list gives a LineString with no coordinates.
            absPos.Select(s => new Vector { Latitude = s.Lat, Longitude = s.Lng, Altitude = s.Alt })
                .ToList().ForEach(f => track.AddCoordinate(f));

            // Wraps the single track in a list so the generic overload turns it into the
            // LineString placemark.
            return CreateMark(new List<SharpKml.Dom.GX.Track> { track });
        }

        /// <summary>
        /// 将规划区转为kml的几何图形
        /// </summary>
        /// <param name="region"></param>
        /// <returns></returns>
        private Geometry PlanContainer2KMLGeometry(Component.Survey.PlanRegion region) {
            // A null region, or one without stripes, yields null instead of an empty
            // MultipleGeometry.
            if (region == null || region.Stripes == null || region.Stripes.Count == 0)
                return null;

            var mp = new MultipleGeometry();
            foreach (var stripe in region.Stripes) {
                // Each stripe becomes a nested MultipleGeometry, and a stripe with no tasks
                // contributes null.
                mp.AddGeometry(PlanContainer2KMLGeometry(stripe));
            }

            return mp;
        }

        /// <summary>
        /// 将条带转为kml几何多边形
        /// </summary>
        /// <param name="stripe"></param>
        /// <returns></returns>
        private Geometry PlanContainer2KMLGeometry(Component.Survey.PlanStripe stripe) {
            if (stripe == null || stripe.SchdTask == null || stripe.SchdTask.Count == 0)
                return null;

            var mp = new MultipleGeometry();
            foreach (var task in stripe.SchdTask) {
                mp.AddGeometry(PlanContainer2KMLGeometry(task));
            }

            return mp;
        }

        /// <summary>
        /// 将调度任务转为kml几何点
        /// </summary>
        /// <param name="task"></param>
        /// <returns></returns>
        private Geometry PlanContainer2KMLGeometry(Component.Survey.PlanTask task) {
            // A task with a non-empty area becomes one polygon whose outer ring follows TskArea in
            // order. Every vertex gets a fixed altitude of 1000 rather than a value from the area
            // points.
            if (task == null || task.TskArea == null || task.TskArea.Count == 0)
                return null;

            var poly = new Polygon() {
                OuterBoundary = new OuterBoundary {
                    LinearRing = new LinearRing() {
                        Coordinates = new CoordinateCollection(
                            task.TskArea.Select(s => new Vector { Latitude = s.Lat, Longitude = s.Lng, Altitude = 1000 }))
                    }
                }
            };

            return poly;
        }

        /// <summary>
        /// Returns null for a null or empty list; otherwise returns one Point per position, in the
        /// same order, keeping latitude, longitude and Alt.
        /// </summary>
        private List<SharpKml.Dom.Point> PlanContainer2KMLGeometry(List<Component.GIS.AbsPos> absPos) {
            if (absPos == null || absPos.Count == 0)
                return null;

            return absPos.Select(s => new SharpKml.Dom.Point() {
                Coordinate = new Vector() { Latitude = s.Lat, Longitude = s.Lng, Altitude = s.Alt }
            }).ToList();
        }

        /// <summary>
        /// 导出KML文件
        /// </summary>
        public void ExportKMLFile() {
            // Appends "(n)" after the full name, extension included, counting up from 1 until a
            // free name is found. For example, if "a.kml" and "a.kml(1)" exist, FileName becomes
            // "a.kml(2)". If FileName does not exist, the loop never runs and the name is kept.
            int i = 0;
            while(File.Exists(FileName)) {
                string fileName = string.Concat(FileName, "(", ++i, ")");

                if(!File.Exists(fileName)) {
                    FileName = fileName;
                    break;
                }
            }
        }
    }
}
