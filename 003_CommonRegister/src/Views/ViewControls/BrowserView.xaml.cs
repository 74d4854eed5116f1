/*
 * Hosts a web page in a view. OpenUrl shows a navigating panel, resets the browser and starts
 * loading, and then the browser's success or error event shows either the page or an error panel.
 * The first load of each view instance is timed from OpenUrl to that event and reported once, in
 * whole seconds. BrowserViewBase keeps the last requested url so the refresh button can reload it,
 * and it routes script calls through the dispatcher to the overridable BrowserInvokeScript. Its
 * buy and support handlers run fixed actions and then the optional ActionGABuy and ActionGASupport
 * callbacks.
 */
using CommonRegister.Helpers;
using CommonRegister.Web;
using System;
using System.Windows;
using System.Windows.Input;

namespace CommonRegister.Views.ViewControls
{
    /// <summary>
    /// BrowserView.xaml 的交互逻辑
    /// </summary>
    public partial class BrowserView : BrowserViewBase
    {
        /// <summary>
        /// webHeight sets the fixed height of the web area, which is 477 when omitted.
        /// </summary>
        public BrowserView(object objForScript = null, double webHeight = 477)
        {            
            InitializeComponent();

            gridWeb.Height = webHeight;
            browser.ObjectForScripting = objForScript;
            browser.NavigateError += Browser_NavigateError;
            browser.NavigateSuccess += Browser_NavigateSuccess;
        }

        protected DateTime _beginLoad;
        /// <summary>
        /// Set by the first success or error event and never cleared, so later loads and refreshes
        /// of the same view are not timed.
        /// </summary>
        protected bool _loadTimeReported;

        public override void OpenUrl(string url)
        {
            this._beginLoad = DateTime.Now;
            _url = url;

            this.browserHost.Visibility = Visibility.Collapsed;
            this.gridNavigating.Visibility = Visibility.Visible;
            this.gridNavigateError.Visibility = Visibility.Collapsed;
            browser.Reset();
            // RelativeOrAbsolute accepts relative strings as well as absolute ones.
            browser.Url = new Uri(url, UriKind.RelativeOrAbsolute);
        }

        protected override void BrowserInvokeScript(string scriptName, object[] param)
        {
            browser.Document.InvokeScript(scriptName, param);
        }

        private void Browser_NavigateSuccess(object sender, DocumentCompleteEventArgs e)
        {
            try
            {
                if (!this._loadTimeReported)
                {
                    this._loadTimeReported = true;
                    // The cast drops the fraction, so a load that takes 3.7 seconds is reported as
                    // "3".
                    int second = (int)((DateTime.Now - this._beginLoad).TotalSeconds);
                    CommonUrlAction.OnGACollect("BuyFunction_CN", "H5PageLoadSuccess", string.Format("{0}", second));
                }

            }
            catch { }

            // Dispatcher.Invoke runs the visibility change on the control's thread, so the change
            // still takes effect if the event is raised on another thread.
            this.Dispatcher.Invoke(new Action(() =>
            {
                this.browserHost.Visibility = Visibility.Visible;

            }));
        }

        private void Browser_NavigateError(object sender, WebBrowserNavigateErrorEventArgs e)
        {
            try
            {
                if (!this._loadTimeReported)
                {
                    this._loadTimeReported = true;
                    int second = (int)((DateTime.Now - this._beginLoad).TotalSeconds);
                    CommonUrlAction.OnGACollect("BuyFunction_CN", "H5PageLoadFailed", string.Format("{0}", second));
                }
            }
            catch { }

            this.browserHost.Visibility = Visibility.Collapsed;
            this.gridNavigating.Visibility = Visibility.Collapsed;
            this.gridNavigateError.Visibility = Visibility.Visible;

            this.imgError.Visibility = Visibility.Visible;
        }
    }

    public class BrowserViewBase : ViewControlBase
    {
        protected string _url;
        public System.Action ActionGABuy { get; set; }

        public System.Action ActionGASupport { get; set; }

        protected override void OnViewLoad()
        {
            base.OnViewLoad();

            ParentWindow.ShowCloseWindow = false;
        }

        public virtual void OpenUrl(string url)
        {

        }

        public void InvokeScript(string scriptName, params object[] param)
        {
            // Marshals the call to the control's UI thread and waits for it. The base
            // BrowserInvokeScript does nothing, so the call only has an effect in a subclass such
            // as BrowserView.
            this.Dispatcher.Invoke(new System.Action(() =>
            {
                BrowserInvokeScript(scriptName, param);
            }));
        }

        protected virtual void BrowserInvokeScript(string scriptName, object[] param)
        {

        }

        protected void ButtonRefresh_Click(object sender, RoutedEventArgs e)
        {
            // Reloads the url saved by the last OpenUrl call, which also shows the navigating
            // panel again.
            OpenUrl(_url);
        }

        protected void TextBlock_Buy_MouseDown(object sender, MouseButtonEventArgs e)
        {
            CommonUrlAction.OnOfficalBuyProduct(EnumBuyType.WebBrowser);

            ActionGABuy?.Invoke();
        }

        protected void TextBlock_Support_MouseDown(object sender, MouseButtonEventArgs e)
        {
            CommonUrlAction.OnSupport();
            ActionGASupport?.Invoke();
        }
    }
}
