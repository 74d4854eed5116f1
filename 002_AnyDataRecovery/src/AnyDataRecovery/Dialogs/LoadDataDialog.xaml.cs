namespace AnyDataRecovery.Dialogs
{
    /// <summary>
    /// LoadDataDialog.xaml 的交互逻辑
    /// </summary>
    public partial class LoadDataDialog : TS.UI.Controls.ModernWindow
    {
        /// <summary>
        /// The spinner starts from the XAML Loaded trigger; nothing else runs here.
        /// </summary>
        public LoadDataDialog()
        {
            this.InitializeComponent();
        }
    }
}
