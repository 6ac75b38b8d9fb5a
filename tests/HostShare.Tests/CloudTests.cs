/*
 * Checks the cloud helpers: the stored token and the channel it opens, the captcha request sent to
 * the cloud server, and the captcha image. The tests touch shared state: registry values, the
 * cloud server setting and a local HttpListener on port 8080.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using HostShare.Cloud.Common;
using Xunit;

namespace HostShare.Tests
{
    public class CloudTests
    {
        [Fact]
        public void TokenReadAtStartOpensTheChannelAndClearTokenDropsIt()
        {
            // A fresh random token each run, so the contains check cannot pass on a value left by
            // an earlier run.
            string token = Guid.NewGuid().ToString("N");
            BusinessInfo.Instance.SaveRegistryValue("tokenID", token, true);

            // ReadToken loads tokenID from the registry and hands it to the cryptography client,
            // where contains then finds it.
            GeneralMethod.ReadToken();

            Assert.True(KernelsIO.Cryptography.CryptographyClient.unitecpy.contains(token, true));
            Assert.True(GeneralMethod.ClearToken());
            // ClearToken leaves the value present but empty, so the none fallback is not returned.
            Assert.Equal("", BusinessInfo.Instance.LoadRegistryValue("tokenID", "none", true));
        }

        [Fact]
        public void GetCaptchaAsksTheCloudToTextTheCode()
        {
            // The cloud server setting points at this machine, where a listener answers.
            HostShare.Service.ConfigurationManager.CloudServer = "127.0.0.1";
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:8080/Cloud/");
            listener.Start();
            try
            {
                string path = null, body = null;
                // Serves one request on a worker task, recording its path and body and answering
                // succeed true, which GetCaptcha turns into its true result.
                var server = Task.Run(() =>
                {
                    var ctx = listener.GetContext();
                    path = ctx.Request.Url.AbsolutePath;
                    body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
                    var answer = Encoding.UTF8.GetBytes("{\"succeed\":true}");
                    ctx.Response.OutputStream.Write(answer, 0, answer.Length);
                    ctx.Response.Close();
                });

                Assert.True(GeneralMethod.GetCaptcha("13800000000", "", "register"));

                // Waits for the server task before reading path and body, which that task writes.
                server.Wait(5000);
                Assert.Equal("/Cloud/user/code", path);
                Assert.Contains("\"mobile\":\"13800000000\"", body);
            }
            finally
            {
                // Closing in finally frees the port even when an assert fails.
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
                        // Counts pixels below 0x99 on every channel whose channels are not all
                        // equal, which excludes the white background and the grey noise lines;
                        // more than 50 shows the code was drawn.
                        if (c.R < 0x99 && c.G < 0x99 && c.B < 0x99 && !(c.R == c.G && c.G == c.B))
                            textPixels++;
                    }
                Assert.True(textPixels > 50, $"{textPixels} text pixels");
            }
        }
    }
}
