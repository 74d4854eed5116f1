// Stand-in for the maker's TS.MvvmLight view-model base (PLAN §3): MVVM Light's ViewModelBase under the maker's name.
namespace TS.MvvmLight
{
    public class ViewModelBase : GalaSoft.MvvmLight.ViewModelBase
    {
    }
}
