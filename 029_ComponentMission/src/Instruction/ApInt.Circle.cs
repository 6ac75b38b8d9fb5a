namespace Component.Mission.Instruction
{
    using System.Diagnostics.CodeAnalysis;
    using System.Text;
    using App.Fence;

    internal class ApIntCircle : Tokenizer
    {
        public ApIntCircle()
        {
        }

        /// <summary>
        /// Always reports success and reads nothing, so a circle token never fails processing.
        /// </summary>
        public override bool Process()
        {
            return true;
        }

        public override void Reverse(FlyCmdItem cmd, StringBuilder sb)
        {
        }
    }
}
