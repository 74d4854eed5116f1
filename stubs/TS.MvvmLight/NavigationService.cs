// Stand-in for the maker's TS.MvvmLight page navigation (PLAN §3): the type the project names; it calls none of its members.
namespace TS.MvvmLight.Views
{
    public class NavigationService<T>
    {
    }
}
