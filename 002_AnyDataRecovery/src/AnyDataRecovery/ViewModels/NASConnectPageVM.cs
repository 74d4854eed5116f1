/*
 * A view model for a page that collects a NAS address, port, user name and password, checks them,
 * saves the connection details to a JSON file and then connects through NamedPipeNAS on background
 * tasks. The constructor attaches the command actions. OnPageLoaded refills the address, port and
 * user name from the saved file. ConnectStatus carries each prompt, progress state and error that
 * the page reports, and the connect result either leads to the scan page or sets an error status.
 */
using AnyDataRecovery.Helper;
using AnyDataRecovery.Models;
using DataRecoveryParser.Helper;
using DataRecoveryParser.Models;
using System;
using System.IO;
using System.Threading.Tasks;
using TS.MvvmLight.Command;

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
			// The status is reset to the initial prompt on every load, so an error from an earlier
			// visit is not shown again.
			this.ConnectStatus = NASErrorStatus.CONNECT_PLEASENAS;
			// The connection saved by the last connect; it holds no password.
			NASConnectStatus saved = new NASConnectStatus();
			if (File.Exists(saved.FileName))
			{
				// If the file parses to null, the new default object is kept, and its default
				// values still fill the fields.
				saved = File.ReadAllText(saved.FileName).DerializeJson<NASConnectStatus>() ?? saved;
				this.NASIP = saved.IP;
				this.NASPort = saved.Port.ToString();
				this.NASUserName = saved.UserName;
			}
		}

		private void InitConnectCommand()
		{
			this.ExecuteConnect.ExecuteAction = delegate
			{
				// The address is checked before the port, so a bad address reports ERR_IPERROR
				// even when the port is also invalid.
				if (!NetworkHelper.IP4Check(this.NASIP))
				{
					this.ConnectStatus = NASErrorStatus.ERR_IPERROR;
					return;
				}
				int port = 0;
				// Both unparsable text and out-of-range numbers, such as "abc" or "70000", reach
				// ERR_PORT below, while "8080" passes.
				if (int.TryParse(this.NASPort, out port) && port >= 0 && port <= 65535)
				{
					if (!string.IsNullOrWhiteSpace(this.NASUserName) && !string.IsNullOrWhiteSpace(this.NASPassword))
					{
						NASConnectStatus connection = new NASConnectStatus();
						connection.IP = this.NASIP;
						connection.UserName = this.NASUserName;
						connection.Port = int.Parse(this.NASPort);
						connection.Password = this.NASPassword;
						// The saved file is replaced before connecting, so it records the latest
						// attempt even if that attempt fails.
						if (File.Exists(connection.FileName))
						{
							File.Delete(connection.FileName);
						}
						Directory.CreateDirectory(Path.GetDirectoryName(connection.FileName));
						File.WriteAllText(connection.FileName, connection.SerializeJson());
						// IsLoading stays set until one of the result branches clears it; a result
						// code other than the three handled ones leaves it set and the status at
						// CONNECT_CONNECTING.
						base.IsLoading = true;
						this.ConnectStatus = NASErrorStatus.CONNECT_CONNECTING;
						NASServerInfo serverInfo = new NASServerInfo { Ip = connection.IP, Port = connection.Port, UserName = connection.UserName, Password = connection.Password };
						Task<ScanErrorCode> connectTask = Task.Factory.StartNew(() => NamedPipeNAS.Instance.Connect(serverInfo));
						// This runs on a worker, which waits in 2.5-second steps until the connect
						// task ends.
						Action waitingConnect = delegate
						{
							while (!connectTask.Wait(TimeSpan.FromSeconds(2.5)))
							{
							}
							// The result is handled in another task, and the page's properties and
							// navigation are set from there.
							Task.Factory.StartNew(delegate
							{
								if (connectTask.Result == ScanErrorCode.CHECK_SUCCESS)
								{
									base.IsLoading = false;
									base.NavigationTo(PageToken.NASScan, null);
								}
								else if (connectTask.Result == ScanErrorCode.NASConnect_Fail_IPOrPort)
								{
									base.IsLoading = false;
									this.ConnectStatus = NASErrorStatus.CONNECT_FAIL;
								}
								else if (connectTask.Result == ScanErrorCode.NASConnect_Fail_PathOrUserOrPassword)
								{
									base.IsLoading = false;
									this.ConnectStatus = NASErrorStatus.NAS_FAIL_INPUT;
								}
							});
						};
						Task.Factory.StartNew(waitingConnect);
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
				base.NavigationTo(PageToken.Home, null);
			};
		}

		private void InitHelpCommand()
		{
			this.ExecuteHelp.ExecuteAction = delegate
			{
				// Each call toggles the guide, so the same command both opens and closes it.
				this.IsOpenGuide = !this.IsOpenGuide;
			};
		}

		private void InitClearErrorCommand()
		{
			this.ExecuteClearError.ExecuteAction = delegate
			{
				// Only statuses above 65535 change: their low 16 bits are cleared and the high
				// part is kept, so 0x00020003 becomes 0x00020000, while smaller values stay as
				// they are.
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
				// This accepts the same range as the inline check in the connect command.
				return port >= 0 && port <= 65535;
			}
			return false;
		}

		public NASConnectPageVM()
		{
			// The command actions are attached here, so they exist before the page binds to and
			// runs the commands.
			this.InitBackHomeCommand();
			this.InitHelpCommand();
			this.InitConnectCommand();
			this.InitClearErrorCommand();
		}
	}
}
