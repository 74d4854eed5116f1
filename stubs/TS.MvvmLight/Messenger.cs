// Stand-in for the maker's TS.MvvmLight messenger: MVVM Light's Messenger under the maker's name.
namespace TS.MvvmLight.Messaging
{
    public class Messenger : GalaSoft.MvvmLight.Messaging.Messenger
    {
        public static new Messenger Default { get; } = new Messenger();
    }
}
