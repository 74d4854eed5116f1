/*
 * Runs searches over scan results and shows each result as a made-up folder in the scan page's
 * grid and folder tree. SearchAsync does the matching on a worker task, then builds a "search
 * results" DiskFolder, makes it CurrentFolder, adds it to the tree and swaps the grid's source
 * data. Navigation handlers (double-click, folder-path change, going up) reset the filter, search
 * text and search result before loading the chosen folder. _backSearchDic is cleared whenever a
 * search restarts or the view leaves a result. The check handlers push check state to the rows,
 * raise CheckStateChanged and refresh the status.
 */
using AnyDataRecovery.Helper;
using AnyDataRecovery.Models;
using AnyDataRecovery.Views;
using CYSAREX.Language;
using DataRecoveryParser;
using DataRecoveryParser.Helper;
using DataRecoveryParser.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using TS.MvvmLight.Command;

namespace AnyDataRecovery.ViewModels
{
	public partial class ScanSearchPageVM : ScanBaseVM
	{
		/// <summary>
		/// Set from the isHasFilter argument at the start of SearchAsync, and set to false by
		/// OnClearSearch.
		/// </summary>
		private bool _hasFilterCondition;

		/// <summary>
		/// In this class it is only cleared: on double-click, on a restarted search, and when a
		/// search result is left.
		/// </summary>
		protected readonly Dictionary<DiskBase, List<DiskBase>> _backSearchDic;

		private List<DiskFolder> _searchFolders;

		private List<DiskFile> _searchFiles;

		/// <summary>
		/// Each command is created once in the constructor and forwards to a private handler below.
		/// </summary>
		public DelegateCommand ExecuteBackScan
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
		}

