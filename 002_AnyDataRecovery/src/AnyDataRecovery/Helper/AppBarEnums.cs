/*
 * Win32 app-bar constants for the screen edge, the notification code and the bar state, plus a
 * dock style enum that adds None.
 */
namespace AnyDataRecovery.Helper
{
    public enum ABEdge
    {
        ABE_LEFT = 0,
        ABE_TOP = 1,
        ABE_RIGHT = 2,
        ABE_BOTTOM = 3
    }

    public enum ABNotify
    {
        ABN_STATECHANGE = 0,
        ABN_POSCHANGED = 1,
        ABN_FULLSCREENAPP = 2,
        ABN_WINDOWARRANGE = 3
    }

    public enum ABState
    {
        ABS_MANUAL = 0,
        ABS_AUTOHIDE = 1,
        ABS_ALWAYSONTOP = 2,
        /// <summary>
        /// 3 is ABS_AUTOHIDE | ABS_ALWAYSONTOP combined.
        /// </summary>
        ABS_AUTOHIDEANDONTOP = 3
    }

    public enum AppBarDockStyle
    {
        /// <summary>
        /// None takes 0, so each dock style is one above the matching ABEdge value, for example
        /// ScreenTop 2 against ABE_TOP 1.
        /// </summary>
        None,
        ScreenLeft,
        ScreenTop,
        ScreenRight,
        ScreenBottom
    }
}
