using Component.GIS;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Component.Mission
{
   public static class FlyUtil
   {
      /// <summary>
      /// Display names of the built-in emergency handling patterns, in a fixed order that
      /// FailPtnDesc follows index by index.
      /// </summary>
      public static readonly string[] FailPtnName = new string[]
      {
         "爆炸物威胁处置",
         "生命体威胁处置",
         "重大刑事案件处置",
         "飞行器失控坠落",
         "飞行器迫降",
         "不明无人机干扰本机（GPS后撤）",
         "通导链路故障",
         "高压线等特殊地物",
      };
      /// <summary>
      /// Each entry describes the pattern at the same index in FailPtnName, so both arrays must
      /// keep the same order and length; adding or moving a pattern means editing both together.
      /// </summary>
      public static readonly string[] FailPtnDesc = new string[]
      {
         "报告当前位置、高度、姿态和飞行器安全状态，开启吊舱云台抬头模式，将图像回传给地面站，20秒后自动恢复当前高度继续执行此前的任务命令。",
         "报告当前位置、高度、姿态和飞行器安全状态，悬停等待处理。",
         "报告当前位置、高度、姿态和飞行器安全状态，悬停等待处理。",
         "立刻启用应急减震装置，上报当前位置和状态信息，并标注落地点。",
         "降低本机高度后直线飞行至某个指定参考点（如起飞点）上方，完成悬停。",
         "报告当前位置、高度、飞行姿态、电池电压和动力系统状态，按照起飞点返航。",
         "出现此故障时，飞行器将停止当前电机转速，落到地面，并在飞行状态指示灯为红色闪烁时，停止电机转动",
         "报告当前位置、高度、姿态和飞行器安全状态后，悬停。",
      };
      /// <summary>
      /// Count of built-in patterns, matching the eight entries in FailPtnName and FailPtnDesc; it
      /// is a separate value and must be updated by hand if either array changes size.
      /// </summary>
      public static readonly int SysPtnCnt = 8;

      #region 静态代码
      internal static uint ParseFieldId(object strName, object admin)
      {
         // A name that admin (name to id) lists gives its id; otherwise the text is the id
         // itself, decimal or 0x hex. 0 means no field.
         string name = Convert.ToString(strName, CultureInfo.InvariantCulture).Trim();
         uint id;
         if (admin is IDictionary<string, uint> ids && ids.TryGetValue(name, out id))
            return id;
         if (name.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            return uint.TryParse(name.Substring(2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out id) ? id : 0;
         return uint.TryParse(name, NumberStyles.None, CultureInfo.InvariantCulture, out id) ? id : 0;
      }

     internal static double[] ParseAbsPos(object strData)
     {
          // "x,y": x the latitude (north positive), y the longitude (east positive); null when the
          // text is not two numbers.
          string[] ss = Convert.ToString(strData, CultureInfo.InvariantCulture).Split(',');
          double x, y;
          if (ss.Length != 2 || !double.TryParse(ss[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
              || !double.TryParse(ss[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
               return null;
          return new double[] { x, y };
     }

     internal static double[] ParseResPos(object strData)
     {
          // "@dx,dy": metres east and north of the reference point.
          string s = Convert.ToString(strData, CultureInfo.InvariantCulture);
          return s.StartsWith("@") ? ParseAbsPos(s.Substring(1)) : null;
     }

     internal static string ParseWpFromCmdItem(object p3, object p4)
     {
          // P3 and P4 hold latitude and longitude in 1e-7 degrees.
          return string.Format(CultureInfo.InvariantCulture, "{0:0.#######},{1:0.#######}", Convert.ToInt32(p3) / 1e7, Convert.ToInt32(p4) / 1e7);
     }

     internal static string ParseWpFromCmdItem(object cmd)
     {
          // With P2 == 1 the point is the offset in P4 (east metres in the low half, north in the
          // high half), otherwise the absolute point in P3 and P4.
          FlyCmdItem item = (FlyCmdItem)cmd;
          if (Param(item, 1) != 1)
               return ParseWpFromCmdItem(Param(item, 2), Param(item, 3));
          int offset = Param(item, 3);
          return string.Format(CultureInfo.InvariantCulture, "@{0},{1}", (short)offset, offset >> 16);
     }

     /// <summary>
     /// The DWORD field n (0 for P1) of a frame: P1 to P4 lie in Value, P5 at the start of Extra.
     /// </summary>
     internal static int Param(FlyCmdItem item, int n)
     {
          return BitConverter.ToInt32(n < 4 ? item.Value.Bytes : item.Extra.Bytes, n % 4 * 4);
     }

     internal static bool WpToken2CmdItemP1(object token, object flyCmdItem)
     {
          return true;}

     internal static bool IsEndCmd(int cmdId)
     {
          return true;}
      #endregion

      #region static bool SetFieldValue(uint fieldId, string strVal, object admin, ref AnyValue outVal)

      /// <summary>
      /// 设置字段的值 AnyValue, 现仅支持这些类型：
      /// int, uint, float, double, string, short, ushort, byte, sbyte
      /// |double[] 支持 , 0不用改 ： x,y # y, x  南北纬为正为 x, 东西经为正。
      /// |string 有可能是指针 :0 =====>$1
      /// |int 有可能是指针，参见 isCmdPara_P1.
      /// </summary>
      /// <param name="fieldId"></param>
      /// <param name="strVal"></param>
      /// <param name="admin"></param>
      /// <param name="outVal"></param>
      /// <returns></returns>
      internal static bool SetFieldValue(uint fieldId, object strVal, object admin, ref AnyValue outVal)
     {
          // admin maps field ids to their types. An unknown field, another type or text that does
          // not parse as the type gives false and leaves outVal as it was.
          Type type;
          if (!(admin is IDictionary<uint, Type> types) || !types.TryGetValue(fieldId, out type))
               return false;
          string s = Convert.ToString(strVal, CultureInfo.InvariantCulture).Trim();
          CultureInfo c = CultureInfo.InvariantCulture;
          AnyValue val = new AnyValue();
          try
          {
               if (type == typeof(int)) val.S32Val = int.Parse(s, c);
               else if (type == typeof(uint)) val.U32Val = uint.Parse(s, c);
               else if (type == typeof(float)) val.FloatVal = float.Parse(s, c);
               else if (type == typeof(double)) val.Bytes = BitConverter.GetBytes(double.Parse(s, c));
               else if (type == typeof(string)) val.Bytes = Encoding.UTF8.GetBytes(s);
               else if (type == typeof(short)) val.S16Val = short.Parse(s, c);
               else if (type == typeof(ushort)) val.U16Val = ushort.Parse(s, c);
               else if (type == typeof(byte)) val.U8Val = byte.Parse(s, c);
               else if (type == typeof(sbyte)) val.S8Val = sbyte.Parse(s, c);
               else if (type == typeof(double[]) && ParseAbsPos(s) != null) val.Bytes = ParseAbsPos(s).SelectMany(BitConverter.GetBytes).ToArray();
               else return false;
          }
          catch (Exception e) when (e is FormatException || e is OverflowException || e is ArgumentException)
          {
               return false;
          }
          outVal = val;
          return true;
     }
      #endregion
      #region public static bool Process4Compare(int keyValue)

      /// <summary>
      /// 针对第一个参数定值不为0的命令，定制Set流程。
      /// </summary>
      /// <param name="keyValue">第一个参数值</param>
      /// <returns>如果当前进入定制流程返回true</returns>
      public static bool Process4Compare(int keyValue)
     {
          return keyValue != 0;
     }
      #endregion
      #region public static string Reverse4Compare(FlyCmdItem flyCmdItem, string keyName)

      /// <summary>
      /// 针对【第一个参数定值不为0的帧】【一个代表命令字】+【其余三个参数】特殊命令帧定制输出。
      /// </summary>
      /// <param name="flyCmdItem">命令帧数据</param>
      /// <param name="keyName">此帧的“代表命令帧”的命令字参数名</param>
      /// <returns>需要附加行</returns>
      public static string Reverse4Compare(FlyCmdItem flyCmdItem, string keyName)
     {
          return string.Format(CultureInfo.InvariantCulture, " {0} {1} {2} {3}", keyName, Param(flyCmdItem, 1), Param(flyCmdItem, 2), Param(flyCmdItem, 3));
     }

     public static string[] IntNames
     {
          get
          {
               return s_IntNames.Values.ToArray();
          }
     }

     /// <summary>
     /// The script name of each command that has an instruction.
     /// </summary>
     static readonly Dictionary<FlyCmdId, string> s_IntNames = new Dictionary<FlyCmdId, string>
     {
          { FlyCmdId.CMD_TAKEOFF, "Takeoff" }, { FlyCmdId.CMD_FLYTO, "Flyto" }, { FlyCmdId.CMD_TRANS, "Trans" },
          { FlyCmdId.CMD_CLIMB, "Climb" }, { FlyCmdId.CMD_CIRCLE, "Circle" }, { FlyCmdId.CMD_STARTPTN, "StartPattern" },
          { FlyCmdId.CMD_DELAY, "Delay" }, { FlyCmdId.CMD_SKIPGT, "SkipGreaterThan" }, { FlyCmdId.CMD_SKIPLT, "SkipLessThan" },
          { FlyCmdId.CMD_SKIPEQ, "SkipEqual" }, { FlyCmdId.CMD_SKIPNE, "SkipNotEqual" }, { FlyCmdId.CMD_GPIOCTRL, "GPIOCtrl" },
     };
      #endregion
      #region public static bool Process4NoPara(int keyValue)

      /// <summary>
      /// 按整定值分类，执行后面的
      /// </summary>
      /// <param name="keyValue">整定值作为标示</param>
      /// <returns>得到需要执行后续的为真</returns>
      public static bool Process4NoPara(int keyValue)
     {
          return keyValue != 0;
     }
      #endregion
      #region public static string Reverse4NoPara(FlyCmdItem flyCmdItem, string keyName)

      /// <summary>
      /// 针对【整定值分类为''的帧】【无参数】特殊命令帧定制输出。
      /// </summary>
      /// <param name="flyCmdItem">命令帧数据</param>
      /// <param name="keyName">此帧的“代表命令帧”的命令字参数名</param>
      /// <returns>需要附加行</returns>
      public static string Reverse4NoPara(FlyCmdItem flyCmdItem, string keyName)
     {
          return " " + keyName;
     }
     #endregion
     #region public static string IntName(int id)

     /// <summary>
     /// 获得代表特殊命令的整定值标识的名称。
     /// </summary>
     /// <param name="id">标识。</param>
     /// <returns>标识的名称。</returns>
     public static string IntName(int id)
     {
          string name;
          return s_IntNames.TryGetValue((FlyCmdId)id, out name) ? name : null;
     }
     #endregion
     #region public static bool IsNavCmd(FlyCmdItem item)

     /// <summary>
     /// “飞行命令编辑”中，最后一个命令是否为 GotoP2 或 GotoP3
     /// </summary>
     /// <param name="item"></param>
     /// <returns></returns>
     public static bool IsNavCmd(FlyCmdItem item)
     {
          return item.Id == (byte)FlyCmdId.CMD_FLYTO;
     }
     #endregion
     #region public static AbsPos GetAbsPos(FlyCmdItem item, AbsPos refPos)

     /// <summary>
     /// 对 item,若符合：P2Flag == 1, P3 为基准点，P4为偏移量 !=CmdDef.S_IntIsAbsPosBeginX && P4 != CmdDef.S_RelPosVal
     /// 则将 refPos 做偏移并返回，否则不移动地返回。
     /// </summary>
     /// <param name="item"></param>
     /// <param name="refPos"></param>
     /// <returns></returns>
     public static AbsPos GetAbsPos(FlyCmdItem item, AbsPos refPos)
     {
          if (refPos == null || Param(item, 1) != 1)
               return refPos;
          // P4: east metres in the low half, north metres in the high half.
          int offset = Param(item, 3);
          double metresPerDeg = Math.PI * 6378137 / 180;
          return new AbsPos(refPos.Lng + (short)offset / (metresPerDeg * Math.Cos(refPos.Lat * Math.PI / 180)),
                            refPos.Lat + (offset >> 16) / metresPerDeg, refPos.Alt);
     }
     #endregion
   }

   #region class Token
   /// <summary>
   /// 代表Tokenizer建立的单元。
   /// </summary>
   class Token
   {
      /// <summary>
      /// Kinds of unit a waypoint script token can be; the type is set at construction and can
      /// still be changed later through Type.
      /// </summary>
      internal enum TokenType
      {
         /// <summary>
         /// Zero, so a TokenType that was never assigned reads as Unknown.
         /// </summary>
         Unknown = 0,
         Number,
         Pointer,
         RelPos,
         AbsPos,
         ApInt,
         Pseudo,
         Terminal_Ap_Int_Delay,
         Terminal_Ap_Int_StartPattern,
         Terminal_Ap_Int_Takeoff,
         Terminal_Ap_Int_Trans,
         Terminal_Ap_Int_SkipEqual,
         Terminal_Ap_Int_SkipNotEqual,
         Terminal_Ap_Int_SkipGreaterThan,
         Terminal_Ap_Int_SkipLessThan,
         Terminal_Ap_Int_Circle,
         Terminal_Ap_Int_Climb,
         Terminal_Ap_Int_Flyto,
         Terminal_Ap_Int_GPIOCtrl,
      }
      /// <summary>
      /// Name and starting row are fixed once the token is built, while Tag and Type stay writable
      /// for later passes.
      /// </summary>
      readonly string _name;
      readonly int _beginRow;
      /// <summary>
      /// Holds whatever extra data the reader attaches to the token; its meaning depends on Type.
      /// </summary>
      object _tag;
      TokenType _type;

      #region public Token(string strName, int row)
      /// <summary>
      /// 构造。同时决定类型
      /// </summary>
      /// <param name="strName">内容</param>
      /// <param name="row">行号</param>
      public Token(string strName, int row)
      {
         _name = strName;
         _beginRow = row;
         long number;
         bool isNumber = strName.StartsWith("0x", StringComparison.OrdinalIgnoreCase)
            ? long.TryParse(strName.Substring(2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out number)
            : long.TryParse(strName, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out number);
         // A Number is one DWORD, int.MinValue to uint.MaxValue, kept in Tag as uint; a position
         // keeps its two numbers and an instruction name its FlyCmdId.
         if (isNumber)
         {
            if (number >= int.MinValue && number <= uint.MaxValue)
            {
               _type = TokenType.Number;
               _tag = unchecked((uint)number);
            }
         }
         else if ((_tag = FlyUtil.ParseResPos(strName)) != null)
            _type = TokenType.RelPos;
         else if ((_tag = FlyUtil.ParseAbsPos(strName)) != null)
            _type = TokenType.AbsPos;
         else
         {
            foreach (FlyCmdId id in Enum.GetValues(typeof(FlyCmdId)))
            {
               if (string.Equals(FlyUtil.IntName((int)id), strName, StringComparison.OrdinalIgnoreCase))
               {
                  _type = TokenType.ApInt;
                  _tag = id;
               }
            }
         }
      }
      #endregion

      public string Name { get { return _name; } }
      public int Row { get { return _beginRow; } }
      public object Tag { get { return _tag; } set { _tag = value; } }
      public TokenType Type { get { return _type; } set { _type = value; } }
   }
   #endregion
}
