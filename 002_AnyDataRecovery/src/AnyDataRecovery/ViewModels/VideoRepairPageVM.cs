using AnyDataRecovery.Models;
using AnyDataRecovery.Util;
using AnyDataRecovery.Views;
using DataRecoveryParser;
using System.Windows;
using TS.MvvmLight;
using TS.MvvmLight.Command;

namespace AnyDataRecovery.ViewModels
{
	public class VideoRepairPageVM : RepairVMBase
	{
		/// <summary>
		/// Left empty without calling base, so page load runs nothing here.
		/// </summary>
		protected override void OnPageLoaded()
		{
			
		}
	}
}
