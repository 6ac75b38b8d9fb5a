using System.Windows;

namespace PluginAbs
{
    /// <summary>
    /// Shows prompts as message boxes over the owner window, titled as the parent.
    /// </summary>
    public class PromptBox
    {
        private readonly Window _mOwner;
        private readonly Window _mParent;

        public PromptBox(Window owner, Window parent)
        {
            _mOwner = owner;
            _mParent = parent;
        }

        public void Prompt(string text)
        {
            _mOwner.Dispatcher.Invoke(() => MessageBox.Show(_mOwner, text, _mParent.Title));
        }
    }
}
