namespace Watchover_Core.Result
{
    /// <summary>
    /// One application's seconds on and active; off is left null.
    /// </summary>
    public struct Application
    {
        public string name;
        public ApplicationSummary summary;
    }
}
