/*
 * Loads the account's product permissions and its orders from the account API on background tasks,
 * and stores each result into ViewData for binding. Each Get method skips the call while its own
 * busy flag is set. It runs through MultiThreadRun, so the base class's started and completed
 * hooks fire around it, and it returns the HTTP helper's result code as the operation result.
 */
using CommonRegister.Enums;
using CommonRegister.Models;
using CommonRegister.Models.HttpJsons;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace CommonRegister.ViewModels.NewRegister
{
    internal class AccountInfoViewModel : RegisterViewModelBase<AccountInfoViewData>
    {
        public void GetAccountPermissions(string token)
        {
            if (!base.ViewData.IsGettingPermission)
            {
                MultiThreadRun(EnumCommonRegisterOperateType.GetPermissions, delegate
                {
                    // The busy flag is raised inside the task, only after the started hook has
                    // allowed the run, so a vetoed run never sets it.
                    base.ViewData.IsGettingPermission = true;
                    Stopwatch stopwatch = new Stopwatch();
                    stopwatch.Start();
                    int result = HelpersInternal.HttpClientHelper.GetInfo(token, AccountApi.ProductsPermissionsApi, null, delegate (AccountPermissionsResponseData responsejson)
                    {
                        // A null response clears any earlier permissions rather than keeping the
                        // old data.
                        if (responsejson != null)
                        {
                            base.ViewData.PermissionsData = responsejson.products;
                        }
                        else
                        {
                            base.ViewData.PermissionsData = null;
                        }
                    });
                    stopwatch.Stop();
                    // When no permissions were stored, the whole call is held to at least 2000 ms:
                    // a null result after 500 ms sleeps a further 1500 ms, while a successful load
                    // returns at once.
                    if (base.ViewData.PermissionsData == null && stopwatch.ElapsedMilliseconds < 2000)
                    {
                        Thread.Sleep((int)(2000 - stopwatch.ElapsedMilliseconds));
                    }
                    base.ViewData.IsGettingPermission = false;
                    return result;
                });
            }
        }

        public void GetAccountOrders(string token)
        {
            if (!base.ViewData.IsGettingOrders)
            {
                MultiThreadRun(EnumCommonRegisterOperateType.GetOrders, delegate
                {
                    base.ViewData.IsGettingOrders = true;
                    Stopwatch stopwatch = new Stopwatch();
                    stopwatch.Start();
                    int result = HelpersInternal.HttpClientHelper.GetInfo(token, AccountApi.OrdersApi, null, delegate (AccountOrdersResponseData responsejson)
                    {
                        if (responsejson != null)
                        {
                            // Orders are stored as an array sorted by create_time, largest first.
                            // The same 2000 ms floor below applies when OrdersData ends up null.
                            base.ViewData.OrdersData = responsejson.orders.OrderByDescending((ProductOrderInfo x) => x.create_time).ToArray();
                        }
                        else
                        {
                            base.ViewData.OrdersData = null;
                        }
                    });
                    stopwatch.Stop();
                    if (base.ViewData.OrdersData == null && stopwatch.ElapsedMilliseconds < 2000)
                    {
                        Thread.Sleep((int)(2000 - stopwatch.ElapsedMilliseconds));
                    }
                    base.ViewData.IsGettingOrders = false;
                    return result;
                });
            }
        }
    }
}
