using System.Text;

namespace Component.Mission
{
    namespace Instruction
    {
        /// <summary>
        /// Skips commands when the compared field is not equal to the value: Process reads the
        /// fields through Tokenizer.ProcessCompare and Reverse writes them back.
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
            public override bool Process() { return ProcessCompare(Token.TokenType.Terminal_Ap_Int_SkipNotEqual, "!="); }
            /// <summary>
            /// 反写报文命令
            /// </summary>
            /// <param name="cmd">命令BUF</param>
            /// <param name="sb">反写报文</param>
            public override void Reverse(FlyCmdItem cmd, StringBuilder sb) { ReverseCompare(cmd, sb); }
        }
    }
}
