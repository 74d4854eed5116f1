/*
 * Sets up a WPF purchase dialog library once per process. The first touch of the helper class
 * merges a language dictionary and a fixed list of XAML style dictionaries into the application
 * resources. It then reads TSConfig.json and passes each non-empty colour, radius or height entry
 * to TSResourceResetHelper, grouped into window, option cards, minor widgets, payment page and
 * activation page. Hosts inject logging, analytics and registration ports through the Init
 * methods, which store them on AidedBase, and they subscribe to static events that the internal
 * click methods raise after an analytics call. Loading steps catch and log their exceptions
 * instead of throwing, so a failure skips only the steps after it inside the try block that
 * catches it.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Windows;
using TS.Base;
using IxdeNia.Helpers.Context;
using IxdeNia.Models;
using IxdeNia.Services;

namespace IxdeNia.Helpers
{
    /// <summary>
    /// Holds no instance state; every member is static. The static constructor below is therefore
    /// the only place that loads resources, and the first use of any static member triggers it,
    /// including subscribing to an event or calling an Init method.
    /// </summary>
    public class RalvoTraPurchaseInitHelper
    {
        /// <summary>
        /// The runtime runs this at most once per AppDomain, before the first static member access.
        /// An exception escaping it would surface as TypeInitializationException on every later use
        /// of the class, so AppDomainInitializer catches and logs the exceptions of its loading
        /// steps instead.
        /// </summary>
        static RalvoTraPurchaseInitHelper()
        {
            // InitLogger, InitGABase and InitRegisters are static members too, so calling any of
            // them runs this first. The log calls made during resource loading therefore see
            // whatever AidedBase.LogProt held before that call, and ?. skips them while it is
            // null.
            AppDomainInitializer();
        }
        /// <summary>
        /// Static field initializers run before the static constructor body, so this is already
        /// false when AppDomainInitializer checks it, even though it is declared after the
        /// constructor.
        /// </summary>
        private static bool _isInit = false;

        private static void AppDomainInitializer()
        {
            // Returns at once on a second call, so the dictionaries are not merged into the
            // application a second time.
            if (_isInit == true)
                return;
            //初始化语言资源
            InitLanguageResource();
            // InitLanguageResource has its own try block, so a missing language file does not stop
            // the style dictionaries below from loading.
            try
            {
                Context.AidedBase.LogProt?.Info("load Resource Start：");
                // Order matters here. When a key appears in more than one merged dictionary, WPF
                // returns the one added last, so a later file in this list can override a key from
                // Colors.xaml. All of these override same-named keys from the language dictionary
                // merged just before them.
                List<string> resourceName = new List<string>()
                {
                    "Colors.xaml",
                    "WindowStyle.xaml",
                    "ImagIoc.xaml",
                    "OrderRadioButton.xaml",
                    "Buttons.xaml",
                    "TextBoxs.xaml",
                    "TextBlocks.xaml",
                    "VerifyCodeTextBox.xaml",
                };
                // An exception on any file ends the loop and jumps to the catch below, skipping
                // the remaining files and LoadAllDialogStyle. Examples are a resource that cannot
                // be found, or Application.Current being null outside a WPF application.
                foreach (var item in resourceName)
                {
                    // The pack URI needs the resource assembly to be named IxdeNia and
                    // the files to be built as resources under Assets.
                    Uri uri = new Uri(@"pack://application:,,,/IxdeNia;component/Assets/" + item + "", UriKind.RelativeOrAbsolute);
                    // Setting Source loads the XAML at this point, so a bad file throws here and
                    // lands in the catch.
                    System.Windows.Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = uri });
                }
                // Runs only after every listed dictionary merged without throwing. It has its own
                // try block, so its failures are logged under its own tag rather than by the catch
                // below.
                LoadAllDialogStyle();
            }
            catch (Exception ex)
            {
                // Swallowed rather than rethrown, because this code runs inside the static
                // constructor.
                Context.AidedBase.LogProt?.Error("AppDomainInitializer：", ex);
            }

            // Reached whether or not loading succeeded, so a failed load is never retried within
            // the same AppDomain.
            _isInit = true;
        }

        /// <summary>
        /// Static events: a handler added by the host stays referenced by this class until it is
        /// removed, and each raise runs the handlers on the calling thread.
        /// </summary>
        public static event Action FeedBackFunc;
        /// <summary>
        /// Records the online service click through GAHelpers before raising FeedBackFunc, so the
        /// analytics call happens even when no handler is subscribed. An exception from GAHelpers
        /// would stop the event from being raised.
        /// </summary>
        internal static void FeedBack()
        {
            GAHelpers.GAOnlineServiceClicks();
            // ?. reads the event's delegate once, so a handler removed on another thread between
            // the null check and the call does not cause a NullReferenceException.
            FeedBackFunc?.Invoke();
        }
        public static event Action JumpWebBuyFunc;
        /// <summary>
        /// Same pattern as FeedBack: the website click is recorded first, then any host handler
        /// runs.
        /// </summary>
        internal static void JumpWebBuy()
        {
            GAHelpers.GAWebSiteUrlClicks();
            JumpWebBuyFunc?.Invoke();
        }
        public static event Action PrivacyPolicyFunc;
        /// <summary>
        /// Records the privacy click, then raises PrivacyPolicyFunc for the host to act on.
        /// </summary>
        internal static void PrivacyPolicy()
        {
            GAHelpers.GAPrivacyClicks();
            PrivacyPolicyFunc?.Invoke();
        }

        public static event Action UserRegisterSuccesFunc;
        /// <summary>
        /// Unlike the other raise methods, this sends no analytics call and only forwards to the
        /// host's handlers.
        /// </summary>
        internal static void UserRegisterSucces()
        {
            UserRegisterSuccesFunc?.Invoke();
        }

        public static event Action UserAgreementFunc;
        /// <summary>
        /// Records the terms click, then raises UserAgreementFunc.
        /// </summary>
        internal static void UserAgreement()
        {
            GAHelpers.GATermsConditionsClicks();
            UserAgreementFunc?.Invoke();
        }

        private static void InitLanguageResource()
        {
            try
            {
                // Only the zhcn dictionary is loaded; this method makes no choice by culture.
                Uri uri = new Uri(@"pack://application:,,,/IxdeNia;component/Language/zhcn.xaml", UriKind.RelativeOrAbsolute);
                System.Windows.Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = uri });
            }
            catch (Exception ex)
            {
                // Logged under the AppDomainInitializer tag, so in the log a language failure and
                // a style dictionary failure differ only in the exception text.
                Context.AidedBase.LogProt?.Error("AppDomainInitializer：", ex);
            }
        }
        /// <summary>
        /// Stores the host's logger on AidedBase, where every log call in this class reads it.
        /// Passing null silences those calls, because each uses ?..
        /// </summary>
        public static void InitLogger(ILogBase logBase)
        {
            AidedBase.LogProt = logBase;
        }
        /// <summary>
        /// Stores the analytics port on AidedBase; nothing in this class reads it directly.
        /// </summary>
        public static void InitGABase(IGABase ga)
        {
            AidedBase.GABasePort = ga;
        }
        /// <summary>
        /// Stores the registration port on AidedBase. Like the other Init methods, it only assigns:
        /// there is no null check and no reload of resources.
        /// </summary>
        public static void InitRegisters(IRegisters register)
        {
            AidedBase.RegistersPort = register;
        }

        /// <summary>
        /// 重设样式
        /// </summary>
        internal static void LoadAllDialogStyle()
        {
            // Reading the JSON and applying the window entries share this try. An exception there
            // skips all four section loaders, and each section loader then has its own try.
            try
            {
                Context.AidedBase.LogProt?.Info("RalvoTraPurchaseInitHelper LoadAllDialogStyle");
                // The ?. chains below tolerate a null result as well as a missing Common or
                // EmbeddedPurchases section.
                StyleResource styleResource = Context.AidedBase.ReadJson<StyleResource>("TSConfig.json");
                // Unlike the styling values, the product name is passed on even when null. Without
                // a Common section, TSResourceResetHelper and BuyShowCountServer both receive
                // null.
                TSResourceResetHelper.SetProProductName(styleResource?.Common?.product_name);
                // The static fields on BuyShowCountServer are overwritten on every call of this
                // method, null included.
                BuyShowCountServer.ProducterNmae = styleResource?.Common?.product_name;
                // ShowBuyUrl comes from EmbeddedPurchases, not Common, so it is null whenever that
                // section is missing, even if Common is present.
                BuyShowCountServer.BuyCountuRL = styleResource?.EmbeddedPurchases?.ShowBuyUrl;
                // Read once into a local so the checks below do not repeat the ?. chain; all
                // remaining styling, including the four section loaders, depends on it being
                // non-null.
                var embeddedPurchase = styleResource?.EmbeddedPurchases;
                if (embeddedPurchase != null)
                {
                    // Each string entry is passed on only when non-empty. An omitted entry or ""
                    // is skipped, but a value made only of spaces is passed through.
                    if (!string.IsNullOrEmpty(embeddedPurchase.IsAcceptTerms))
                    {
                        TSResourceResetHelper.SetIsAcceptTerms(embeddedPurchase.IsAcceptTerms);
                    }
                    if (!string.IsNullOrEmpty(embeddedPurchase.ComboCheckedStye))
                    {
                        TSResourceResetHelper.SetComboCheckedStye(embeddedPurchase.ComboCheckedStye);
                    }

                    #region //窗体
                    // Numeric entries must be at least 1. A WinCornerRadius of 8 becomes new
                    // CornerRadius(8), the same radius on all four corners. A value of 0 or below
                    // is skipped, so a zero radius cannot be requested through this file.
                    if (embeddedPurchase.WinCornerRadius >= 1)
                    {
                        TSResourceResetHelper.SetWinCornerRadius(new CornerRadius(embeddedPurchase.WinCornerRadius));
                    }
                    // Text box and button radii follow the same at-least-1 rule and are also
                    // uniform on all corners.
                    if (embeddedPurchase.TextboBoxCornerRadius >= 1)
                    {
                        TSResourceResetHelper.SetTextboBoxCornerRadius(new CornerRadius(embeddedPurchase.TextboBoxCornerRadius));
                    }
                    if (embeddedPurchase.ButtonCornerRadius >= 1)
                    {
                        TSResourceResetHelper.SetButtonCornerRadius(new CornerRadius(embeddedPurchase.ButtonCornerRadius));
                    }
                    // WinTopHeight is passed as a plain number, not wrapped as the radii are, and
                    // a value below 1 is skipped by the same rule.
                    if (embeddedPurchase.WinTopHeight >= 1)
                    {
                        TSResourceResetHelper.SetTitleHeight(embeddedPurchase.WinTopHeight);
                    }
                    // Colour strings are passed on as text without any check here. An exception
                    // thrown by a setter ends this try and skips the four section loaders.
                    if (!string.IsNullOrEmpty(embeddedPurchase.Accentcolor))
                    {
                        TSResourceResetHelper.SetAccentcolor(embeddedPurchase.Accentcolor);
                    }
                    if (!string.IsNullOrEmpty(embeddedPurchase.AccentBackcolor))
                    {
                        TSResourceResetHelper.SetAccentBackcolor(embeddedPurchase.AccentBackcolor);
                    }
                    if (!string.IsNullOrEmpty(embeddedPurchase.AccentcolorTwo))
                    {
                        TSResourceResetHelper.SetAccentcolorTwo(embeddedPurchase.AccentcolorTwo);
                    }
                    if (!string.IsNullOrEmpty(embeddedPurchase.ErrorPrompt))
                    {
                        TSResourceResetHelper.SetErrorPrompt(embeddedPurchase.ErrorPrompt);
                    }
                    if (!string.IsNullOrEmpty(embeddedPurchase.SuccesPrompt))
                    {
                        TSResourceResetHelper.SetSuccesPrompt(embeddedPurchase.SuccesPrompt);
                    }
                    if (!string.IsNullOrEmpty(embeddedPurchase.OneLevelText))
                    {
                        TSResourceResetHelper.SetOneLevelText(embeddedPurchase.OneLevelText);
                    }
                    if (!string.IsNullOrEmpty(embeddedPurchase.TwoLevelText))
                    {
                        TSResourceResetHelper.SetTwoLevelText(embeddedPurchase.TwoLevelText);
                    }
                    if (!string.IsNullOrEmpty(embeddedPurchase.PromptAndIocn))
                    {
                        TSResourceResetHelper.SetPromptAndIocn(embeddedPurchase.PromptAndIocn);
                    }
                    if (!string.IsNullOrEmpty(embeddedPurchase.BackgroundGreyVital))
                    {
                        TSResourceResetHelper.SetBackgroundGreyVital(embeddedPurchase.BackgroundGreyVital);
                    }
                    if (!string.IsNullOrEmpty(embeddedPurchase.BackgroundGrey))
                    {
                        TSResourceResetHelper.SetBackgroundGrey(embeddedPurchase.BackgroundGrey);
                    }
                    if (!string.IsNullOrEmpty(embeddedPurchase.WinTilteColor))
                    {
                        TSResourceResetHelper.SetWinTilteColor(embeddedPurchase.WinTilteColor);
                    }
                    if (!string.IsNullOrEmpty(embeddedPurchase.WinBorderBrush))
                    {
                        TSResourceResetHelper.SetWinBorderBrush(embeddedPurchase.WinBorderBrush);
                    }
                    if (!string.IsNullOrEmpty(embeddedPurchase.WinBackGround))
                    {
                        TSResourceResetHelper.SetWinBackGround(embeddedPurchase.WinBackGround);
                    }
                    // The three close button entries map to setters without Btn in the name; for
                    // example, CloseBtnColor goes to SetCloseColor.
                    if (!string.IsNullOrEmpty(embeddedPurchase.CloseBtnColor))
                    {
                        TSResourceResetHelper.SetCloseColor(embeddedPurchase.CloseBtnColor);
                    }
                    if (!string.IsNullOrEmpty(embeddedPurchase.CloseBtnFouscColor))
                    {
                        TSResourceResetHelper.SetCloseFouscColor(embeddedPurchase.CloseBtnFouscColor);
                    }
                    if (!string.IsNullOrEmpty(embeddedPurchase.CloseBtnDisableColor))
                    {
                        TSResourceResetHelper.SetCloseDisableColor(embeddedPurchase.CloseBtnDisableColor);
                    }
                    #endregion
                    //选项卡
                    LoadDialogStyleCombo(embeddedPurchase);
                    //小部件
                    LoadDialogStyleMinor(embeddedPurchase);
                    //支付页
                    LoadDialogStylePay(embeddedPurchase);
                    //激活页
                    LoadDialogStyleActivation(embeddedPurchase);
                }
            }
            catch (Exception ex)
            {
                Context.AidedBase.LogProt?.Error("LoadAllDialogStyle：", ex);
            }
        }

        /// <summary>
        /// Applies the option card colours. LoadAllDialogStyle calls it with a non-null section; a
        /// null argument would throw on the first property read and be caught and logged here.
        /// </summary>
        internal static void LoadDialogStyleCombo(EmbeddedPurchase dialogStyle)
        {
            // A failure on one entry skips every later entry in this method, but not the other
            // section loaders, which the caller runs regardless.
            try
            {
                // Most entries come in plain and checked pairs; setting only one entry of a pair
                // changes only that state.
                if (!string.IsNullOrEmpty(dialogStyle.ComboBorderColor))
                {
                    TSResourceResetHelper.SetOrderBorderColor(dialogStyle.ComboBorderColor);
                }
                if (!string.IsNullOrEmpty(dialogStyle.ComboBorderCheckedColor))
                {
                    TSResourceResetHelper.SetOrderBorderCheckedColor(dialogStyle.ComboBorderCheckedColor);
                }
                // The start and end of each gradient are passed separately; setting only one
                // leaves the other as it was.
                if (!string.IsNullOrEmpty(dialogStyle.ComboContentBackColorStart))
                {
                    TSResourceResetHelper.SetOrderContentBackColorStart(dialogStyle.ComboContentBackColorStart);
                }
                if (!string.IsNullOrEmpty(dialogStyle.ComboContentBackColorEnd))
                {
                    TSResourceResetHelper.SetOrderContentBackColorEnd(dialogStyle.ComboContentBackColorEnd);
                }
                if (!string.IsNullOrEmpty(dialogStyle.ComboContentBackCheckedColorStart))
                {
                    TSResourceResetHelper.SetOrderContentBackCheckedColorStart(dialogStyle.ComboContentBackCheckedColorStart);
                }
                if (!string.IsNullOrEmpty(dialogStyle.ComboContentBackCheckedColorEnd))
                {
                    TSResourceResetHelper.SetOrderContentBackCheckedColorEnd(dialogStyle.ComboContentBackCheckedColorEnd);
                }

                if (!string.IsNullOrEmpty(dialogStyle.ComboRecommendLabelMinRadiuColor))
                {
                    TSResourceResetHelper.SetOrderRecommendLabelMinRadiuColor(dialogStyle.ComboRecommendLabelMinRadiuColor);
                }
                if (!string.IsNullOrEmpty(dialogStyle.ComboRecommendLabelMinRadiuIsCheckedColor))
                {
                    TSResourceResetHelper.SetOrderRecommendLabelMinRadiuIsCheckedColor(dialogStyle.ComboRecommendLabelMinRadiuIsCheckedColor);
                }
                if (!string.IsNullOrEmpty(dialogStyle.ComboCheckBoxBackColor))
                {
                    TSResourceResetHelper.SetOrderCheckBoxBackColor(dialogStyle.ComboCheckBoxBackColor);
                }


                // Config names and setter names differ here: ComboMaxRircleStartColor and
                // ComboMaxRircleEndColor feed SetOrderBorderBackColorOne and
                // SetOrderBorderBackColorTwo, and the checked pair below feeds the checked One and
                // Two setters.
                if (!string.IsNullOrEmpty(dialogStyle.ComboMaxRircleStartColor))
                {
                    TSResourceResetHelper.SetOrderBorderBackColorOne(dialogStyle.ComboMaxRircleStartColor);
                }
                if (!string.IsNullOrEmpty(dialogStyle.ComboMaxRircleEndColor))
                {
                    TSResourceResetHelper.SetOrderBorderBackColorTwo(dialogStyle.ComboMaxRircleEndColor);
                }

                if (!string.IsNullOrEmpty(dialogStyle.ComboMaxRircleStartCheckedColor))
                {
                    TSResourceResetHelper.SetOrderBorderBackCheckedColorOne(dialogStyle.ComboMaxRircleStartCheckedColor);
                }
                if (!string.IsNullOrEmpty(dialogStyle.ComboMaxRircleEndCheckedColor))
                {
                    TSResourceResetHelper.SetOrderBorderBackCheckedColorTwo(dialogStyle.ComboMaxRircleEndCheckedColor);
                }


                // ComboMinRircleColor and its checked form complete the numbering as the Three
                // setters.
                if (!string.IsNullOrEmpty(dialogStyle.ComboMinRircleColor))
                {
                    TSResourceResetHelper.SetOrderBorderBackColorThree(dialogStyle.ComboMinRircleColor);
                }
                if (!string.IsNullOrEmpty(dialogStyle.ComboMinRircleCheckedColor))
                {
                    TSResourceResetHelper.SetOrderBorderBackCheckedColorThree(dialogStyle.ComboMinRircleCheckedColor);
                }

                if (!string.IsNullOrEmpty(dialogStyle.ComboProjectionColor))
                {
                    TSResourceResetHelper.SetOrderProjectionColor(dialogStyle.ComboProjectionColor);
                }


                if (!string.IsNullOrEmpty(dialogStyle.ComboCheckedIocColor))
                {
                    TSResourceResetHelper.SetOrderCheckedIocColor(dialogStyle.ComboCheckedIocColor);
                }
                if (!string.IsNullOrEmpty(dialogStyle.ComboCheckedIocColorTwo))
                {
                    TSResourceResetHelper.SetOrderCheckedIocColorTwo(dialogStyle.ComboCheckedIocColorTwo);
                }
                if (!string.IsNullOrEmpty(dialogStyle.ComboCheckedIocBackColor))
                {
                    TSResourceResetHelper.SetOrderCheckedIocBackColor(dialogStyle.ComboCheckedIocBackColor);
                }
                if (!string.IsNullOrEmpty(dialogStyle.ComboCheckedIocBackColorTwo))
                {
                    TSResourceResetHelper.SetOrderCheckedIocBackColorTwo(dialogStyle.ComboCheckedIocBackColorTwo);
                }


                // ComboRecommendLabelBackColor feeds SetOrderRecommendLabelColor, without Back in
                // the setter name.
                if (!string.IsNullOrEmpty(dialogStyle.ComboRecommendLabelBackColor))
                {
                    TSResourceResetHelper.SetOrderRecommendLabelColor(dialogStyle.ComboRecommendLabelBackColor);
                }
                if (!string.IsNullOrEmpty(dialogStyle.ComboRecommendLabelTitleColor))
                {
                    TSResourceResetHelper.SetOrderRecommendLabelTitleColor(dialogStyle.ComboRecommendLabelTitleColor);
                }


                if (!string.IsNullOrEmpty(dialogStyle.ComboRecommendTextColor))
                {
                    TSResourceResetHelper.SetOrderRecommendTextColor(dialogStyle.ComboRecommendTextColor);
                }
                if (!string.IsNullOrEmpty(dialogStyle.ComboRecommendTextCheckedColor))
                {
                    TSResourceResetHelper.SetOrderRecommendTextCheckedColor(dialogStyle.ComboRecommendTextCheckedColor);
                }


                if (!string.IsNullOrEmpty(dialogStyle.ComboNewPriceTextColor))
                {
                    TSResourceResetHelper.SetOrderNewPriceTextColor(dialogStyle.ComboNewPriceTextColor);
                }
                if (!string.IsNullOrEmpty(dialogStyle.ComboNewPriceTextCheckedColor))
                {
                    TSResourceResetHelper.SetOrderNewPriceTextCheckedColor(dialogStyle.ComboNewPriceTextCheckedColor);
                }

                if (!string.IsNullOrEmpty(dialogStyle.ComboFollowMonthTextColor))
                {
                    TSResourceResetHelper.SetOrderFollowMonthTextColor(dialogStyle.ComboFollowMonthTextColor);
                }
                if (!string.IsNullOrEmpty(dialogStyle.ComboFollowMonthTextCheckedColor))
                {
                    TSResourceResetHelper.SetOrderFollowMonthTextCheckedColor(dialogStyle.ComboFollowMonthTextCheckedColor);
                }


                if (!string.IsNullOrEmpty(dialogStyle.ComboDetailBackColor))
                {
                    TSResourceResetHelper.SetOrderDetailBackColor(dialogStyle.ComboDetailBackColor);
                }
                if (!string.IsNullOrEmpty(dialogStyle.ComboDetailBackCheckedColor))
                {
                    TSResourceResetHelper.SetOrderDetailBackCheckedColor(dialogStyle.ComboDetailBackCheckedColor);
                }

                // ComboLeftRightBtnBackColor feeds SetOrderDetailLeftRightColor, while
                // ComboLeftRightMaskColor below keeps its Combo prefix in the setter name.
                if (!string.IsNullOrEmpty(dialogStyle.ComboLeftRightBtnBackColor))
                {
                    TSResourceResetHelper.SetOrderDetailLeftRightColor(dialogStyle.ComboLeftRightBtnBackColor);
                }
                if (!string.IsNullOrEmpty(dialogStyle.ComboLeftRightIocColor))
                {
                    TSResourceResetHelper.SetOrderDetailLeftRightIocColor(dialogStyle.ComboLeftRightIocColor);
                }

                if (!string.IsNullOrEmpty(dialogStyle.ComboLeftRightMaskColor))
                {
                    TSResourceResetHelper.SetComboLeftRightMaskColor(dialogStyle.ComboLeftRightMaskColor);
                }

                if (!string.IsNullOrEmpty(dialogStyle.ComboDetailPageColor))
                {
                    TSResourceResetHelper.SetOrderDetailPageColor(dialogStyle.ComboDetailPageColor);
                }
                if (!string.IsNullOrEmpty(dialogStyle.ComboDetailPageCheckedColor))
                {
                    TSResourceResetHelper.SetOrderDetailPageCheckedColor(dialogStyle.ComboDetailPageCheckedColor);
                }
            }
            catch (Exception ex)
            {
                // Logged under the section's own tag, so the log shows which section stopped.
                Context.AidedBase.LogProt?.Error("LoadDialogStyleCombo：", ex);
            }
        }

        /// <summary>
        /// Applies colours for the text box, verify code button, submit button, link, bottom text,
        /// toast and message box. Null handling and try behaviour match LoadDialogStyleCombo.
        /// </summary>
        internal static void LoadDialogStyleMinor(EmbeddedPurchase dialogStyle)
        {
            try
            {
                // The five TextBox entries feed the SetComboTextBoxPhone setters;
                // TextBoxBorderColor goes to the Brush setter.
                if (!string.IsNullOrEmpty(dialogStyle.TextBoxBackColor))
                {
                    TSResourceResetHelper.SetComboTextBoxPhoneBackColor(dialogStyle.TextBoxBackColor);
                }
                if (!string.IsNullOrEmpty(dialogStyle.TextBoxBorderColor))
                {
                    TSResourceResetHelper.SetComboTextBoxPhoneBrushColor(dialogStyle.TextBoxBorderColor);
                }
                if (!string.IsNullOrEmpty(dialogStyle.TextBoxTextColor))
                {
                    TSResourceResetHelper.SetComboTextBoxPhoneTextColor(dialogStyle.TextBoxTextColor);
                }
                if (!string.IsNullOrEmpty(dialogStyle.TextBoxFouseColor))
                {
                    TSResourceResetHelper.SetComboTextBoxPhoneFouseColor(dialogStyle.TextBoxFouseColor);
                }
                if (!string.IsNullOrEmpty(dialogStyle.TextBoxErrorColor))
                {
                    TSResourceResetHelper.SetComboTextBoxPhoneErrorColor(dialogStyle.TextBoxErrorColor);
                }


                if (!string.IsNullOrEmpty(dialogStyle.BtnVerifyCodeColor))
                {
                    TSResourceResetHelper.SetComboVerifyCodeColor(dialogStyle.BtnVerifyCodeColor);
                }


                if (!string.IsNullOrEmpty(dialogStyle.SubmitBtnTextColor))
                {
                    TSResourceResetHelper.SetComboSubmitBtnTextColor(dialogStyle.SubmitBtnTextColor);
                }

                // SubmitBtnBackStartColor and SubmitBtnBackEndColor feed
                // SetComboSubmitBtnTextBackColorStart and SetComboSubmitBtnTextBackColorEnd.
                if (!string.IsNullOrEmpty(dialogStyle.SubmitBtnBackStartColor))
                {
                    TSResourceResetHelper.SetComboSubmitBtnTextBackColorStart(dialogStyle.SubmitBtnBackStartColor);
                }
                if (!string.IsNullOrEmpty(dialogStyle.SubmitBtnBackEndColor))
                {
                    TSResourceResetHelper.SetComboSubmitBtnTextBackColorEnd(dialogStyle.SubmitBtnBackEndColor);
                }
                if (!string.IsNullOrEmpty(dialogStyle.SubmitBtnFouseColor))
                {
                    TSResourceResetHelper.SetComboSubmitBtnTextFouseColor(dialogStyle.SubmitBtnFouseColor);
                }
                if (!string.IsNullOrEmpty(dialogStyle.SubmitBtnIocColor))
                {
                    TSResourceResetHelper.SetComboSubmitBtnTextIocColor(dialogStyle.SubmitBtnIocColor);
                }


                // WinLinkColor feeds SetComboHyperlinkColor, and WinbottomAidedTextColor feeds
                // SetWinButtomAidedTextColor.
                if (!string.IsNullOrEmpty(dialogStyle.WinLinkColor))
                {
                    TSResourceResetHelper.SetComboHyperlinkColor(dialogStyle.WinLinkColor);
                }
                if (!string.IsNullOrEmpty(dialogStyle.WinbottomAidedTextColor))
                {
                    TSResourceResetHelper.SetWinButtomAidedTextColor(dialogStyle.WinbottomAidedTextColor);
                }

                if (!string.IsNullOrEmpty(dialogStyle.ToastErrorIocBackColor))
                {
                    TSResourceResetHelper.SetWinToastErrorIocBackColor(dialogStyle.ToastErrorIocBackColor);
                }

                // Message box names shift between config and setter. The TextColor entries feed
                // SetMassageText*BtnColor, and the ColorStart and ColorEnd entries feed
                // SetMassageBack*. The two focus entries go to SetMassageTextFouseLeftBtnColor and
                // SetMassageBackFouseRightBtnColor, one Text and one Back.
                if (!string.IsNullOrEmpty(dialogStyle.MassageTextLeftBtnTextColor))
                {
                    TSResourceResetHelper.SetMassageTextLeftBtnColor(dialogStyle.MassageTextLeftBtnTextColor);
                }
                if (!string.IsNullOrEmpty(dialogStyle.MassageTextRightBtnTextColor))
                {
                    TSResourceResetHelper.SetMassageTextRightBtnColor(dialogStyle.MassageTextRightBtnTextColor);
                }
                if (!string.IsNullOrEmpty(dialogStyle.MassageTextLeftBtnColorStart))
                {
                    TSResourceResetHelper.SetMassageBackLeftBtnColorStart(dialogStyle.MassageTextLeftBtnColorStart);
                }
                if (!string.IsNullOrEmpty(dialogStyle.MassageTextLeftBtnColorEnd))
                {
                    TSResourceResetHelper.SetMassageBackLeftBtnColorEnd(dialogStyle.MassageTextLeftBtnColorEnd);
                }
                if (!string.IsNullOrEmpty(dialogStyle.MassageTextRightBtnColorStart))
                {
                    TSResourceResetHelper.SetMassageBackRightBtnColorStart(dialogStyle.MassageTextRightBtnColorStart);
                }
                if (!string.IsNullOrEmpty(dialogStyle.MassageTextRightBtnColorEnd))
                {
                    TSResourceResetHelper.SetMassageBackRightBtnColorEnd(dialogStyle.MassageTextRightBtnColorEnd);
                }
                if (!string.IsNullOrEmpty(dialogStyle.MassageTextLeftBtnFouseColor))
                {
                    TSResourceResetHelper.SetMassageTextFouseLeftBtnColor(dialogStyle.MassageTextLeftBtnFouseColor);
                }
                if (!string.IsNullOrEmpty(dialogStyle.MassageTextRightBtnFouseColor))
                {
                    TSResourceResetHelper.SetMassageBackFouseRightBtnColor(dialogStyle.MassageTextRightBtnFouseColor);
                }
                if (!string.IsNullOrEmpty(dialogStyle.MassageBackIsOutBuyIocnColor))
                {
                    TSResourceResetHelper.SetMassageBackIsOutBuyIocnColor(dialogStyle.MassageBackIsOutBuyIocnColor);
                }
            }
            catch (Exception ex)
            {
                Context.AidedBase.LogProt?.Error("LoadDialogStyleMinor：", ex);
            }
        }

        /// <summary>
        /// Applies the payment page colours: data area, return icon with its focus colour, window
        /// mask, and QR code icon and mask. It follows the same per-entry rule and try behaviour as
        /// the other section loaders.
        /// </summary>
        internal static void LoadDialogStylePay(EmbeddedPurchase dialogStyle)
        {
            try
            {
                if (!string.IsNullOrEmpty(dialogStyle.PayComboDataBackColor))
                {
                    TSResourceResetHelper.SetPayComboDataBackColor(dialogStyle.PayComboDataBackColor);
                }

                if (!string.IsNullOrEmpty(dialogStyle.PayComboReturnIocColor))
                {
                    TSResourceResetHelper.SetPayComboReturnIocColor(dialogStyle.PayComboReturnIocColor);
                }
                if (!string.IsNullOrEmpty(dialogStyle.PayComboReturnIocFouseColor))
                {
                    TSResourceResetHelper.SetPayComboReturnIocFouseColor(dialogStyle.PayComboReturnIocFouseColor);
                }
                if (!string.IsNullOrEmpty(dialogStyle.PayComboWinMaskColor))
                {
                    TSResourceResetHelper.SetPayComboWinMaskColor(dialogStyle.PayComboWinMaskColor);
                }

                if (!string.IsNullOrEmpty(dialogStyle.PayComboQRcodeIocColor))
                {
                    TSResourceResetHelper.SetPayComboQRcodeIocColor(dialogStyle.PayComboQRcodeIocColor);
                }
                if (!string.IsNullOrEmpty(dialogStyle.PayComboQRcodeMaskColor))
                {
                    TSResourceResetHelper.SetPayComboQRcodeMaskColor(dialogStyle.PayComboQRcodeMaskColor);
                }
                // PayComboQRcodeMaskIocBackColor feeds SetPayComboQRcodeMaskBackIocColor, with the
                // words in another order.
                if (!string.IsNullOrEmpty(dialogStyle.PayComboQRcodeMaskIocBackColor))
                {
                    TSResourceResetHelper.SetPayComboQRcodeMaskBackIocColor(dialogStyle.PayComboQRcodeMaskIocBackColor);
                }
                if (!string.IsNullOrEmpty(dialogStyle.PayComboQRcodeMaskIocColor))
                {
                    TSResourceResetHelper.SetPayComboQRcodeMaskIocColor(dialogStyle.PayComboQRcodeMaskIocColor);
                }
            }
            catch (Exception ex)
            {
                Context.AidedBase.LogProt?.Error("LoadDialogStylePay：", ex);
            }
        }
        /// <summary>
        /// Applies the activation page colours: loading, success and failure pairs of icon and
        /// text, then the copy message, order box and registration text colours.
        /// </summary>
        internal static void LoadDialogStyleActivation(EmbeddedPurchase dialogStyle)
        {
            try
            {
                if (!string.IsNullOrEmpty(dialogStyle.ActivationLoadingIocColor))
                {
                    TSResourceResetHelper.SetActivationLoadingIocColor(dialogStyle.ActivationLoadingIocColor);
                }
                if (!string.IsNullOrEmpty(dialogStyle.ActivationLoadingTextColor))
                {
                    TSResourceResetHelper.SetActivationLoadingTextColor(dialogStyle.ActivationLoadingTextColor);
                }

                if (!string.IsNullOrEmpty(dialogStyle.ActivationSuccesIocColor))
                {
                    TSResourceResetHelper.SetActivationSuccesIocColor(dialogStyle.ActivationSuccesIocColor);
                }
                if (!string.IsNullOrEmpty(dialogStyle.ActivationSuccesTextColor))
                {
                    TSResourceResetHelper.SetActivationSuccesTextColor(dialogStyle.ActivationSuccesTextColor);
                }

                if (!string.IsNullOrEmpty(dialogStyle.ActivationFailedIocColor))
                {
                    TSResourceResetHelper.SetActivationFailedIocColor(dialogStyle.ActivationFailedIocColor);
                }
                if (!string.IsNullOrEmpty(dialogStyle.ActivationFailedTextColor))
                {
                    TSResourceResetHelper.SetActivationFailedTextColor(dialogStyle.ActivationFailedTextColor);
                }

                // The ActivationCopy entries feed the SetCopySucces setters, which have no
                // Activation prefix; ActivationCopyTextColor goes to SetCopySuccesTextColor.
                if (!string.IsNullOrEmpty(dialogStyle.ActivationCopySuccesIocColor))
                {
                    TSResourceResetHelper.SetCopySuccesIocColor(dialogStyle.ActivationCopySuccesIocColor);
                }
                if (!string.IsNullOrEmpty(dialogStyle.ActivationCopySucMesBackColor))
                {
                    TSResourceResetHelper.SetCopySuccesBackGroundColor(dialogStyle.ActivationCopySucMesBackColor);
                }
                if (!string.IsNullOrEmpty(dialogStyle.ActivationCopySucMessBorderInnyColor))
                {
                    TSResourceResetHelper.SetCopySuccesBorderInnyColor(dialogStyle.ActivationCopySucMessBorderInnyColor);
                }
                if (!string.IsNullOrEmpty(dialogStyle.ActivationCopyTextColor))
                {
                    TSResourceResetHelper.SetCopySuccesTextColor(dialogStyle.ActivationCopyTextColor);
                }

                // The order box and registration entries map to SetActivationPage setters;
                // ActivationRegisterCodeTextColor goes to SetActivationPageRegisterCodeTexColor.
                if (!string.IsNullOrEmpty(dialogStyle.ActivationOrderBorderColor))
                {
                    TSResourceResetHelper.SetActivationPageOrderBorderColor(dialogStyle.ActivationOrderBorderColor);
                }
                if (!string.IsNullOrEmpty(dialogStyle.ActivationOrderBackColor))
                {
                    TSResourceResetHelper.SetActivationPageOrderBackColor(dialogStyle.ActivationOrderBackColor);
                }

                if (!string.IsNullOrEmpty(dialogStyle.ActivationRegisterEmailTextColor))
                {
                    TSResourceResetHelper.SetActivationPageRegisterEmailTextColor(dialogStyle.ActivationRegisterEmailTextColor);
                }
                if (!string.IsNullOrEmpty(dialogStyle.ActivationRegisterCodeTextColor))
                {
                    TSResourceResetHelper.SetActivationPageRegisterCodeTexColor(dialogStyle.ActivationRegisterCodeTextColor);
                }
            }
            catch (Exception ex)
            {
                // The last section loader in the caller's sequence, so a failure here affects only
                // the entries after it in this method.
                Context.AidedBase.LogProt?.Error("LoadDialogStyleActivation：", ex);
            }
        }
    }
}