		public DelegateCommand ExecuteTrySearchWay
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
		}

		public DelegateCommand ExecuteContactUs
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
		}

		public bool HasFilterCondition
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._hasFilterCondition;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._hasFilterCondition = value;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ScanSearchPageVM()
		{
			this._backSearchDic = new Dictionary<DiskBase, List<DiskBase>>();
			// No other code in this class replaces this comparer, so it orders every later
			// ChangeSourceData list.
			this.Data.SetComparer(new FolderFirstNameComparer());
			this.ExecuteBackScan = new DelegateCommand(this.OnBackScan);
			this.ExecuteTrySearchWay = new DelegateCommand(this.OnTrySearchWay);
			this.ExecuteContactUs = new DelegateCommand(this.OnContactUs);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnBackScan()
		{
			// The whole view model is passed, so FilterHelper can read and change its state.
			FilterHelper.BackScan(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnTrySearchWay()
		{
			this.ShowMessage(MsgType.TrySearchWay);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnContactUs()
		{
			BrowserHelper.OpenHyperlink(BrowserHelper.GetLink("ContactUs"));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void OnDataDoubleClickChanged(object obj)
		{
			// With nothing chosen there is nothing to open (a null item would list the root).
			if (obj == null)
			{
				return;
			}
			// The order matters: the item is opened first, then the totals are recomputed, and
			// only then is that item's content loaded.
			this._backSearchDic.Clear();
			this.DataDoubleClick((DiskBase)obj);
			this.Data.RecalculateTotalSize();
			this.LoadFolderData((DiskBase)obj);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void OnOpenFilter()
		{
			this.Navigation.OpenMiddle(new FilterWindow());
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ResetSearchCondition()
		{
			FilterHelper.ResetFilter(this);
			this.SearchKey = null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void OnBackUpFolder()
		{
			// A NORMAL folder goes up asynchronously, and the callback reloads whatever
			// CurrentFolder is at that point. A START folder goes up synchronously, and
			// CurrentType is then worked out again. Any other type leaves the search result and
			// loads null.
			if (this.CurrentType == ScanFolderType.NORMAL)
			{
				this.File.BackUpFolderAsync(this.ReloadCurrentFolder, null);
			}
			else if (this.CurrentType == ScanFolderType.START)
			{
				this.File.BackUpFolder();
				this.UpdateCurrentType();
			}
			else
			{
				this._backSearchDic.Clear();
				this.LoadFolderData(null);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void OnFolderPathChanged(object obj)
		{
			// Tree navigation is ignored while a search result is shown, while a search runs, or
			// before Data exists.
			if (this.CurrentType == ScanFolderType.SEARCH || this.IsSearching || this.Data == null)
			{
				return;
			}
			DiskFolder diskFolder = (DiskFolder)obj;
			// A null or START-type folder is a full reset: all checks are cleared and the tree is
			// refreshed. CurrentFolder is then reloaded, not the clicked folder.
			if (diskFolder == null || this.GetFolderType(diskFolder) == ScanFolderType.START)
			{
				FilterHelper.ResetFilter(this);
				this.SearchKey = null;
				this.Data.ForEach(a => a.IsChecked = false);
				this.ClearSearchResult();
				this.SearchIndex = null;
				this.RefreshFolderTree();
				this.LoadFolderData(this.CurrentFolder);
				return;
			}
			// For any other folder, only the filter and the text are reset before it loads.
			FilterHelper.ResetFilter(this);
			this.SearchKey = null;
			// Recycler folders leave the current path unchanged; the count follows the loaded folder.
			if (this.GetFolderType(diskFolder) != ScanFolderType.DELETED_RECYCLER)
			{
				this.CurrentFolder = diskFolder;
			}
			this.ClearSearchResult();
			this.SearchIndex = null;
			this.LoadFolderData(diskFolder);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void RestartSearch(object searchText)
		{
			// A non-string argument becomes null, and SearchAsync then ends by opening the filter
			// window.
			this.ResetSearchFolders();
			this._backSearchDic.Clear();
			this.ClearSearchResult();
			this.SearchKey = null;
			this.SearchAsync(searchText as string);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void OnSearch()
		{
			// IsFilter is read only after CheckSearchWorking allows the search, so a rejected
			// search keeps its filter state untouched.
			if (this.CheckSearchWorking(this.SearchKey, true))
			{
				bool isHasFilter = this.IsFilter();
				this.SearchAsync(this.SearchKey, isHasFilter);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override async void OnEnterSearch(KeyEventArgs e)
		{
			if (e.Key == Key.Return)
			{
				// The text comes from the TextBox that raised the key event, so it overwrites any
				// bound value in SearchKey.
				this.SearchKey = ((TextBox)e.Source).Text;
				if (this.CheckSearchWorking(this.SearchKey, true))
				{
					await this.SearchAsync(this.SearchKey, this.IsFilter());
				}
				// The search has read the filter choices, so only later searches see them cleared.
				FilterHelper.ResetFilter(this);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void OnClearSearch()
		{
			this._hasFilterCondition = false;
			FilterHelper.ResetFilter(this);
			this.SearchKey = string.Empty;
			// With no search result shown, only the filter and the text are reset.
			if (this.CurrentFolderSearch == null)
			{
				return;
			}
			// The search result is dropped and the folder the search ran in is listed again.
			this._backSearchDic.Clear();
			this.ClearSearchResult();
			this.LoadFolderData(null);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void OnFilter()
		{
			// Applying a filter reruns the current text search, now with IsFilter taken into
			// account.
			this.OnSearch();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void OnResetFilter()
		{
			// The name-only search runs synchronously first. The reload then calls
			// SearchCurrentStorage when it finishes.
			this.SearchCurrentFolder();
			this.File.ReloadAsync(this.SearchCurrentStorage);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private async Task SearchAsync(string searchText, bool isHasFilter = false)
		{
			this._hasFilterCondition = isHasFilter;
			// SearchData runs on a worker task. The code after the await updates the view on the
			// caller's context.
			List<DiskBase> list = await Task.Factory.StartNew(() => this.SearchData(searchText, isHasFilter));
			this.ClearSearchFolders();
			this.ClearFolderTree();
			// With 12 hits the name is "\"12\" " followed by the "SearchResults" text.
			this.CurrentFolderSearch = new DiskFolder
			{
				IsTypeFolder = true,
				FileName = string.Format("\"{0}\" {1}", list.Count, LanguageService.Instance.GetString("SearchResults")),
				Count = (uint)list.Count
			};
			this.CurrentFolder = this.CurrentFolderSearch;
			this.FolderTreeSource.Add(this.CurrentFolderSearch);
			this.Data.ChangeSourceData(list, true);
			this.SearchingNum = -1;
			this.RefreshFolderTree();
			base.UpdateStatus();
			this.UpdateCurrentType();
			this.UpdateSearchState();
			// A search with empty text is a filter-only search, so the filter window opens again
			// once the result is shown.
			if (string.IsNullOrEmpty(searchText))
			{
				this.Navigation.OpenMiddle(new FilterWindow(), false);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SearchCurrentFolder()
		{
			this.SearchFolderByName(this.CurrentFolder);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SearchCurrentStorage()
		{
			this.SearchFolderByStorage(this.CurrentFolder);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ReloadCurrentFolder()
		{
			this.LoadFolderData(this.CurrentFolder);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void OnDataAllCheckChanged()
		{
			// The nullable value from GetAllChecked is written to every source row and passed
			// unchanged to the listeners.
			bool? diskIsChecked = base.GetAllChecked();
			IEnumerable<DiskBase> sourceData = this.Data.SourceData;
			this.SetChecked(sourceData, diskIsChecked);
			this.CheckStateChanged?.Invoke(diskIsChecked);
			// The Selected count follows the check boxes (not the grid's selected rows).
			base.UpdateStatus();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SetChecked(IEnumerable<DiskBase> source, bool? isChecked)
		{
			// ToList takes a snapshot of the sequence before each row's IsChecked is set.
			source.ToList().ForEach(delegate(DiskBase a)
			{
				a.IsChecked = isChecked;
			});
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void OnDataCheckChanged(object obj)
		{
			// A single-row change passes null to the listeners instead of a computed all-checked
			// state.
			this.CheckStateChanged?.Invoke(null);
			base.UpdateStatus();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ClearSearchState()
		{
			this.ClearSearchResult();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SearchFolderByName(DiskFolder folder)
		{
			// The text and the target folder are captured before the filter is reset. The count
			// written back then belongs to the folder this search was prepared for.
			string text = this.SearchKey;
			this.PrepareSearchFolder();
			DiskFolder targetFolder = this.CurrentFolderSearch;
			// The filter is reset: the name alone is searched again, in the folder the search runs in.
			FilterHelper.ResetFilter(this);
			// Unlike SearchAsync, this search runs on the calling thread.
			List<DiskBase> list = this.SearchData(text, false);
			targetFolder.Count = (uint)list.Count;
			this.Data.ChangeSourceData(list, true);
			this.UpdateSearchState();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SearchFolderByStorage(DiskFolder folder)
		{
			// Without a SearchIndex there is no stored result to update, so nothing happens.
			if (this.SearchIndex != null)
			{
				this.UpdateSearchResult(folder);
			}
		}
	}
}
