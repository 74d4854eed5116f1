/*
 * Holds the details of a downloadable image file: version, site name, download URL, file name,
 * size and MD5 text. Every property simply reads or writes its field with no checks. Strings are
 * null and the size is 0 until set.
 */
using System;

namespace AnyDataRecovery.Models
{
    public class ISOConfig
    {
        private string version;
        private string site_name;
        private string download_url;
        private string file_name;
        /// <summary>
        /// The ulong type rules out negative sizes. A value of 0 cannot tell an empty file from one
        /// never set.
        /// </summary>
        private ulong file_size;
        /// <summary>
        /// Stored as a string, so its case and format are whatever the source supplied.
        /// </summary>
        private string file_md5;

        public string Version
        {
            get
            {
                return this.version;
            }
            set
            {
                this.version = value;
            }
        }

        public string SiteName
        {
            get
            {
                return this.site_name;
            }
            set
            {
                this.site_name = value;
            }
        }

        public string DownloadUrl
        {
            get
            {
                return this.download_url;
            }
            set
            {
                this.download_url = value;
            }
        }

        public string FileName
        {
            get
            {
                return this.file_name;
            }
            set
            {
                this.file_name = value;
            }
        }

        public ulong FileSize
        {
            get
            {
                return this.file_size;
            }
            set
            {
                this.file_size = value;
            }
        }

        public string FileMD5
        {
            get
            {
                return this.file_md5;
            }
            set
            {
                this.file_md5 = value;
            }
        }

        public ISOConfig()
        {
        }
    }
}
