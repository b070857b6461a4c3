/*
 * Declares a callback that receives command-line arguments and returns a flag.
 */
using System.Collections.Generic;

namespace Watchover_Configuration
{
    public interface ISingleInstanceApp
    {
        bool SignalExternalCommandLineArgs(IList<string> args);
    }
}
