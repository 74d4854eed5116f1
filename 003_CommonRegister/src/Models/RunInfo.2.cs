using CommonRegister.Enums;

namespace CommonRegister.Models
{
    /// <summary>
    /// 正在运行的工作的状态信息，时间成功失败数等
    /// </summary>
    internal class RunInfo
    {
        #region Constructor

        public RunInfo()
        {
        }

        /// <summary>
        /// 正在运行的工作的状态信息
        /// </summary>
        /// <param name="code">结果编码</param>
        /// <param name="obj">和编码对应的对象</param>
        /// <param name="succeedOrDoneCount">成功数</param>
        /// <param name="totalcount">总任务数</param>
        public RunInfo(int code = 0, object obj = null, int succeedOrDoneCount = 0, int totalcount = 0)
        {
            Code = code;
            SucceedOrDoneCount = succeedOrDoneCount;
            TotalCount = totalcount;
            Obj = obj;
        }

        #endregion

        #region Propertys

        /// <summary>
        /// 结果编码
        /// </summary>
        public int Code { get; set; }

        /// <summary>
        /// 成功数
        /// </summary>
        public int SucceedOrDoneCount { get; set; }

        /// <summary>
        /// 总任务数
        /// </summary>
        public int TotalCount { get; set; }

        /// <summary>
        /// 结果对应的对象
        /// </summary>
        public object Obj { get; set; }

        /// <summary>
        /// 任务进度
        /// </summary>
        public double Percent { get { return SucceedOrDoneCount / (double)TotalCount * 100; } }

        #endregion
    }
}
