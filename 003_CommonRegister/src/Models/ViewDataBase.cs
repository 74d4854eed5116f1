/*
 * Provides the shared bindable state for the register view data classes: running and stopping
 * flags, an integer result code with a typed view of it, detailed run info and the current
 * operation. It also defines a small event-args type that carries one input from a view model to a
 * view and one return value back.
 */
using System;
using CommonRegister.HelpersInternal;
using TS.MvvmLight;
using CommonRegister.Enums;

namespace CommonRegister.Models
{
    /// <summary>
    /// ViewData基类
    /// </summary>
    internal class ViewDataBase : BindBase
    {
        private bool _isStopping;
        private bool _isRunning;
        /// <summary>
        /// The single store behind both ResultValue and ResultType. That is why the ResultValue
        /// setter raises notifications for both properties.
        /// </summary>
        private int _resultValue;
        private RunInfo _resultInfo;

        /// <summary>
        /// 工作是否正在停止
        /// </summary>
        public bool IsStopping { get { return _isStopping; } set { _isStopping = value; RaisePropertyChanged("IsStopping"); } }

        /// <summary>
        /// 工作是否正在运行
        /// </summary>
        public bool IsRunning { get { return _isRunning; } set { _isRunning = value; RaisePropertyChanged("IsRunning"); } }

        /// <summary>
        /// 工作结果(code值)
        /// </summary>
        public int ResultValue { get { return _resultValue; } set { _resultValue = value; RaisePropertyChanged("ResultValue"); RaisePropertyChanged("ResultType"); } }

        /// <summary>
        /// 工作结果类型(EnumResultType值)
        /// </summary>
        public EnumResultType ResultType { get { return (EnumResultType)_resultValue; } }

        /// <summary>
        /// 工作详细结果代码
        /// </summary>
        public RunInfo ResultInfo { get { return _resultInfo; } set { _resultInfo = value; RaisePropertyChanged("ResultInfo"); } }

        /// <summary>
        /// 当前进行的工作类型
        /// </summary>
        public EnumCommonRegisterOperateType CurrentOperate { get; internal set; }
    }

    /// <summary>
    /// ViewModel向View传递参数的EventArgs
    /// </summary>
    /// 
    /// <typeparam name="T1">输入参数的类型</typeparam>
    /// <typeparam name="T2">返回值的类型</typeparam>
    internal class VMArg<T1, T2> : EventArgs
    {
        /// <summary>
        /// The input is fixed at construction. The handler sets ReturnObj so that the raiser can
        /// read the reply once the event has been raised.
        /// </summary>
        public VMArg(T1 para)
        {
            ParaObj = para;
        }

        /// <summary>
        /// 输入参数的类型
        /// </summary>
        public T1 ParaObj { get; }

        /// <summary>
        /// 返回值的类型
        /// </summary>
        public T2 ReturnObj { get; set; }
    }
}
