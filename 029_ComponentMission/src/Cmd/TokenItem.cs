using System.Collections.Generic;

namespace Component.Mission.Cmd
{
    /// <summary>
    /// A token an instruction made: its fields, its description and the tokens under it.
    /// </summary>
    class TokenItem
    {
        public TokenItem(Tokenizer owner, object[] values, Token.TokenType type)
        {
            Values = values;
            Type = type;
        }

        public object[] Values { get; }

        public Token.TokenType Type { get; }

        public string InstInfo { get; set; }

        /// <summary>
        /// The field shown as the command's value, of the kind RawMsg names.
        /// </summary>
        public object RawValue { get; set; }

        public CmpEventArgs.MsgType RawMsg { get; set; }

        public List<TokenItem> Children { get; } = new List<TokenItem>();

        public void AddChild(TokenItem item)
        {
            Children.Add(item);
        }
    }
}
