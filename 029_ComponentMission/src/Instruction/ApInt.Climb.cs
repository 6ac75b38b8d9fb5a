namespace Component.Mission.Instruction
{
    using System.Diagnostics.CodeAnalysis;
    using System.Text;
    using App.Fence;

    internal class ApIntClimb : Tokenizer
    {
        public ApIntClimb()
        {
        }

        /// <summary>
        /// Always reports success and reads nothing, so a climb token never fails processing.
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
