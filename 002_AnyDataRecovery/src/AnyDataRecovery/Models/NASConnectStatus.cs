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
    }
}
