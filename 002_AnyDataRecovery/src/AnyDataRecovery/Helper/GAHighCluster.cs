namespace AnyDataRecovery.Helper
{
    /// <summary>
    /// Analytics record of a scan's high clusters, kept by NamedPipeDiskScan.
    /// </summary>
    public class GAHighCluster
    {
    }
}
