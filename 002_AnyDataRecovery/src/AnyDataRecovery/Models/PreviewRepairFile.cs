/*
 * Holds the preview and repair state of one FileRepair for binding: its preview status, repair
 * status, previewed image and preview format. Each setter stores a value only when it differs from
 * the current one and then calls RaisePropertyChanged, so assigning the same value again sends no
 * notification.
 */
using DataRecoveryParser.Models;

namespace AnyDataRecovery.Models
{
    public class PreviewRepairFile : BindBase
    {
        protected FileRepair _File;
        public FileRepair File
        {
            get { return _File; }
            set { if (_File != value) { _File = value; RaisePropertyChanged(); } }
        }

        protected PreviewStatus _PreviewStatus;
        public PreviewStatus PreviewStatus
        {
            get { return _PreviewStatus; }
            set { if (_PreviewStatus != value) { _PreviewStatus = value; RaisePropertyChanged(); } }
        }

        protected RepairStatus _Status;
        public RepairStatus Status
        {
            get { return _Status; }
            set { if (_Status != value) { _Status = value; RaisePropertyChanged(); } }
        }

        /// <summary>
        /// The picture the preview shows; null when the file gives none.
        /// </summary>
        protected System.Windows.Media.ImageSource _PreviewedImage;
        /// <summary>
        /// ImageSource is a WPF type, so this model depends on WPF's media library.
        /// </summary>
        public System.Windows.Media.ImageSource PreviewedImage
        {
            get { return _PreviewedImage; }
            set { if (_PreviewedImage != value) { _PreviewedImage = value; RaisePropertyChanged(); } }
        }

        protected PreviewFormat _PreviewFormat;
        public PreviewFormat PreviewFormat
        {
            get { return _PreviewFormat; }
            set { if (_PreviewFormat != value) { _PreviewFormat = value; RaisePropertyChanged(); } }
        }
    }
}
