using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Hobbyist_Core;
using Newtonsoft.Json;
using Watchover_Core.DataModel;
using Watchover_Core.Result;
using Watchover_Core.SettingsService;

namespace Watchover_Core
{
    /// <summary>
    /// Answers the phone app's GET /group/verb requests, with optional from and to (Unix seconds)
    /// and id, in JSON read from the database.
    /// </summary>
    public class WebServer
    {
        /// <summary>
        /// The lowest and the highest protocol version served.
        /// </summary>
        private const string ProtocolVersion = "1.0";

        private static readonly WebServer _instance = new WebServer();
        private HttpListener _listener;

        public static WebServer Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Listens on all addresses at the NetworkPort setting; a port in use throws to the caller.
        /// A server already running is stopped first.
        /// </summary>
        public void StartServer()
        {
            StopServer();
            var listener = new HttpListener();
            listener.Prefixes.Add("http://+:" + ApplicationSettings.Instance.NetworkPort + "/");
            listener.Start();
            _listener = listener;
            new Thread(() => Listen(listener)) { IsBackground = true }.Start();
        }

        public void StopServer()
        {
            if (_listener != null)
            {
                _listener.Close();
                _listener = null;
            }
        }

        /// <summary>
        /// Starts the server on another thread after a few seconds, which gives the network time to
        /// come back after a resume. A failure is logged.
        /// </summary>
        public void StartServerDeferred()
        {
            new Thread(() =>
            {
                Thread.Sleep(5000);
                try
                {
                    StartServer();
                }
                catch (Exception ex)
                {
                    LogHelper.LogMessage("Web server start failed: " + ex.Message);
                }
            }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Ends when the listener is closed.
        /// </summary>
        private static void Listen(HttpListener listener)
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                var response = context.Response;
                try
                {
                    Respond(context.Request, response);
                }
                catch (FormatException)
                {
                    response.StatusCode = 400;
                }
                catch (Exception)
                {
                    response.StatusCode = 500;
                }
                response.Close();
            }
        }

        private static void Respond(HttpListenerRequest request, HttpListenerResponse response)
        {
            var segments = request.Url.AbsolutePath.Trim('/').Split('/');
            CommandGroup group;
            CommandVerb verb;
            if (segments.Length != 2 || !Enum.TryParse(segments[0], true, out group) || !Enum.TryParse(segments[1], true, out verb))
            {
                response.StatusCode = 404;
                return;
            }
            var from = Number(request.QueryString["from"]);
            var to = Number(request.QueryString["to"]);
            object result = null;
            if (group == CommandGroup.IPC && verb == CommandVerb.Heartbeat)
            {
                result = new object();
            }
            else if (group == CommandGroup.Generic)
            {
                switch (verb)
                {
                    case CommandVerb.Info:
                        result = new Info { mindate = (int)(Database.MinDate() ?? 0), minversion = ProtocolVersion, maxversion = ProtocolVersion };
                        break;
                    case CommandVerb.Computer:
                        result = new ComputerResult { computer = Computer(Database.Statuses(from, to)) };
                        break;
                    case CommandVerb.Applications:
                        result = new { application = Applications() };
                        break;
                    case CommandVerb.Screenshots:
                        result = new ScreenshotsResult { screenshot = Screenshots(from, to) };
                        break;
                    case CommandVerb.History:
                        result = new HistoryResult { history = History(Database.Statuses(from, to)) };
                        break;
                    case CommandVerb.Overview:
                        var statuses = Database.Statuses(from, to);
                        result = new OverviewResult { computer = Computer(statuses), application = Applications(), screenshot = Screenshots(from, to), history = History(statuses) };
                        break;
                    case CommandVerb.Screenshot:
                        SendScreenshot(response, Number(request.QueryString["id"]));
                        return;
                }
            }
            if (result == null)
            {
                response.StatusCode = 404;
                return;
            }
            Send(response, "application/json", Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(result)));
        }

