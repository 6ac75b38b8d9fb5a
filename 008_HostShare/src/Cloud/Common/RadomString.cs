/*
 * Builds random strings of a chosen length from digits, letters or both, drawing every character
 * from one Random held by the shared instance.
 */
using System;
using System.Linq;

namespace HostShare.Cloud.Common
{
    /// <summary>
    /// 随机字符串
    /// </summary>
    public class RadomString
    {
        private const string Digits = "0123456789";
        private const string Letters = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";

        public static RadomString Instacnce { get; } = new RadomString();

        private readonly Random _mRand = new Random();

        public string Create(ENStringType type, int length)
        {
            string chars = type == ENStringType.Numeric ? Digits : type == ENStringType.Letter ? Letters : Digits + Letters;
            // The lock keeps callers on different threads from using the shared Random at the same
            // time. A length of 0 gives "", and a negative length makes Enumerable.Range throw.
            lock (_mRand)
                return new string(Enumerable.Range(0, length).Select(i => chars[_mRand.Next(chars.Length)]).ToArray());
        }
    }
}
