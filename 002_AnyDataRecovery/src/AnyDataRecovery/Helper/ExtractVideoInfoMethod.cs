

/*
 * Pairs an integer method selector with a video string.
 */
namespace AnyDataRecovery.Helper
{
    public class ExtractVideoInfoMethod
    {
        public int Method { get; set; }

        public string Video { get; set; }
    }
}
