/*
 * Carries appearance settings for the register views as strings: colours, font size, icon path and
 * title height. A flag controls the device-limit display. Values are stored exactly as set, with
 * no parsing or checking.
 */
namespace CommonRegister.ViewModels
{
    public class RegisterData
    {
        public string CheckBoxAndAddImageColor { get; set; }
        public string TitleBackColor { get; set; }
        public string CloseForeColor { get; set; }
        public string TextForeColor { get; set; }
        public string ButtonBackColor { get; set; }
        public string BuyButtonBackColor { get; set; }
        public string LinkForeColor { get; set; }
        public string TextFontSize { get; set; }
        public string IconPath { get; set; }
        public string TitleHeightPx { get; set; }
        /// <summary>
        /// 成功图标色
        /// </summary>
        public string SuccessIconColor { get; set; }
        /// <summary>
        /// 失败图标色
        /// </summary>
        public string FailedIconColor { get; set; }
        /// <summary>
        /// Defaults to true, so the device limit shows unless a caller sets this to false.
        /// </summary>
        public bool IsShowDeviceLimit { get; set; } = true;
    }
}
