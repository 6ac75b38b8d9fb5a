using CmpGis.Components.GISDataComponent;
using System.Text;

namespace Component.Mission
{
    namespace Instruction
    {
        /// <summary>
        /// Process reads no fields and adds no token to CmdTokenBuf, and Reverse writes nothing to
        /// sb, so this command leaves no entry.
        /// </summary>
        class ApIntSkipNotequal : Tokenizer
        {
            /// <summary>
            /// 构造函数
            /// </summary>
            public ApIntSkipNotequal() { }
            /// <summary>
            /// 解析报文命令
            /// </summary>
            /// <returns></returns>
            public override bool Process() { return true; }
            /// <summary>
            /// 反写报文命令
            /// </summary>
            /// <param name="cmd">命令BUF</param>
            /// <param name="sb">反写报文</param>
            public override void Reverse(FlyCmdItem cmd, StringBuilder sb) { }
        }
    }
}
