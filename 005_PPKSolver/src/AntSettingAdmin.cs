using HostShare.Service;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace PPKSolver
{
    public class AntSettingAdmin
    {
        /// <summary>
        /// The first access creates the admin and loads the file. Later accesses return the same
        /// object without re-reading, so file edits made after that are not seen.
        /// </summary>
        internal static AntSettingAdmin Instance
        {
            get
            {
                if(_admin == null)
                {
                    _admin = new AntSettingAdmin();
                    _admin.Load();
                }
                return _admin;
            }
        }

        private static AntSettingAdmin _admin = null;

        /// <summary>
        /// After Load, sorted ascending by the absolute sum of both offset pairs.
        /// </summary>
        public List<AntSettingItem> Items;

        /// <summary>
        /// 加载配置文件
        /// </summary>
        private void Load()
        {
            // A missing file gets the default preset written first, so the read below always has a
            // file to open.
            if (!File.Exists(PPKConfig.Instance.AntSettingPath))
            {
                StreamWriter sw = new StreamWriter(PPKConfig.Instance.AntSettingPath);
                // Each pair has two zeros and R0 is 1. The root name ArrayOfAntSettingItem is the
                // one XmlSerializer expects for List<AntSettingItem>.
                sw.Write("<?xml version=\"1.0\" ?>\n" +
                        "<ArrayOfAntSettingItem xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\n" +
                        "  <AntSettingItem>\n" +
                        "    <Name>默认[L1=0,L2=0,高差=0]</Name>\n" +
                        "    <R0>1</R0>\n" +
                        "    <L1>\n" +
                        "      <double>0</double>\n" +
                        "      <double>0</double>\n" +
                        "    </L1>\n" +
                        "    <L2>\n" +
                        "      <double>0</double>\n" +
                        "      <double>0</double>\n" +
                        "    </L2>\n" +
                        "    <dh>0</dh>\n" +
                        "  </AntSettingItem>\n" +
                        "</ArrayOfAntSettingItem>");
                sw.Flush();
                sw.Close();
            }

            try
            {
                XmlSerializer xml = new XmlSerializer(typeof(List<AntSettingItem>));
                StreamReader sr = new StreamReader(PPKConfig.Instance.AntSettingPath);
                Items = (List<AntSettingItem>)xml.Deserialize(sr);
                sr.Close();

                // A null result is replaced by the default preset, overwriting the file.
                if (Items == null)
                {
                    StreamWriter sw = new StreamWriter(PPKConfig.Instance.AntSettingPath);
                    sw.Write("<?xml version=\"1.0\" ?>\n" +
                            "<ArrayOfAntSettingItem xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\n" +
                            "  <AntSettingItem>\n" +
                            "    <Name>默认[L1=0,L2=0,高差=0]</Name>\n" +
                            "    <R0>1</R0>\n" +
                            "    <L1>\n" +
                            "      <double>0</double>\n" +
                            "      <double>0</double>\n" +
                            "    </L1>\n" +
                            "    <L2>\n" +
                            "      <double>0</double>\n" +
                            "      <double>0</double>\n" +
                            "    </L2>\n" +
                            "    <dh>0</dh>\n" +
                            "  </AntSettingItem>\n" +
                            "</ArrayOfAntSettingItem>");
                    sw.Flush();
                    sw.Close();

                    sr = new StreamReader(PPKConfig.Instance.AntSettingPath);
                    Items = (List<AntSettingItem>)xml.Deserialize(sr);
                    sr.Close();
                }
            }
            catch
            {
                StreamWriter sw = new StreamWriter(PPKConfig.Instance.AntSettingPath);
                sw.Write("<?xml version=\"1.0\" ?>\n" +
                        "<ArrayOfAntSettingItem xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\n" +
                        "  <AntSettingItem>\n" +
                        "    <Name>默认[L1=0,L2=0,高差=0]</Name>\n" +
                        "    <R0>1</R0>\n" +
                        "    <L1>\n" +
                        "      <double>0</double>\n" +
                        "      <double>0</double>\n" +
                        "    </L1>\n" +
                        "    <L2>\n" +
                        "      <double>0</double>\n" +
                        "      <double>0</double>\n" +
                        "    </L2>\n" +
                        "    <dh>0</dh>\n" +
                        "  </AntSettingItem>\n" +
                        "</ArrayOfAntSettingItem>");
                sw.Flush();
                sw.Close();

                XmlSerializer xml = new XmlSerializer(typeof(List<AntSettingItem>));
                StreamReader sr = new StreamReader(PPKConfig.Instance.AntSettingPath);
                Items = (List<AntSettingItem>)xml.Deserialize(sr);
                sr.Close();
            }

            // Null entries go first because the checks below read fields of every item.
            Items.RemoveAll(s => s == null);

            try
            {
                // Removal applies to entries whose L1 or L2 is missing or whose length is not 2.
                for (int i = 0; i < Items.Count; i++)
                    if (Items[i] != null)
                        if (Items[i].L1 == null || Items[i].L2 == null)
                            Items.RemoveAt(i--);
                        else if (Items[i].L1.Count() != 2 || Items[i].L2.Count() != 2)
                            Items.RemoveAt(i--);

                // When no item is left, the default preset is written and read back, overwriting
                // the file.
                if (Items.Count == 0)
                {
                    StreamWriter sw = new StreamWriter(PPKConfig.Instance.AntSettingPath);
                    sw.Write("<?xml version=\"1.0\" ?>\n" +
                            "<ArrayOfAntSettingItem xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\n" +
                            "  <AntSettingItem>\n" +
                            "    <Name>默认[L1=0,L2=0,高差=0]</Name>\n" +
                            "    <R0>1</R0>\n" +
                            "    <L1>\n" +
                            "      <double>0</double>\n" +
                            "      <double>0</double>\n" +
                            "    </L1>\n" +
                            "    <L2>\n" +
                            "      <double>0</double>\n" +
                            "      <double>0</double>\n" +
                            "    </L2>\n" +
                            "    <dh>0</dh>\n" +
                            "  </AntSettingItem>\n" +
                            "</ArrayOfAntSettingItem>");
                    sw.Flush();
                    sw.Close();

                    XmlSerializer xml = new XmlSerializer(typeof(List<AntSettingItem>));
                    StreamReader sr = new StreamReader(PPKConfig.Instance.AntSettingPath);
                    Items = (List<AntSettingItem>)xml.Deserialize(sr);
                    sr.Close();
                }
            }
            catch
            {
                StreamWriter sw = new StreamWriter(PPKConfig.Instance.AntSettingPath);
                sw.Write("<?xml version=\"1.0\" ?>\n" +
                        "<ArrayOfAntSettingItem xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\n" +
                        "  <AntSettingItem>\n" +
                        "    <Name>默认[L1=0,L2=0,高差=0]</Name>\n" +
                        "    <R0>1</R0>\n" +
                        "    <L1>\n" +
                        "      <double>0</double>\n" +
                        "      <double>0</double>\n" +
                        "    </L1>\n" +
                        "    <L2>\n" +
                        "      <double>0</double>\n" +
                        "      <double>0</double>\n" +
                        "    </L2>\n" +
                        "    <dh>0</dh>\n" +
                        "  </AntSettingItem>\n" +
                        "</ArrayOfAntSettingItem>");
                sw.Flush();
                sw.Close();

                XmlSerializer xml = new XmlSerializer(typeof(List<AntSettingItem>));
                StreamReader sr = new StreamReader(PPKConfig.Instance.AntSettingPath);
                Items = (List<AntSettingItem>)xml.Deserialize(sr);
                sr.Close();
            }

            // Repeated because Items may have been replaced by a fresh deserialization above.
            Items.RemoveAll(s => s == null);
            // Sorted once only valid items are left, because the comparer reads both values of L1 and L2.
            // The key is |L1[0]+L1[1]+L2[0]+L2[1]|. For example, L1={0.1,-0.2} and L2={0.3,0} give
            // 0.2, so that item comes before one whose key is 0.5.
            Items.Sort((o1, o2) => (Math.Abs(o1.L1[0] + o1.L1[1] + o1.L2[0] + o1.L2[1])).CompareTo(Math.Abs(o2.L1[0] + o2.L1[1] + o2.L2[0] + o2.L2[1])));
        }
    }
}
