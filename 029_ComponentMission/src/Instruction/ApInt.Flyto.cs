namespace Component.Mission.Instruction
{
    using System.Diagnostics.CodeAnalysis;
    using System.Text;
    using App.Fence;

    internal class ApIntFlyto : Tokenizer
    {
        public ApIntFlyto()
        {
        }

        /// <summary>
        /// Always reports success and reads nothing, so a fly-to token never fails processing.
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
