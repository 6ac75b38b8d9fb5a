/*
 * Chooses which characters RadomString.Create draws from: digits, letters, or both.
 */
namespace HostShare.Cloud.Common
{
    public enum ENStringType
    {
        Numeric,
        Letter,
        Alphanumeric
    }
}
