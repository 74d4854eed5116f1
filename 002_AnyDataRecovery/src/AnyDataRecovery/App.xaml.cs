using System.Windows;

namespace AnyDataRecovery
{
    /// <summary>
    /// The program: the application resources hold the one view-model locator; start-up hands the libraries what they ask of their host.
    /// </summary>
    public partial class App : Application
    {
    }
}
