using Newtonsoft.Json;

namespace GISView
{
    /// <summary>
    /// Names and text helpers of the POS files: their extensions (without the dot), where they
    /// sit under the board data folder, and a line's value (JSON).
    /// </summary>
    public static class Str
    {
        public const string GNssData = "gnss";

        public const string GNssDataBak = "gnssbak";

        /// <summary>
        /// The POS files sit in the board data folder itself.
        /// </summary>
        public static string GetFilePosPath() => string.Empty;

        public static bool IsEmpty(string text) => string.IsNullOrWhiteSpace(text);

        public static T Val<T>(string line) => JsonConvert.DeserializeObject<T>(line);
    }
}
