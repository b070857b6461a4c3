using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.ServiceProcess;
using System.Threading;
using Mono.Data.Sqlite;
using Newtonsoft.Json.Linq;
using Watchover_Core;
using Watchover_Core.DataModel;
using Watchover_Core.SettingsService;
using Watchover_Service;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Watchover.Tests
{
    /// <summary>
    /// The service and its web server, on a data folder of their own and a free port each test.
    /// </summary>
    public class ServiceTests
    {
        static ServiceTests()
        {
            PathHelper.DataPath = Path.Combine(Path.GetTempPath(), "watchover-tests-" + Guid.NewGuid());
        }

        public ServiceTests()
        {
            ApplicationSettings.Instance.NetworkPort = FreePort();
        }

        internal static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>
        /// Calls a protected ServiceBase handler as the service host does.
        /// </summary>
        private static void Call(WatchoverService service, string handler, params object[] args)
        {
            typeof(ServiceBase).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(service, args);
        }

        private static string Url(string path)
        {
            return "http://localhost:" + ApplicationSettings.Instance.NetworkPort + "/" + path;
        }

        private static string Get(string path)
        {
            using (var client = new WebClient())
            {
                return client.DownloadString(Url(path));
            }
        }

        /// <summary>
        /// Zero when nothing answers.
        /// </summary>
        private static HttpStatusCode Status(string path)
        {
            try
            {
                Get(path);
                return HttpStatusCode.OK;
            }
            catch (WebException ex)
            {
                return ex.Response == null ? 0 : ((HttpWebResponse)ex.Response).StatusCode;
            }
        }

        [Fact]
        public void StartServesTheSetPortAndLogsTheFirewallFailureUntilStop()
        {
            var service = new WatchoverService();
            Call(service, "OnStart", new object[] { new string[0] });
            Assert.Equal("{}", Get("ipc/heartbeat"));
            Assert.Contains("Firewall exception occured", File.ReadAllText(PathHelper.LogPath));
            Call(service, "OnStop");
            Assert.Equal(0, (int)Status("ipc/heartbeat"));
        }

        [Fact]
        public void SuspendStopsTheServerAndResumeStartsItLater()
        {
            var service = new WatchoverService();
            Call(service, "OnStart", new object[] { new string[0] });
            Call(service, "OnPowerEvent", PowerBroadcastStatus.Suspend);
            Assert.Equal(0, (int)Status("ipc/heartbeat"));
            Call(service, "OnPowerEvent", PowerBroadcastStatus.ResumeSuspend);
            for (var i = 0; i < 40 && Status("ipc/heartbeat") != HttpStatusCode.OK; i++)
            {
                Thread.Sleep(250);
            }
            Assert.Equal(HttpStatusCode.OK, Status("ipc/heartbeat"));
            Call(service, "OnStop");
        }

        [Fact]
        public void EachVerbAnswersWithValuesFromTheDatabase()
        {
            Database.MinDate();
            using (var connection = new SqliteConnection("Data Source=" + PathHelper.DatabasePath))
            using (var command = connection.CreateCommand())
            {
                connection.Open();
                command.CommandText = "INSERT INTO statuses (from_date, to_date, status) VALUES (1700000000, 1700000600, 100), (1700000600, 1700000900, 20), (1700090000, 1700090100, 100);"
                    + "INSERT INTO applications (name, onsecs, activesecs) VALUES ('notepad', 600, 120);"
                    + "INSERT INTO screenshots (date, width, height, filename) VALUES (1700000100, 800, 600, 'a.png');";
                command.ExecuteNonQuery();
            }
            Directory.CreateDirectory(PathHelper.ScreenshotsPath);
            File.WriteAllBytes(Path.Combine(PathHelper.ScreenshotsPath, "a.png"), new byte[] { 1, 2, 3 });
            Func<long, string> day = date => DateTimeOffset.FromUnixTimeSeconds(date).LocalDateTime.ToString("yyyy-MM-dd");
            const string range = "?from=1700000000&to=1700001000";
            WebServer.Instance.StartServer();
            try
            {
                Assert.Equal("{\"mindate\":1700000000,\"minversion\":\"1.0\",\"maxversion\":\"1.0\"}", Get("generic/info"));
                Assert.Equal("{\"computer\":{\"list\":[{\"from\":1700000000,\"to\":1700000600,\"status\":100},{\"from\":1700000600,\"to\":1700000900,\"status\":20}],"
                    + "\"summary\":{\"0\":null,\"10\":null,\"20\":300,\"40\":null,\"50\":null,\"90\":null,\"100\":600}}}", Get("Generic/Computer" + range));
                Assert.Equal("{\"application\":[{\"name\":\"notepad\",\"summary\":{\"0\":null,\"1\":600,\"2\":120}}]}", Get("generic/applications"));
                Assert.Equal("{\"screenshot\":{\"list\":[{\"id\":1,\"date\":1700000100,\"width\":800,\"height\":600}],\"screenshotSize\":\"3\"}}", Get("generic/screenshots"));
                Assert.Equal("{\"history\":{\"" + day(1700000000) + "\":\"600\",\"" + day(1700090000) + "\":\"100\"}}", Get("generic/history"));
                var overview = JObject.Parse(Get("generic/overview" + range));
                Assert.Equal(600, (int)overview["computer"]["summary"]["100"]);
                Assert.Equal("notepad", (string)overview["application"][0]["name"]);
                Assert.Equal("3", (string)overview["screenshot"]["screenshotSize"]);
                Assert.Equal("600", (string)overview["history"][day(1700000000)]);
                Assert.Equal(new byte[] { 1, 2, 3 }, new WebClient().DownloadData(Url("generic/screenshot?id=1")));
                Assert.Equal(HttpStatusCode.NotFound, Status("generic/screenshot?id=2"));
                Assert.Equal(HttpStatusCode.NotFound, Status("generic/nothing"));
                Assert.Equal(HttpStatusCode.NotFound, Status("nothing/info"));
                Assert.Equal(HttpStatusCode.BadRequest, Status("generic/computer?from=yesterday"));
            }
            finally
            {
                WebServer.Instance.StopServer();
            }
        }

        [Fact]
        public void StartServerThrowsWhenThePortIsInUse()
        {
            var blocker = new TcpListener(IPAddress.Any, ApplicationSettings.Instance.NetworkPort);
            blocker.Start();
            try
            {
                Assert.ThrowsAny<Exception>(() => WebServer.Instance.StartServer());
            }
            finally
            {
                blocker.Stop();
            }
        }
    }
}
