// Stand-in for the maker's TS.Base analytics port: only the members the project calls.
namespace TS.Base
{
    /// <summary>The analytics sender the host program hands to each library.</summary>
    public interface IGABase
    {
        void SendEvent(string category, string action, string label);
    }
}
