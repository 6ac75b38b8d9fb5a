using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using HostShare.Cloud.Common;
using HostShare.Cloud.DataModel;
using Xunit;

namespace HostShare.Tests
{
    public class CloudTests
    {
        [Fact]
        public void CloudUrlPointsAtTheConfiguredServer()
        {
            Assert.Equal("http://127.0.0.1:8080/Cloud", GeneralMethod.GetCloudUrl());
        }

        [Fact]
        public void TokenReadAtStartOpensTheChannelAndClearTokenDropsIt()
        {
            string token = Guid.NewGuid().ToString("N");
            BusinessInfo.Instance.SaveRegistryEvteFen("tokenID", token, true);

            GeneralMethod.ReadToken();

            Assert.True(KernelsIO.Cryptography.CryptographyClient.unitecpy.contains(token, true));
            Assert.True(GeneralMethod.ClearToken());
            Assert.Equal("", BusinessInfo.Instance.LoadRegistryEvteFen("tokenID", "none", true));
        }

        [Fact]
        public void SendPostPostsJsonAndReadsTheAnswer()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            try
            {
                string body = null;
                var server = Task.Run(() =>
                {
                    var ctx = listener.GetContext();
                    body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
                    var answer = Encoding.UTF8.GetBytes("{\"succeed\":true}");
                    ctx.Response.OutputStream.Write(answer, 0, answer.Length);
                    ctx.Response.Close();
                });

                var res = GeneralMethod.SendPost($"http://127.0.0.1:{port}/Cloud/user/code", new User { mobile = "13800000000", havePassword = false });

                server.Wait(5000);
                Assert.True(res.succeed);
                Assert.Contains("\"mobile\":\"13800000000\"", body);
            }
            finally
            {
                listener.Close();
            }
        }

        [Fact]
        public void CaptchaImageShowsItsCode()
        {
            using (var stream = new ValidCode(160, 50).CreateCheckCodeImage("A7x3"))
            using (var bmp = new Bitmap(stream))
            {
                // The code is drawn in colours with every channel in 0x33..0x98 and channels that
                // differ; the background is white and the noise lines are light or plain grey.
                int textPixels = 0;
                for (int x = 0; x < bmp.Width; x++)
                    for (int y = 0; y < bmp.Height; y++)
                    {
                        var c = bmp.GetPixel(x, y);
                        if (c.R < 0x99 && c.G < 0x99 && c.B < 0x99 && !(c.R == c.G && c.G == c.B))
                            textPixels++;
                    }
                Assert.True(textPixels > 50, $"{textPixels} text pixels");
            }
        }
    }
}
