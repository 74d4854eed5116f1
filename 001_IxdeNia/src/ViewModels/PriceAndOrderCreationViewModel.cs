/*
 * Runs a purchase window: it loads product combos in the background, shows them three per page in
 * a sliding strip, checks a phone number, a six-digit verification code and an optional discount
 * code, and submits the order. The constructor calls InitProduct, which fills GetProductCombos and
 * ProductPageNum and sets _maxPage and _productListLenght; the paging methods then use these with
 * _currentPage to work out how far to slide CurrentMargin. FetchVerifyCode must run before a
 * submit can pass, because it sets AidedBase.IsClickVerifyCode, which SubmitVerifyCodeRules
 * checks. Server calls run on worker tasks and report back through the dispatcher, turning status
 * codes into resource strings or server messages for the view. _cancellationTokenSource and _timer
 * are shared by loading, the countdown and closing, and DestroyResource stops the countdown timer
 * on close, after a successful order and after a failed code request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using IxdeNia.Helpers;
using IxdeNia.Helpers.Context;
using IxdeNia.Models;
using IxdeNia.Services;

namespace IxdeNia.ViewModels
{
    public class PriceAndOrderCreationViewModel : ContextBase
    {
        /// <summary>
        /// Countdown timer for the verification-code button. Each accepted fetch replaces it with a
        /// new instance; it stops when the count reaches zero or when DestroyResource runs.
        /// </summary>
        private System.Timers.Timer _timer;
        #region Field
        /// <summary>
        /// Each InitProduct call creates a new source and passes it to its task both as state and
        /// as token. WinClose and a successful order cancel it, so a load that has not started, or
        /// has not reached its cancellation check, does not fill the lists.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// True until the first accepted OrderPageChoose after InitProduct; that first call is not
        /// counted as a dot click, and later ones are.
        /// </summary>
        private bool _isFristPage = true;
        /// <summary>
        /// The arrow commands clear this around their page calls, so OrderPageChoose ignores any
        /// call made during that synchronous part.
        /// </summary>
        private bool _isSelectedPage = true;
        /// <summary>
        /// Distance the strip moves per product. A full page of three moves it by 3 × 248 = 744.
        /// </summary>
        private readonly int _marginNumber = 248;
        /// <summary>
        /// Page count. It stays 1 until InitProduct sets it to the combo count divided by three,
        /// rounded up.
        /// </summary>
        private int _maxPage = 1;
        /// <summary>
        /// One-based page now shown. The paging tasks update it only after their slide has
        /// finished.
        /// </summary>
        private int _currentPage = 1;
        /// <summary>
        /// Number of loaded combos. The slide math uses it to size the partly filled last page.
        /// </summary>
        private int _productListLenght;
        private ToastType _currentModeType;
        private bool _isVerifyCodeBtn;
        private int _isVerifyCodeTime;
        private bool _isSubmitError;
        private bool _isDiscountCodeError;
        private bool _isSubmitIoc;
        private bool _isWinMaskShow;
        /// <summary>
        /// Zero-based copy of the page index, exposed through CurrentListPage.
        /// </summary>
        private int _urrentListPage;
        private bool _isLeftSwitch;
        private bool _isRightSwitch;
        private bool _isEnabledSubmitBtn;
        /// <summary>
        /// Read once from AidedBase when the view model is built; the IsAcceptTerms setter does not
        /// write it back.
        /// </summary>
        private bool _isAcceptTerms = AidedBase.AcceptTerms;
        private bool _isComboCheckedType = AidedBase.ComboIsCheckedType;
        private string _phoneErrorMes = "";
        private bool _isPhoneTrue = true;
        private bool _isVerifyCodeSuccess = true;
        private string _verifyCodeErrorMes = "";
        private string _phoneVerifyCode;
        /// <summary>
        /// The discount box starts open when a code was kept from an earlier submit, because
        /// SubmitBuyInformation stores the entered code in AidedBase.OldDiscount.
        /// </summary>
        private bool _isRebateCode = !string.IsNullOrEmpty(AidedBase.OldDiscount);
        private string _submitErrorMes = "";
        /// <summary>
        /// Read-only pass-through of the shared title height, so it raises no change notification.
        /// </summary>
        public double _titleHeight
        {
            get
            {
                return TSResourceResetHelper.TitleHeight;
            }
        }
        public int OrderCornerRadius { get { return 5; } }
        /// <summary>
        /// CornerRadius takes top-left, top-right, bottom-right and bottom-left in that order. This
        /// gives the image the window's top-left radius at its top-left and the window's
        /// bottom-right radius at its bottom-left, and leaves the right-hand corners square.
        /// </summary>
        public CornerRadius ImageCornerRadius{get{ return new CornerRadius(TSResourceResetHelper.WinCornerRadius.TopLeft,0,0,TSResourceResetHelper.WinCornerRadius.BottomRight);}}
        public CornerRadius MaskCornerRadius { get { return TSResourceResetHelper.WinCornerRadius; } }
        public bool IsTestShowText
        {
            get
            {
                return AidedBase.ApiIsTest;
            }
        }
        /// <summary>
        /// True only when TSResourceResetHelper holds an order-window banner.
        /// </summary>
        public bool ImageControl 
        {
            get
            {
                if (TSResourceResetHelper.OrderPriceWinBanner == null)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }
        /// <summary>
        /// The setter sends a select or a deselect analytics event on every assignment. That
        /// includes the assignment SubmitBuyInformation makes after the terms dialog is accepted.
        /// </summary>
        public bool IsAcceptTerms
        {
            get
            {
                return _isAcceptTerms;
            }
            set
            {
                if (value)
                {
                    GAHelpers.GASelectPrivacy();
                }
                else
                {
                    GAHelpers.GADeselectPrivacy();
                }

                _isAcceptTerms = value;
                OnPropertyChanged(nameof(IsAcceptTerms));
            }
        }
        public bool IsComboCheckedType
        {
            get
            {
                return _isComboCheckedType;
            }
            set
            {
                _isComboCheckedType = value;
                OnPropertyChanged(nameof(IsComboCheckedType));
            }
        }
        public ToastType CurrentModeType
        {
            get
            {
                return _currentModeType;
            }
            set
            {
                _currentModeType = value;
                OnPropertyChanged(nameof(CurrentModeType));
            }
        }
        #endregion

        #region Attribute
        public string PhoneErrorMes
        {
            get
            {
                return _phoneErrorMes;
            }
            set
            {
                _phoneErrorMes = value;
                OnPropertyChanged(nameof(PhoneErrorMes));
            }
        }

        public bool  IsPhoneTrue
        {
            get
            {
                return _isPhoneTrue;
            }
            set
            {
                _isPhoneTrue = value;
                OnPropertyChanged(nameof(IsPhoneTrue));
            }
        }

        public bool IsVerifyCodeSuccess
        {
            get
            {
                return _isVerifyCodeSuccess;
            }
            set
            {
                _isVerifyCodeSuccess = value;
                OnPropertyChanged(nameof(IsVerifyCodeSuccess));
            }
        }
        public bool IsVerifyCodeBtn
        {
            get
            {
                return _isVerifyCodeBtn;
            }
            set
            {
                _isVerifyCodeBtn = value;
                OnPropertyChanged(nameof(IsVerifyCodeBtn));
            }
        }

        /// <summary>
        /// Seconds left in the verification-code countdown. FetchPhoneVerifyCode sets it to 60, and
        /// the timer's Elapsed handler lowers it by one per tick on a timer thread.
        /// </summary>
        public int IsVerifyCodeTime
        {
            get
            {
                return _isVerifyCodeTime;
            }
            set
            {
                _isVerifyCodeTime = value;
                OnPropertyChanged(nameof(IsVerifyCodeTime));
            }
        }

        public string VerifyCodeErrorMes
        {
            get
            {
                return _verifyCodeErrorMes;
            }
            set
            {
                _verifyCodeErrorMes = value;
                OnPropertyChanged(nameof(VerifyCodeErrorMes));
            }
        }
        public bool IsRebateCode
        {
            get
            {
                return _isRebateCode;
            }
            set
            {
                _isRebateCode = value;
                OnPropertyChanged(nameof(IsRebateCode));
            }
        }

        public string SubmitErrorMes
        {
            get
            {
                return _submitErrorMes;
            }
            set
            {
                _submitErrorMes = value;
                OnPropertyChanged(nameof(SubmitErrorMes));
            }
        }
       
        public bool IsSubmitError
        {
            get
            {
                return _isSubmitError;
            }
            set
            {
                _isSubmitError = value;
                OnPropertyChanged(nameof(IsSubmitError));
            }
        }

        public bool IsDiscountCodeError
        {
            get
            {
                return _isDiscountCodeError;
            }
            set
            {
                _isDiscountCodeError = value;
                OnPropertyChanged(nameof(IsDiscountCodeError));
            }
        }
        public bool IsSubmitIoc
        {
            get
            {
                return _isSubmitIoc;
            }
            set
            {
                _isSubmitIoc = value;
                OnPropertyChanged(nameof(IsSubmitIoc));
            }
        }

        public bool IsWinMaskShow
        {
            get
            {
                return _isWinMaskShow;
            }
            set
            {
                _isWinMaskShow = value;
                OnPropertyChanged(nameof(IsWinMaskShow));
            }
        }

        /// <summary>
        /// Left offset of the product strip, starting at 60 on page one. LeftPageChoose adds to it
        /// and RightPageChoose subtracts from it.
        /// </summary>
        private Thickness _currentMargin = new Thickness(60, 0, 0, 0);
        public Thickness CurrentMargin
        {
            get
            {
                return _currentMargin;
            }
            set
            {
                _currentMargin = value;
                OnPropertyChanged(nameof(CurrentMargin));
            }
        }
        /// <summary>
        /// Zero-based page index, set to the new page minus one after each slide.
        /// </summary>
        public int CurrentListPage
        {
            get
            {
                return _urrentListPage;
            }
            set
            {
                _urrentListPage = value;
                OnPropertyChanged(nameof(CurrentListPage));
            }
        }

        private bool _listPageBtnIsEnabled = true;
        /// <summary>
        /// False from the start of a slide until its animation task ends.
        /// </summary>
        public bool ListPageBtnIsEnabled
        {
            get
            {
                return _listPageBtnIsEnabled;
            }
            set
            {
                _listPageBtnIsEnabled = value;
                OnPropertyChanged(nameof(ListPageBtnIsEnabled));
            }
        }
        public bool IsLeftSwitch
        {
            get
            {
                return _isLeftSwitch;
            }
            set
            {
                _isLeftSwitch = value;
                OnPropertyChanged(nameof(IsLeftSwitch));
            }
        }
        public bool IsRightSwitch
        {
            get
            {
                return _isRightSwitch;
            }
            set
            {
                _isRightSwitch = value;
                OnPropertyChanged(nameof(IsRightSwitch));
            }
        }

        public bool IsEnabledVerifyCode
        {
            get
            {
                return _isEnabledVerifyCode;
            }
            set
            {
                _isEnabledVerifyCode = value;
                OnPropertyChanged(nameof(IsEnabledVerifyCode));
            }
        }
        public bool IsEnabledSubmitBtn
        {
            get
            {
                return _isEnabledSubmitBtn;
            }
            set
            {
                _isEnabledSubmitBtn = value;
                OnPropertyChanged(nameof(IsEnabledSubmitBtn));
            }
        }
        private bool _isEnabledVerifyCode = true;
        private bool _isSubmitBtnIsEnabled = true;
        /// <summary>
        /// Blocks repeat submits. SubmitBuyInformation clears it when it starts and sets it again
        /// on every failure path; a successful order closes the window instead.
        /// </summary>
        public bool IsSubmitBtnIsEnabled
        {
            get
            {
                return _isSubmitBtnIsEnabled;
            }
            set
            {
                _isSubmitBtnIsEnabled = value;
                OnPropertyChanged(nameof(IsSubmitBtnIsEnabled));
            }
        }

        private ThreadSafeCollection<int> _productPageNum = new ThreadSafeCollection<int>();
        /// <summary>
        /// Holds the page numbers 1 to _maxPage, added by InitProduct.
        /// </summary>
        public ThreadSafeCollection<int> ProductPageNum
        {
            get
            {
                return _productPageNum;
            }
            set
            {
                _productPageNum = value;
                OnPropertyChanged(nameof(ProductPageNum));
            }
        }
        private ThreadSafeCollection<Combo> _getProductCombos = new ThreadSafeCollection<Combo>();
        public ThreadSafeCollection<Combo> GetProductCombos
        {
            get
            {
                return _getProductCombos;
            }
            set
            {
                _getProductCombos = value;
                OnPropertyChanged(nameof(GetProductCombos));
            }
        }

        private bool _isProductCombosDefault = true;
        /// <summary>
        /// True until InitProduct has added the loaded combos.
        /// </summary>
        public bool IsProductCombosDefault
        {
            get
            {
                return _isProductCombosDefault;
            }
            set
            {
                _isProductCombosDefault = value;
                OnPropertyChanged(nameof(IsProductCombosDefault));
            }
        }
        /// <summary>
        /// Starts with the phone kept from an earlier submit. The setter trims the value, so
        /// assigning null throws.
        /// </summary>
        private string _userPhoneStr = AidedBase.OldPhone;
        public string UserPhoneStr
        {
            get
            {
                return _userPhoneStr;
            }
            set
            {
                _userPhoneStr = value.Trim();
                OnPropertyChanged(nameof(UserPhoneStr));
            }
        }
        public string PhoneVerifyCode
        {
            get
            {
                return _phoneVerifyCode;
            }
            set
            {
                // Trimming here means a code typed with surrounding spaces still matches the
                // six-digit rule; a null value throws.
                _phoneVerifyCode = value.Trim();
                OnPropertyChanged(nameof(PhoneVerifyCode));
            }
        }
        /// <summary>
        /// Starts with the discount code kept from an earlier submit, and is trimmed the same way.
        /// </summary>
        private string _discountCode = AidedBase.OldDiscount;
        public string DiscountCode
        {
            get
            {
                return _discountCode;
            }
            set
            {
                _discountCode = value.Trim();
                OnPropertyChanged(nameof(DiscountCode));
            }
        }
        #endregion

        #region Method
        /// <summary>
        /// Each get builds a new command. Closing cancels a pending product load, stops the
        /// countdown timer, sends an analytics event and then closes the passed window.
        /// </summary>
        public RelayCommand<Window> WinClose
        {
            get
            {
                return new RelayCommand<Window>((p) =>
                {
                    AidedBase.LogProt?.Info("PriceAndOrderCreation Close");
                    _cancellationTokenSource?.Cancel();
                    DestroyResource();
                    GAHelpers.GACloseBuyDialog("CloseGoodsPage");
                    p.Close();
                });
            }
        }
        /// <summary>
        /// Only opens the discount box; nothing in this class sets IsRebateCode back to false.
        /// </summary>
        public RelayCommand ShowRebateCode
        {
            get
            {
                return new RelayCommand(() =>
                {
                    AidedBase.LogProt?.Info("PriceAndOrderCreation ShowRebateCodec");                   
                    GAHelpers.GADiscountCodeClicks();
                    IsRebateCode = true;
                });
            }
        }
        /// <summary>
        /// On page one it only resets the arrow flags. On any other page it slides back one page.
        /// </summary>
        public RelayCommand OrderPageChooseLeft
        {
            get
            {
                return new RelayCommand(() =>
                {
                    AidedBase.LogProt?.Info("PriceAndOrderCreation OrderPageChooseLeft");
                    GAHelpers.GAScrollLeftClicks();
                    if(_currentPage==1)
                    {                     
                        IsLeftSwitch = false;
                        IsRightSwitch = true;
                        return;
                    }
                    else
                    {
                        // OrderPageChoose ignores calls while this flag is false. The flag is
                        // restored as soon as LeftPageChoose has started its task, before the
                        // slide ends.
                        _isSelectedPage = false;
                        LeftPageChoose(_currentPage -1);
                        _isSelectedPage = true;
                    }
                });
            }
        }
        /// <summary>
        /// On the last page it only resets the arrow flags. On any other page it slides forward one
        /// page, with the same flag handling as the left arrow.
        /// </summary>
        public RelayCommand OrderPageChooseRight
        {
            get
            {
                return new RelayCommand(() =>
                {
                    AidedBase.LogProt?.Info("PriceAndOrderCreation OrderPageChooseRight");
                    GAHelpers.GAScrollRightClicks();
                    if (_currentPage == _maxPage)
                    {                       
                        IsLeftSwitch = true;
                        IsRightSwitch = false;
                        return;
                    }
                    else
                    {
                        _isSelectedPage = false;
                        RightPageChoose(_currentPage + 1);
                        _isSelectedPage = true;
                        
                    }
                });
            }
        }
        /// <summary>
        /// Handles a page-dot selection. A value of zero or less, or a call while _isSelectedPage
        /// is false, is ignored, and so is a value equal to the current page or above _maxPage.
        /// Example: on page 1 of 3, q = 3 slides straight to page 3 in one animation.
        /// </summary>
        public RelayCommand<int> OrderPageChoose 
        {
            get
            {
                return new RelayCommand<int>((q) =>
                {
                    AidedBase.LogProt?.Info("PriceAndOrderCreation OrderPageChoose");                
                    if (q > 0&&_isSelectedPage)
                    {
                        if(!_isFristPage)
                        {
                            GAHelpers.GAScrollDotsClicks();
                        }
                        _isFristPage = false;
                        if (q > _currentPage && q <= _maxPage)
                        {
                            RightPageChoose(q);
                        }
                        if (q < _currentPage)
                        {
                            LeftPageChoose(q);
                        }
                    }
                });
            }
        }
        /// <summary>
        /// Bound to the refresh toast that InitProduct shows when no combos were returned; it runs
        /// the load again.
        /// </summary>
        public RelayCommand RefreshProductMes
        {
            get
            {
                return new RelayCommand(() =>
                {
                    AidedBase.LogProt?.Info("PriceAndOrderCreation RefreshProductData");
                    InitProduct();
                });
            }
        }
        /// <summary>
        /// Opens the web purchase page from the network-error toast.
        /// </summary>
        public RelayCommand NetworkerrorProductGoToBug
        {
            get
            {
                return new RelayCommand(() =>
                {
                    GAHelpers.GAWebSiteUrlClicksFromToast();
                    AidedBase.LogProt?.Info("PriceAndOrderCreation Networkerror GoToWebBug");                 
                    RalvoTraPurchaseInitHelper.JumpWebBuy();
                });
            }
        }
        /// <summary>
        /// Clearing keyboard focus first makes the previously focused control lose focus, so its
        /// lost-focus handling runs before focus moves to the passed text box.
        /// </summary>
        public RelayCommand<TextBox> MouseLeftBut
        {
            get
            {
                return new RelayCommand<TextBox>((p) =>
                {
                    Keyboard.ClearFocus();
                    p.Focus();
                });
            }
        }
        /// <summary>
        /// Checks the phone as soon as the user leaves the box, so its error shows before submit.
        /// </summary>
        public RelayCommand PhoneBoxLostFocus
        {
            get
            {
                return new RelayCommand(() =>
                {
                    ISPhoneVerifyRules(UserPhoneStr);
                });
            }
        }
        /// <summary>
        /// Checks the code format when the box loses focus; it does not check whether a code was
        /// requested.
        /// </summary>
        public RelayCommand VerifyCodeBoxLostFocus
        {
            get
            {
                return new RelayCommand(() =>
                {
                    IsVerifyCodeRules(PhoneVerifyCode);
                });
            }
        }
        /// <summary>
        /// Hides the submit error while the user edits the discount code.
        /// </summary>
        public RelayCommand DiscountCodeBoxGotFocus
        {
            get
            {
                return new RelayCommand(() =>
                {
                    IsSubmitError = false;               
                });
            }
        }
        /// <summary>
        /// Checks the discount code on leaving the box. A null code makes Regex.IsMatch throw, and
        /// this path has no catch.
        /// </summary>
        public RelayCommand DiscountCodeBoxLostFocus
        {
            get
            {
                return new RelayCommand(() =>
                {
                    IsDiscountCodeRules(DiscountCode);
                });
            }
        }
        /// <summary>
        /// The flag is set before any check, so the click counts for SubmitVerifyCodeRules even if
        /// the phone then fails validation or the request fails.
        /// </summary>
        public RelayCommand FetchVerifyCode
        {
            get
            {
                return new RelayCommand(() =>
                {
                    AidedBase.LogProt?.Info("PriceAndOrderCreation FetchVerifyCode");
                    AidedBase.IsClickVerifyCode = true;
                    FetchPhoneVerifyCode();
                });
            }
        }
        public RelayCommand<Window> SubmitBuy
        {
            get
            {
                return new RelayCommand<Window>((p) =>
                {
                    AidedBase.LogProt?.Info("PriceAndOrderCreation SubmitBuy");
                    SubmitBuyInformation(p);
                });
            }
        }
        #endregion

        #region MyRegion
        /// <summary>
        /// The Loading toast shows until InitProduct's task finishes.
        /// </summary>
        public PriceAndOrderCreationViewModel()
        {
            IsProductCombosDefault = true;
            InitProduct();
        }
        /// <summary>
        /// Starts the product load on a worker task and returns at once. On success it marks
        /// recommended combos as checked, builds the page list, fills GetProductCombos and enables
        /// submit. When there are no combos, it switches the toast to Refresh. The outer catch
        /// covers only failures while starting the task.
        /// </summary>
        public void InitProduct()
        {
            try
            {
                _isFristPage = true;
                _isSelectedPage = true;
                DateTime time = DateTime.Now;
                CurrentModeType = ToastType.Loading;
                _cancellationTokenSource = new CancellationTokenSource();
               
                // The source is passed as state, so the task can check it after the combo fetch;
                // it is also passed as token, so a cancel before the task starts stops it from
                // running at all.
                Task.Factory.StartNew(cancelTokenSource =>
                {
                    List<Combo> allCombos = ProductComboServer.GetInstance()._getCombos;             
                    // An empty list counts as a failed load and leads to the Refresh toast below.
                    if (allCombos.Count > 0)
                    {
                        if (cancelTokenSource != null && ((CancellationTokenSource)cancelTokenSource).IsCancellationRequested)
                        {
                            return;
                        }
                        GAHelpers.GAGoodsDataLoadTime(time);
                        try
                        {
                            // Every combo with Recommend equal to 1 starts checked, and
                            // SubmitBuyInformation later takes the first checked combo.
                            foreach (Combo midele in allCombos)
                            {
                                if (midele.Recommend == 1)
                                {
                                    midele.IsChecked = true;
                                }
                            }
                            // Three combos per page, rounded up. Example: 7 combos gives 7 / 3 = 2
                            // with remainder 1, so _maxPage = 3; 6 combos gives exactly 2.
                            _maxPage = (allCombos.Count % 3) > 0 ? (allCombos.Count / 3 + 1) : (allCombos.Count / 3);
                            // The right arrow is active only when there is more than one page. The
                            // left arrow stays off, because the strip starts on page one.
                            IsRightSwitch = _maxPage > 1 ? true : false;
                            for (int i = 1; i <= _maxPage; i++)
                            {

                                ProductPageNum.Add(i);               
                            }
                        }
                        catch(Exception e)
                        {
                            AidedBase.LogProt?.Error("InitProduct pagedata：", e);
                        }
                        IsProductCombosDefault = false;                 
                        GetProductCombos.AddRange(allCombos);
                        // Stored for the slide math in LeftPageChoose and RightPageChoose.
                        _productListLenght = GetProductCombos.Count;                     
                        CurrentModeType = ToastType.None;
                        IsEnabledSubmitBtn = true;
                    }
                    else
                    {
                        CurrentModeType = ToastType.Refresh;
                    }
                },_cancellationTokenSource,_cancellationTokenSource.Token);
            }
            catch (Exception ex)
            {
                AidedBase.LogProt?.Error("InitProduct：", ex);
            }
        }
        /// <summary>
        /// Slides the strip right to an earlier page. The distance depends on whether the strip
        /// starts from the last page, which may hold fewer than three items.
        /// </summary>
        public void LeftPageChoose(int p)
        {          
            try
            {
                ListPageBtnIsEnabled = false;
                // From the last page, it moves by the items on that page plus three for each
                // further page back; otherwise it moves by three per page. Example with 7 combos:
                // from page 3 to 2 gives |7 - 6| + |(2 - 3 + 1) × 3| = 1, so 248; from page 2 to 1
                // gives |(1 - 2) × 3| × 248 = 744.
                int margin = Math.Abs((_maxPage == _currentPage ? (Math.Abs(_productListLenght - (_maxPage - 1) * 3) + Math.Abs((((p - _currentPage) + 1) * 3))) : (((p - _currentPage) * 3))) * _marginNumber);
                Task.Factory.StartNew(() =>
                {
                    // Eight steps, 30 ms apart, about 240 ms in all. Each step runs on the
                    // dispatcher because CurrentMargin is bound to the view. Example: 744 moves 93
                    // per step.
                    double j = ((double)margin / 8);
                    for (int i = 0; i < 8; i++)
                    {
                        Thread.Sleep(30);
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            CurrentMargin = new Thickness(CurrentMargin.Left + j, 0, 0, 0);
                        });
                    }
                    // Page state changes only after the animation, so the dots and arrows update
                    // when the strip stops.
                    CurrentListPage = (p - 1);
                    _currentPage = p;
                    if (p == 1)
                    {
                        IsLeftSwitch = false;
                        IsRightSwitch = true;
                    }
                    ListPageBtnIsEnabled = true;
                });
            }
            catch (Exception e)
            {
                AidedBase.LogProt?.Error("LeftPageChoose：", e);
            }
        }
        /// <summary>
        /// Slides the strip left to a later page. When the target is the partly filled last page,
        /// the final step moves only by the items that page holds, so the strip ends without empty
        /// slots.
        /// </summary>
        public void RightPageChoose(int p)
        {
            try
            {
                ListPageBtnIsEnabled = false;
                // Example with 7 combos, moving from page 1 to 3: 9 - 7 > 0, so (7 - 6) + (3 - 1 -
                // 1) × 3 = 4 items, or 992; from page 1 to 2 it is 6 - 7 ≤ 0, so 3 items, or 744.
                // These match the distances LeftPageChoose uses on the way back.
                int margin = (p * 3 - _productListLenght > 0 ? ((_productListLenght - (p - 1) * 3)
                    + ((p - _currentPage -1) * 3)) : ((p - _currentPage) * 3)) * _marginNumber;
                Task.Factory.StartNew(() =>
                {
                    double j = ((double)margin / 8);
                    for (int i = 0; i < 8; i++)
                    {
                        Thread.Sleep(30);
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            CurrentMargin = new Thickness(CurrentMargin.Left - j, 0, 0, 0);
                        });
                    }
                    // Any move to the right leaves an earlier page to go back to, so the left
                    // arrow is turned on.
                    IsLeftSwitch = true;
                    CurrentListPage = (p - 1);
                    _currentPage = p;
                    if (p == _maxPage)
                    {
                        IsRightSwitch = false;
                    }
                    ListPageBtnIsEnabled = true;                  
                });
            }
            catch (Exception e)
            {
                // The log label matches the one in LeftPageChoose.
                AidedBase.LogProt?.Error("LeftPageChoose：", e);
            }
        }
        /// <summary>
        /// Returns whether the phone fits an 11-digit pattern after any 86 prefix is stripped, and
        /// sets PhoneErrorMes and IsPhoneTrue to match. With isnull set, an empty value gets its
        /// own message. Otherwise an empty value fails the pattern, because RemovePhone86 returns
        /// it unchanged.
        /// </summary>
        public bool ISPhoneVerifyRules(string phone,bool isnull = true)
        {
            // A 1, then a digit from 1 to 9, then nine more digits. Example: "+8612345678901"
            // becomes "12345678901" and matches; "10345678901" fails on its second digit.
            Regex regex = new Regex(@"^[1]([1-9])[0-9]{9}$");
            if (isnull&&string.IsNullOrEmpty(phone))
            {
                PhoneErrorMes = Application.Current.TryFindResource("RalvoTraPurchase_ID220921067").ToString();
                IsPhoneTrue = false;
                return false;
            }
            else if (regex.IsMatch(RemovePhone86(phone)))
            {

            }
            else
            {
                PhoneErrorMes = Application.Current.TryFindResource("RalvoTraPurchase_ID220921013").ToString();
                IsPhoneTrue = false;
                return false;
            }
            // The match branch is empty on purpose, so the code falls through to here and marks
            // the phone as valid.
            IsPhoneTrue = true;
            return true;
        }
        /// <summary>
        /// Returns whether the discount code is allowed, and sets both submit-error flags to match,
        /// so a valid code also clears an earlier submit error.
        /// </summary>
        public bool IsDiscountCodeRules(string code)
        {
           // Up to 15 letters, digits or hyphens. The empty string matches, so the discount code
           // is optional.
           Regex regex = new Regex(@"^[0-9a-zA-Z-]{0,15}$");
            if (!regex.IsMatch(code))
            {
                SubmitErrorMes = Application.Current.TryFindResource("RalvoTraPurchase_ID220921065").ToString();
                IsSubmitError = true;
                IsDiscountCodeError = true;
                return false;
            }
            else
            {
                IsSubmitError = false;
                IsDiscountCodeError = false;
            }
            return true;
        }
        /// <summary>
        /// Returns whether the code is exactly six digits, and sets VerifyCodeErrorMes and
        /// IsVerifyCodeSuccess. Example: "123456" passes, while "12345" or "12a456" fail and are
        /// logged.
        /// </summary>
        public bool IsVerifyCodeRules(string verifycode, bool isnull = true)
        {
            Regex regex = new Regex(@"^\d{6}$");
            if (isnull&&string.IsNullOrEmpty(verifycode))
            {
                VerifyCodeErrorMes = Application.Current.TryFindResource("RalvoTraPurchase_ID220921066").ToString();
                IsVerifyCodeSuccess = false;
                return false;
            }
            else if (regex.IsMatch(verifycode))
            {
                IsVerifyCodeSuccess = true;
                return true;
            }
            AidedBase.LogProt?.Info("ISPhoneVerifyRules is not verifycode is :" + verifycode);
            VerifyCodeErrorMes = Application.Current.TryFindResource("RalvoTraPurchase_ID220921011").ToString();
            IsVerifyCodeSuccess = false;
            return false;
        }
        /// <summary>
        /// Validates the phone, then starts a 60-second countdown and asks the server for a code on
        /// a worker task. The result comes back through the dispatcher, and every failure path lets
        /// the button be used again at once.
        /// </summary>
        public void FetchPhoneVerifyCode()
        {
            try
            {
                // A new attempt clears an earlier network-error toast.
                if(CurrentModeType==ToastType.Networkerror)
                {
                    CurrentModeType = ToastType.None;
                }
                IsVerifyCodeSuccess = true;
                GAHelpers.GAVerificationCodeClickCount();
                // On an invalid phone, no timer is started and the button state is left unchanged.
                if (!ISPhoneVerifyRules(UserPhoneStr))//手机号有误不获取验证码
                {
                    GAHelpers.GAReasonOfGetVerifCodeFailed("error_PhoneAbnormal");
                    GAHelpers.GAGetVerificationCodeFailed();
                    IsPhoneTrue = false;
                    return;
                }
                else
                {
                    //禁用获取验证码按钮
                    IsEnabledVerifyCode = false;
                    // IsEnabledVerifyCode disables the button, and IsVerifyCodeBtn switches the
                    // view to the countdown.
                    IsVerifyCodeBtn = true;
                    //开始获取验证码倒数计时
                    _timer = new System.Timers.Timer();
                    _timer.AutoReset = true;
                    // The Elapsed handler runs on a thread-pool thread, not the dispatcher.
                    _timer.Interval = 1000;//每1000毫秒自动执行一次
                    IsVerifyCodeTime = 60;
                    _timer.Elapsed += (p, q) =>
                    {
                        if (IsVerifyCodeTime >= 1)
                        {
                            IsVerifyCodeTime--;
                        }
                        // At zero, the countdown view is switched off and the timer stops itself.
                        if (IsVerifyCodeTime == 0)
                        {
                            IsVerifyCodeBtn = false;
                            _timer.Enabled = false;
                            _timer?.Stop();
                        }
                    }; //触发事件    
                    _timer.Enabled = true;  //是否触发Elapsed事件
                    _timer.Start(); //启动计时

                    Task.Run(() =>
                    {
                        // The number is sent without any 86 prefix.
                        bool verifyCode = PhoneVerifyCodeServer.GetInstance(RemovePhone86(UserPhoneStr))._getVerifyCodeSuccess;
                        if (verifyCode)
                        {
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                GAHelpers.GAGetVerificationCodeSuc();
                                IsVerifyCodeSuccess = true;
                                // After success the button is enabled again while the countdown
                                // keeps running.
                                IsEnabledVerifyCode = true;
                            });
                        }
                        else
                        {
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                GAHelpers.GAGetVerificationCodeFailed();
                                // Any failure stops the countdown before the error is shown.
                                DestroyResource();
                                // For status 401 and for WEB, the error is shown on the phone
                                // field and the method returns before the code-field handling
                                // below.
                                if ((PhoneVerifyCodeServer._serverStatusCode == "401"))
                                {
                                    PhoneErrorMes = Application.Current.TryFindResource("RalvoTraPurchase_ID220921076").ToString();
                                    IsPhoneTrue = false;
                                    IsEnabledVerifyCode = true;
                                    IsVerifyCodeBtn = false;
                                    return;
                                }
                                // WEB shows the network-error toast instead of a field message.
                                if ((PhoneVerifyCodeServer._serverStatusCode == "WEB"))
                                {
                                    CurrentModeType = ToastType.Networkerror;
                                    GAHelpers.GAHttpSecurityToastTimes();
                                    IsPhoneTrue = false;
                                    IsEnabledVerifyCode = true;
                                    IsVerifyCodeBtn = false;
                                    return;
                                }
                                if ((PhoneVerifyCodeServer._serverStatusCode == "500"))
                                {
                                    VerifyCodeErrorMes = Application.Current.TryFindResource("RalvoTraPurchase_ID220921068").ToString();
                                }
                                else if (PhoneVerifyCodeServer._serverStatusCode == "100009")
                                {
                                    VerifyCodeErrorMes = Application.Current.TryFindResource("RalvoTraPurchase_ID220921072").ToString();
                                }
                                else if (PhoneVerifyCodeServer._serverStatusCode == "100010")
                                {
                                    VerifyCodeErrorMes = Application.Current.TryFindResource("RalvoTraPurchase_ID220921073").ToString();
                                }
                                else if (PhoneVerifyCodeServer._serverStatusCode == "100011")
                                {
                                    VerifyCodeErrorMes = Application.Current.TryFindResource("RalvoTraPurchase_ID220921074").ToString();
                                }
                                else
                                {
                                    // Any status not listed above shows the server's own message
                                    // text.
                                    VerifyCodeErrorMes = PhoneVerifyCodeServer._massage;
                                }
                                IsVerifyCodeSuccess = false;
                                IsEnabledVerifyCode = true;
                                IsVerifyCodeBtn = false;
                            });
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                AidedBase.LogProt?.Error("FetchPhoneVerifyCode:", ex);
            }
        }
        
        /// <summary>
        /// Runs all three field checks, asks for the terms if they are not yet accepted, and then
        /// sends the order on a worker task. Success closes the window and opens the payment
        /// dialog; each failure shows a message and allows another submit.
        /// </summary>
        public void SubmitBuyInformation(Window window)
        {
            try
            {
                // Calls made while a submit is in progress do nothing.
                if (IsSubmitBtnIsEnabled)//防止连续点击
                {
                    if (CurrentModeType == ToastType.Networkerror)
                    {
                        CurrentModeType = ToastType.None;
                    }
                    IsSubmitBtnIsEnabled = false;
                    IsSubmitError = false;
                    //验证手机号是否符合规则
                    bool isPhone = true;
                    // Phone and verification code are both checked before the discount check in
                    // the condition below, so all three field errors can show at once.
                    if (!ISPhoneVerifyRules(UserPhoneStr))
                    {
                        GAHelpers.GAPaySubmitFailedReason("error_Phone");
                        isPhone = false;
                    }
                    //验证码是否符合规则
                    bool isVerifyCode = SubmitVerifyCodeRules();
                    //优惠码是否符合规则
                    if (!IsDiscountCodeRules(DiscountCode) || !isVerifyCode || !isPhone)
                    {
                        GAHelpers.GAPaySubmitFailed();                    
                        IsSubmitBtnIsEnabled = true;
                        return;
                    }
                    //弹窗提示
                    else
                    {
                        // If the terms are not accepted, a modal dialog is shown behind a mask. A
                        // false result aborts the submit; a true result accepts the terms and
                        // continues.
                        if (!IsAcceptTerms)
                        {
                            IsWinMaskShow = true;
                            if (!RalvoTraPurchaseBaseHelper.ShowMassageDialog(window, "UserDealPrivacyPolicy"))
                            {
                                IsWinMaskShow = false;
                                IsSubmitBtnIsEnabled = true;
                                return;
                            }
                            else
                            {
                                IsWinMaskShow = false;
                                IsAcceptTerms = true;
                            }
                        }

                        DateTime time = DateTime.Now;
                        // Takes the first checked combo, which is a recommended one unless the
                        // user changed the selection.
                        Combo combo = GetProductCombos.FirstOrDefault(e => e.IsChecked == true);
                        ProdouctComboHttpData(combo);
                        GAHelpers.GAPayButtonClicks(AidedBase.HttpComboGA);                   
                        var phoneData = RemovePhone86(UserPhoneStr);
                        // Kept for the next window, whose fields start from these values. The
                        // phone is stored as typed, with any prefix.
                        AidedBase.OldDiscount = DiscountCode;
                        AidedBase.OldPhone = UserPhoneStr;
                        // IsSubmitIoc stays true while the request runs, and each failure path
                        // clears it again.
                        IsSubmitIoc = true;

                        Task.Run(() =>
                        {
                            bool buyCombSuc = BuyProductcComboServer.GetInstance(combo, phoneData, PhoneVerifyCode, DiscountCode, true)._isBuyComboSuccess;
                            if(buyCombSuc)
                            {
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    GAHelpers.GAPaySubmitSuc();
                                    GAHelpers.GAPaySubmitTime(time);
                                    // A successful order cancels any pending load and stops the
                                    // timer before closing the window and opening the payment
                                    // dialog.
                                    _cancellationTokenSource?.Cancel();
                                    DestroyResource();
                                    window.Close();
                                    RalvoTraPurchaseBaseHelper.ShowProductComboPayDialog(BuyProductcComboServer._shoppingCart, combo.PaymentMethods);
                                });
                            }
                            else
                            {
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    GAHelpers.GAPaySubmitFailed();
                                    // WEB returns early with the network-error toast and a submit
                                    // error.
                                    if (BuyProductcComboServer._serverStatusCode == "WEB")
                                    {
                                        CurrentModeType = ToastType.Networkerror;                                                                        
                                        GAHelpers.GAHttpSecurityToastTimes();
                                        IsSubmitError = true;
                                        IsSubmitBtnIsEnabled = true;
                                        IsSubmitIoc = false;
                                        return;
                                    }
                                    if ((BuyProductcComboServer._serverStatusCode == "1002"))
                                    {
                                        VerifyCodeErrorMes = Application.Current.TryFindResource("RalvoTraPurchase_ID220921078").ToString();
                                        IsVerifyCodeSuccess = false;
                                    }
                                    else if ((BuyProductcComboServer._serverStatusCode == "1001"))
                                    {
                                        // This uses the same resource key as the empty-phone
                                        // message in ISPhoneVerifyRules.
                                        PhoneErrorMes = Application.Current.TryFindResource("RalvoTraPurchase_ID220921067").ToString();
                                        IsPhoneTrue = false;
                                    }
                                    else if ((BuyProductcComboServer._serverStatusCode == "1000"))
                                    {
                                        SubmitErrorMes = Application.Current.TryFindResource("RalvoTraPurchase_ID220921077").ToString();
                                        IsSubmitError = true;
                                    }
                                    else if ((BuyProductcComboServer._serverStatusCode == "1005"))
                                    {
                                        SubmitErrorMes = Application.Current.TryFindResource("RalvoTraPurchase_ID220921079").ToString();
                                        IsSubmitError = true;
                                    }
                                    else if ((BuyProductcComboServer._serverStatusCode == "1006"))
                                    {
                                        SubmitErrorMes = Application.Current.TryFindResource("RalvoTraPurchase_ID220921080").ToString();
                                        IsSubmitError = true;
                                    }
                                    else if ((BuyProductcComboServer._serverStatusCode == "1007"))
                                    {
                                        SubmitErrorMes = Application.Current.TryFindResource("RalvoTraPurchase_ID220921081").ToString();
                                        IsSubmitError = true;
                                    }
                                    else if ((BuyProductcComboServer._serverStatusCode == "1008"))
                                    {
                                        SubmitErrorMes = Application.Current.TryFindResource("RalvoTraPurchase_ID220921082").ToString();
                                        IsSubmitError = true;
                                    }
                                    else
                                    {
                                        // Any status not listed above shows the server's own
                                        // message text.
                                        SubmitErrorMes = BuyProductcComboServer._massage;
                                        IsSubmitError = true;
                                    }
                                    // Re-enables submit for every failure except WEB, which
                                    // returned above.
                                    IsSubmitBtnIsEnabled = true;
                                    IsSubmitIoc = false;
                                });
                            }
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                AidedBase.LogProt?.Error("SubmitBuyInformation:", ex);
            }
        }

        /// <summary>
        /// Builds the analytics label AidedBase.HttpComboGA for the chosen combo. A null combo
        /// throws at combo.Id; the catch logs it and leaves the earlier label unchanged.
        /// </summary>
        private void ProdouctComboHttpData(Combo combo)
        {
            try
            {
                // One-based position of the combo in GetProductCombos, matched by Id. If no Id
                // matches, the count ends one past the list length.
                int count = 1;
                foreach (Combo dc in GetProductCombos)
                {
                    if (dc.Id == combo.Id)
                    {
                        break;
                    }                
                    count++;
                }

                // Position, Recommend, IsSupportRenewal and a 1 or 0 for whether a discount code
                // was entered, joined by underscores. Example: the third combo with Recommend 1
                // and a code entered gives "3_1_" plus IsSupportRenewal plus "_1".
                AidedBase.HttpComboGA = count + "_" + combo.Recommend + "_" + combo.IsSupportRenewal + "_" 
                    + (string.IsNullOrEmpty(DiscountCode) ? "0":"1");
            }
            catch (Exception ex)
            {
                AidedBase.LogProt?.Error("SubmitBuyInformation:", ex);
            }
        }

        /// <summary>
        /// Passes only if the code is six digits and a code request was clicked during this or an
        /// earlier window, per AidedBase.IsClickVerifyCode. Each failure is sent to analytics under
        /// the same reason.
        /// </summary>
        internal bool SubmitVerifyCodeRules()
        {
            if (!IsVerifyCodeRules(PhoneVerifyCode))
            {
                GAHelpers.GAPaySubmitFailedReason("error_VerifCode");
                return false;
            }
            if (!AidedBase.IsClickVerifyCode)
            {
                GAHelpers.GAPaySubmitFailedReason("error_VerifCode");
                AidedBase.LogProt?.Info("IsClickVerifyCode is not Click");
                VerifyCodeErrorMes = Application.Current.TryFindResource("RalvoTraPurchase_ID220921069").ToString();
                IsVerifyCodeSuccess = false;
                return false;
            }
            return true;
        }
        /// <summary>
        /// Stops the countdown timer. It is called on close, on a successful order and on a failed
        /// code request, and it leaves the timer object in place.
        /// </summary>
        public void DestroyResource()
        {
            try
            {
                AidedBase.LogProt?.Info("DestroyResource Start");
                _timer?.Stop();
            }
            catch (Exception ex)
            {
                AidedBase.LogProt?.Error("DestroyResource Faild:", ex);
            }
        }
        /// <summary>
        /// Strips a leading "86" or any "+86" and trims the result. Example: "8612345678901" and
        /// "+8612345678901" both give "12345678901".
        /// </summary>
        internal string RemovePhone86(string phone)
        {
            try
            {
                // A string shorter than two characters, or null, makes Substring throw; the catch
                // then returns the input unchanged.
                if (phone.Substring(0, 2) == "86")
                {
                    return phone.Substring(2, phone.Length - 2).Trim();
                }
                // Replace removes "+86" wherever it occurs, not only at the start.
                return phone.Replace("+86", "").Trim();
            }
            catch (Exception ex)
            {
                AidedBase.LogProt?.Error("RemovePhone86:", ex);
                return phone;
            }
        }
        #endregion
    }
}
