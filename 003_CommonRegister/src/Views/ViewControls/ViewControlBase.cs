/*
 * Serves as the base user control for register views and relays the static RegisterViewModelBase
 * events to every view currently loaded. A static constructor subscribes once. Each view adds
 * itself to a shared list when loaded and removes itself when unloaded. Start events reach the
 * views synchronously, while end and result events are queued on each view's dispatcher.
 * Subclasses override the virtual OnView hooks, and each hook call is wrapped so that an exception
 * is logged instead of propagating.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using CommonRegister.ViewModels;
using CommonRegister.Enums;
using CommonRegister.Models;
using CommonRegister.Helpers;

namespace CommonRegister.Views.ViewControls
{

  
    public class ViewControlBase : UserControl
    {
        static ViewControlBase()
        {
            _lstLoadedView = new List<ViewControlBase>();
            InitViewModelEvents();
        }
        /// <summary>
        /// The shared list of loaded views is the set that receives view model events. The lock
        /// guards adds and removes.
        /// </summary>
        static List<ViewControlBase> _lstLoadedView;
        static object lockobj = new object();
        private static void InitViewModelEvents()
        {
            try
            {
                // Each subscription fans a single view model event out to every loaded view
                // through NotifyEveryView.
                RegisterViewModelBase.VMActionProcessStartedWithArg += (operateType, arg, viewData) =>
                {
                    NotifyEveryView((view) => view.VMOperateStarted(operateType, arg, viewData));
                };
                RegisterViewModelBase.VMActionProcessEnded += (operateType, viewData) =>
                 {
                     NotifyEveryView((view) => view.VMProcessEnded(operateType, viewData));
                 };
                RegisterViewModelBase.VMActionResult += (resultType, viewData) =>
                {
                    NotifyEveryView((view) => view.VMResult(resultType, viewData));
                };
            }
            catch
            {

            }
        }
        /// <summary>
        /// The index loop re-reads Count on each pass. A per-view try keeps one failing view from
        /// stopping delivery to the rest.
        /// </summary>
        private static void NotifyEveryView(Action<ViewControlBase> act)
        {
            for (int i = 0; i < _lstLoadedView.Count; i++)
            {
                try
                {
                    var view = _lstLoadedView[i];
                    if (act != null)
                    {
                        act(view);
                    }
                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// This property stays null until the view loads, and also when the hosting window is not a
        /// DialogBase.
        /// </summary>
        public DialogBase ParentWindow { get; private set; }
        public ViewControlBase()
            : base()
        {
            this.Loaded += new RoutedEventHandler(ViewsBase_Loaded);
            this.Unloaded += new RoutedEventHandler(ViewsBase_Unloaded);
        }

        void ViewsBase_Loaded(object sender, RoutedEventArgs e)
        {
            LogHelper.WriteLog(string.Format("View loaded.type={0}", this.GetType()));
            ParentWindow = Window.GetWindow(this) as DialogBase;
            try
            {
                try
                {
                    lock (lockobj)
                    {
                        // The view is registered before OnViewLoad runs, so it keeps receiving
                        // events even if OnViewLoad throws.
                        _lstLoadedView.Add(this);
                    }
                    OnViewLoad();
                    // Layout direction is reapplied on every load, so a language change takes
                    // effect when the view reloads.
                    if (ResourceDictionaryHelper.IsArabel)
                    {
                        CommonRegister.HelpersInternal.ViewHelper.SetFlowDirection(this, FlowDirection.RightToLeft);
                    }
                    else
                    {
                        CommonRegister.HelpersInternal.ViewHelper.SetFlowDirection(this, FlowDirection.LeftToRight);
                    }
                }
                catch (Exception exp)
                {
                    LogHelper.WriteErrorLog("ViewsBase_Loaded.OnViewLoad() exception:{0},type={1}", exp.Message, this.GetType());

                }
            }
            catch (Exception exp)
            {
                LogHelper.WriteErrorLog("ViewsBase_Loaded exception:{0},type={1}", exp.Message, this.GetType());
            }
        }

        void ViewsBase_Unloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                LogHelper.WriteLog(string.Format("View Unloaded.type={0}", this.GetType()));
                OnviewUnloaded();
            }
            catch (Exception exp)
            {
                LogHelper.WriteErrorLog("ViewsBase_UnLoaded exception:{0},type={1}", exp.Message, this.GetType());
            }
            finally
            {
                // Removal sits in finally, so the view leaves the event list even when
                // OnviewUnloaded throws.
                lock (lockobj)
                {
                    _lstLoadedView.Remove(this);
                }
            }
        }

        /// <summary>
        /// The close is marshalled onto this view's dispatcher. It needs ParentWindow, which is
        /// only set once the view has loaded inside a DialogBase.
        /// </summary>
        protected void CloseParentWindow()
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                ParentWindow.Close();
            }));
        }

        protected virtual void OnViewLoad()
        {

        }

        protected virtual void OnviewUnloaded()
        {

        }

        /// <summary>
        /// Subclasses override these hooks to react to view model events. The base versions do
        /// nothing.
        /// </summary>
        internal virtual void OnViewStartOperate(EnumCommonRegisterOperateType operatetype, VMArg<object, bool> arg, ViewDataBase viewdata)
        {

        }

        internal virtual void OnViewUpdateProgress(EnumCommonRegisterOperateType operateType, double percent, RunInfo progressInfo, ViewDataBase viewdata)
        {

        }

        internal virtual void OnViewProcessEnded(EnumCommonRegisterOperateType operatetype, ViewDataBase viewData)
        {

        }


        internal virtual void OnViewShowResult(EnumResultType iresult, ViewDataBase operateResultInfo)
        {

        }




        /// <summary>
        /// This runs synchronously on the raising thread, so a view can answer through arg. An
        /// exception sets ReturnObj to false, which reports the start as failed to the raiser.
        /// </summary>
        void VMOperateStarted(EnumCommonRegisterOperateType operatetype, VMArg<object, bool> arg, ViewDataBase viewdata)
        {
            try
            {
                LogHelper.WriteLog(string.Format("View received OperateTypeChanged,operate={0},type={1}", operatetype, this.GetType()));
                this.OnViewStartOperate(operatetype, arg, viewdata);
            }
            catch (Exception exp)
            {
                arg.ReturnObj = false;
                LogHelper.WriteErrorLog("OnVMOperateTypeChanged exception:{0},type={1}", exp.Message, this.GetType());
            }
        }

        void VMProcessEnded(EnumCommonRegisterOperateType operatetype, ViewDataBase viewData)
        {
            // BeginInvoke queues the call and returns at once, so the raiser does not wait for
            // views to handle the end of an operation.
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
            {
                try
                {
                    OnViewProcessEnded(operatetype, viewData);
                }
                catch (Exception exp)
                {
                    LogHelper.WriteErrorLog("OnVMProcessComplete exception:{0},type={1}", exp.Message, this.GetType());
                }
            }));

        }

        void VMResult(EnumResultType resultType, ViewDataBase viewData)
        {
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
            {
                try
                {
                    // A null viewData throws here and is only logged, so OnViewShowResult is not
                    // called.
                    LogHelper.WriteLog(string.Format("View received VMResult,Current Operation={0}, Restult Type={1},type={2}", viewData.CurrentOperate, resultType, this.GetType()));
                    // Result handling is queued like VMProcessEnded, and exceptions from the
                    // override are logged.
                    OnViewShowResult(resultType, viewData);
                }
                catch (Exception exp)
                {
                    LogHelper.WriteErrorLog("OnVMResult exception:{0},type={1}", exp.Message, this.GetType());
                }
            }));

        }
    }
}
