using AnyDataRecovery.ViewModels;

namespace AnyDataRecovery
{
    public partial class App
    {
        /// <summary>
        /// The model of the preview window that is open, null when none is.
        /// </summary>
        public static ScanPreviewVM g_PreviewModel { get; set; }
    }
}
