/*
 * Static helpers for the indexing program's file work: counting, deleting and renaming files in
 * folders, reading and writing single XML node values, loading JSON, and writing and reading KML
 * line strings. Several readers turn project XML into PhotoOpk records (angles Omega, Phi, kap and
 * position X, Y, Z), each named by a path built from a base folder text, a photo name and an
 * extension. The KML writers and GetKmlData share one element path,
 * Document/Folder/Placemark/LineString/coordinates, so a file written by SavePosKml or
 * SaveCameraKml can be read back by GetKmlData. Error handling differs by method: some print to
 * the console and return null, some rethrow, some wrap the error in another exception type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace CCIndex
{
    public partial class IndexFileDeal
    {
        /// <summary>
        /// 获取path文件夹所有文件数
        /// </summary>
        /// <param name="folderPath"></param>
        /// <returns></returns>
        public static int GetThisFolderFileCount(string folderPath)
        {
            // Counts only files one level down. Files directly in folderPath and anything nested
            // below the subfolders are not counted. Example: folderPath holds a.txt, sub1 with 2
            // files, and sub2 with 3 files plus a nested folder of 4, giving 2 + 3 = 5.
            // Constructing DirectoryInfo does not require the folder to exist, so building it
            // before the check does not fail for a missing folder.
            DirectoryInfo root = new DirectoryInfo(folderPath);
            if (!System.IO.Directory.Exists(folderPath))
            {
                // A missing folder counts as zero rather than throwing.
                return 0;
            }
            int count = root.GetDirectories().Sum(d => d.GetFiles().Length);
            return count;
        }

        /// <summary>
        /// 删除文件夹
        /// </summary>
        /// <param name="dir"></param>
        public static void DeleteFolder(string dir)
        {
            // A missing dir is a no-op. The tree is emptied depth first because Directory.Delete
            // without the recursive flag only removes an empty directory.
            if (System.IO.Directory.Exists(dir))
            {
                foreach (string d in Directory.GetFileSystemEntries(dir))
                {
                    FileInfo fileInfo = new FileInfo(d);
                    // Entries come back as plain paths, so the Directory attribute bit is what
                    // tells subfolders from files.
                    if ((fileInfo.Attributes & FileAttributes.Directory) != 0)
                    {
                        //说明d是一个文件夹则递归删除这个文件夹  
                        DeleteFolder(d);
                    }
                    else
                    {
                        fileInfo.Delete(); //直接删除
                    }
                }
                // Reached only after the loop has removed every entry; on a non-empty folder this
                // call would throw.
                System.IO.Directory.Delete(dir); //删除目录

            }
        }


        /// <summary>
        /// 获取文本节点，仅能须xml格式
        /// </summary>
        /// <param name="path">路径</param>
        /// <param name="node">节点信息，格式path//node</param>
        /// <returns></returns>
        public static string GetXmlNodeValue(string path, string node)
        {
            // node is an XPath expression evaluated from the document root, and only its first
            // match is used. The whole file is loaded again on every call.
            XmlDocument xmlDocument = new XmlDocument();
            try
            {
                xmlDocument.Load(path);
                XmlNode xnode = xmlDocument.SelectSingleNode(node);
                if (xnode == null)
                {
                    return null;
                }
                // InnerText joins the text of all descendants, so for an element with children the
                // result is their concatenated text.
                return xnode.InnerText;
            }
            catch (Exception e)
            {
                // Load and XPath failures (missing file, malformed XML, bad expression) are
                // printed and reported as null, the same as a missing node, so callers cannot tell
                // these cases apart.
                Console.WriteLine(e);
                return null;
            }
        }

        /// <summary>
        /// 获取文本节点，仅能须xml格式
        /// </summary>
        /// <param name="path">路径</param>
        /// <param name="xnStr">读取类型名</param>
        /// <param name="node">节点信息，格式path//node</param>
        /// <returns></returns>
        public static string GetXmlNodeValue(string path, string xnStr, string node)
        {
            // Same lookup as the two-argument overload, but the value returned is the matched
            // node's attribute named by xnStr.
            XmlDocument xmlDocument = new XmlDocument();
            try
            {
                xmlDocument.Load(path);
                XmlNode xnode = xmlDocument.SelectSingleNode(node);
                if (xnode == null)
                {
                    return null;
                }

                // The null-conditional yields null when the node has no such attribute instead of
                // throwing.
                return xnode.Attributes[xnStr]?.Value;
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                return null;
            }
        }


        /// <summary>
        /// 保存XML格式的值
        /// </summary>
        /// <param name="path">路径</param>
        /// <param name="node">节点</param>
        /// <param name="value">值</param>
        public static void SaveXmlNodeValue(string path, string node, string value)
        {
            // Unlike the readers above, failures from Load and Save propagate to the caller.
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.Load(path);
            XmlNode xnode = xmlDocument.SelectSingleNode(node);
            if (xnode == null)
            {
                // A missing node throws with the code text as its message, and the file is left
                // unchanged because Save is never reached.
                throw new IndexOutOfRangeException("E015");
            }
            // Setting InnerText replaces all child content of the node with a single text node.
            xnode.InnerText = value;
            // Saves back to the same path, overwriting the file that was loaded.
            xmlDocument.Save(path);
        }

        /// <summary>
        /// 通过路径获取Json对象实体
        /// </summary>
        /// <typeparam name="T">对象</typeparam>
        /// <param name="path">路径</param>
        /// <returns></returns>
        public static T GetJsonObj<T>(string path)
        {
            try
            {
                // FileMode.Open makes a missing file throw here, which is then reported through
                // the catch below.
                FileStream fs = new FileStream(path, FileMode.Open);
                // The file is read as UTF-8 unless it starts with another byte order mark, which
                // StreamReader detects and follows instead.
                StreamReader r = new StreamReader(fs, Encoding.UTF8);
                string json = r.ReadToEnd();
                fs.Close();
                // The text is fully read and the file closed before parsing, so a JSON error does
                // not leave the file open.
                T obj = Newtonsoft.Json.JsonConvert.DeserializeObject<T>(json);
                return obj;
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                // Every failure, malformed JSON included, surfaces as FileNotFoundException with
                // the original exception as its InnerException.
                throw new FileNotFoundException("throw E037 line71", e);
            }
        }

        /// <summary>
        /// 保存所有的外范围文件
        /// </summary>
        /// <param name="saveFile"></param>
        /// <param name="validPos"></param>
        public static void SavePosKml(string saveFile, List<PosInfo> validPos)
        {
            // FileMode.Create truncates an existing file or creates a new one.
            FileStream fs = new FileStream(saveFile, FileMode.Create);
            // Disposing the writer at the end of the using block flushes it and closes fs as well.
            // StreamWriter defaults to UTF-8 without a byte order mark, which matches the encoding
            // declared in the header.
            using (StreamWriter sw = new StreamWriter(fs))
            {
                // The header, style and placemark text is fixed; only the coordinates block
                // depends on validPos.
                sw.Write("<?xml version=\"1.0\" encoding=\"utf-8\" standalone=\"no\"?>\n");
                sw.Write("\t<kml xmlns=\"http://www.opengis.net/kml/2.2\" xmlns:gx=\"http://www.google.com/kml/ext/2.2\" xmlns:kml=\"http://www.opengis.net/kml/2.2\" xmlns:atom=\"http://www.w3.org/2005/Atom\">\n");
                sw.Write("\t<Document id=\"kml.name\">\n");
                sw.Write("\t<name>CCIndex test1.kml</name>\n");
                sw.Write("\t<Style id=\"P_ICON_REDCIRCLE_16PX_\">\n");
                sw.Write("\t<IconStyle> \n");
                sw.Write("\t<scale>1</scale>\n");
                sw.Write("\t<Icon>\n");
                sw.Write("\t<href>tJIMAGE/POINTSTYLE/red_circle_16 px .png</href>\n");
                sw.Write("\t</Icon>\n");
                sw.Write("\t<hotSpot x=\"8\" y=\"8\" xunits=\"pixels\" yunits=\"pixels\"/>\n");
                sw.Write("\t</IconStyle>\n");
                sw.Write("\t</Style>\n");
                sw.Write("\t<Folder id=\"polyline fid=-1\">\n");
                sw.Write("\t<name>人工外截图外范围</name>\n");
                sw.Write("\t<Placemark id=\"ID_00000005\">\n");
                sw.Write("\t<name>New line</name>\n");
                sw.Write("\t<Style>\n");
                sw.Write("\t<LineStyle>\n");
                sw.Write("\t<color>ffe89a03</color>\n");
                sw.Write("\t<width>1</width>\n");
                sw.Write("\t</LineStyle>\n");
                sw.Write("\t</Style>\n");
                sw.Write("\t<LineString>\n");
                sw.Write("\t<tessellate>1</tessellate>\n");
                sw.Write("\t<altitudeMode>clampToGround</altitudeMode>\n");
                sw.Write("\t<coordinates> ");
                // Each point becomes "lng,lat,0" on its own line, longitude first as KML expects.
                // Example: (120.1, 30.2) and (120.3, 30.4) give " 120.1,30.2,0" and "
                // 120.3,30.4,0". The line is not closed here; GetKmlData repeats the first point
                // when reading. An empty list writes an empty coordinates element. Doubles are
                // formatted with the current culture.
                foreach (PosInfo t in validPos)
                {
                    sw.Write(" " + t.Lng + "," + t.Lat + ",0\n");
                }
                sw.Write("\t</coordinates>\n");
                sw.Write("\t</LineString>\n");
                sw.Write("\t</Placemark>\n");
                sw.Write("\t</Folder>\n");
                      

                sw.Write("\t</Document>\n");
                sw.Write("\t</kml>");
                


            }
        }

        /// <summary>
        /// file路径，返回文件夹路径
        /// </summary>
        /// <param name="filepath"></param>
        /// <returns></returns>
        public static string GetFileDirPath(string filepath)
        {
            // Only the exact empty string returns "". Any other path, existing or not, goes to
            // FileInfo, which derives the folder from the text alone: "C:\a\b.txt" gives "C:\a". A
            // null path reaches the FileInfo constructor and throws.
            if (!File.Exists(filepath) && filepath == "")
            {
            }
            else
            {
                FileInfo fileInfo = new FileInfo(filepath);

                // Directory is null for a path with no parent, such as a drive root, and that null
                // is returned.
                return fileInfo.Directory?.FullName;
            }
            return "";
        }


        /// <summary>
        /// 获取该文件夹下的所有文件
        /// </summary>
        /// <param name="folderPath"></param>
        /// <param name="dirCount"></param>
        /// <returns></returns>
        public static List<IndexFile> GetThisFolderFileList(string folderPath, int dirCount)
        {
            // The list is created here and filled in place by GetFolder through the ref parameter;
            // dirCount is passed through unchanged.
            List<IndexFile> list = new List<IndexFile>();
            GetFolder(folderPath, ref list, dirCount);
            return list;
        }

        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="bpFile"></param>
        public static void GoFileDelete(string bpFile)
        {
            // A missing file is a no-op.
            if (File.Exists(bpFile))
            {
                // Resetting attributes to Normal clears ReadOnly, which File.Delete would
                // otherwise refuse with an access error.
                File.SetAttributes(bpFile, FileAttributes.Normal);
                if (File.Exists(bpFile))
                {
                    File.SetAttributes(bpFile, FileAttributes.Normal);
                    File.Delete(bpFile);
                }
            }
        }


        /// <summary>
        /// File文件重命名
        /// </summary>
        /// <param name="photoPath"></param>
        /// <param name="oldFilePath"></param>
        /// <param name="newFilePath"></param>
        public static void FileReName(string photoPath,string oldFilePath, string newFilePath)
        {
            // For each file directly in photoPath (subfolders are not visited), every occurrence
            // of oldFilePath in its full path is replaced with newFilePath, so the file can be
            // renamed or moved. Example: photoPath "D:\bp\", old "img_", new "p_" turns
            // "D:\bp\img_1.jpg" into "D:\bp\p_1.jpg". The match is case-sensitive and also hits
            // occurrences in the folder part.
            try
            {
                // 指定需要重名名的文件的目录路径字符串
                DirectoryInfo dirInfo = new DirectoryInfo(photoPath);
                FileInfo[] fieInfo = dirInfo.GetFiles();

                // 对bp目录下所有文件进行循环
                foreach (FileInfo nextFile in fieInfo)
                {
                    // 获得该文件的路径
                    string oldfileName = nextFile.FullName;
                    // 将路径中旧文件名更改为新文件名
                    string newfileName = oldfileName.Replace(oldFilePath, newFilePath);
                    if (File.Exists(newfileName))
                    {
                        // When the target exists, File.Replace puts the source's content in its
                        // place, deletes the source, and keeps the former target as the backup
                        // file photoPath + "backupdata". That name is joined without a separator,
                        // so photoPath is expected to end with one.
                        File.Replace(oldfileName, newfileName, photoPath+ "backupdata");
                        continue;
                    }
                    // 重命名操作
                    nextFile.MoveTo(newfileName);
                }
            }
            catch (Exception e)
            {
                // Any error is rethrown as IndexOutOfRangeException carrying only the original
                // message; files renamed before the failure stay renamed.
                throw new IndexOutOfRangeException(e.Message);
            }
           
        }


        /// <summary>
        /// KML文件重命名后，内部信息与方法不符合
        /// </summary>
        /// <param name="backupFile"></param>
        /// <returns></returns>
        /// <exception cref="FileNotFoundException"></exception>
        public static List<string> ReNameBackUpData(string backupFile)
        {
            // Moves the files directly inside the folder backupFile + "backupdata" back up into
            // backupFile. backupFile must end with a separator, both for that folder name and for
            // backupFile + filename below.
            var data = new List<string>();
            try
            {
                // 指定需要重名名的文件的目录路径字符串
                DirectoryInfo dirInfo = new DirectoryInfo(backupFile + "backupdata");
                FileInfo[] fieInfo = dirInfo.GetFiles();

                // 对bp目录下所有文件进行循环
                foreach (FileInfo nextFile in fieInfo)
                {
                    string filename = nextFile.Name;
                    // 获得该文件的路径
                    string oldfileName = nextFile.FullName;
                    // 将路径中旧文件名更改为新文件名
                    string newfileName = backupFile + filename;
                    if (filename.EndsWith(".kml"))
                    {
                        // The full path is split on both '\' and '.', and the segments up to and
                        // including the first one equal to "backupdata" are rejoined with "kml" as
                        // the last segment. Example: "D:\data\backupdata\a.kml" splits into D:,
                        // data, backupdata, a, kml; i = 2 gives "D:\data\backupdata\kml". Every
                        // .kml file in the folder thus maps to that same target.
                        string[] cc=oldfileName.Split(new char[] { '\\', '.' });
                        int i;
                        // If no segment equals "backupdata", i ends at cc.Length and the copy loop
                        // below reads past the array, which surfaces as the FileNotFoundException
                        // from the catch.
                        for (i = 0; i <= cc.Length - 1; i++)
                        {
                            if (string.Equals(cc[i], "backupdata")) { break; }
                        }
                        string[] di = new string[i+2];
                        for (int j = 0; j <= i; j++) { di[j] = cc[j]; }
                        di[i + 1] = "kml";
                        var name = string.Join("\\", di);
                        // Copying with overwrite and then deleting replaces any existing target;
                        // the target path is added to the returned list.
                        File.Copy(oldfileName, name,true);
                        data.Add(name);
                        File.Delete(oldfileName);

                    }
                    else
                    {
                        if (File.Exists(newfileName))
                        {
                            // An existing target is replaced as in FileReName, with the old target
                            // kept as newfileName + "backupdata".
                            File.Replace(oldfileName, newfileName, newfileName + "backupdata");
                            continue;
                        }
                        // 重命名操作
                        nextFile.MoveTo(newfileName);
                    }
                    
                }
                // The list holds one entry per .kml file processed; other files add nothing.
                return data;
            }
            catch (Exception e)
            {
                // Errors are rethrown as FileNotFoundException carrying the original message only.
                throw new FileNotFoundException(e.Message);
            }

        }


        

        /// <summary>
        /// 读取KML文件中的经纬度信息
        /// </summary>
        /// <param name="kmlFile"></param>
        /// <returns></returns>
        public static List<PointD> GetKmlData(string kmlFile)
        {
            // A missing file throws IndexOutOfRangeException with the path in its message.
            if (!File.Exists(kmlFile))
            {
                throw new IndexOutOfRangeException($"文件不存在，{kmlFile}");
            }
            string xmlStr = File.ReadAllText(kmlFile);
            XmlDocument xmlDocument = new XmlDocument();
            // 获取xml文件根节点
            xmlDocument.LoadXml(xmlStr);
            // KML elements are in the KML 2.2 default namespace, and XPath does not match
            // unprefixed names against a default namespace, so the prefix w is bound to it for the
            // query below.
            XmlNamespaceManager nsManager = new XmlNamespaceManager(xmlDocument.NameTable);
            nsManager.AddNamespace("w", "http://www.opengis.net/kml/2.2");
          
            // Only the first coordinates element at this path is read, the same path the KML
            // writers in this class produce. If it is absent, xn is null and the next line throws.
            var xn = xmlDocument.SelectSingleNode("//w:kml/w:Document/w:Folder/w:Placemark/w:LineString/w:coordinates", nsManager);
            var xnStr = (xn).InnerText;
            // Splitting on spaces, tabs and line breaks with empty entries removed leaves one
            // "lon,lat[,alt]" tuple per entry, however the writer spaced them.
            string[] posXyList = xnStr.Split(new char[] {' ', '\n', '\r','\t' }, StringSplitOptions.RemoveEmptyEntries);
            List<PointD> points = new List<PointD>();
            // Each tuple is lon,lat with an optional altitude, which is not kept.
            foreach (string tuple in posXyList)
            {
                string[] lonLat = tuple.Split(',');
                // double.Parse uses the current culture, so decimals must use its separator.
                // Longitude is passed to PointD first.
                points.Add(new PointD(double.Parse(lonLat[0]), double.Parse(lonLat[1])));
            }
            // The first point is appended again to close the ring. Example: tuples "120.1,30.2,0"
            // and "120.3,30.4,0" give (120.1,30.2), (120.3,30.4), (120.1,30.2). An empty
            // coordinates element makes points[0] throw.
            points.Add(points[0]);
            return points;
        }


        /// <summary>
        /// 从xml文件中获取OPK数据
        /// </summary>
        /// <param name="filepath"></param>
        /// <returns></returns>
        public static Dictionary<string, List<PhotoOpk>> GetXmlOpk(string filepath)
        {

            // ReadAllText is outside the try, so a missing or unreadable file throws straight to
            // the caller without the console log.
            string xmlStr = File.ReadAllText(filepath);
            XmlDocument xmlDocument = new XmlDocument();
          
            try
            {
                xmlDocument.LoadXml(xmlStr);
                // Only the first child of Photogroups (nodes[0]) is processed, and further groups
                // are ignored. A missing Photogroups element throws a NullReferenceException,
                // which is logged and rethrown.
                XmlNodeList nodes = xmlDocument.SelectSingleNode("//root//Block//Photogroups").ChildNodes;
                Dictionary<string, List<PhotoOpk>> pl = new Dictionary<string, List<PhotoOpk>>();
                // photoP and Extension come from the first FlightPath and Extension elements
                // anywhere in the document and are joined with the photo name without a separator,
                // e.g. "D:\fly\" + "001" + ".jpg" gives "D:\fly\001.jpg".
                string photoP = xmlDocument.SelectSingleNode("//FlightPath").InnerText;
                string Extension = xmlDocument.SelectSingleNode("//Extension").InnerText;
                
                foreach (XmlNode di in nodes[0].ChildNodes)
                {
                    // The children of each Photo (or OImg) element of the group, each dispatched by
                    // its element name.
                    XmlNodeList photoLock=di.ChildNodes;
                    foreach (XmlNode imgP in photoLock)
                    {
                        // A fresh PhotoOpk is made for each child but added only for the
                        // recognized names below. Results are grouped per path, so a repeated name
                        // appends to one list.
                        PhotoOpk po = new PhotoOpk();
                        XmlNode img;
                        if (imgP.Name == "ID")
                        {
                            // The name is taken from the element after ID, not from ID itself.
                            // Counting siblings works because XmlDocument drops insignificant
                            // whitespace by default, leaving element siblings.
                            img = imgP.NextSibling;
                            string path = photoP + img.InnerText + Extension;
                            // ".//Omega" and the lines after it search all descendants of di and
                            // take the first match, so the values come from the first such
                            // elements anywhere in this photo.
                            po.Omega = double.Parse(di.SelectSingleNode(".//Omega").InnerText);
                            po.Phi =  double.Parse(di.SelectSingleNode(".//Phi").InnerText);
                            po.kap =  double.Parse(di.SelectSingleNode(".//Kappa").InnerText);
                            po.X =  double.Parse(di.SelectSingleNode(".//X").InnerText);
                            po.Y =  double.Parse(di.SelectSingleNode(".//Y").InnerText);
                            po.Z =  double.Parse(di.SelectSingleNode(".//Z").InnerText);
                            if (pl.ContainsKey(path))
                            {
                                List<PhotoOpk> llc = pl[path];
                                llc.Add(po);
                            }
                            else
                            {
                                List<PhotoOpk> llc = new List<PhotoOpk>() { po };
                                pl.Add(path, llc);
                            }
                        }
                        else if (imgP.Name == "Line")
                        {
                            // The name comes from the num attribute; only the position is zeroed
                            // explicitly, and the angles keep PhotoOpk's defaults.
                            img = imgP;
                            string path = photoP + img.Attributes["num"].Value + Extension;
                            po.X = 0;
                            po.Y = 0;
                            po.Z = 0;
                            if (pl.ContainsKey(path))
                            {
                                List<PhotoOpk> llc = pl[path];
                                llc.Add(po);
                            }
                            else
                            {
                                List<PhotoOpk> llc = new List<PhotoOpk>() { po };
                                pl.Add(path, llc);
                            }
                        }
                        else if(imgP.Name == "FID_Str")
                        {
                            img = imgP;
                            string path = photoP + img.InnerText + Extension;
                            // X, Y and Z are the 4th, 5th and 6th elements after FID_Str, as in
                            // FID_Str, a, b, c, X, Y, Z; with fewer siblings NextSibling becomes
                            // null and this throws. The angles stay at their defaults.
                            po.X = double.Parse(img.NextSibling.NextSibling.NextSibling.NextSibling.InnerText);
                            po.Y = double.Parse(img.NextSibling.NextSibling.NextSibling.NextSibling.NextSibling.InnerText) ;
                            po.Z = double.Parse(img.NextSibling.NextSibling.NextSibling.NextSibling.NextSibling.NextSibling.InnerText) ;
                            if (pl.ContainsKey(path))
                            {
                                List<PhotoOpk> llc = pl[path];
                                llc.Add(po);
                            }
                            else
                            {
                                List<PhotoOpk> llc = new List<PhotoOpk>() { po };
                                pl.Add(path, llc);
                            }
                        }else if (imgP.Name == "OImg")
                        {
                            // Each child's text names a photo, and the one po instance, with no
                            // values set, is added under every named path, so all those lists
                            // share the same object.
                            XmlNodeList oImgNodeList = imgP.ChildNodes;
                            foreach (XmlNode Oi in oImgNodeList)
                            {
                                
                                string path = photoP + Oi.InnerText + Extension;
                                if (pl.ContainsKey(path))
                                {
                                    List<PhotoOpk> llc = pl[path];
                                    llc.Add(po);
                                }
                                else
                                {
                                    List<PhotoOpk> llc = new List<PhotoOpk>() { po };
                                    pl.Add(path, llc);
                                }
                            }
                        }
                        else if (imgP.Name == "Photo")
                        {
                            img = imgP;
                            // The name comes from the ID child, and the angles and position from
                            // the EO child, read directly rather than by descendant search.
                            string path = photoP + img.SelectSingleNode("ID").InnerText + Extension;
                            po.Omega = double.Parse(img.SelectSingleNode("EO").SelectSingleNode("Omega").InnerText);
                            po.Phi = double.Parse(img.SelectSingleNode("EO").SelectSingleNode("Phi").InnerText);
                            po.kap = double.Parse(img.SelectSingleNode("EO").SelectSingleNode("Kappa").InnerText);
                            po.X = double.Parse(img.SelectSingleNode("EO").SelectSingleNode("X").InnerText);
                            po.Y = double.Parse(img.SelectSingleNode("EO").SelectSingleNode("Y").InnerText);
                            po.Z = double.Parse(img.SelectSingleNode("EO").SelectSingleNode("Z").InnerText);
                            if (pl.ContainsKey(path))
                            {
                                List<PhotoOpk> llc = pl[path];
                                llc.Add(po);
                            }
                            else
                            {
                                List<PhotoOpk> llc = new List<PhotoOpk>() { po };
                                pl.Add(path, llc);
                            }
                        }
                        else
                        {
                            // Other children of the photo are passed over.
                            continue;
                        }
                       
                    }
                }
                return pl;
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                // Logs, then rethrows the same exception object to the caller.
                throw e;
            }
        }


    /// <summary>
    /// 从xml文件中获取OPK数据,获取失败的返回
    /// </summary>
    /// <param name="filepath"></param>
    /// <returns></returns>
    public static List<PhotoOpk> GetXmlOpk(string filepath, out List<int> withOutPos)
        {

            // Reads the same layout as the dictionary overload, but returns a flat list in
            // document order with PhotoName set and duplicates kept. Only ID, Line and FID_Str
            // children are recognized here; Photo and OImg are skipped.
            string xmlStr = File.ReadAllText(filepath);
            XmlDocument xmlDocument = new XmlDocument();

            try
            {
                xmlDocument.LoadXml(xmlStr);
               
                XmlNodeList nodes = xmlDocument.SelectSingleNode("//root//Block//Photogroups").ChildNodes;
                List<PhotoOpk> pl = new List<PhotoOpk>();
                string photoP = xmlDocument.SelectSingleNode("//FlightPath").InnerText;
                string Extension = xmlDocument.SelectSingleNode("//Extension").InnerText;
                withOutPos = new List<int>();
                foreach (XmlNode di in nodes[0].ChildNodes)
                {
                    foreach (XmlNode imgP in di.ChildNodes)
                    {
                        
                        if (imgP.Name == "ID")
                        {
                            XmlNode img = imgP.NextSibling;
                            string path = photoP + img.InnerText + Extension;
                            PhotoOpk po = new PhotoOpk { PhotoName = path };
                            // The EO check looks at the element two after ID. If it is EO, the
                            // values come from di's first descendant Omega through Z; otherwise
                            // the entry keeps default values. If the name element is last,
                            // NextSibling is null and this throws.
                            if (img.NextSibling.Name == "EO")
                            {
                                img = img.NextSibling;
                                po.Omega =double.Parse(di.SelectSingleNode(".//Omega").InnerText);
                                po.Phi = double.Parse(di.SelectSingleNode(".//Phi").InnerText);
                                po.kap = double.Parse(di.SelectSingleNode(".//Kappa").InnerText);
                                po.X = double.Parse(di.SelectSingleNode(".//X").InnerText);
                                po.Y = double.Parse(di.SelectSingleNode(".//Y").InnerText);
                                po.Z = double.Parse(di.SelectSingleNode(".//Z").InnerText);
                            }
                            pl.Add(po);
                        }
                        else if (imgP.Name == "Line")
                        {
                            XmlNode img = imgP;
                            string path = photoP + img.Attributes["num"].Value+ Extension;
                            PhotoOpk po = new PhotoOpk { PhotoName = path };
                            // Line entries carry only a name, with all six values set to zero.
                            po.Omega = 0;
                            po.Phi = 0;
                            po.kap = 0;
                            po.X = 0;
                            po.Y = 0;
                            po.Z = 0;
                            pl.Add(po);
                        }
                        else if(imgP.Name == "FID_Str")
                        {
                            XmlNode img = imgP;
                            string path = photoP + img.InnerText+ Extension;
                            PhotoOpk po = new PhotoOpk { PhotoName = path };
                            po.Omega = 0;
                            po.Phi = 0;
                            po.kap = 0;
                            // The position is first taken from the 4th to 6th siblings. If the 7th
                            // sibling is EO, all six values are then overwritten from di's
                            // descendants, so the sibling X, Y and Z remain only when EO is
                            // absent.
                            po.X = double.Parse(img.NextSibling.NextSibling.NextSibling.NextSibling.InnerText);
                            po.Y = double.Parse(img.NextSibling.NextSibling.NextSibling.NextSibling.NextSibling.InnerText) ;
                            po.Z = double.Parse(img.NextSibling.NextSibling.NextSibling.NextSibling.NextSibling.NextSibling.InnerText) ;
                            if (img.NextSibling.NextSibling.NextSibling.NextSibling.NextSibling.NextSibling.NextSibling.Name == "EO")
                            {
                                img = img.NextSibling.NextSibling.NextSibling.NextSibling.NextSibling.NextSibling.NextSibling;
                                po.Omega = double.Parse(di.SelectSingleNode(".//Omega").InnerText);
                                po.Phi = double.Parse(di.SelectSingleNode(".//Phi").InnerText);
                                po.kap = double.Parse(di.SelectSingleNode(".//Kappa").InnerText);
                                po.X = double.Parse(di.SelectSingleNode(".//X").InnerText);
                                po.Y = double.Parse(di.SelectSingleNode(".//Y").InnerText);
                                po.Z = double.Parse(di.SelectSingleNode(".//Z").InnerText);
                            }
                            pl.Add(po);
                        }
                        else
                        {
                            // Other children of the photo are passed over.
                            continue;
                        }
                    }
                }

                return pl;
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                throw e;
            }
        }

        /// <summary>
        /// 获取CV的摄像机位置
        /// </summary>
        /// <param name="filepath"></param>
        /// <returns></returns>
        public static Dictionary<string, PhotoOpk> GetCameraOpk(string filepath)
        {
            // ReadAllText is outside the try, so file errors reach the caller without the console
            // log.
            string xmlStr = File.ReadAllText(filepath);
            XmlDocument xmlDocument = new XmlDocument();
            try
            {
                xmlDocument.LoadXml(xmlStr);
                // Each child of the first cameraList is one camera, keyed by rootPath + filename
                // with no separator added.
                var nodes = xmlDocument.SelectSingleNode("//cameraList").ChildNodes;
                Dictionary<string, PhotoOpk> pl = new Dictionary<string, PhotoOpk>();
                string index = xmlDocument.SelectSingleNode("//rootPath").InnerText;
                foreach (XmlNode  di in nodes)
                {
                    string path = index + di.SelectSingleNode("filename").InnerText;
                    PhotoOpk po = new PhotoOpk {PhotoName = path};
                    XmlNode img = di;
                    // The ?. avoids a null dereference on a missing child but passes null to
                    // double.Parse, which throws ArgumentNullException; that is logged and
                    // rethrown below. Alt is stored as Z.
                    po.Omega = double.Parse(img.SelectSingleNode("Omega")?.InnerText);
                    po.Phi = double.Parse(img.SelectSingleNode("Phi")?.InnerText);
                    po.kap = double.Parse(img.SelectSingleNode("Kappa")?.InnerText);
                    po.X = double.Parse(img.SelectSingleNode("X")?.InnerText);
                    po.Y = double.Parse(img.SelectSingleNode("Y")?.InnerText);
                    po.Z = double.Parse(img.SelectSingleNode("Alt")?.InnerText);
                    // At the first repeated path the loop stops entirely, so later cameras, even
                    // ones with new paths, are dropped and the dictionary built so far is
                    // returned.
                    if (pl.ContainsKey(path))
                    {
                        break;
                    }    
                    pl.Add(path,po);
                }

                return pl;
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                throw e;
            }
        }

        /// <summary>
        /// 保存图片坐标点
        /// </summary>
        /// <param name="saveFile"></param>
        /// <param name="cp"></param>
        public static void SaveCameraKml(string saveFile, Dictionary<string, PhotoOpk> cp)
        {
            // Writes the same fixed KML as SavePosKml, with one coordinate tuple per camera.
            FileStream fs = new FileStream(saveFile, FileMode.Create);
            using (StreamWriter sw = new StreamWriter(fs))
            {
                sw.Write("<?xml version=\"1.0\" encoding=\"utf-8\" standalone=\"no\"?>\n");
                sw.Write("\t<kml xmlns=\"http://www.opengis.net/kml/2.2\" xmlns:gx=\"http://www.google.com/kml/ext/2.2\" xmlns:kml=\"http://www.opengis.net/kml/2.2\" xmlns:atom=\"http://www.w3.org/2005/Atom\">\n");
                sw.Write("\t<Document id=\"kml.name\">\n");
                sw.Write("\t<name>CCIndex test1.kml</name>\n");
                sw.Write("\t<Style id=\"P_ICON_REDCIRCLE_16PX_\">\n");
                sw.Write("\t<IconStyle> \n");
                sw.Write("\t<scale>1</scale>\n");
                sw.Write("\t<Icon>\n");
                sw.Write("\t<href>tJIMAGE/POINTSTYLE/red_circle_16 px .png</href>\n");
                sw.Write("\t</Icon>\n");
                sw.Write("\t<hotSpot x=\"8\" y=\"8\" xunits=\"pixels\" yunits=\"pixels\"/>\n");
                sw.Write("\t</IconStyle>\n");
                sw.Write("\t</Style>\n");
                sw.Write("\t<Folder id=\"polyline fid=-1\">\n");
                sw.Write("\t<name>人工外截图外范围</name>\n");
                sw.Write("\t<Placemark id=\"ID_00000005\">\n");
                sw.Write("\t<name>New line</name>\n");
                sw.Write("\t<Style>\n");
                sw.Write("\t<LineStyle>\n");
                sw.Write("\t<color>ffe89a03</color>\n");
                sw.Write("\t<width>1</width>\n");
                sw.Write("\t</LineStyle>\n");
                sw.Write("\t</Style>\n");
                sw.Write("\t<LineString>\n");
                sw.Write("\t<tessellate>1</tessellate>\n");
                sw.Write("\t<altitudeMode>clampToGround</altitudeMode>\n");
                sw.Write("\t<coordinates> ");
                foreach (var t in cp)
                {
                    // Each camera is written as "X,Y,0", so X is taken as longitude and Y as
                    // latitude, and Z is not written. Tuples follow the dictionary's enumeration
                    // order.
                    sw.Write(" " + t.Value.X + "," + t.Value.Y + ",0" + "\n");
                }

                sw.Write("\t</coordinates>\n");
                sw.Write("\t</LineString>\n");
                sw.Write("\t</Placemark>\n");
                sw.Write("\t</Folder>\n");


                sw.Write("\t</Document>\n");
                sw.Write("\t</kml>");



            }
        }

        /// <summary>
        /// 获取文件的md5值
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static string GetFileMd5(string s)
        {
            FileStream file = new FileStream(s, FileMode.Open);
            System.Security.Cryptography.MD5 md5Hasher = new MD5CryptoServiceProvider();
            // The hash is computed over the whole stream, read from its start.
            byte[] retVal = md5Hasher.ComputeHash(file);
            file.Close();

            StringBuilder sb = new StringBuilder();
            // Each of the 16 hash bytes becomes two lowercase hex digits ("x2" pads, e.g. 10 gives
            // "0a"), for a 32-character string.
            for (int i = 0; i < retVal.Length; i++)
            {
                sb.Append(retVal[i].ToString("x2"));
            }
            return sb.ToString();
            
        }

        /// <summary>
        /// 从文件名中获取EpsgCode
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static List<Epsg> GetFileEpsgList(string filePath)
        {
            // The reader is created outside the try, so a missing file throws to the caller.
            StreamReader sr = new StreamReader(filePath);
            string xmlStr = sr.ReadToEnd();
            XmlDocument xmlDocument = new XmlDocument();
            try
            {
                xmlDocument.LoadXml(xmlStr);
                // Each child of the first ProjInfo element becomes one Epsg, whose name text must
                // parse as an int for Num and whose dispname text becomes Name.
                var nodes = xmlDocument.SelectSingleNode("//ProjInfo").ChildNodes;
                List<Epsg> EpsgList=new List<Epsg>();

                foreach (XmlNode node in nodes)
                {
                    Epsg ep=new Epsg();
                    ep.Num = int.Parse(node.SelectSingleNode("name").InnerText);
                    ep.Name = node.SelectSingleNode("dispname").InnerText;
                    EpsgList.Add(ep);
                }
                return EpsgList;
            }
            catch (Exception e)
            {
                // Any failure, such as a missing ProjInfo or a non-integer name, is printed and
                // reported as null rather than as a partial list.
                Console.WriteLine(e);
                return null;
            }
        }


        /// <summary>
        /// 写日志
        /// </summary>
        /// <param name="path"></param>
        /// <param name="logStr"></param>
        public static void SetLog(string path,string logStr)
        {
            // Entries go to one file per day in path, named by the current date in the culture's
            // long date pattern ("D"). Each entry starts with ",Time:" and the full date and time
            // ("F").
            string log = ",Time:";
            string day = log + DateTime.Now.ToString("F");
            // The entry already ends in "\n" and WriteLine adds another line terminator, so
            // entries end up separated by a blank line.
            WriteFile(System.IO.Path.Combine(path, DateTime.Now.ToString("D") + ".txt"), day + $"[log]{logStr}\n");

        }



        /// <summary>
        /// Appends str and a line terminator to the file at path, creating the file first when it
        /// is missing.
        /// </summary>
        public static void WriteFile(string path,string str)
        {
            try
            {
                // The stream returned by File.Create is closed at once so its handle does not
                // block the writer opened below.
                if (!File.Exists(path))
                {
                    File.Create(path).Close();
                }
                // Entries are appended, so the day's file keeps every one.
                StreamWriter sw = new StreamWriter(path, true);

                sw.WriteLine(str);

                sw.Close();
            }
            catch(Exception e)
            {
                // Failures are only printed; the caller is not told that the entry was lost.
                Console.WriteLine(e);
            }
        }


    }
}
