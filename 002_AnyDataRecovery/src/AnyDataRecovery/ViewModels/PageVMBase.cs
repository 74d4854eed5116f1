/*
 * Gives page view-models two commands that call overridable load and unload hooks. The hooks do
 * nothing here, so subclasses override only the ones they need.
 */
using System.Windows.Controls;
using TS.MvvmLight.Command;

namespace AnyDataRecovery.ViewModels
{
	public class PageVMBase : VMBase
	{
		public PageVMBase()
		{
			// The commands are built once in the constructor, and their getter-only properties are
			// never reassigned.
			ExecutePageLoaded = new DelegateCommand(OnPageLoaded);
			ExecutePageUnLoaded = new DelegateCommand(OnPageUnLoaded);
		}

		public DelegateCommand ExecutePageLoaded { get; }

		public DelegateCommand ExecutePageUnLoaded { get; }

		/// <summary>
		/// 页面加载方法
		/// </summary>
		protected virtual void OnPageLoaded()
		{
		}

		/// <summary>
		/// 页面卸载方法
		/// </summary>
		protected virtual void OnPageUnLoaded()
		{
		}
	}
}
