// Stand-in for the maker's TS.MvvmLight view-model base: MVVM Light's ViewModelBase under the maker's name.
namespace TS.MvvmLight
{
    public class ViewModelBase : GalaSoft.MvvmLight.ViewModelBase
    {
    }
}
