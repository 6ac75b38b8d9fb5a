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
        /// The tasks scheduled on the stripe.
        /// </summary>
        public List<PlanTask> SchdTask => Tasks;

        /// <summary>
        /// 调度区: the stripes scheduled within this one, taken from its tasks.
        /// </summary>
        public IEnumerable<PlanStripe> Airs => Tasks?.OfType<PlanStripe>() ?? Enumerable.Empty<PlanStripe>();

        /// <summary>
        /// Names of the tasks, in the order that sortie task indexes count.
        /// </summary>
        public List<string> Names => Tasks?.Select(t => t.Name).ToList() ?? new List<string>();

        [DataMember]
        public new List<PlanSortie> Sorties { get; set; }

        /// <summary>
        /// 调度网格: its Factorys are the cells HgtData samples; set by the scheduler.
        /// </summary>
        public Factory Unit { get; set; }

        /// <summary>
        /// True when both ends of the line lie within Margin metres of the stripe's centre line
        /// (its Nodes).
        /// </summary>
        public bool IsInMargin(Linelatlng line)
        {
            if (Nodes == null || Nodes.Count == 0)
                return false;
            var margin = Setting?.Margin ?? 0;
            return DistToNodes(line.P1) <= margin && DistToNodes(line.P2) <= margin;
        }

        private double DistToNodes(UTMPos p)
        {
            var pts = Nodes.Select(n => UTMPos.ToUTM(n, p.Zone)).ToList();
            if (pts.Count == 1)
                return p.Distance(pts[0]);
            return pts.Zip(pts.Skip(1), (a, b) => new Linelatlng(a, b).DistTo(p)).Min();
        }
        /// <summary>
        /// 查找正常飞机
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        public PlanTask Find(AbsPos pos)
        {
            // Keeps only tasks within squared distance 0.9, nearest first; returns null when none
            // qualify.
            return Airs.Where(p => p.Center.DistSQR(pos) < 0.9).
                OrderBy(p => p.Center.Dist(pos)).FirstOrDefault();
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
