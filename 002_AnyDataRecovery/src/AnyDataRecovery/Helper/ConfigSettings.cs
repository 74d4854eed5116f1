/*
 * Carries preview limits, a channel-to-dialog string map and two minimum memory sizes. Each memory
 * setter also writes the new value into the global view model's current settings, so the two stay
 * equal after any assignment.
 */
using AnyDataRecovery.Properties;
using AnyDataRecovery.ViewModele;
using System.Collections.Generic;
using System.Windows;

namespace AnyDataRecovery.Helper
{
    public class ConfigSettings
    {

        public ConfigSettings()
        {
        }

        public LimitInfo ImgPreview { get => _imgPreview; set => _imgPreview = value; }
        public LimitInfo DocPreview { get => _docPreview; set => _docPreview = value; }
        public int PhysicalMemoryMinSize
        {
            get
            {
                return _PhysicalMemoryMinSize;
            }
            set
            {
                _PhysicalMemoryMinSize = value;
                GlobalViewModel.Instance.CurrentSettings.PhysicalMemoryMinSize = value;
            }
        }
        public int VisualMemoryMinSize
        {
            get
            {
                return _VisualMemoryMinSize;
            }
            set
            {
                _VisualMemoryMinSize = value;
                GlobalViewModel.Instance.CurrentSettings.VisualMemoryMinSize = value;
            }
        }
        public Dictionary<string, string> ChannelBuyDialog { get => _channelBuyDialog; set => _channelBuyDialog = value; }

        LimitInfo _imgPreview;
        LimitInfo _docPreview;
        /// <summary>
        /// Field initializers bypass the setters, so these defaults of 1024 and 5120 (1024 * 5) are
        /// not copied into the global settings until a setter runs.
        /// </summary>
        int _PhysicalMemoryMinSize = 1024;
        int _VisualMemoryMinSize = 1024* 5;
        Dictionary<string, string> _channelBuyDialog = new Dictionary<string, string>();
    }
}
