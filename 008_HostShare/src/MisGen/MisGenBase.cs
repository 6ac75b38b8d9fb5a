/*
 * Holds shared state for generating task commands: a protected command list, the current task and
 * free-line state, plus static waypoint indices and break settings. The static members belong to
 * the class, so every generator instance reads and writes the same values. Derived classes
 * override DoGen to produce their output as strings.
 */
using System.Collections.Generic;
using GMap.NET;
using Component.GIS;
using Component.Comm;
using Component.Survey;
using Component.UAV;

namespace HostShare.MisGen
{
    using cLatLng = global::GMap.NET.PointLatLng;
    using CmdList = List<TaskCmd>;

    public class MisGenBase
    {
        /// <summary>
        /// Readonly fixes the list reference after construction, but the list contents can still
        /// change.
        /// </summary>
        protected readonly CmdList CmdList;

        private bool freeLineFlag;
        private PlanFreeLine freeLine;

        public PlanTask CurTask { get; protected set; }

        public bool IsFreeLine { get; protected set; }
        public PlanFreeLine CurFreeLine { get; protected set; }

        #region ***时间跳转点***

        /// <summary>
        /// 系统的航点数：到达，巡航，采图，自由航线，返航
        /// </summary>
        public static int SysPtnCnt = 8;
        /// <summary>
        /// 返航点
        /// </summary>
        public static int PtnRTL = 4;
        /// <summary>
        /// 快拍点
        /// </summary>
        public static int PtnSnap = 0;

        /// <summary>
        /// 紧急降落点
        /// </summary>
        public static int PtnEmergencyLand = 3;

        /// <summary>
        /// Static, so the break position is shared by all generators.
        /// </summary>
        public static cLatLng BreakPos { get; set; }

        private static BrkProcType breakProcType;
        private static int breakIndex;
        public static BrkProcType BreakType { get; set; }

        /// <summary>
        /// 返航航线
        /// </summary>
        public static int BreakLineIndex { get; set; }

        /// <summary>
        /// 查找当前时刻所在的航线，防止已执行完的航线航点名称重复
        /// </summary>
        /// <param name="task"></param>
        /// <returns></returns>
        public static int FindBrkLineIndex(PlanTask task)
        {
            // Returns 0 for any task, including null, because the argument is never read.
            return 0;
        }
        #endregion

        protected string PosStr(double lng, double lat)
        {
            // Returns null for any coordinates.
            return null;
        }

        public virtual List<string> DoGen()
        {
            // The base implementation returns null, so callers must handle null when a generator
            // does not override this.
            return null;
        }
    }
}
