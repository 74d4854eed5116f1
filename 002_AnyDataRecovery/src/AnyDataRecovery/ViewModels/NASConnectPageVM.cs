using AnyDataRecovery.Helper;
using AnyDataRecovery.Models;
using System;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using TS.Downloader.Helper;
using TS.MvvmLight.Command;
using TS.Services;
using TS.Utility;

namespace AnyDataRecovery.ViewModels
{
	public class NASConnectPageVM : PageVMBase
	{
		private bool isOpenGuide;

		private string nasIP;

		private string nasPort;

		private string nasUserName;

		private string nasPassword;

		private NASErrorStatus connectStatus;

		public DelegateCommand ExecuteBackHome
		{
			get;
		} = new DelegateCommand();

		public DelegateCommand ExecuteHelp
		{
			get;
		} = new DelegateCommand();

		public DelegateCommand ExecuteConnect
		{
			get;
		} = new DelegateCommand();

		public DelegateCommand ExecuteClearError
		{
			get;
		} = new DelegateCommand();

		public bool IsOpenGuide
		{
			get
			{
				return this.isOpenGuide;
			}
			set
			{
				this.isOpenGuide = value;
				base.RaisePropertyChanged("IsOpenGuide");
			}
		}

		public string NASIP
		{
			get
			{
				return this.nasIP;
			}
			set
			{
				this.nasIP = value;
				base.RaisePropertyChanged("NASIP");
			}
		}

		public string NASPort
		{
			get
			{
				return this.nasPort;
			}
			set
			{
				this.nasPort = value;
				base.RaisePropertyChanged("NASPort");
			}
		}

		public string NASUserName
		{
			get
			{
				return this.nasUserName;
			}
			set
			{
				this.nasUserName = value;
				base.RaisePropertyChanged("NASUserName");
			}
		}

		public string NASPassword
		{
			get
			{
				return this.nasPassword;
			}
			set
			{
				this.nasPassword = value;
				base.RaisePropertyChanged("NASPassword");
			}
		}

		public NASErrorStatus ConnectStatus
		{
			get
			{
				return this.connectStatus;
			}
			set
			{
				this.connectStatus = value;
				base.RaisePropertyChanged("ConnectStatus");
			}
		}

		protected override void OnPageLoaded()
		{
			base.OnPageLoaded();
			// These limits replace the defaults set in InitWindow for as long as this page is
			// loaded.
			CommonVM.m_Main.MinimumWidth = 900.0;
			CommonVM.m_Main.MinimumHeight = 520.0;
			base.OnPageLoaded();
			// The status is reset on every load, so an error from an earlier visit is not shown
			// again.
			this.ConnectStatus = NASErrorStatus.CONNECT_PLEASENAS;
		}

