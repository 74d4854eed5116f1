/*
 * A WPF view model for a payment window that shows a QR code for one shopping-cart order and
 * watches that order until it is paid, fails or expires. The constructor calls InitPayPageData. It
 * fills the bound price, name, QR image and payment-method properties, then starts a background
 * polling loop and a 5-minute expiry timer. The loop and the timer share _isStopFlag,
 * _timeoutWatcher and _flushQRCodeTimer. DestroyTimerResource sets the flag and stops both, and
 * the close, return, timeout, order-failure and success paths all call it. A refresh requests a
 * new cart, tears the old loop and timer down, and restarts both through InitPayPageDataRetry.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using IxdeNia.Helpers;
using IxdeNia.Helpers.Context;
using IxdeNia.Models;
using IxdeNia.Properties;
using IxdeNia.Services;

namespace IxdeNia.ViewModels
{
    public class BuyProductComboPayViewModel : ContextBase
    {
        #region <<       成            员       >>

        /// <summary>
        /// 此窗体
        /// </summary>
        private Window _thisWin;
        /// <summary>
        /// 成功后退出标识
        /// </summary>
        private bool _isStopFlag = false;
        /// <summary>
        /// 定时刷新二维码
        /// </summary>
        private Timer _flushQRCodeTimer;
        /// <summary>
        /// 订单轮询计时
        /// </summary>
        private Stopwatch _timeoutWatcher;
        /// <summary>
        /// 用户支付时间
        /// </summary>
        private DateTime _dateTime = DateTime.Now;
        /// <summary>
        /// 最终支付价格
        /// </summary>
        private string _toBePaidPrice = null;
        /// <summary>
        /// 二维码图像
        /// </summary>
        private byte[] _imageQRCode = null;
        /// <summary>
        /// 购买的价格方案名字
        /// </summary>
        private string _buyProductName = null;
        /// <summary>
        /// 遮罩显示
        /// </summary>
        private bool _isWinMaskShow = false;
        /// <summary>
        /// 二维码信息是否显示
        /// </summary>
        private bool _isQRCodeMaskShow = false;
        /// <summary>
        /// 刷新状态
        /// </summary>
        private bool _isQRCodeFlush = false;
        /// <summary>
        /// 订单Token存储
        /// </summary>
        private string _orderToken = "";
        /// <summary>
        /// 支付方式是否可见
        /// </summary>
        private bool _isAlipayShow = false;
        /// <summary>
        /// 微信支付显示
        /// </summary>
        private bool _isWechatShow = false;
        /// <summary>
        /// 提示框显示
        /// </summary>
        private ToastType _currentModeType = ToastType.None;
        /// <summary>
        /// 支付方式
        /// </summary>
        private string _paymentMethodsText = Application.Current.TryFindResource("RalvoTraPurchase_ID220921043").ToString();
        #endregion

        #region <<       属           性       >>

        /// <summary>
        /// 标题栏高度
        /// </summary>
        public double _titleHeight => TSResourceResetHelper.TitleHeight;
        /// <summary>
        /// 窗体的圆角
        /// </summary>
        public CornerRadius MaskCornerRadius => TSResourceResetHelper.WinCornerRadius;

        /// <summary>
        /// 支持的支付方式说明
        /// </summary>
        public string PaymentMethodsText
        {
            get { return _paymentMethodsText; }
            set
            {
                // The field starts as a default resource text. GetPaymentMethodsText replaces it
                // only when exactly one of the two known payment types is offered.
                _paymentMethodsText = value;
                OnPropertyChanged("PaymentMethodsText");
            }
        }

        /// <summary>
        /// 支付金额
        /// </summary>
        public string ToBePaidPrice
        {
            get { return _toBePaidPrice; }
            set
            {
                _toBePaidPrice = value;
                OnPropertyChanged("ToBePaidPrice");
            }
        }
        /// <summary>
        /// 二维码图像
        /// </summary>
        public byte[] ImageQRCode
        {
            get { return _imageQRCode; }
            set
            {
                _imageQRCode = value;
                OnPropertyChanged("ImageQRCode");
            }
        }
        /// <summary>
        /// 购买的商品价格名称
        /// </summary>
        public string BuyProductName
        {
            get { return _buyProductName; }
            set
            {
                _buyProductName = value;
                OnPropertyChanged("BuyProductName");
            }
        }
        /// <summary>
        /// 窗口遮罩
        /// </summary>
        public bool IsWinMaskShow
        {
            get { return _isWinMaskShow; }
            set
            {
                _isWinMaskShow = value;
                OnPropertyChanged("IsWinMaskShow");
            }
        }
        /// <summary>
        /// 二维码过期遮罩
        /// </summary>
        public bool IsQRCodeMaskShow
        {
            get { return _isQRCodeMaskShow; }
            set
            {
                _isQRCodeMaskShow = value;
                OnPropertyChanged("IsQRCodeMaskShow");
            }
        }
        /// <summary>
        /// 刷新按钮
        /// </summary>
        public bool IsQRCodeFlush
        {
            get { return _isQRCodeFlush; }
            set
            {
                _isQRCodeFlush = value;
                OnPropertyChanged("IsQRCodeFlush");
            }
        }
        /// <summary>
        /// 支付宝支付
        /// </summary>
        public bool IsAlipayShow
        {
            get { return _isAlipayShow; }
            set
            {

                _isAlipayShow = value;
                OnPropertyChanged("IsAlipayShow");
            }
        }
        /// <summary>
        /// 微信支付
        /// </summary>
        public bool IsWechatShow
        {
            get { return _isWechatShow; }
            set
            {
                _isWechatShow = value;
                OnPropertyChanged("IsWechatShow");
            }
        }
        /// <summary>
        /// 打开Toast显示
        /// </summary>
        public ToastType CurrentModeType
        {
            get { return _currentModeType; }
            set
            {
                _currentModeType = value;
                OnPropertyChanged("CurrentModeType");
            }
        }
        #endregion

        #region <<       构            造       >>

        public BuyProductComboPayViewModel(ShoppingCart data, System.Collections.Generic.List<PaymentMethod> payment, Window window)
        {
            // The window is stored before InitPayPageData runs, because that method logs it and
            // the polling loop later closes it on success.
            _thisWin = window;
            InitPayPageData(data, payment);
        }

        #endregion

        #region <<       命            令       >>

        /// <summary>
        /// 关闭窗口
        /// </summary>
        public RelayCommand<Window> WinClose
        {
            get
            {
                // Each read of the property builds a new command. The window to close comes in as
                // the command parameter, not from _thisWin.
                return new RelayCommand<Window>((p) =>
                {
                    // _isStopFlag is also true after a timeout, an order failure or an earlier
                    // destroy, so a failure is reported only while polling was still live.
                    if (!_isStopFlag)
                        GAHelpers.GAPayFailedReason("OtherError");
                    // Stopping first lets the background loop and the timer end rather than keep
                    // running against a closed window.
                    DestroyTimerResource();
                    GAHelpers.GACloseBuyDialog("ClosePaymentPage");
                    p.Close();
                });
            }
        }
        /// <summary>
        /// 意见反馈
        /// </summary>
        public RelayCommand WinFeedBack
        {
            get
            {
                return new RelayCommand(() =>
                {
                    RalvoTraPurchaseInitHelper.FeedBack();
                });
            }
        }
        /// <summary>
        /// 二维码刷新按钮
        /// </summary>
        public RelayCommand QRCodeFlushBtn
        {
            get
            {
                return new RelayCommand(() =>
                {
                    GAHelpers.GARefreshQRCode();
                    // The analytics event is sent before the refresh starts. QRCodeFlushRetry
                    // itself runs the new cart request on a pool thread.
                    QRCodeFlushRetry();
                });
            }
        }
        /// <summary>
        /// 关闭提醒
        /// </summary>
        public RelayCommand CloseToast
        {
            get
            {
                return new RelayCommand(() =>
                {
                    CurrentModeType = ToastType.None;
                });
            }
        }
        /// <summary>
        /// 问题刷新支付信息
        /// </summary>
        public RelayCommand RefreshPayMes
        {
            get
            {
                return new RelayCommand(() =>
                {
                    AidedBase.LogProt?.Info("RefreshPay Data");
                    QRCodeFlushRetry();
                });
            }
        }
        /// <summary>
        /// 返回支付
        /// </summary>
        public RelayCommand<Window> ReturnComboView
        {
            get
            {
                return new RelayCommand<Window>((p) =>
                {
                    try
                    {
                        AidedBase.LogProt?.Info("ReturnPriceComboView");
                        Window win = p;
                        // The mask covers the window while the confirmation dialog is open. It is
                        // cleared only when the user chooses to keep paying, because confirming
                        // closes the window.
                        IsWinMaskShow = true;
                        if (RalvoTraPurchaseBaseHelper.ShowMassageDialog(win, "IsOutBuy"))
                        {
                            if (!_isStopFlag)
                                GAHelpers.GAPayFailedReason("OtherError");
                            // On confirm, polling and the timer are stopped before the window
                            // closes and the purchase dialog is shown again.
                            GAHelpers.GAReturnButtonClicks("ConfirmBack");
                            DestroyTimerResource();
                            p.Close();
                            AidedBase.OldParamenter = new System.Collections.Generic.Dictionary<string, string>();
                            RalvoTraPurchaseBaseHelper.ShowPurchaseDialog();
                        }
                        else
                        {
                            GAHelpers.GAReturnButtonClicks("KeepPaying");
                            IsWinMaskShow = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        AidedBase.LogProt?.Error("PayReturnComboView:", ex);
                    }
                });
            }
        }
        #endregion

        #region <<       成            员       >>


        /// <summary>
        /// 支付数据
        /// </summary>
        /// <param name="data"></param>
        /// <param name="payment"></param>
        public void InitPayPageData(ShoppingCart data, System.Collections.Generic.List<PaymentMethod> payment)
        {
            try
            {
                AidedBase.LogProt?.Info($"WinLoaded ThisWin is:{_thisWin}");
                // The token is cleared first. If reading the cart throws (for example a null
                // cart), the catch is reached with no token set and neither polling nor the timer
                // started.
                _orderToken = "";

                ToBePaidPrice = data.Amount;
                BuyProductName = data.GoodsName;
                // A missing or undecodable body gives an empty array, so the page still loads
                // without a QR image.
                ImageQRCode = CreateQRCodeBtye(data.Body);
                _orderToken = data.Token;
                GetPaymentMethodsText(payment);

                // Type 2 is treated as Alipay and type 1 as WeChat, the same mapping
                // GetPaymentMethodsText uses. The flags are only ever set to true here.
                foreach (PaymentMethod temp in payment)
                {
                    if (temp.Type == 2) IsAlipayShow = true;
                    if (temp.Type == 1) IsWechatShow = true;
                }
                AidedBase.LogProt?.Info("PayInit");
                // Polling and the expiry timer start only after the token and the other fields
                // above are set, since the loop reads _orderToken on each pass.
                PollingOrderInformation();
                QRCodeOverdueThread();
                AidedBase.LogProt?.Info("PayInit END");
            }
            catch (Exception ex)
            {
                AidedBase.LogProt?.Error("PayInit:", ex);
            }
        }
        /// <summary>
        /// 支付失败之后在请求刷新
        /// </summary>
        public void InitPayPageDataRetry(ShoppingCart data)
        {
            try
            {
                // Unlike InitPayPageData, this keeps the payment-method flags and text from the
                // first load and only swaps in the new order's data, token, loop and timer.
                ToBePaidPrice = data.Amount;
                BuyProductName = data.GoodsName;
                ImageQRCode = CreateQRCodeBtye(data.Body);
                _orderToken = data.Token;
                PollingOrderInformation();
                QRCodeOverdueThread();
                AidedBase.LogProt?.Info("PayInitRetry");
            }
            catch (Exception ex)
            {
                AidedBase.LogProt?.Error("PayInitRetry:", ex);
            }
        }
        /// <summary>
        /// 生成二维码
        /// </summary>
        /// <param name="body"></param>
        /// <returns></returns>
        private byte[] CreateQRCodeBtye(string body)
        {
            try
            {
                if(string.IsNullOrEmpty(body))//接口崩溃时候处理
                {
                    return new byte[0];
                }
                // The Base64 payload is taken from just after the first "64,". For
                // "data:image/png;base64,AAAA", "64," is at index 19, so DataLen is 22 and "AAAA"
                // is decoded. With no "64,", IndexOf gives -1 and DataLen 2, so only the first two
                // characters are dropped.
                int DataLen = body.IndexOf("64,") + 3;
                return Convert.FromBase64String(body.Substring(DataLen, body.Length - DataLen));
            }
            catch (Exception ex)
            {
                // Invalid Base64 lands here and also yields an empty array, the same as an empty
                // body.
                AidedBase.LogProt?.Error("CreateQRCodeBtye:", ex);
                return new byte[0];
            }
        }
        /// <summary>
        /// 启动5min二维码过期线程
        /// </summary>
        private void QRCodeOverdueThread()
        {
            try
            {
                // The start time is reset with each new QR code. GAPaySucTime later measures
                // payment time from this value.
                _dateTime = DateTime.Now;
                _flushQRCodeTimer = new Timer();
                _flushQRCodeTimer.AutoReset = true;                             //每到指定时间Elapsed事件是触发一次（false），还是一直触发（true）  
                // 300000 ms is 5 minutes. AutoReset is true, but the handler calls
                // DestroyTimerResource, which stops the timer after its first firing.
                _flushQRCodeTimer.Interval = 300000;                           //设置执行间隔时间  
                // The handler runs on a thread-pool thread. Besides showing the expiry mask, it
                // sets the stop flag through DestroyTimerResource, which also ends the polling
                // loop.
                _flushQRCodeTimer.Elapsed += (sender, e) =>
                {
                    AidedBase.LogProt?.Info("QRCodeOverdueThread Init");
                    GAHelpers.GAPaymentTimeOut();
                    // An existing toast, such as a network error or an order failure, is left in
                    // place rather than replaced by the delay prompt.
                    if (CurrentModeType == ToastType.None)
                    {
                        CurrentModeType = ToastType.PayDelayFeedBack;
                    }
                    IsQRCodeMaskShow = true;
                    DestroyTimerResource();
                };
                _flushQRCodeTimer.Enabled = true;                               //是否执行System.Timers.Timer.Elapsed事件  
                _flushQRCodeTimer.Start();
            }
            catch (Exception ex)
            {
                AidedBase.LogProt?.Error("QRCodeOverdueThread:", ex);
            }
        }
        /// <summary>
        /// 刷新页面数据的重新处理
        /// </summary>
        public void QRCodeFlushRetry()
        {
            try
            {
                CurrentModeType = ToastType.None;
                // The time is captured before the request so GAReloadQRCodeTime can report how
                // long the reload took.
                DateTime beforeDT = System.DateTime.Now;

                // The refresh state stays true while the request runs and is cleared in both
                // outcomes below.
                IsQRCodeFlush = true;
                Task.Run(() =>
                {
                    // The outcome depends on _isBuyComboSuccess of the returned instance. On
                    // success the new order is read from the static
                    // BuyProductcComboServer._shoppingCart.
                    if (BuyProductcComboServer.GetInstance(new Combo(), "", "", "", false)._isBuyComboSuccess)
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            GAHelpers.GAReloadQRCodeTime(beforeDT);
                            // Destroying before re-initialising stops the old timer and replaces
                            // the stopwatch, so the old loop exits and only the new loop and timer
                            // stay live.
                            DestroyTimerResource();
                            InitPayPageDataRetry(BuyProductcComboServer._shoppingCart);
                            IsQRCodeMaskShow = false;
                            IsQRCodeFlush = false;
                        });
                    }
                    else
                    {
                        // On failure the old order's state is kept, so an expiry mask that was
                        // already shown stays shown.
                        CurrentModeType = ToastType.Refresh;//刷新失败提示用户
                        IsQRCodeFlush = false;
                    }
                });
            }
            catch (Exception ex)
            {
                AidedBase.LogProt?.Error("QRCodeFlushRetry:", ex);
            }
        }
        /// <summary>
        /// 启动单独线程轮询订单详细信息
        /// </summary>
        public void PollingOrderInformation()
        {
            try
            {
                AidedBase.LogProt?.Info("PollingOrderInformation Init");
                // A new Stopwatch is made on each call, so a retry restarts the window of about 6
                // minutes. Each loop keeps its own stopwatch and ends once the field holds another.
                Stopwatch watch = new Stopwatch();
                _timeoutWatcher = watch;
                _timeoutWatcher.Start();
                // The flag is reset here, so a retry after DestroyTimerResource can start a new
                // polling loop. The old loop, if it is still sleeping, sees the field replaced and
                // ends.
                _isStopFlag = false;
                Task.Factory.StartNew(() =>
                {
                    string status_code;
                    // Minutes is the minutes part of Elapsed. At 5:59 it is 5 and the loop
                    // continues; at 6:00 it is 6 and the loop ends.
                    while (!_isStopFlag && watch == _timeoutWatcher && watch.Elapsed.Minutes <= 5)
                    {
                        // With an empty token the loop does not sleep, so it keeps logging without
                        // delay until the stop flag or the stopwatch check ends it.
                        if (!String.IsNullOrEmpty(_orderToken))
                        {
                            // The five-second sleep sets the query rate, so a full window makes
                            // roughly 72 status requests.
                            System.Threading.Thread.Sleep(5000);
                            // A destroy or a refresh may have happened during the sleep or the
                            // request. Each return stops a stale loop before it changes any toast
                            // or window state.
                            if (_isStopFlag || watch != _timeoutWatcher) return;
                            status_code = PayYesOrderDetailSever.GetInstance(_orderToken).StatusCode;
                            if (_isStopFlag || watch != _timeoutWatcher) return;
                            // "000" shows a network error and polling continues. A later non-"000"
                            // answer clears that toast.
                            if (status_code == "000")
                            {
                                CurrentModeType = ToastType.InternetError;
                            }
                            else
                            {
                                // Only the network-error toast is cleared here. Other toasts, such
                                // as the delay or refresh prompts, stay.
                                if (CurrentModeType == ToastType.InternetError)
                                {
                                    CurrentModeType = ToastType.None;
                                }
                                // A first "1004" is checked once more. If the second answer is
                                // "200", the success branch below handles it within the same pass.
                                if (status_code == "1004")
                                {
                                    if (_isStopFlag || watch != _timeoutWatcher) return;
                                    status_code = PayYesOrderDetailSever.GetInstance(_orderToken).StatusCode;//再次请求防止意外的nginx状态码报错
                                    if (_isStopFlag || watch != _timeoutWatcher) return;
                                }
                                if (status_code == "1004")
                                {
                                    // Destroying sets the stop flag, so the loop ends at its next
                                    // condition check. It also stops the expiry timer, so the
                                    // expiry mask is not shown.
                                    CurrentModeType = ToastType.OrderFailedFeedBack;
                                    DestroyTimerResource();
                                }
                                // Success needs both the code and the static order information. A
                                // "200" without that information keeps the loop polling.
                                if (status_code == "200" && PayYesOrderDetailSever.OrderInformation != null)
                                {
                                    AidedBase.LogProt?.Info("order datail:" + PayYesOrderDetailSever.OrderInformation?.CustomOid);

                                    GAHelpers.GAPaymentSuccessful();
                                    GAHelpers.GAPayGoodsInfo(AidedBase.HttpComboGA);
                                    // PlatformType 1 is reported as WeChat Pay, and any other
                                    // value as Alipay.
                                    GAHelpers.GAPaymentMethodOfSuc(PayYesOrderDetailSever.OrderInformation?.PlatformType == 1 ? "WeChatPay" : "Alipay");
                                    GAHelpers.GAPaySucTime(_dateTime);

                                    // The stop comes before the window closes, so this loop ends
                                    // after the pass. The close and the order dialog run on the UI
                                    // thread because the loop is on a pool thread.
                                    DestroyTimerResource();
                                    Application.Current.Dispatcher.Invoke(() =>
                                    {
                                        _thisWin?.Close();
                                        RalvoTraPurchaseBaseHelper.ShowPayOrderInformationDialog(PayYesOrderDetailSever.OrderInformation);
                                    });
                                }
                            }
                        }
                        else
                        {
                            AidedBase.LogProt?.Info("Token: is null");
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                // Only failures while creating and starting the task are caught here. The loop
                // body runs later on its own thread.
                AidedBase.LogProt?.Info($"PollingOrderInformation: Task:Exception{ex.Message}");
            }
        }
        /// <summary>
        /// 停止定时器与轮询
        /// </summary>
        public void DestroyTimerResource()
        {
            try
            {
                AidedBase.LogProt?.Info("DestroyTimerResource Start");
                // The flag is set before stopping anything, so a loop checking it between steps
                // returns at once. Repeated calls are harmless, since every path that ends the
                // payment calls this.
                _isStopFlag = true;
                _flushQRCodeTimer?.Stop();
                // Stopping the stopwatch freezes Elapsed, so the loop condition also checks the
                // flag to end a loop that has not reached its inner flag check.
                _timeoutWatcher?.Stop();
            }
            catch (Exception ex)
            {
                AidedBase.LogProt?.Error("DestroyTimerResource Faild:", ex);
            }
        }
        /// <summary>
        /// 生成支付方式说明
        /// </summary>
        public void GetPaymentMethodsText(System.Collections.Generic.List<PaymentMethod> payment)
        {
            // An empty list keeps the default text. The caller's loop over the same list then
            // shows no payment-method icons.
            if (payment.Count() < 1)
            {
                return;
            }
            bool alipayExis = false;
            bool wechatExis = false;
            foreach (PaymentMethod temp in payment)
            {
                if (temp.Type == 2) alipayExis = true;
                if (temp.Type == 1) wechatExis = true;
            }

            // Only single-method cases change the text. With both types present, or with only
            // unknown types, the default resource text set at field initialisation stays.
            if (alipayExis && !wechatExis)
            {
                PaymentMethodsText = Application.Current.TryFindResource("RalvoTraPurchase_ID220921070").ToString();
            }
            if (!alipayExis && wechatExis)
            {
                PaymentMethodsText = Application.Current.TryFindResource("RalvoTraPurchase_ID220921071").ToString();
            }
        }
        #endregion

    }
}
