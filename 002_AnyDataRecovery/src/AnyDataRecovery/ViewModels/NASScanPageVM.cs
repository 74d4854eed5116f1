using AnyDataRecovery.Helper;
using AnyDataRecovery.Models;
using DataRecoveryParser.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using TS.MvvmLight.Command;

namespace AnyDataRecovery.ViewModels
{
	/// <summary>
	/// The NAS page: the volumes of the connected NAS; the chosen ones are scanned one after another
	/// as folders, into one result tree whose root is the share that holds them.
	/// </summary>
	public class NASScanPageVM : PageVMBase
	{
		private List<NASVoume> nasVoumes;

		private int nasSelectCount;

		public DelegateCommand ExecuteNASVoumeChanged { get; }

		public DelegateCommand ExecuteStartScan { get; }

		public DelegateCommand ExecuteBackHome { get; }

		public List<NASVoume> NASVoumes
		{
			get { return this.nasVoumes; }
			set { base.SetProperty(ref this.nasVoumes, value); }
		}

		public int NASSelectCount
		{
			get { return this.nasSelectCount; }
			set { base.SetProperty(ref this.nasSelectCount, value); }
		}

		/// <summary>
		/// The result tree of the last scan started here (by path, by type).
		/// </summary>
		public Tuple<DiskFolder, DiskFolder> ScanRoots { get; private set; }

		/// <summary>
		/// Set by the scan page, which shows the tree: takes the end of the last volume's scan.
		/// </summary>
		public static Action<int> ScanEnded;

		protected override void OnPageLoaded()
		{
			base.OnPageLoaded();
			base.IsLoading = true;
			Task.Factory.StartNew(() => NamedPipeNAS.Instance.Enum()).ContinueWith(task =>
			{
				this.NASVoumes = task.Result ?? new List<NASVoume>();
				this.NASSelectCount = 0;
				base.IsLoading = false;
			});
		}

		private void OnNASVoumeChanged()
		{
			this.NASSelectCount = this.NASVoumes?.Count(i => i.IsSelected) ?? 0;
		}

		private void OnStartScan()
		{
			var volumes = this.NASVoumes?.Where(i => i.IsSelected).Select(i => new DiskPartition
			{
				PartitionType = DiskPartitionType.NASVoume,
				Uuid = i.Uuid,
				DeviceId = i.CacheDevPath,
				Name = Path.GetFileName(i.MountPath.TrimEnd('\\', '/')),
				MountPoint = i.MountPoint,
				ScanFolder = i.MountPath,
				SystemType = i.SystemType,
				TotalSize = i.TotalSize,
				FreeSize = i.FreeSize
			}).ToList();
			if (volumes == null || volumes.Count == 0 || DiskManager.Instance.IsScaning)
				return;
			var share = Path.GetDirectoryName(volumes[0].ScanFolder.TrimEnd('\\', '/'));
			// No scan-type choice comes before this scan: every type, not the last scan's choice.
			DiskManager.ScanFileTypes = null;
			DiskManager.Instance.SetScanPartition(new List<DiskPartition> { new DiskPartition { PartitionType = DiskPartitionType.NAS, Name = Path.GetFileName(share), ScanFolder = share } });
			this.ScanRoots = DiskManager.Instance.CreateScanRootFolder(ScanHistoryHepler.Instance.Add);
			ScanVolume(volumes, 0);
			base.NavigationTo(PageToken.Scan, this.ScanRoots);
		}

		/// <summary>
		/// Scans the volume at index, the current partition of the list, then the next one.
		/// </summary>
		private static void ScanVolume(List<DiskPartition> volumes, int index)
		{
			DiskManager.Instance.SetScanPartition(volumes.Skip(index).Concat(volumes.Take(index)).ToList());
			DiskManager.Instance.StartScan(code =>
			{
				if (index + 1 < volumes.Count && DiskManager.Instance.ScanStatus == ScanStatus.Successful)
					Task.Factory.StartNew(() => ScanVolume(volumes, index + 1));
				else
					ScanEnded?.Invoke(code);
			}, null, ScanType.NoPartition);
		}

		private void OnBackHome()
		{
			NamedPipeNAS.Instance.Close();
			base.NavigationTo(PageToken.Home, null);
		}

		public NASScanPageVM()
		{
			this.ExecuteNASVoumeChanged = new DelegateCommand(OnNASVoumeChanged);
			this.ExecuteStartScan = new DelegateCommand(OnStartScan);
			this.ExecuteBackHome = new DelegateCommand(OnBackHome);
		}
	}
}
