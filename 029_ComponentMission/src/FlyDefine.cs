using Component.GIS;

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
         return default(uint);
      }

     internal static double[] ParseAbsPos(object strData)
     {
          return default(double[]);}

     internal static double[] ParseResPos(object strData)
     {
          return default(double[]);}

     internal static string ParseWpFromCmdItem(object p3, object p4)
     {
          return default(string);}

     internal static string ParseWpFromCmdItem(object cmd)
     {
          return default(string);}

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
          return true;}
      #endregion
      #region public static bool Process4Compare(int keyValue)

      /// <summary>
      /// 针对第一个参数定值不为0的命令，定制Set流程。
      /// </summary>
      /// <param name="keyValue">第一个参数值</param>
      /// <returns>如果当前进入定制流程返回true</returns>
      public static bool Process4Compare(int keyValue)
     {
          return true;}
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
          return default(string);}

     public static string[] IntNames
     {
          get
          {
               return default(string[]);}
     }
      #endregion
      #region public static bool Process4NoPara(int keyValue)

      /// <summary>
      /// 按整定值分类，执行后面的
      /// </summary>
      /// <param name="keyValue">整定值作为标示</param>
      /// <returns>得到需要执行后续的为真</returns>
      public static bool Process4NoPara(int keyValue)
     {
          return true;}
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
          return default(string);}
     #endregion
     #region public static string IntName(int id)

     /// <summary>
     /// 获得代表特殊命令的整定值标识的名称。
     /// </summary>
     /// <param name="id">标识。</param>
     /// <returns>标识的名称。</returns>
     public static string IntName(int id)
     {
          return default(string);}
     #endregion
     #region public static bool IsNavCmd(FlyCmdItem item)

     /// <summary>
     /// “飞行命令编辑”中，最后一个命令是否为 GotoP2 或 GotoP3
     /// </summary>
     /// <param name="item"></param>
     /// <returns></returns>
     public static bool IsNavCmd(FlyCmdItem item)
     {
          return true;}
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
          return default(AbsPos);}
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
      public Token(string strName, int row) { }
      #endregion

      public string Name { get { return default(string); } }
      public int Row { get { return default(int); } }
      public object Tag { get { return default(object); } set { } }
      public TokenType Type { get { return default(TokenType); } set { } }
   }
   #endregion
}
