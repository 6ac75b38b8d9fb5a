using System.Windows.Controls;

namespace CCIndex
{
    /// <summary>
    /// The project status of the photo work: its state (Text2), when and what ran (Text11, Text13)
    /// and the counts of the check run: files verified (Text28), not verified (Text29), renamed
    /// (Text30) and not renamed (Text31).
    /// </summary>
    public class PageProject : UserControl
    {
        public PageProject()
        {
            var panel = new WrapPanel();
            foreach (var text in new[] { Text2, Text11, Text13, Text28, Text29, Text30, Text31 })
            {
                text.Margin = new System.Windows.Thickness(0, 0, 10, 0);
                panel.Children.Add(text);
            }
            Content = panel;
        }

        /// <summary>
        /// Set while the photo files are being renamed.
        /// </summary>
        public bool Isng { get; set; }

        public TextBlock Text2 { get; } = new TextBlock();
        public TextBlock Text11 { get; } = new TextBlock();
        public TextBlock Text13 { get; } = new TextBlock { TextTrimming = System.Windows.TextTrimming.CharacterEllipsis, MaxWidth = 300 };
        public TextBlock Text28 { get; } = new TextBlock();
        public TextBlock Text29 { get; } = new TextBlock();
        public TextBlock Text30 { get; } = new TextBlock();
        public TextBlock Text31 { get; } = new TextBlock();
    }

    /// <summary>
    /// The state of the task running (TamStatus).
    /// </summary>
    public class PageDo : UserControl
    {
        public PageDo()
        {
            Content = TamStatus;
        }

        public TextBlock TamStatus { get; } = new TextBlock { Text = "无" };
    }
}
