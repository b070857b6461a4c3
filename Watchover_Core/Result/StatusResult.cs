/*
 * Defines status levels with explicit values and a summary whose JSON property names are those
 * same values, so each seconds field serializes under its state's number.
 */
using Newtonsoft.Json;

namespace Watchover_Core.Result
{
    public enum State
    {
        /// <summary>
        /// Values are spaced, not consecutive; any change here must be mirrored in the
        /// StatusSummary property names.
        /// </summary>
        HS_StatusOff        = 0,
        HS_StatusSleep      = 10,
        HS_StatusScreenOff  = 20,
        HS_StatusScreensaver= 40,
        HS_StatusOnOffGap   = 50,
        HS_StatusScreenOn   = 90,
        HS_StatusOn         = 100,
    }

    public struct StatusSummary
    {
        [JsonProperty(PropertyName = "0")]
        public int? HS_StatusOffSeconds;

        [JsonProperty(PropertyName = "10")]
        public int? HS_StatusSleepSeconds;

        [JsonProperty(PropertyName = "20")]
        public int? HS_StatusScreenOffSeconds;

        [JsonProperty(PropertyName = "40")]
        public int? HS_StatusScreensaverSeconds;

        [JsonProperty(PropertyName = "50")]
        public int? HS_StatusOnOffGapSeconds;

        [JsonProperty(PropertyName = "90")]
        public int? HS_StatusScreenOnSeconds;

        [JsonProperty(PropertyName = "100")]
        public int? HS_StatusOnSeconds;
    }
}
