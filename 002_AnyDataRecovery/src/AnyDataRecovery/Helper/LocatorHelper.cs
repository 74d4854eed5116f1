/*
 * Gives static access to the application's ViewModelLocator, which is looked up once from the WPF
 * application resources and then used by every other member. The remaining helpers unregister view
 * models from the main window's messenger, or shut down by killing the mount service processes,
 * clearing the static view models and closing the main window.
 */
using System.Diagnostics;
using System.Windows;
using AnyDataRecovery.Models;
using TS.MvvmLight.Views;
using System.Runtime.CompilerServices;

namespace AnyDataRecovery.Helper
{
    public static class LocatorHelper
    {
        private static readonly ViewModelLocator _viewModelLocator;

        [MethodImpl(MethodImplOptions.NoInlining)]
        static LocatorHelper()
        {
            // The as cast leaves the locator null if the resource is not a ViewModelLocator, and
            // every member after this depends on it.
            _viewModelLocator = Application.Current.Resources["AnyDataRecoveryViewModelLocatorKey"] as ViewModelLocator;
        }

        public static ViewModelLocator Locator
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _viewModelLocator; }
        }

        public static NavigationService<PageToken> Navigate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Locator.NavigationService; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Clear()
        {
            Locator.MainWindowStatic.Messenger.Unregister(Locator.Main);
            Locator.MainWindowStatic.Messenger.Unregister(Locator.CheckFileCategory);
        }

        /// <summary>
        /// Kills the mount service processes first, then clears the static view model references
        /// before closing the main window.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CloseAllProcess()
        {
            KillMountServiceProcesses();

            Locator.MainStatic = null;
            Locator.CheckFileCategoriesStatic = null;
            Locator.MainWindowStatic.Close();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void KillMountServiceProcesses()
        {
            // Each matching process is killed and waited on before its handle is released, so none
            // is still running when this returns.
            foreach (Process proc in Process.GetProcessesByName("AnyDataRecovery.MountService"))
            {
                proc.Kill();
                proc.WaitForExit();
                proc.Close();
            }
        }
    }
}
