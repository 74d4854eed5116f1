namespace AnyDataRecovery.Controls
{
    /// <summary>
    /// Stopped is the zero value, so an unset PlayState reads as Stopped.
    /// </summary>
    public enum PlayState
    {
        Stopped,
        Paused,
        Running
    }
}
