/*
 * Keeps one shared instance that reports discount support as enabled and can refresh the coupon
 * list off the calling thread while the purchase core is not in its normal version. Its state is
 * the lazily created instance and a settable display flag.
 */
using DataRecoveryParser.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TS.Base.Entity;
using TS.Downloader;
using IxdeNia;
using IxdeNia.CouponMan;
using IxdeNia.Entity;
using UpdateCom;

namespace AnyDataRecovery.Helper
{
    public class DiscountCodeHelper : BindBase
    {
        #region Singlton
        private static readonly object LockDic = new object();

        private static DiscountCodeHelper _instance;

        public static DiscountCodeHelper Instance
        {
            get
            {
                if (_instance == null)
                {
                    // The second null check inside the lock stops two threads that both saw null
                    // from each creating an instance.
                    lock (LockDic)
                    {
                        if (_instance == null)
                            _instance = new DiscountCodeHelper();
                    }
                }
                return _instance;
            }
        }
        #endregion
        public bool IsSupport
        {
            get
            {
                return true;
            }
        }
        public bool IsExitSupport
        {
            get
            {
                return true;
            }

        }

        /// <summary>
        /// Private, so Instance is the only way to get an object.
        /// </summary>
        DiscountCodeHelper()
        { }

        public bool IsNeverDisplay
        {
            get; set;
        }

        private async Task CheckCoupon()
        {
            // Runs on a thread-pool thread so the caller is not blocked; the returned task
            // finishes once the check and refresh are done.
            await Task.Run(() =>
            {
                if (IsSupport)
                {
                    if(!IxdeNia.PurchaseCore.mIsNormalVersion)//not Active
                         PurchaseCore.CouponMgr.RefreshCouponList();
                }
            });
        }

        public void DisableDisplay()
        {
        }

        /// <summary>
        /// Each entry maps a key to the identical string.
        /// </summary>
        static readonly Dictionary<string, string> dic = new Dictionary<string, string> { { "company_headquarter_us", "company_headquarter_us" } };
        static readonly Dictionary<string, string> dic2 = new Dictionary<string, string> { { "lang_choose_english_en", "lang_choose_english_en" }, { "company_headquarter_us", "company_headquarter_us" } };
    }

}