        /// <summary>
        /// A value that is not a number throws FormatException, answered with 400.
        /// </summary>
        private static long? Number(string value)
        {
            return value == null ? (long?)null : long.Parse(value, CultureInfo.InvariantCulture);
        }

        private static void Send(HttpListenerResponse response, string contentType, byte[] body)
        {
            response.ContentType = contentType;
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
        }

        private static string ScreenshotFile(screenshots screenshot)
        {
            return Path.Combine(PathHelper.ScreenshotsPath, screenshot.filename ?? "");
        }

        private static void SendScreenshot(HttpListenerResponse response, long? id)
        {
            var screenshot = id == null ? null : Database.Screenshot(id.Value);
            var file = screenshot == null ? null : ScreenshotFile(screenshot);
            if (file == null || !File.Exists(file))
            {
                response.StatusCode = 404;
                return;
            }
            Send(response, file.EndsWith(".png", StringComparison.OrdinalIgnoreCase) ? "image/png" : "image/jpeg", File.ReadAllBytes(file));
        }

        /// <summary>
        /// The sum of the spans' seconds, or null when there is no span.
        /// </summary>
        private static int? Seconds(IEnumerable<statuses> spans)
        {
            var list = spans.ToList();
            return list.Count == 0 ? (int?)null : (int)list.Sum(span => (span.to_date - span.from_date) ?? 0);
        }

        private static ComputerResultInternal Computer(List<statuses> statuses)
        {
            Func<State, int?> seconds = state => Seconds(statuses.Where(span => span.status == (long)state));
            return new ComputerResultInternal
            {
                list = statuses.Select(span => new StatusResponse { from = span.from_date, to = span.to_date, status = span.status }).ToList(),
                summary = new StatusSummary
                {
                    HS_StatusOffSeconds = seconds(State.HS_StatusOff),
                    HS_StatusSleepSeconds = seconds(State.HS_StatusSleep),
                    HS_StatusScreenOffSeconds = seconds(State.HS_StatusScreenOff),
                    HS_StatusScreensaverSeconds = seconds(State.HS_StatusScreensaver),
                    HS_StatusOnOffGapSeconds = seconds(State.HS_StatusOnOffGap),
                    HS_StatusScreenOnSeconds = seconds(State.HS_StatusScreenOn),
                    HS_StatusOnSeconds = seconds(State.HS_StatusOn)
                }
            };
        }

        private static List<Application> Applications()
        {
            return Database.Applications().Select(application => new Application
            {
                name = application.name,
                summary = new ApplicationSummary { HS_App_OnSeconds = (int?)application.onsecs, HS_App_ActiveSeconds = (int?)application.activesecs }
            }).ToList();
        }

        /// <summary>
        /// screenshotSize is the total bytes of the screenshots' files.
        /// </summary>
        private static ScreenshotsResultInternal Screenshots(long? from, long? to)
        {
            var screenshots = Database.Screenshots(from, to);
            return new ScreenshotsResultInternal
            {
                list = screenshots.Select(screenshot => new Screenshot { id = screenshot.id, date = screenshot.date, width = screenshot.width, height = screenshot.height }).ToList(),
                screenshotSize = screenshots.Select(screenshot => new FileInfo(ScreenshotFile(screenshot))).Where(file => file.Exists).Sum(file => file.Length).ToString(CultureInfo.InvariantCulture)
            };
        }

        /// <summary>
        /// Each local day with statuses, and its seconds in HS_StatusOn.
        /// </summary>
        private static Dictionary<string, string> History(List<statuses> statuses)
        {
            return statuses.Where(span => span.from_date != null)
                .GroupBy(span => DateTimeOffset.FromUnixTimeSeconds(span.from_date.Value).LocalDateTime.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture))
                .ToDictionary(day => day.Key, day => (Seconds(day.Where(span => span.status == (long)State.HS_StatusOn)) ?? 0).ToString(CultureInfo.InvariantCulture));
        }
    }
}
