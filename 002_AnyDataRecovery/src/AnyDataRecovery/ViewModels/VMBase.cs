/*
 * Shared view-model base: it holds one static navigator, a loading flag that raises change
 * notification, and thin wrappers over the base class's property-change and navigation calls.
 * Every instance's Navigate refers to the same static Navigator, so NavigateTo and GoBack from any
 * view-model act on one shared navigator.
 */
using System.Linq;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using AnyDataRecovery.Models;
using TS.MvvmLight;
using TS.MvvmLight.Views;

namespace AnyDataRecovery.ViewModels
{
	/// <summary>
	/// Provides a base class that ViewModels  can inherit from.
	/// </summary>
	public abstract class VMBase : ViewModelBase
	{
		/// <summary>
		/// The program's one navigator; the view-model locator hands it out.
		/// </summary>
		public static NavigationService<PageToken> Navigator { get; } = new NavigationService<PageToken>(PageToken.Home);

		/// <summary>
		/// 获取页面导航工具
		/// </summary>
		public TS.MvvmLight.Views.NavigationService<AnyDataRecovery.Models.PageToken> Navigate { get; } = Navigator;

		private bool _isLoading;

		public bool IsLoading
		{
			get { return _isLoading; }
			// CallerMemberName fills propertyName with "IsLoading", so the change is reported
			// under this property's name.
			set { SetProperty(ref _isLoading, value); }
		}

		/// <summary>
		/// OnPropertyChanged and NotifyPropertyChanged do the same thing: both forward to
		/// RaisePropertyChanged, using the calling member's name when no name is passed.
		/// </summary>
		protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			RaisePropertyChanged(propertyName);
		}

		protected void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
		{
			RaisePropertyChanged(propertyName);
		}

		protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
		{
			return Set(propertyName, ref field, value);
		}

		protected void NavigationTo(PageToken page, object parameter)
		{
			Navigate.NavigateTo(page, parameter);
		}

		protected void OnSwitchPage(PageToken page)
		{
			Navigate.NavigateTo(page);
		}

		protected void OnReturn()
		{
			Navigate.GoBack();
		}
	}
}
