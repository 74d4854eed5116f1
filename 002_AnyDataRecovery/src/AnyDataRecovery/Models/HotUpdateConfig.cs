/*
 * Carries the description of an available update: its version, the file to fetch and where to
 * fetch it from, the expected size and MD5 text, and a web site. Each property stores and returns
 * its field with no validation. Strings start as null and FileSize as 0 until assigned.
 */
namespace AnyDataRecovery.Models
{
    public class HotUpdateConfig
    {
        private string udpateVersion;
        private string udpateFileName;
        private string downloadUrl;
        private string fileName;
        /// <summary>
        /// The field is unsigned, so a size can never be negative. A value of 0 cannot tell an
        /// empty file from one whose size was never set.
        /// </summary>
        private ulong fileSize;
        /// <summary>
        /// The hash is kept as text and its format and letter case are not checked here. Any
        /// comparison against a computed hash must agree on the same string form.
        /// </summary>
        private string fileMD5;
        private string webSite;

        public string UpdateVersion
        {
            get
            {
                return this.udpateVersion;
            }
            set
            {
                this.udpateVersion = value;
            }
        }

        public string UpdateFileName
        {
            get
            {
                return this.udpateFileName;
            }
            set
            {
                this.udpateFileName = value;
            }
        }

        public string DownloadUrl
        {
            get
            {
                return this.downloadUrl;
            }
            set
            {
                this.downloadUrl = value;
            }
        }

        public string FileName
        {
            get
            {
                return this.fileName;
            }
            set
            {
                this.fileName = value;
            }
        }

        public ulong FileSize
        {
            get
            {
                return this.fileSize;
            }
            set
            {
                this.fileSize = value;
            }
        }

        public string FileMD5
        {
            get
            {
                return this.fileMD5;
            }
            set
            {
                this.fileMD5 = value;
            }
        }

        public string WebSite
        {
            get
            {
                return this.webSite;
            }
            set
            {
                this.webSite = value;
            }
        }

        public HotUpdateConfig()
        {
        }
    }
}
