namespace AnyDataRecovery.Models
{
    /// <summary>
    /// The program's distributions.
    /// </summary>
    public enum DiskVersionDistribute
    {
        CommonDisk,
    }
}
