namespace Watchover_Core.Result
{
    /// <summary>
    /// One status span: Unix seconds from and to, and its State value.
    /// </summary>
    public struct StatusResponse
    {
        public long? from;
        public long? to;
        public long? status;
    }
}
