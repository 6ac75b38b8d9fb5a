using Component.GIS;
using Component.UAV;
using Component.UObj;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Component.Survey
{
    /// <summary>
    /// 线状区域
    /// </summary>
    [DataContract]
    public class PlanStripe : PlanContainer
    {
        /// <summary>
        /// 调度数据: Ni x Nj = Nsubs
        /// </summary>
        [DataMember]
        public List<Linelatlng[]> Grid { get; set; }
        public PlanStripe(string name) : base(name) { }
        /// <summary>
        /// 查找正常飞机
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        public PlanTask Find(AbsPos pos)
        {
            // Keeps only tasks within squared distance 0.9, nearest first; returns null when none
            // qualify.
            return Airs.Where(p => p.Location.DistSQR(pos) < 0.9).
                OrderBy(p => p.Location.Dist(pos)).FirstOrDefault();
        }
        /// <summary>
        /// 调度区域长度: Ni x Nj
        /// </summary>
        /// <returns></returns>
        public double Length()
        {
            // Counts grid rows rather than measuring distance.
            return Grid.Count;
        }
        /// <summary>
        /// 统计各小区域中高度分层
        /// </summary>
        /// <returns></returns>
        public double[] HgtData()
        {
            return Unit.Factorys.Select(p =>
            {
                UTMPos s = p.UTMEx(); var f = ((p.XYtoUTM(2, 2) + s) * 0.5).Floor(); var list = new List<double>();
                for (var linp = 0; linp < 5; linp++)
                {
                    for (var linu = 0; linu < 5; linu++)
                    {
                        // Samples a 5x5 block starting three quarters of the way from s to f; e.g.
                        // s=(0,0), f=(4,4) starts at (3,3).
                        var p0 = s * 0.25 + f * 0.75 + (linu, linp);
                        // Height takes Y before X.
                        list.Add(Factory.Handle.Height(p0.Y, p0.X));
                    }
                }
                return list.Average();
            }).ToArray();
        }
        /// <summary>
        /// 统计调度对应起落架
        /// </summary>
        public void CollectSorties()
        {
            Sorties = Airs.Select(p => new PlanSortie()
            {
                Name = p.Name,
                TaskIndex = p.Sorties.Select(ta => (Names.IndexOf(ta.Name), (int)ta.Kind)).ToArray()
            }).ToList();
        }
    }
}
