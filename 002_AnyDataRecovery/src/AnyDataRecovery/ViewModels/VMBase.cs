using System.Linq;
using TS.MvvmLight;

namespace AnyDataRecovery.ViewModels
{
	/// <summary>
	/// Provides a base class that ViewModels  can inherit from.
	/// </summary>
	public abstract class VMBase : ViewModelBase
	{
		/// <summary>
		/// 获取页面导航工具
		/// </summary>
		public TS.MvvmLight.Views.NavigationService<AnyDataRecovery.Models.PageToken> Navigate { get; }
	}
}
