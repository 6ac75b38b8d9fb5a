using System.Linq;

namespace CCIndex
{
    public static class StringCheck
    {
        /// <summary>
        /// Text that is neither empty nor blank and holds no control characters.
        /// </summary>
        public static bool IsNormalStr(string text)
        {
            return !string.IsNullOrWhiteSpace(text) && !text.Any(char.IsControl);
        }
    }
}
