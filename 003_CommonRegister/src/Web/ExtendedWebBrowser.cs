using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace CommonRegister.Web
{
    /// <summary>
    /// WinForms WebBrowser that also reports navigation errors and completed documents through the
    /// browser's DWebBrowserEvents2 connection point.
    /// </summary>
    public class ExtendedWebBrowser : WebBrowser
    {
        AxHost.ConnectionPointCookie _cookie;
        BrowserEventSink _sink;

        public event EventHandler<WebBrowserNavigateErrorEventArgs> NavigateError;
        public event EventHandler<DocumentCompleteEventArgs> NavigateSuccess;

        /// <summary>
        /// Lets the embedded page run in IE11 mode instead of IE7 for this executable.
        /// </summary>
        public static void SetBrowserEmulation()
        {
            try
            {
                var exe = Path.GetFileName(Process.GetCurrentProcess().MainModule.FileName);
                using (var key = Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION"))
                {
                    key?.SetValue(exe, 11001, RegistryValueKind.DWord);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Stops any running navigation before a new page is opened.
        /// </summary>
        public void Reset()
        {
            if (IsBusy)
            {
                Stop();
            }
        }

        protected override void CreateSink()
        {
            base.CreateSink();
            _sink = new BrowserEventSink(this);
            _cookie = new AxHost.ConnectionPointCookie(ActiveXInstance, _sink, typeof(DWebBrowserEvents2));
        }

        protected override void DetachSink()
        {
            _cookie?.Disconnect();
            _cookie = null;
            base.DetachSink();
        }

        internal void OnNavigateError(string url, string frame, int statusCode)
        {
            NavigateError?.Invoke(this, new WebBrowserNavigateErrorEventArgs(url, frame, statusCode));
        }

        internal void OnDocumentComplete(string url)
        {
            NavigateSuccess?.Invoke(this, new DocumentCompleteEventArgs(url));
        }

        [ClassInterface(ClassInterfaceType.None)]
        class BrowserEventSink : StandardOleMarshalObject, DWebBrowserEvents2
        {
            readonly ExtendedWebBrowser _browser;

            public BrowserEventSink(ExtendedWebBrowser browser)
            {
                _browser = browser;
            }

            public void DocumentComplete(object pDisp, ref object URL)
            {
                _browser.OnDocumentComplete(URL as string);
            }

            public void NavigateError(object pDisp, ref object URL, ref object frame, ref object statusCode, ref bool cancel)
            {
                _browser.OnNavigateError(URL as string, frame as string, statusCode is int code ? code : 0);
            }
        }
    }

    [ComImport, Guid("34A715A0-6587-11D0-924A-0020AFC7AC4D"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FHidden)]
    interface DWebBrowserEvents2
    {
        [DispId(259)]
        void DocumentComplete([In, MarshalAs(UnmanagedType.IDispatch)] object pDisp, [In] ref object URL);

        [DispId(271)]
        void NavigateError([In, MarshalAs(UnmanagedType.IDispatch)] object pDisp, [In] ref object URL, [In] ref object frame, [In] ref object statusCode, [In, Out] ref bool cancel);
    }

    public class WebBrowserNavigateErrorEventArgs : EventArgs
    {
        public WebBrowserNavigateErrorEventArgs(string url, string frame, int statusCode)
        {
            Url = url;
            Frame = frame;
            StatusCode = statusCode;
        }

        public string Url { get; }
        public string Frame { get; }
        public int StatusCode { get; }
    }

    public class DocumentCompleteEventArgs : EventArgs
    {
        public DocumentCompleteEventArgs(string url)
        {
            Url = url;
        }

        public string Url { get; }
    }
}
