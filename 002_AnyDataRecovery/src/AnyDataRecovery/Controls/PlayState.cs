namespace AnyDataRecovery.Controls
{
    /// <summary>
    /// Stopped is the zero value, so an unset PlayState reads as Stopped; Empty is a player with no
    /// media loaded.
    /// </summary>
    public enum PlayState
    {
        Stopped,
        Paused,
        Running,
        Empty
    }
}
