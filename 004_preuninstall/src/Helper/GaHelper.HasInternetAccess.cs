using System.Net.NetworkInformation;

namespace preuninstall.Helper
{
    public static partial class GaHelper
    {
        /// <summary>
        /// True when any network interface is up.
        /// </summary>
        private static bool HasInternetAccess()
        {
            return NetworkInterface.GetIsNetworkAvailable();
        }
    }
}
