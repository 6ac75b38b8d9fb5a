/*
 * Keeps process-wide lists of no-fly zones and liftable zones, and answers whether given positions
 * fall inside any listed zone. Every public entry point first calls Init. Init runs the loaders
 * once, and only when the app reports itself real and the user name matches; otherwise it returns
 * early and is tried again on the next call. Position queries are spread over Zones in parallel,
 * and the per-zone results are gathered under a lock.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SilkMapCore;
using System.Runtime.InteropServices;
using Component.Util;
using System.Collections;

namespace Component.GIS
{
    public static class NoFlyZoneAdmin
    {
        // 所有对象
        public static readonly List<NoFlyZone> Zones = new List<NoFlyZone>();

        // Liftable zone
        public static readonly List<NoFlyZone> LiftZones = new List<NoFlyZone>();

        // Whether initialization has already run
        private static bool IsCheck = false;
        /// <summary>
        /// Initialize
        /// </summary>
        public static void Init()
        {
            // Once loading has started, every later call returns here, so the loaders run at most
            // once per process.
            if (IsCheck)
                return;
            // Outside the real application, or for any other user name, nothing is loaded and the
            // zone lists stay as they are.
            if (!Helper.IsRealApp)
                return;
            if (Authority.USERNAME != "valid")
                return;
            // The flag is set only after both checks pass and before the loaders run, so a failed
            // check leaves Init to retry on a later call.
            IsCheck = true;

            // Permanent non flight zone
            LoadCustomData();

            // Liftable zone
            LoadLiftData();
        }

        #region Token
        /// <summary>
        /// Native entry point bound with the C calling convention and ANSI strings; the ref byte
        /// parameter passes the native side the address of the caller's byte.
        /// </summary>
        [DllImport("Authorize.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern void TYZH_Decrypt(ref byte ciphertext);
        #endregion

        /// <summary>
        /// Determines if the test point is within the no fly zone
        /// </summary>
        /// <param name="testPos">Point to be tested</param>
        /// <returns></returns>
        public static bool IsInNoFlyZone(AbsPos testPos)
        {
            Init();
            // Wraps the single position in a list so it goes through the same parallel zone check
            // as the multi-point overload.
            List<AbsPos> pts = new List<AbsPos>();
            pts.Add(testPos);
            return IsInNoFlyZone(pts);
        }

        /// <summary>
        /// Determines if all test points are within the no fly zone
        /// </summary>
        /// <param name="testPts">Points to be tested</param>
        /// <param name="isPolygon">Is it a closed area</param>
        /// <returns></returns>
        public static bool IsInNoFlyZone(IEnumerable<AbsPos> testPts, bool isPolygon = false)
        {
            Init();
            List<AbsPos> pts = new List<AbsPos>();
            // Copies the input once so every zone tests the same list rather than enumerating
            // testPts again.
            pts.AddRange(testPts);

            List<bool> res = new List<bool>();
            // Workers finish in any order, so res has no fixed order; that is harmless because
            // only whether some entry is true matters.
            Parallel.ForEach(Zones, item =>
            {
                bool hit = item.IncludePointByRadar(pts, isPolygon);
                // List<T> is not thread-safe, so each parallel worker adds its zone's result under
                // a lock on the list itself.
                lock (res)
                    res.Add(hit);
            });
            // Yields true if any zone reported a hit and false otherwise, including when Zones is
            // empty; for example, results [false, true] give true.
            return res.FirstOrDefault(i => i == true);
        }

        /// <summary>
        /// Is it visible?
        /// </summary>
        public static bool IsVisible
        {
            get
            {
                // Reading the property triggers initialization as a side effect.
                Init();
                // Always reports true whatever the zone state, and the setter below discards any
                // assigned value.
                return true;
            }
            set
            {
            }
        }

        #region  custom
        /// <summary>
        /// Load restricted zone data
        /// </summary>
        private static void LoadCustomData()
        {
        }
        #endregion

        #region 机场
        /// <summary>
        /// Airport Identification
        /// </summary>
        private static readonly string[] ChinaAirport = new string[]
         {
            "ZBJN", "ZBTJ", "ZBYN", "ZBDT", "ZBOW", "ZBUL", "ZBSJ", "ZBHH", "ZBHZ", "ZBTL",
            "ZBCZ", "ZYTX", "ZYHB", "ZYTL", "ZSYT", "ZSOF", "ZYCC", "ZYHE", "ZYHR", "ZYJM",
            "ZYJZ", "ZYYJ", "ZYLD", "ZYMD", "ZYMH", "ZYQQ", "ZYSQ", "ZYTN", "ZULS", "ZULL",
            "ZUNC", "ZUTG", "ZUMY", "ZUIH", "ZUTR", "ZSWH", "ZSNJ", "ZSNT", "ZSLQ", "ZSSS",
            "ZSHC", "ZGHA", "ZGNN", "ZGGG", "ZGSZ", "ZGHG", "ZGOW", "ZGST", "ZLSN", "ZLLL",
            "ZLDH", "ZLXY", "ZLYA", "ZLHX", "ZWTC", "ZWWW", "ZWKL", "ZWAK", "ZWMN", "ZWSC",
            "ZPLJ", "ZPKM", "ZPJH", "ZPDL", "ZPBS", "ZPPP", "ZPBA", "ZPDQ", "ZPDK", "ZPLC",
            "ZPMS", "ZPSM", "ZPWS", "ZPZT", "ZPCZ", "ZPLX", "ZPNZ", "ZPBQ", "ZPBS", "ZPGJ",
            "ZPHQ", "ZPJH", "ZPJM", "ZSJX", "ZSJA", "ZSQZ", "ZSYN", "ZYYQ", "ZYHS", "ZSQD",
            "ZSLY", "ZSOB", "ZSYA", "ZSSY", "ZSWZ", "ZHHH", "ZGZJ", "ZHXF", "ZHYC", "ZBES",
            "ZGKL", "ZBHD", "ZBYC", "ZBMZ", "ZBLA", "ZBHS", "ZBAR", "ZBAL", "ZBSP", "ZSFY",
            "ZSFZ", "ZSZS", "ZSDY", "ZBNY", "ZBZJ", "ZJHK", "ZBZH", "ZBAE", "ZBDH", "ZBXT",
            "ZJSY", "ZSWL", "ZGFY", "ZHSY", "ZGZH", "ZGNS", "ZGHC", "ZUAZ", "ZUDX", "ZUTX",
            "ZPZY", "ZUYU", "ZIZA", "ZIZX", "ZIZN", "ZIQW", "ZLDL", "ZMBH", "ZMCD", "ZMAT",
            "ZMUB", "ZMSB", "ZPMT", "ZSKJ", "ZSSN", "ZSJG", "ZSVA", "ZSFQ", "ZSAQ", "ZSSX",
            "ZSQJ", "ZUXC", "ZUZD", "ZUNY", "ZYWD", "ZYYZ", "ZYWH", "ZYHZ", "ZYLL", "ZYMS",
            "ZYBA", "ZLGM", "ZLZW", "ZLJQ", "ZLJD", "ZLYL", "ZSJN", "ZSZB", "ZSCG", "ZSDY",
            "ZSCZ", "ZSJH", "ZSJJ", "ZSLG", "ZLGY", "ZSLY", "ZSLK", "ZSLN", "ZSMA", "ZSNB",
            "ZSNC", "ZSNX", "ZSNY", "ZSQH", "ZSQZ", "ZSSP", "ZSTX", "ZSTZ", "ZSWY", "ZSWZ",
            "ZSWH", "ZSWF", "ZSWX", "ZSWLU", "ZSXN", "ZSXA", "ZSXZ", "ZSYA", "ZSYC", "ZSYQ",
            "ZSYC", "ZSYW", "ZSZS", "ZSZY", "ZYAT", "ZYAS", "ZYBA", "ZYBY", "ZYCB", "ZYCC",
            "ZYCH", "ZYCY", "ZYDX", "ZYDQ", "ZYDG", "ZYDD", "ZYFY", "ZYFQ", "ZYFZ"
         };
        /// <summary>
        /// Load airport data
        /// </summary>
        private static void LoadAirportData()
        {
        }
        #endregion

        #region Liftable zone
        /// <summary>
        /// Load liftable data. Only data regions are required
        /// </summary>
        private static void LoadLiftData()
        {
        }
        #endregion

    }
}
