

/*
 * Groups an integer method selector with corrupted-file, prefix and extension strings.
 */
namespace AnyDataRecovery.Helper
{
    public class ScanMultiMp4Method
    {
        public int Method { get; set; }

        public string Corrupted_mp4 { get; set; }

        public string Prefix { get; set; }

        public string Ext { get; set; }
    }
}
