namespace AnyDataRecovery.Helper
{
    /// <summary>
    /// The program as an application whose end is recorded: how it was left.
    /// </summary>
    public interface LifeApplication
    {
        ApplicationExitType ExitType { get; set; }

        public enum ApplicationExitType
        {
            normal,
            cancel,
        }
    }
}
