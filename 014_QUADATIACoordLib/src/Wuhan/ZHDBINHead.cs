using System;
using System.IO;
using QUADATIA.CoordLib;

namespace QUADATIA.Wuhan
{
    /// <summary>
    /// 格网文件：int 行数, int 列数，然后按纬度、经度递增逐行的 GridNode（纬度, 经度(度), TX, TY, TZ，均为 double）
    /// </summary>
    public class ZHDBINHead
    {
        public string SOURCENAME;
        public string OBJECTNAME;
        public string BINFILENAME;
        public string BINGRIDFILENAME;

        private int m_nRows;
        private int m_nCols;
        private GridNode[] m_Nodes = new GridNode[0];

        public static ZHDBINHead Read(string name, string path)
        {
            // BINFILENAME holds the full path and BINGRIDFILENAME only the file name.
            ZHDBINHead head = new ZHDBINHead { SOURCENAME = name, OBJECTNAME = name, BINFILENAME = path, BINGRIDFILENAME = Path.GetFileName(path) };
            using (BinaryReader br = new BinaryReader(File.OpenRead(path)))
            {
                head.m_nRows = br.ReadInt32();
                head.m_nCols = br.ReadInt32();
                // rows × cols nodes are read in file order. A file shorter than that throws
                // EndOfStreamException.
                head.m_Nodes = new GridNode[head.m_nRows * head.m_nCols];
                for (int i = 0; i < head.m_Nodes.Length; i++)
                {
                    head.m_Nodes[i].latnode = br.ReadDouble();
                    head.m_Nodes[i].lonnode = br.ReadDouble();
                    head.m_Nodes[i].TXnode = br.ReadDouble();
                    head.m_Nodes[i].TYnode = br.ReadDouble();
                    head.m_Nodes[i].TZnode = br.ReadDouble();
                }
            }
            return head;
        }

        /// <summary>
        /// 双线性内插 B、L（弧度）处的改正值；格网外或空格网时为 0 并返回 false
        /// </summary>
        public bool Interpolate(double B, double L, ref double tx, ref double ty, ref double tz)
        {
            tx = ty = tz = 0;
            // Fewer than two rows or columns leaves no cell to interpolate in. This covers the
            // empty grids.
            if (m_nRows < 2 || m_nCols < 2) return false;
            GridNode o = m_Nodes[0];
            // Spacing comes from the first node's neighbours: one row on (index m_nCols) and one
            // column on (index 1). It holds only for a regular grid.
            double dLat = m_Nodes[m_nCols].latnode - o.latnode;
            double dLon = m_Nodes[1].lonnode - o.lonnode;
            // B and L come in radians and the nodes are in degrees. With origin 30° and step 0.5°,
            // B = 30.75° gives r = 1.5.
            double r = (B * 180.0 / Math.PI - o.latnode) / dLat;
            double c = (L * 180.0 / Math.PI - o.lonnode) / dLon;
            if (r < 0 || c < 0 || r > m_nRows - 1 || c > m_nCols - 1) return false;
            // Clamping keeps a point on the last row or column in the final cell: r = rows - 1
            // gives i = rows - 2 and u = 1.
            int i = Math.Min((int)r, m_nRows - 2), j = Math.Min((int)c, m_nCols - 2);
            double u = r - i, v = c - j;
            GridNode n00 = m_Nodes[i * m_nCols + j], n01 = m_Nodes[i * m_nCols + j + 1];
            GridNode n10 = m_Nodes[(i + 1) * m_nCols + j], n11 = m_Nodes[(i + 1) * m_nCols + j + 1];
            // The weights sum to 1, and at a node (u = v = 0) the result is that node's value.
            double w00 = (1 - u) * (1 - v), w01 = (1 - u) * v, w10 = u * (1 - v), w11 = u * v;
            tx = w00 * n00.TXnode + w01 * n01.TXnode + w10 * n10.TXnode + w11 * n11.TXnode;
            ty = w00 * n00.TYnode + w01 * n01.TYnode + w10 * n10.TYnode + w11 * n11.TYnode;
            tz = w00 * n00.TZnode + w01 * n01.TZnode + w10 * n10.TZnode + w11 * n11.TZnode;
            return true;
        }
    }
}
