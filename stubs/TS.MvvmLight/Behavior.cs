// Stand-in for the maker's TS.MvvmLight behaviours: the Interactivity behaviour that MVVM Light ships, under the maker's name.
using System.Windows;

namespace TS.MvvmLight.Interactivity
{
    public abstract class Behavior<T> : System.Windows.Interactivity.Behavior<T> where T : DependencyObject
    {
    }
}
