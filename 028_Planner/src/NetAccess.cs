using System;
using System.Diagnostics;
using System.Net;
using System.Reflection;
using System.Text;
using HostShare.Service;
using Newtonsoft.Json;

namespace Planner
{
    /// <summary>
    /// Posts the statistics of this run (user id, version, start and end) as JSON to
    /// cfg.StatisticUrl. A failed post is only logged.
    /// </summary>
    public static class NetAccess
    {
        public static void PostRunStatistic()
        {
            try
            {
                var body = JsonConvert.SerializeObject(new
                {
                    UserGuid = DsFile.UserGuid,
                    Version = Assembly.GetExecutingAssembly().GetName().Version.ToString(),
                    Start = Process.GetCurrentProcess().StartTime,
                    End = DateTime.Now
                });
                using (var client = new WebClient { Encoding = Encoding.UTF8 })
                {
                    client.Headers[HttpRequestHeader.ContentType] = "application/json";
                    client.UploadString(cfg.StatisticUrl, "POST", body);
                }
            }
            catch (Exception e)
            {
                LogHelper.WriteLog(LogHelper.LogType.Warn, "运行统计上传失败", e);
            }
        }
    }
}
