/*
 * Two states with explicit values 1 and 2 and no member for 0, so a default ServiceState equals
 * neither.
 */
namespace Watchover_Core.SettingsService
{
    public enum ServiceState
    {
        Disabled = 0x00000001,
        Enabled = 0x00000002
    }
}