		private void InitConnectCommand()
		{
			this.ExecuteConnect.ExecuteAction = delegate
			{
				// The address is checked first, so a bad address reports ERR_IPERROR even when the
				// port is also invalid.
				if (!MyNetWorkHelper.IP4Check(this.NASIP))
				{
					this.ConnectStatus = NASErrorStatus.ERR_IPERROR;
					return;
				}
				int port = 0;
				// A non-numeric port or one outside 0 to 65535 falls through to ERR_PORT below.
				if (int.TryParse(this.NASPort, out port) && port >= 0 && port <= 65535)
				{
					// Both fields are required, and whitespace-only input counts as empty.
					if (!string.IsNullOrWhiteSpace(this.NASUserName) && !string.IsNullOrWhiteSpace(this.NASPassword))
					{
						NASConnectStatus connectStatus = new NASConnectStatus();
						connectStatus.IP = this.NASIP;
						connectStatus.UserName = this.NASUserName;
						// This cannot throw because TryParse above has already accepted the same
						// text.
						connectStatus.Port = int.Parse(this.NASPort);
						connectStatus.Password = this.NASPassword;
						CommonVM.m_Main.m_NASConnect = connectStatus;
						if (File.Exists(CommonVM.m_Main.m_NASConnect.FileName))
						{
							File.Delete(CommonVM.m_Main.m_NASConnect.FileName);
						}
						File.Serialize(CommonVM.m_Main.m_NASConnect, CommonVM.m_Main.m_NASConnect.FileName, null);
						base.IsLoading = true;
						this.ConnectStatus = NASErrorStatus.CONNECT_CONNECTING;
						Task<ScanErrorCode> scanTask = Task.Factory.StartNew(() => Win32.ScanDisk());
						// This runs on the thread that ran the command, which waits in 2.5-second
						// steps until the scan task ends.
						Action waitingConnect = delegate
						{
							while (!scanTask.Wait(TimeSpan.FromSeconds(2.5)))
							{
							}
							Task.Factory.StartNew(delegate
							{
								// The outcome is read from m_ScanErrorCode, not from the value the
								// scan task returns.
								if (CommonVM.m_Main.m_ScanErrorCode == ScanErrorCode.CHECK_SUCCESS)
								{
									base.IsLoading = false;
									CommonVM.SureSelectedFileType = 16;
									base.NavigationTo(PageIndex.NASPage, null);
								}
								else if (CommonVM.m_Main.m_ScanErrorCode == ScanErrorCode.NASConnect_Fail_IPOrPort)
								{
									base.IsLoading = false;
									this.ConnectStatus = NASErrorStatus.CONNECT_FAIL;
								}
								else if (CommonVM.m_Main.m_ScanErrorCode == ScanErrorCode.NASConnect_Fail_PathOrUserOrPassword)
								{
									base.IsLoading = false;
									this.ConnectStatus = NASErrorStatus.NAS_FAIL_INPUT;
								}
							});
						};
						waitingConnect();
					}
					else
					{
						this.ConnectStatus = NASErrorStatus.ERROR_USERANDPASS;
					}
					return;
				}
				this.ConnectStatus = NASErrorStatus.ERR_PORT;
			};
		}

		private void InitBackHomeCommand()
		{
			this.ExecuteBackHome.ExecuteAction = delegate
			{
				base.NavigationTo(PageIndex.SelectDeviceTypePage, null);
			};
		}

		private void InitHelpCommand()
		{
			this.ExecuteHelp.ExecuteAction = delegate
			{
				this.IsOpenGuide = !this.IsOpenGuide;
			};
		}

		private void InitClearErrorCommand()
		{
			this.ExecuteClearError.ExecuteAction = delegate
			{
				// Only values above 65535 are changed: the low 16 bits are cleared and the high 16
				// are kept, so 0x00020003 becomes 0x00020000. Values of 65535 or less stay as they
				// are.
				if (this.ConnectStatus > (NASErrorStatus)65535)
				{
					this.ConnectStatus &= (NASErrorStatus)(-65536);
				}
			};
		}

		private bool IsValidPort(string text)
		{
			int port = 0;
			if (int.TryParse(text, out port))
			{
				return port >= 0 && port <= 65535;
			}
			return false;
		}

		private void InitWindow()
		{
			CommonVM.m_Main.WindowTheme = CommonVM.DATA_RECOVERY_WIN_THEME_SELECTDEVWITH_NAS;
			CommonVM.m_Main.MinimumWidth = CommonVM.DEFAULT_WIN_MIN_WIDTH;
			CommonVM.m_Main.MinimumHeight = CommonVM.DEFAULT_WIN_MIN_HEIGHT;
			CommonVM.m_Main.WindowWidth = 0.0;
			CommonVM.m_Main.WindowHeight = 0.0;
			CommonVM.m_Main.IsMultiDriveOptionenable = true;
		}

		public NASConnectPageVM()
		{
			this.InitBackHomeCommand();
			this.InitHelpCommand();
			this.InitConnectCommand();
			this.InitClearErrorCommand();
			this.InitWindow();
		}
	}
}
