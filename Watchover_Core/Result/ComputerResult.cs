/*
 * Wraps a list of status entries and their summary under one computer field.
 */
using System.Collections.Generic;

namespace Watchover_Core.Result
{
    public struct ComputerResult
    {
        public ComputerResultInternal computer;
    }

    public struct ComputerResultInternal
    {
        public List<StatusResponse> list;
        public StatusSummary summary;
    }
}
