// Stand-in for the maker's TS.MvvmLight title-bar event data: the type the project's handlers take; they read none of its members.
using System.Windows;

namespace TS.MvvmLight.Common.Controls
{
    public class KeywordRoutedEventArgs : RoutedEventArgs
    {
    }
}
