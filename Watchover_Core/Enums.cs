/*
 * Plain enums numbered from zero by default: command groups and command verbs, both ending in an
 * Unknown member, and the startup actions, ending in None.
 */
namespace Watchover_Core
{
    public enum CommandGroup
    {
        Generic,
        IPC,
        Unknown,
    }

    public enum CommandVerb
    {
        Info,
        Overview,
        Applications,
        Computer,
        Screenshots,
        History,
        Screenshot,
        Heartbeat,

        Unknown,
    }

    public enum StartupAction
    {
        Startup,
        Minimized,
        Preauth,
        Heartbeat,
        HeartbeatScreenshot,
        Screenshot,
		RestartService,
		None
    }
}
