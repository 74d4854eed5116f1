// Stand-in for the maker's TS.MvvmLight bindable base: MVVM Light's ObservableObject under the maker's name.
namespace TS.MvvmLight
{
    public class BindBase : GalaSoft.MvvmLight.ObservableObject
    {
    }
}
