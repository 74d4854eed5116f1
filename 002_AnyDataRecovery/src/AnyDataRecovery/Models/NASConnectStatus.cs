using TS.MvvmLight;

namespace AnyDataRecovery.Models
{
    /// <summary>
    /// IsInitializing only stores a changed value and raises no change event itself.
    /// </summary>
    public class NASConnectStatus : BindBase
    {
        bool _IsInitializing;
        public bool IsInitializing
        {
            get { return _IsInitializing; }
            set
            {
                if (_IsInitializing != value)
                {
                    _IsInitializing = value;
                }
            }
        }

        public string IP { get; set; }

        public int Port { get; set; }

        public string UserName { get; set; }

        /// <summary>
        /// Not saved: the file keeps no password.
        /// </summary>
        [System.Runtime.Serialization.IgnoreDataMember]
        public string Password { get; set; }

        /// <summary>
        /// Where the connection is saved for the next start.
        /// </summary>
        public string FileName => System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "AnyDataRecovery", "NASConnect.dat");
    }
}
