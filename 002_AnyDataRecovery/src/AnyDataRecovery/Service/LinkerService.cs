using System.ComponentModel.Composition;
using AnyDataRecovery.Helper;

namespace AnyDataRecovery.Service
{
    /// <summary>
    /// The older screens' addresses: the app setting "Link" + the link type's number (Link4 for Purchase), through the
    /// program's URL settings; site and language don't change the address.
    /// </summary>
    [Export(typeof(ILinkerService))]
    public class LinkerService : ILinkerService
    {
        public string GetLinkString(string site, string languageName, LinkType linkType)
        {
            return BrowserHelper.GetLink("Link" + (int)linkType);
        }
    }
}
