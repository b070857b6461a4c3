/*
 * Wraps a screenshot list and a size string under one screenshot field.
 */
using System.Collections.Generic;

namespace Watchover_Core.Result {
    public struct ScreenshotsResult {
        public ScreenshotsResultInternal screenshot;
    }

    public struct ScreenshotsResultInternal {
        public List<Screenshot> list;
        public string screenshotSize;
    }
}
