namespace AnyDataRecovery.Helper
{
    /// <summary>
    /// The paid function a purchase dialog is opened for.
    /// </summary>
    public enum MethodType
    {
        AdvanceRepair
    }
}
