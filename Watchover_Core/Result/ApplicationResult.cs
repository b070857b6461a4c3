/*
 * Defines application states and a per-state seconds summary whose JSON keys "0", "1" and "2"
 * match the states' numeric values.
 */
using Newtonsoft.Json;

namespace Watchover_Core.Result
{

    public enum ApplicationState
    {
        HS_App_Off,
        HS_App_On,
        HS_App_Active
    }

    public struct ApplicationSummary
    {
        [JsonProperty(PropertyName="0")]
        public int? HS_App_OffSeconds;

        [JsonProperty(PropertyName="1")]
        public int? HS_App_OnSeconds;

        [JsonProperty(PropertyName="2")]
        public int? HS_App_ActiveSeconds;
    }
}
