using CommonRegister.Helpers;

namespace AnyDataRecovery.Manager
{
    /// <summary>
    /// Registering from the older screens opens 003's register window.
    /// </summary>
    public class RegisterManager
    {
        static readonly RegisterManager _instance = new RegisterManager();

        public static RegisterManager GetInstance() => _instance;

        public void Register()
        {
            NewRegisterBuyHelper.ShowRegister();
        }
    }
}
