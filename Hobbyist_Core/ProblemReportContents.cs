namespace Hobbyist_Core
{
    /// <summary>
    /// What the program adds to a problem report: its name, version and log.
    /// </summary>
    public class ProblemReportContents
    {
        private static readonly ProblemReportContents _instance = new ProblemReportContents();

        public static ProblemReportContents Instance
        {
            get { return _instance; }
        }

        public string AppName { get; private set; }
        public string AppVersion { get; private set; }
        public string Log { get; private set; }

        public void SetAppSpecificData(string appName, string appVersion, string log)
        {
            AppName = appName;
            AppVersion = appVersion;
            Log = log;
        }
    }
}
