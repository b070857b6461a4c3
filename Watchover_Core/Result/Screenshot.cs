namespace Watchover_Core.Result
{
    /// <summary>
    /// A screenshot's id, Unix date and size in pixels; the image itself is fetched by id.
    /// </summary>
    public struct Screenshot
    {
        public long id;
        public long? date;
        public long? width;
        public long? height;
    }
}
