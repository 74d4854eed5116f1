/*
 * Video variant of the repair page view-model: it supplies the video filter through the FileFilter
 * override and sends a video-repair entry event through GaHelper when the page loads.
 */
using AnyDataRecovery.Helper;
using AnyDataRecovery.Models;
using AnyDataRecovery.Views;
using DataRecoveryParser;
using System.Windows;
using TS.MvvmLight;
using TS.MvvmLight.Command;

namespace AnyDataRecovery.ViewModels
{
	public class VideoRepairPageVM : RepairVMBase
	{
		protected override string FileFilter => VideoHelper.GetVideoRepairFilterFormat();

		/// <summary>
		/// Reports the page's opening, without calling base.
		/// </summary>
		protected override void OnPageLoaded()
		{
			GaHelper.SendGA(GACategory.VideoRepair, GAction.VideoRepair_VideoRepairEnter);
		}
	}
}
