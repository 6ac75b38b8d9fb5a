/*
 * Tests start-up behaviour through three cases. The first is the licence check, which must refuse
 * a licence file that is absent or does not belong to this machine. The second is parsing the
 * host's semicolon-separated start argument, even when the shell split it at spaces. The third is
 * posting run statistics to the address in cfg.StatisticUrl, received here by a local
 * HttpListener, and a post that fails when nothing is listening must not throw.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xunit;

namespace Planner.Tests
{
    public class StartTests
    {
        [Fact]
        public void ALicenceThatIsMissingOrNotThisMachinesIsRefused()
        {
            // The check must first see no licence file at all.
            File.Delete(SC.LicenceFile);
            Assert.False(SC.IsSafe());
            // A file that exists but does not match this machine must also be refused.
            File.WriteAllText(SC.LicenceFile, "0123456789ABCDEF0123456789ABCDEF");
            try
            {
                Assert.False(SC.IsSafe());
            }
            finally
            {
                // Deleting in finally keeps the file from affecting other tests even when the
                // assert fails.
                File.Delete(SC.LicenceFile);
            }
        }

        [Fact]
        public void TheHostsArgumentsAreReadEvenWhenANameWasSplitAtItsSpaces()
        {
            // A space inside the project name split the host's argument in two. Parse joins the
            // pieces back with a space and reads lat;lng;project;survey. Everything after the
            // third separator, semicolon included, stays in Survey.
            var args = StartArgs.Parse(new[] { "40.5;116.25;My", "Project;航测;1" });
            Assert.Equal(40.5, args.Pos.Lat);
            Assert.Equal(116.25, args.Pos.Lng);
            Assert.Equal("My Project", args.Project);
            Assert.Equal("航测;1", args.Survey);

            // The host had no position: only the names come through.
            args = StartArgs.Parse(new[] { ";;工程;" });
            // Empty latitude and longitude give a null Pos.
            Assert.Null(args.Pos);
            Assert.Equal("工程", args.Project);
            // With no arguments at all, the project name is empty, not null.
            Assert.Equal("", StartArgs.Parse(new string[0]).Project);
        }

        [Fact]
        public void RunStatisticsArePostedToTheSetServerAndAFailedPostIsOnlyLogged()
        {
            var port = FreePort();
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add($"http://127.0.0.1:{port}/");
                listener.Start();
                cfg.StatisticUrl = $"http://127.0.0.1:{port}/RunStatistic";
                // GetContext blocks until one request arrives, so it runs on a pool thread while
                // the post is sent from this one. It returns the method, path and body as a single
                // string.
                var received = Task.Run(() =>
                {
                    var ctx = listener.GetContext();
                    string body;
                    using (var reader = new StreamReader(ctx.Request.InputStream))
                        body = reader.ReadToEnd();
                    var result = ctx.Request.HttpMethod + " " + ctx.Request.Url.AbsolutePath + " " + body;
                    // Closing the response ends the exchange so the client's post can complete.
                    ctx.Response.Close();
                    return result;
                });
                NetAccess.PostRunStatistic();
                // Waits up to 10 seconds for the request to reach the listener.
                Assert.True(received.Wait(10000));
                Assert.StartsWith("POST /RunStatistic {", received.Result);
                // The JSON body must carry this installation's user GUID.
                Assert.Contains($"\"UserGuid\":\"{DsFile.UserGuid}\"", received.Result);
            }

            // Nothing listens any more: the post fails without an exception.
            NetAccess.PostRunStatistic();
        }

        /// <summary>
        /// Binding to port 0 lets the system pick an unused port. The port is read back and the
        /// listener stopped, so it is free but not reserved when HttpListener takes it.
        /// </summary>
        private static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            var port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }
    }
}
