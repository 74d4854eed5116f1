/*
 * Lists three buy sources, Logon, AccountCenter and WebBrowser, numbered 0 to 2, each with a
 * matching Description text.
 */
using System.ComponentModel;

namespace CommonRegister.Helpers
{
    public enum EnumBuyType
    {
        [Description("Logon")]
        Logon = 0,
        [Description("AccountCenter")]
        AccountCenter = 1,
        [Description("WebBrowser")]
        WebBrowser = 2,
    }
}
