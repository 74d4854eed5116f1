/*
 * Holds the settings for an embedded purchase window as plain properties: a buy link, a
 * package-style value, a terms flag, integer corner radii and a title height, and a long list of
 * color strings for cards, inputs, buttons, messages, payment loading and activation states. It
 * has no methods or logic, so every value is stored exactly as assigned, unset strings stay null
 * and unset integers stay 0. Whatever reads these properties is responsible for parsing,
 * validating and applying them.
 */
using Newtonsoft.Json;

namespace IxdeNia.Models
{
    /// <summary>
    /// 支付用的Model。
    /// </summary>
    public class EmbeddedPurchase
    {
        /// <summary>
        /// The property only stores the URL text; nothing in this class appends the package
        /// parameters or a promo code, so any code that builds the final link must do that itself
        /// before or after reading this value.
        /// </summary>
        public string ShowBuyUrl { get; set; }//选中套餐后---要添加参数-----如果上次的连接中有促销码就同样加入
        public string ComboCheckedStye { get; set; }
        /// <summary>
        /// Kept as a string rather than a bool, so no parsing happens here, and the code that reads
        /// it decides which text counts as accepted and how null or empty is treated.
        /// </summary>
        public string IsAcceptTerms { get; set; }

        #region 窗口
        /// <summary>
        /// The radii and the top height are plain ints with no range check here; an unset value is
        /// 0, which gives square corners or a zero-height area unless the reader substitutes its
        /// own default.
        /// </summary>
        public int WinCornerRadius { get; set; }
        public int TextboBoxCornerRadius { get; set; }
        public int ButtonCornerRadius { get; set; }
        public int WinTopHeight { get; set; }
        /// <summary>
        /// Every color in this region is free text with no format check, so a malformed value is
        /// only caught, if at all, when the UI converts it.
        /// </summary>
        public string Accentcolor { get; set; }
        public string AccentBackcolor { get; set; }
        public string AccentcolorTwo { get; set; }
        public string ErrorPrompt { get; set; }
        public string SuccesPrompt { get; set; }
        public string OneLevelText { get; set; }
        public string TwoLevelText { get; set; }
        public string PromptAndIocn { get; set; }
        public string BackgroundGreyVital { get; set; }
        public string BackgroundGrey { get; set; }
        public string WinTilteColor { get; set; }
        public string WinBorderBrush { get; set; }
        public string WinBackGround { get; set; }
        public string CloseBtnColor { get; set; }
        public string CloseBtnFouscColor { get; set; }
        public string CloseBtnDisableColor { get; set; }
        public string ComboBorderColor { get; set; }//卡片边框颜色
        /// <summary>
        /// This is the checked counterpart of ComboBorderColor and follows the same pattern as the
        /// ComboCheckedIoc pairs below, whose comments mark one value for the unselected state and
        /// one for the selected.
        /// </summary>
        public string ComboBorderCheckedColor { get; set; }//卡片边框颜色
        /// <summary>
        /// Start and End are stored as two independent strings; if only one of a pair is set, the
        /// other stays null, so the two ends must be filled together.
        /// </summary>
        public string ComboContentBackColorStart { get; set; }
        public string ComboContentBackColorEnd { get; set; }
        public string ComboContentBackCheckedColorStart { get; set; }
        public string ComboContentBackCheckedColorEnd { get; set; }
        public string ComboRecommendLabelMinRadiuColor { get; set; }
        public string ComboRecommendLabelMinRadiuIsCheckedColor { get; set; }
        public string ComboCheckBoxBackColor { get; set; }
        public string ComboMaxRircleStartColor { get; set; }
        public string ComboMaxRircleEndColor { get; set; }
        public string ComboMaxRircleStartCheckedColor { get; set; }
        public string ComboMaxRircleEndCheckedColor { get; set; }
        public string ComboMinRircleColor { get; set; }
        public string ComboMinRircleCheckedColor { get; set; }
        public string ComboProjectionColor { get; set; }
        /// <summary>
        /// These four form two unselected/selected pairs, one for the icon color and one for its
        /// background, and the selected values carry the Two suffix.
        /// </summary>
        public string ComboCheckedIocColor { get; set; }     //判断的颜色 没有选中
        public string ComboCheckedIocColorTwo { get; set; }  //判断的颜色 选中
        public string ComboCheckedIocBackColor { get; set; }   //判断的背景颜色 没有选中
        public string ComboCheckedIocBackColorTwo { get; set; } //判断的背景颜色 选中
        public string ComboRecommendLabelBackColor { get; set; } //推荐字体背景颜色
        public string ComboRecommendLabelTitleColor { get; set; }//推荐字体颜色
        public string ComboRecommendTextColor { get; set; }    //月付额颜色
        public string ComboRecommendTextCheckedColor { get; set; } //月付额颜色 选中
        public string ComboNewPriceTextColor { get; set; }   //绳会呢 价格
        public string ComboNewPriceTextCheckedColor { get; set; }   //绳会呢 价格 选中
        public string ComboFollowMonthTextColor { get; set; }   //跟着月份变
        public string ComboFollowMonthTextCheckedColor { get; set; }   //跟着月份 变选中
        public string ComboDetailBackColor { get; set; }        //说明背景颜色
        public string ComboDetailBackCheckedColor { get; set; }        //说明背景颜色 选中
        public string ComboLeftRightBtnBackColor { get; set; }        //左右背景颜色
        public string ComboLeftRightIocColor { get; set; }        //左右图标颜色
        public string ComboLeftRightMaskColor { get; set; }   //左右遮罩。
        public string ComboDetailPageColor { get; set; }   //页码颜色
        public string ComboDetailPageCheckedColor { get; set; }   //页码颜色 选中   
        public string TextBoxBackColor { get; set; }     //输入框背景颜色
        public string TextBoxBorderColor { get; set; }      //输入框字体框颜色
        public string TextBoxTextColor { get; set; }    //输入框字体
        public string TextBoxFouseColor { get; set; }    //输入框焦点颜色
        public string TextBoxErrorColor { get; set; }    //错误提示
        public string BtnVerifyCodeColor { get; set; }    //获取验证码
        public string SubmitBtnTextColor { get; set; }    //提交字体颜色
        public string SubmitBtnBackStartColor { get; set; }    //提交背景开始颜色
        /// <summary>
        /// Together with SubmitBtnBackStartColor this gives the two ends of the submit button
        /// background, under the same both-ends-must-be-set rule as the card gradients.
        /// </summary>
        public string SubmitBtnBackEndColor { get; set; }    ////提交背景结束颜色
        public string SubmitBtnFouseColor { get; set; }   //焦点颜色
        public string SubmitBtnIocColor { get; set; }   //图标颜色
        public string WinLinkColor { get; set; }//链接颜色
        public string WinbottomAidedTextColor { get; set; }//底部提示文本颜色
        /// <summary>
        /// Only an icon background is stored for the error toast; no toast text color appears in
        /// this class.
        /// </summary>
        public string ToastErrorIocBackColor { get; set; }//Toast文本图标背景色。
        public string MassageTextLeftBtnTextColor { get; set; }//中间信息左边文本字体颜色
        public string MassageTextRightBtnTextColor { get; set; }//中间信息右边文本字体颜色
        public string MassageTextLeftBtnColorStart { get; set; }//中间信息左边渐变Start颜色
        public string MassageTextLeftBtnColorEnd { get; set; }//中间信息左边渐变End颜色
        public string MassageTextRightBtnColorStart { get; set; }//中间信息右边渐变start颜色
        public string MassageTextRightBtnColorEnd { get; set; }//中间信息右边渐变End颜色
        public string MassageTextLeftBtnFouseColor { get; set; }//中间信息左边聚焦颜色
        public string MassageTextRightBtnFouseColor { get; set; }//中间信息右边聚焦颜色
        /// <summary>
        /// Used for the icon shown when a purchase goes over the buying limit, separate from the
        /// left and right message button colors above.
        /// </summary>
        public string MassageBackIsOutBuyIocnColor { get; set; }//中间信息超出购买上限图标颜色
        public string PayComboDataBackColor { get; set; }//购买页支付卡片里加载中添加账号支付数据背景色
        public string PayComboReturnIocColor { get; set; }//购买页支付卡片里加载中返回图标颜色
        public string PayComboReturnIocFouseColor { get; set; }//购买页支付卡片里加载中返回图标聚焦颜色
        /// <summary>
        /// The payment-card loading state keeps its window mask apart from the QR-code mask below,
        /// so each overlay can be tinted on its own.
        /// </summary>
        public string PayComboWinMaskColor { get; set; }//购买页支付卡片里加载中窗体遮罩。
        public string PayComboQRcodeIocColor { get; set; }//购买页支付卡片加载二维码中二维码图标颜色。
        public string PayComboQRcodeMaskColor { get; set; }//购买页支付卡片加载二维码中界面遮罩颜色。
        public string PayComboQRcodeMaskIocBackColor { get; set; }//购买页支付卡片加载二维码中图标背景颜色。
        public string PayComboQRcodeMaskIocColor { get; set; }//购买页支付卡片加载二维码中图标颜色。
        /// <summary>
        /// The activation page has a separate icon and text pair for each of the loading, success
        /// and failure states, six properties in all, so each state is colored independently.
        /// </summary>
        public string ActivationLoadingIocColor { get; set; }//激活页面加载中图标颜色。
        public string ActivationLoadingTextColor { get; set; }//激活页面加载中文本颜色。
        public string ActivationSuccesIocColor { get; set; }//激活页面成功后图标颜色。
        public string ActivationSuccesTextColor { get; set; }//激活页面成功后文本颜色
        public string ActivationFailedIocColor { get; set; }//激活页面失败后图标颜色。
        public string ActivationFailedTextColor { get; set; }//激活页面失败后文本颜色
        public string ActivationCopySuccesIocColor { get; set; }//激活页面图标颜色。
        public string ActivationCopySucMesBackColor { get; set; }//激活页面复制成功背景色
        public string ActivationCopySucMessBorderInnyColor { get; set; }//激活页面复制成功边框内发光颜色。
        public string ActivationCopyTextColor { get; set; }//激活页面复制成功后文本颜色。
        public string ActivationOrderBorderColor { get; set; }//激活页面订单显示边框颜色
        public string ActivationOrderBackColor { get; set; }//激活页面订单显示背景色
        public string ActivationRegisterEmailTextColor { get; set; }//激活页面注册邮箱文本色
        /// <summary>
        /// This is the last entry in the window region; the registration email and the activation
        /// code text each get their own color, apart from the order border and background above.
        /// </summary>
        public string ActivationRegisterCodeTextColor { get; set; }//激活页面激活码文本色
        #endregion
    }
}
