namespace Component.Mission.Instruction
{
    using System.Diagnostics.CodeAnalysis;
    using System.Text;
    using App.Fence;

    internal class ApIntGPIOCtrl : Tokenizer
    {
        public ApIntGPIOCtrl()
        {
        }

        /// <summary>
        /// Always reports success and reads nothing, so a pin-control token never fails processing.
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
