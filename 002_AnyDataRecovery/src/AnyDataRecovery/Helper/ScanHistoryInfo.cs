/*
 * Carries one scan's settings and results as settable properties with no logic of its own.
 */
using DataRecoveryParser.Models;
using System;
using System.Collections.Generic;

namespace AnyDataRecovery.Helper
{
	public class ScanHistoryInfo
	{
		public DiskPartitionType ScanPartitionType { get; set; }

		public long FileCount { get; set; }

		public long FileSize { get; set; }

		public DateTime ScanTime { get; set; }

		public string ScanFolderPath { get; set; }

		public string SaveFilePath { get; set; }

		public int ScanResultCode { get; set; }

		public bool IsSupportMergeScan { get; set; }

		/// <summary>
		/// Starts as null because nothing here creates it, so a caller must assign it before adding
		/// or reading entries.
		/// </summary>
		public Dictionary<FolderType, byte> FileTypeFilter { get; set; }

		public bool IsBaseFilter { get; set; }
	}
}
