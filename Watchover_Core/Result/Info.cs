/*
 * Plain struct carrying mindate and the minversion and maxversion strings.
 */
namespace Watchover_Core.Result
{
    public struct Info
    {
        public int mindate;
        public string minversion;
        public string maxversion;
    }
}
