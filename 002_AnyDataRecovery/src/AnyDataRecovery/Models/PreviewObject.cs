/*
 * Defines the preview outcome kinds and a model that pairs a DiskFile with a save path; both
 * properties stay null until set.
 */
using DataRecoveryParser.Models;

namespace AnyDataRecovery.Models
{
    /// <summary>
    /// Byte-backed, so Fail is 0, Image is 1 and Video is 2, and a default PreviewType value is
    /// Fail.
    /// </summary>
    public enum PreviewType : byte
    {
        Fail,
        Image,
        Video
    }

    public class PreviewObject
    {
        public DiskFile DiskFile { get => this.diskFile; set => this.diskFile = value; }
        private DiskFile diskFile;

        public string SaveFilePath { get => this.saveFilePath; set => this.saveFilePath = value; }
        private string saveFilePath;

        public PreviewObject()
        {
        }
    }
}
