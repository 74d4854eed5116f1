/*
 * Hosts the updater dialog. When loaded, it subscribes to the shared TSCommon.CSFrmUpdateClient
 * instance, then either starts an update check or resumes at the new-version view. Each check or
 * download result becomes a value of CurUpdateState, and that setter is the central switch: on the
 * UI dispatcher it swaps the control template of root_template, resizes and moves the window, and
 * toggles the close controls. Button handlers set the next state and then call the client to
 * download, retry, cancel or install. The _isForcedUpdate flag is read from the update info when a
 * new version is found, and it changes the download layouts, hides the close controls, swallows F4
 * key presses and installs without asking once the download succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.ComponentModel;
using System.Windows.Media.Imaging;
using WPFAssets.Helpers;

using UpdateCom.Helpers;
using UpdateCom.EnumAndTemplateSelector;
using UpdateCom.Controls;
using Microsoft.Win32;

namespace UpdateCom
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Raised by each bindable property setter below, so bindings against the window itself
        /// (the DataContext set in the constructor) refresh.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #region Properties
        /// <summary>
        /// Release notes shown in the update info view; ShowUpdateinfos builds it from a resource
        /// prefix, a newline and the notes sent by the client.
        /// </summary>
        public string WhatsNew
        {
            get { return _whatsNew; }
            set
            { 
                _whatsNew = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("WhatsNew"));
            }
        }

        /// <summary>
        /// One line combining version and release date, set only when both are known.
        /// </summary>
        public string VersionInfo
        {
            get { return _versionInfo; }
            set
            {
                _versionInfo = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("VersionInfo"));
            }
        }

        private string _windowTitle;
        public string WindowTitle
        {
            get { return _windowTitle; }
            set
            { 
                _windowTitle = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("WindowTitle"));
            }
        }

        /// <summary>
        /// Download progress as a percentage, fed by the progress handler and set to 100 on a
        /// successful non-forced download.
        /// </summary>
        private double _downloadProcessed;
        public double DownloadProcessed
        {
            get { return _downloadProcessed; }
            set
            {
                _downloadProcessed = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("DownloadProcessed"));
            }
        }

        private Visibility _isShowControl;
        /// <summary>
        /// Visibility bound to the close controls; UpdateCloseControlsVisibility is the only code
        /// here that sets it.
        /// </summary>
        public Visibility IsShowControl
        {
            get{ return _isShowControl; }
            set
            {
                _isShowControl = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("IsShowControl"));
            }
        }

        private UpdateCom.EnumAndTemplateSelector.UpdateState _curUpdateState;
        public UpdateCom.EnumAndTemplateSelector.UpdateState CurUpdateState
        {
            get
            {
                return _curUpdateState;
            }
            set
            {
                // The field is stored before the dispatched block runs, because that block
                // switches on the field rather than on value.
                _curUpdateState = value;
                // Invoke runs the block synchronously on the UI thread, so this setter can be
                // called from client event handlers and returns only after the template and size
                // have changed.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // Each case picks a ControlTemplate by resource key; FindResource throws when
                    // a key cannot be found, so these names must match the XAML resources.
                    switch (_curUpdateState)
                    {
                        case UpdateState.Checking:
                            this.root_template.Template = (ControlTemplate)this.FindResource("CheckingTemplate");
                            break;
                        case UpdateState.CheckDone_Fail:
                            // Passing false keeps the close controls visible after a failed check,
                            // even for a forced update.
                            UpdateCloseControlsVisibility(false);
                            this.root_template.Template = (ControlTemplate)this.FindResource("CheckErrorTemplate");
                            break;
                        case UpdateState.CheckDone_HasNew:
                            // Must run before UpdateCloseControlsVisibility(true), because the flag
                            // it sets decides whether Later and the close button are hidden.
                            ChecIsForcedUpdate();
                            UpdateCloseControlsVisibility(true);
                            ShowUpdateinfos();  
                            this.root_template.Template = (ControlTemplate)this.FindResource("UpdaterInfoTemplate");
                            break;
                        case UpdateState.CheckDone_Latest:
                            this.root_template.Template = (ControlTemplate)this.FindResource("ThisVersionIsLatestTemplate");
                            break;
                        case UpdateState.Downloading:
                            UpdateCloseControlsVisibility(true);
                            // Forced updates use the Two variants of the downloading and failed
                            // templates, which pair with the wider layout applied further down.
                            if (_isForcedUpdate)
                            {
                                this.root_template.Template = (ControlTemplate)this.FindResource("DownloadingTemplateTwo");
                            }
                            else
                            {
                                this.root_template.Template = (ControlTemplate)this.FindResource("DownloadingTemplate");
                            }                            
                            break;
                        case UpdateState.DownloadDone_Fail:
                            UpdateCloseControlsVisibility(false);
                            if (_isForcedUpdate)
                            {
                                this.root_template.Template = (ControlTemplate)this.FindResource("DownloadFailedTemplateTwo");
                            }
                            else
                            {
                                this.root_template.Template = (ControlTemplate)this.FindResource("DownloadFailedTemplate");
                            }  
                            break;
                        case UpdateState.DownloadDone_Success:
                            this.root_template.Template = (ControlTemplate)this.FindResource("DownloadSuccessTemplate");
                            break;
                    }

                    // Height follows the state: 420 for the update info view, 175 for downloading
                    // and success, 160 for every other state.
                    if(UpdateState.CheckDone_HasNew == _curUpdateState)
                    {
                        this.Height = 420;
                        // Moving Top up by 160 (420 - 260) grows the window upward instead of only
                        // pushing its bottom edge down.
                        Top -= (420 - 260);
                    }
                    else if(UpdateState.Downloading == _curUpdateState
                    || UpdateState.DownloadDone_Success == _curUpdateState)
                    {
                        this.Height = 175;
                    }
                    else
                    {
                        this.Height = 160;
                    }


                    // The forced downloading layout widens the window from 480 to 600; shifting
                    // Left by 60, half of the extra 120, keeps it centred on the same point.
                    if (UpdateState.Downloading == _curUpdateState && _isForcedUpdate)
                    {
                        this.Width = 600;
                        this.title_name.FontSize = 12;
                        this.Left -= 60;
                        try
                        {
                            // If the colour conversion throws, the empty catch leaves the previous
                            // title background in place.
                            var brushConverter = new System.Windows.Media.BrushConverter();
                            this.title_border.Background = (SolidColorBrush)brushConverter.ConvertFromString("#FAFAFA");
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        // The width check makes the reverse shift of 60 happen only when leaving
                        // the wide layout, so repeated normal states do not keep moving the window
                        // to the right.
                        if (this.Width != 480)
                        {
                            this.Width = 480;
                            this.title_name.FontSize = 14;
                            this.Left += 60;
                            try
                            {
                                var brushConverter = new System.Windows.Media.BrushConverter();
                                this.title_border.Background = (SolidColorBrush)brushConverter.ConvertFromString("#FFFFFF");
                            }
                            catch
                            {
                            }
                        }
                    }
                });
            }
        }

        private string _whatsNew = "";
        private string _versionInfo = "";

        #endregion

        #region Singleton
        private static MainWindow dialogWin = null;
        private static readonly object _objLock = new object();

        /// <summary>
        /// Under _objLock any existing dialog is closed and replaced, so each caller gets a fresh
        /// window and at most one window made through here stays open.
        /// </summary>
        internal static MainWindow GetInstance(LanguageType type, int pid)
        {
            lock (_objLock)
            {
                if (dialogWin != null)
                {
                    dialogWin.Close();
                    dialogWin = null;
                }

                dialogWin = new MainWindow(type, pid);
                return dialogWin;
            }
        }
        #endregion

        /// <summary>
        /// Stores the pid and language used by every later CheckUpdate call, binds the window to
        /// itself and switches to right-to-left layout for Arabic.
        /// </summary>
        internal MainWindow(LanguageType type, int pid)
        {
            InitializeComponent();

            Topmost = true;
            this.Topmost = false;

            InitResourceDictionary();
            this.pid = pid;

            lanFlag = UpdaterHelper.GetLangugeFlag(type);
            this.langType = type;
            winTitle = UpdaterHelper.ProductName;
            this.WindowTitle = UpdaterHelper.ProductName;
            DataContext = this;
            if(type == LanguageType.Arabic)
            {
                this.FlowDirection = System.Windows.FlowDirection.RightToLeft;
            }
            UpdaterHelper.SetFontFamilyForWindow(this);
            _altKeyDown = false;
            _isForcedUpdate = false;

            this.PreviewKeyDown += MainWindow_PreviewKeyDown;
            this.PreviewKeyUp += MainWindow_PreviewKeyUp;
        }

        private void MainWindow_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // System keys arrive as Key.System with the real key in SystemKey, so both key
            // handlers unwrap it before comparing.
            Key key = (e.Key == Key.System ? e.SystemKey : e.Key);
            if (key == Key.LeftAlt || key == Key.RightAlt)
            {
                _altKeyDown = false;
            }
        }

        private void MainWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            Key key = (e.Key == Key.System ? e.SystemKey : e.Key);
            // The flag is set by an Alt or F4 key down and cleared only by an Alt key up.
            if (key == Key.LeftAlt || key == Key.RightAlt || key == Key.F4)
            {
                _altKeyDown = true;
            }
            
            // During a forced update the F4 press is marked handled so it goes no further; because
            // F4 itself sets the flag, a plain F4 press is handled too.
            if (key == Key.F4 && _altKeyDown && _isForcedUpdate)
            {
                e.Handled = true;
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            // After the dialog closes, hit testing and focus are turned back on for the owner, if
            // there is one.
            base.OnClosed(e);
            if (null != this.Owner)
            {
                this.Owner.IsHitTestVisible = true;
                this.Owner.Focusable = true;
            }
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);

            // A left press that reaches the window itself starts a drag, so the window can be
            // moved by any such area.
            this.DragMove();            
        }

        private void InitResourceDictionary()
        {
            // The merged dictionary is found by its Source path, so creating the window more than
            // once adds Assets.xaml only a single time.
            if (Application.Current.Resources.MergedDictionaries.Any(x => x.Source != null && x.Source.OriginalString.Contains("/WPFAssets;component/Assets.xaml"))
               == false)
            {
                Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary
                {
                    Source = new Uri("pack://application:,,,/WPFAssets;component/Assets.xaml")
                });
            }
        }

        /// <summary>
        /// Writes the backing field directly and skips the setter's template and size work; if this
        /// runs before the window loads, any non-default value makes Window_Loaded go straight to
        /// CheckDone_HasNew without a new check.
        /// </summary>
        internal void SetCurrentUpdateState(UpdateState state)
        {
            this._curUpdateState = state;
        }
        
        private string lanFlag = string.Empty;
        /// <summary>
        /// Title passed to the confirmation dialog shown when quitting during a download.
        /// </summary>
        private string winTitle = string.Empty;
        private LanguageType langType = LanguageType.English;
        /// <summary>
        /// Read only by the F4 check in the key-down handler.
        /// </summary>
        private bool _altKeyDown;
        /// <summary>
        /// After the constructor, only ChecIsForcedUpdate assigns this, and it only sets it to
        /// true.
        /// </summary>
        private bool _isForcedUpdate;
        /// <summary>
        /// Process id sent as a string with each CheckUpdate call.
        /// </summary>
        private int pid;

        #region UI Event Handler
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The four handlers are attached before any CheckUpdate call, so they are in place
            // when the check starts; Win_Unloaded detaches the same four.
            TSCommon.CSFrmUpdateClient.Instance().CheckFinishedValidEvent += this.UpdateDialog_CheckFinishedValidEvent;
            TSCommon.CSFrmUpdateClient.Instance().DownloadBeginHandler += this.UpdateDialog_DownloadBeginHandler;
            TSCommon.CSFrmUpdateClient.Instance().DownloadProgressHandler += this.UpdateDialog_DownloadProgressHandler;
            TSCommon.CSFrmUpdateClient.Instance().DownloadFinishedHandler += this.UpdateDialog_DownloadFinishedHandler;

            if (default(UpdateState) == CurUpdateState)
            {
                // Checking is set first so the checking template is shown before the request goes
                // out.
                CurUpdateState = UpdateState.Checking;

                TSCommon.CSFrmUpdateClient.Instance().CheckUpdate(pid.ToString(), UpdaterHelper.GetUpdaterLanguage(langType));
            }
            else
            {
                CurUpdateState = UpdateState.CheckDone_HasNew;
            }

            UpdaterHelper.WriteLog(string.Format("Update window Loaded. UpdateState={0}", this.CurUpdateState.ToString()));            
        }

        private void Win_Unloaded(object sender, RoutedEventArgs e)
        {
            TSCommon.CSFrmUpdateClient.Instance().CheckFinishedValidEvent -= this.UpdateDialog_CheckFinishedValidEvent;
            TSCommon.CSFrmUpdateClient.Instance().DownloadBeginHandler -= this.UpdateDialog_DownloadBeginHandler;
            TSCommon.CSFrmUpdateClient.Instance().DownloadProgressHandler -= this.UpdateDialog_DownloadProgressHandler;
            TSCommon.CSFrmUpdateClient.Instance().DownloadFinishedHandler -= this.UpdateDialog_DownloadFinishedHandler;
        }

        void UpdateDialog_DownloadFinishedHandler(object sender, TSCommon.DownloadFinishedEventArgs args)
        {
            UpdaterHelper.WriteLog(string.Format("Download Finished. ErrorCode={0}", args.ErrorCode));
            // On success a forced update installs at once with InstallAndRelaunch(1) and never
            // shows the success view; a normal update shows the success view with progress at 100;
            // any other error code shows the failure view.
            if (TSCommon.xUpdateErrorCode.xEC_Success == args.ErrorCode)
            {
                if (_isForcedUpdate)
                {
                    UpdaterHelper.WriteLog("Download Finished. Forced Install");
                    TSCommon.CSFrmUpdateClient.Instance().InstallAndRelaunch(1);
                }
                else
                {
                    CurUpdateState = UpdateState.DownloadDone_Success;
                    DownloadProcessed = 100;
                }
                
            }
            else
            {
            	CurUpdateState = UpdateState.DownloadDone_Fail;
            }
        }

        void UpdateDialog_DownloadProgressHandler(object sender, TSCommon.DownloadProgressEventArgs args)
        {
            // A zero TotalSize is skipped to avoid a division by zero; for example, 30 of 120
            // gives 30 * 100.0 / 120 = 25.
            if (0 != args.TotalSize)
            {
            	DownloadProcessed = args.DownloadSize*100.0/args.TotalSize;
            }
        }

        void UpdateDialog_DownloadBeginHandler(object sender, EventArgs args)
        {
        }

        void UpdateDialog_CheckFinishedValidEvent(object sender, TSCommon.CheckFinishedEventArgs args)
        {
            // A successful check becomes HasNew or Latest depending on IsCanUpdate; any other
            // error code becomes CheckDone_Fail.
            if (TSCommon.xUpdateErrorCode.xEC_Success == args.ErrorCode)
            {
                if (TSCommon.CSFrmUpdateClient.Instance().IsCanUpdate())
                {
                    CurUpdateState = UpdateState.CheckDone_HasNew;
                }
                else
                {
                    CurUpdateState = UpdateState.CheckDone_Latest;
                }
            }
            else
            {
            	CurUpdateState = UpdateState.CheckDone_Fail;
            }

            // Logged after the state change, so the line records the new state.
            UpdaterHelper.WriteLog(string.Format("Chedk Finished. ErrorCode={0},CurUpdateState={1}", args.ErrorCode, CurUpdateState.ToString()));
        }
        #endregion


        #region Button event
        private void ButtonQuit_Click(object sender, RoutedEventArgs e)
        {
            // Only while Downloading does quitting ask first; Left is the first button, labelled
            // with the yes text, and only that answer cancels the download and closes the window.
            if (UpdateState.Downloading == CurUpdateState)
            {
                string msg = WinHelper.GetResource("UpdateCom_update_download_confirm_stop") as string;
                string btnYes = WinHelper.GetResource("UpdateCom_update_btn_yes") as string;
                string btnNo = WinHelper.GetResource("UpdateCom_update_btn_no") as string;

                if (ExMessageBoxResult.Left == Controls.MessageDialog.Show(this, this.winTitle,
                    msg, ExMessageBoxImage.Question, ExMessageBoxButton.Both, btnYes, btnNo))
                {
                    //Cancel Download
                    TSCommon.CSFrmUpdateClient.Instance().Cancel();
                    Close();
                }
            }
            else
            {
            	// In every other state the window closes at once.
            	Close();
            }
        }

        private void ButtonRetry_Click(object sender, RoutedEventArgs e)
        {
        	// reset the status
            CurUpdateState = UpdateState.Downloading;
            // The state is set before ReDownload so the downloading view and layout are up before
            // progress events arrive.
            TSCommon.CSFrmUpdateClient.Instance().ReDownload();
        }

        private void ButtonUpdate_Click(object sender, RoutedEventArgs e)
        {
            // As with retry, Downloading is set before Download so the progress view exists when
            // progress starts.
            CurUpdateState = UpdateState.Downloading;
        	TSCommon.CSFrmUpdateClient.Instance().Download();
        }

        private void ShowUpdateinfos()
        {
            // Missing keys in the update info leave the matching text unchanged.
            Dictionary<string, string> upinfos = TSCommon.CSFrmUpdateClient.Instance().GetUpdateInfo();

            if(upinfos.ContainsKey("What's News"))
            {
                WhatsNew = WinHelper.GetResourceStr("UpdateCom_update_whatisnew_text");
                WhatsNew += "\n";
                WhatsNew += upinfos["What's News"];
            }

            string version = string.Empty;
            string release_date = string.Empty;

            if (upinfos.ContainsKey("Version"))
            {
                version = upinfos["Version"];
            }

            if (upinfos.ContainsKey("Release Date"))
            {
                // DateTime.Now is kept when neither parse succeeds.
                DateTime date = DateTime.Now;
                try
                {   
                    // Convert.ToDateTime parses with the current culture first.
                    date = Convert.ToDateTime(upinfos["Release Date"]);
                }
                catch
                {
                    try
                    {
                        // On failure, the text after the first comma (up to any second comma) is
                        // parsed exactly in the given GMT format with the invariant culture; text
                        // without a comma makes Split(',')[1] throw, and the inner catch logs it.
                        date = DateTime.ParseExact(upinfos["Release Date"].Split(',')[1].Trim(), "d MMM yyyy HH:mm:ss GMT",
                          System.Globalization.CultureInfo.InvariantCulture);
                    }
                    catch(Exception ex)
                    {
                        LogHelper.Logger?.Log("conveter release date exception." + ex.Message, TS.Base.LogLevel.Exception);
                    }

                }
                // release_date is non-empty whenever the key exists, so VersionInfo then depends
                // only on Version being present.
                release_date = date.ToString();
            }

            if (!string.IsNullOrEmpty(version) && !string.IsNullOrEmpty(release_date))
            {
                this.VersionInfo = WinHelper.GetResourceStr("UpdateCom_update_new_version") 
                                                                 + " " +  version
                                                                 + " | " 
                                                                 + WinHelper.GetResourceStr("UpdateCom_update_release_date")
                                                                 + " " + release_date;
            }
        }

        /// <summary>
        /// With false, the default, the controls are always shown; with true they are hidden only
        /// for a forced update.
        /// </summary>
        private void UpdateCloseControlsVisibility(bool hideWhenForced = false)
        {
            if (hideWhenForced)
            {
                if (this._isForcedUpdate)
                {
                    this.IsShowControl = Visibility.Collapsed;
                }
                else
                {
                    this.IsShowControl = Visibility.Visible;
                }
            }
            else
            {
                this.IsShowControl = Visibility.Visible;
            }
        }

        private void ChecIsForcedUpdate()
        {
            Dictionary<string, string> upinfos = TSCommon.CSFrmUpdateClient.Instance().GetUpdateInfo();
            // The flag is set only when upgrade_type is present and equals the string "101"; this
            // method never sets it back to false.
            if (upinfos.ContainsKey("upgrade_type") && upinfos["upgrade_type"] == "101")
            {
                _isForcedUpdate = true;               
            }
            UpdaterHelper.WriteLog(string.Format("IsForcedUpdate {0}", this._isForcedUpdate));
        }

        private void ButtonInstall_Click(object sender, RoutedEventArgs e)
        {
            UpdaterHelper.WriteLog("ButtonInstall Clicked.");
        	// Passes 0 to InstallAndRelaunch, while the forced path in the download-finished
        	// handler passes 1.
        	TSCommon.CSFrmUpdateClient.Instance().InstallAndRelaunch(0);
        }


        private void ButtonRetryCheck_Click(object sender, RoutedEventArgs e)
        {
        	// Checking is set before the new CheckUpdate, which reuses the pid and language stored
        	// by the constructor.
        	CurUpdateState = UpdateState.Checking;

            TSCommon.CSFrmUpdateClient.Instance().CheckUpdate(pid.ToString(), UpdaterHelper.GetUpdaterLanguage(langType));
        }

        #endregion
    }
}
