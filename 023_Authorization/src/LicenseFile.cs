namespace Authorization
{
    using System;
    using System.IO;
    using PluginAbs;

    /// <summary>
    /// The files the window trades: the chip id it exports (*.ChipId) and the licence it imports
    /// (*.lic, a JSON array of {Key: licence, Value: valid-until}).
    /// </summary>
    public static class LicenseFile
    {
        public static void SaveChipId(string filePath, string uid)
        {
            File.WriteAllText(filePath, uid);
        }

        public static void ReadLicense(string filePath, out string license, out DateTime indate)
        {
            license = string.Empty;
            indate = DateTime.MaxValue;
            // Only the last item's Key and Value survive this loop. An empty array leaves the
            // licence empty and the date at DateTime.MaxValue, which shows as 9999-12-31 23:59:59.
            var items = JArr.GetJson(filePath);
            foreach (var item in items)
            {
                var itemJson = (dynamic)item;
                license = itemJson.Key;
                indate = itemJson.Value;
            }
        }
    }
}
