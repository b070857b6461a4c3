/*
 * Combines computer, application, screenshot and history data in one struct, reusing the inner
 * types of the other results.
 */
using System.Collections.Generic;

namespace Watchover_Core.Result
{
    public struct OverviewResult
    {
        public ComputerResultInternal computer;
        public List<Application> application;
        public ScreenshotsResultInternal screenshot;
        public Dictionary<string, string> history;
    }
}
