/*
 * Wraps a string-to-string dictionary in a single history field.
 */
using System.Collections.Generic;

namespace Watchover_Core.Result
{
    public struct HistoryResult
    {
        public Dictionary<string, string> history;
    }
}
