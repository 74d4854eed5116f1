using System.Windows;

namespace CYSAREX.Media
{
    /// <summary>
    /// Raised when a player has tried to open its media; IsSuccess tells whether it could.
    /// </summary>
    public class MediaOpenedEventArgs : RoutedEventArgs
    {
        public MediaOpenedEventArgs(RoutedEvent routedEvent, bool isSuccess) : base(routedEvent)
        {
            IsSuccess = isSuccess;
        }

        public bool IsSuccess { get; }
    }

    public delegate void MediaOpenedEventHandler(object sender, MediaOpenedEventArgs e);
}
