using DataRecoveryParser.Models;

namespace AnyDataRecovery.Models
{
    /// <summary>
    /// Each setter raises DoPropertyChanged only when the new value differs, so reassigning the
    /// same value is silent.
    /// </summary>
    public class PreviewRepairFile : BindBase
    {
        protected FileRepair _File;
        public FileRepair File
        {
            get { return _File; }
            set { if (_File != value) { _File = value; RaisePropertyChanged(); } }
        }

        /// <summary>
        /// Starts at the enum's zero value until set.
        /// </summary>
        protected PreviewStatus _PreviewStatus;
        public PreviewStatus PreviewStatus
        {
            get { return _PreviewStatus; }
            set { if (_PreviewStatus != value) { _PreviewStatus = value; RaisePropertyChanged(); } }
        }

        protected PreviewFormat _PreviewFormat;
        public PreviewFormat PreviewFormat
        {
            get { return _PreviewFormat; }
            set { if (_PreviewFormat != value) { _PreviewFormat = value; RaisePropertyChanged(); } }
        }
    }
}
