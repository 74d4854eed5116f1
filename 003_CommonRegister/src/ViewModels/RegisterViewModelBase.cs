/*
 * Runs view-model operations and reports them through three static hooks declared on the
 * non-generic class, which all view models share whatever their T. The generic class builds its
 * ViewData by reflection and wraps each operation in SyncRunWithEvents: the started hook may veto,
 * the operation body runs, and the completed hook gets the result code. MultiThreadRun does this
 * on a new task with no running check. RunSingleStepMethod also goes through SingleThreadRun,
 * which lets one run at a time and ends by raising VMActionResult. StopInTask sets IsStopping,
 * which SingleThreadRun turns into Cancelled.
 */
using CommonRegister.Enums;
using CommonRegister.Helpers;
using CommonRegister.Models;
using System;
using System.Threading.Tasks;

namespace CommonRegister.ViewModels
{
    internal class RegisterViewModelBase
    {
        /// <summary>
        /// A subscriber can veto an operation by setting the VMArg's ReturnObj to false.
        /// </summary>
        public static Action<EnumCommonRegisterOperateType, VMArg<object, bool>, ViewDataBase> VMActionProcessStartedWithArg { get; set; }

        public static Action<EnumCommonRegisterOperateType, ViewDataBase> VMActionProcessEnded { get; set; }

        public static Action<EnumResultType, ViewDataBase> VMActionResult { get; set; }
    }
    internal class RegisterViewModelBase<T> : RegisterViewModelBase where T : ViewDataBase
    {
        public T ViewData { get; protected set; }

        private readonly object runLock = new object();

        internal RegisterViewModelBase()
        {
            T val = default(T);
            try
            {
                // T needs a public parameterless constructor; if creation throws, the error is
                // logged and ViewData is left null.
                val = (T)Activator.CreateInstance(typeof(T));
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrorLog("Create viewModel Instance exception:{0},type={1}", ex.Message, GetType());
            }
            if (val != null)
            {
                ViewData = val;
            }
        }

        protected int OnVMProcessStarted(EnumCommonRegisterOperateType operateType, object arg = null)
        {
            // CurrentOperate is set before the hook runs, so subscribers can read which operation
            // is starting.
            ViewData.CurrentOperate = operateType;
            // ReturnObj starts true, so the operation is allowed when there is no subscriber.
            VMArg<object, bool> vMArg = new VMArg<object, bool>(arg)
            {
                ReturnObj = true
            };
            LogHelper.WriteLog($"ViewModel Process Started: operate={operateType},type={GetType()}");
            VMActionProcessStartedWithArg?.Invoke(operateType, vMArg, ViewData);
            if (!vMArg.ReturnObj)
            {
                // A veto returns NotEnableStart and the operation body is not run.
                return (int)EnumResultType.NotEnableStart;
            }
            return (int)EnumResultType.Success;
        }

        protected void OnVMProcessComplete(EnumCommonRegisterOperateType operateType, int res)
        {
            // ResultValue is stored before the log line and the hook run, so both see this run's
            // code through ViewData.
            ViewData.ResultValue = res;
            LogHelper.WriteLog($"ViewModel Process Completed: operate={operateType},Result Code={res},Result Type={ViewData.ResultType},Class type={GetType()}");
            VMActionProcessEnded?.Invoke(operateType, ViewData);
        }

        protected virtual void OnVMReturnResult()
        {
            VMActionResult?.Invoke(ViewData.ResultType, ViewData);
        }

        protected bool OnVMNeedStop()
        {
            // A pending stop forces Cancelled, so any non-zero result, whether a stop or an earlier
            // failure, reports that the caller should stop.
            if (ViewData.IsStopping)
            {
                ViewData.ResultValue = (int)EnumResultType.Cancelled;
            }
            return ViewData.ResultValue != (int)EnumResultType.Success;
        }

        /// <summary>
        /// Always raises started and then completed, even if func throws, in which case the result
        /// is UnkownException. The isMultiThread argument is not read here.
        /// </summary>
        protected int SyncRunWithEvents(EnumCommonRegisterOperateType oper, Func<int> func, object arg = null, bool isMultiThread = false)
        {
            int resultCode = (int)EnumResultType.Success;
            try
            {
                // A veto skips func but still reaches OnVMProcessComplete below, with
                // NotEnableStart as the reported code.
                resultCode = OnVMProcessStarted(oper, arg);
                if (resultCode == (int)EnumResultType.Success && func != null)
                {
                    resultCode = func();
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrorLog($"RunAction {oper} Exception:{ex.Message},type={GetType()}");
                resultCode = (int)EnumResultType.UnkownException;
            }
            OnVMProcessComplete(oper, resultCode);
            return resultCode;
        }

        protected void MultiThreadRun(EnumCommonRegisterOperateType oper, Func<int> func, object arg = null)
        {
            Task.Factory.StartNew(delegate
            {
                // The result code is dropped here, so the completed hook is the only report on
                // this path and VMActionResult is not raised.
                SyncRunWithEvents(oper, func, arg, true);
            });
        }

        /// <summary>
        /// The IsRunning check and set are done together under a lock before the task starts, so
        /// two calls close together cannot both pass the check.
        /// </summary>
        private void SingleThreadRun(Func<int> func)
        {
            bool wasRunning;
            lock (runLock)
            {
                wasRunning = ViewData.IsRunning;
                ViewData.IsRunning = true;
            }
            if (wasRunning)
            {
                LogHelper.WriteLog("the method " + func.Method.Name + " of " + GetType().Name + " will not run.Because this is running now.");
            }
            else
            {
                Task.Factory.StartNew(delegate
                {
                    ViewData.IsStopping = false;
                    // ResultValue is reset so that OnVMNeedStop calls inside func start from
                    // Success rather than a previous run's result.
                    ViewData.ResultValue = (int)EnumResultType.Success;
                    int resultCode = (int)EnumResultType.Success;
                    try
                    {
                        resultCode = func();
                    }
                    catch (Exception ex)
                    {
                        LogHelper.WriteErrorLog("RunAction " + func.Method.Name + " Exception:" + ex.Message + ",type=" + GetType().Name);
                        resultCode = (int)EnumResultType.UnkownException;
                    }
                    // IsRunning is cleared before OnVMReturnResult, so a result handler can start
                    // the next run.
                    ViewData.IsRunning = false;
                    // A stop requested while func ran overrides its result with Cancelled.
                    if (ViewData.IsStopping)
                    {
                        resultCode = (int)EnumResultType.Cancelled;
                    }
                    ViewData.IsStopping = false;
                    ViewData.ResultValue = resultCode;
                    OnVMReturnResult();
                });
            }
        }

        protected void RunSingleStepMethod(EnumCommonRegisterOperateType operateType, Func<int> method)
        {
            // Nests the guards in this order: SingleThreadRun, then SyncRunWithEvents, then
            // method. The two reports can differ: if method returns Success while a stop is
            // pending, the completed hook sees Success and VMActionResult sees Cancelled.
            SingleThreadRun(() => SyncRunWithEvents(operateType, () => method()));
        }

        /// <summary>
        /// Returns without waiting for act. With isShowCancel false the flag is left as it is, so
        /// the running operation keeps its own result.
        /// </summary>
        protected void StopInTask(Action act, bool isShowCancel)
        {
            if (isShowCancel)
            {
                ViewData.IsStopping = true;
            }
            Task.Factory.StartNew(delegate
            {
                try
                {
                    // Any exception from act is discarded without logging.
                    act?.Invoke();
                }
                catch
                {
                }
            });
        }
    }
}
