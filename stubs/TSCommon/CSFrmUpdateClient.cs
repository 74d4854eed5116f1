// Stand-in for the maker's native update client: reads the newest version's info from the local file TSConfig.json's UpdateClient.InfoFile names and "downloads" by copying its package.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TSCommon
{
    /// <summary>
    /// The one update client of the process. Every event is raised on a worker thread.
    /// The info file is a JSON object of strings: "Version", "Release Date", "What's News", "upgrade_type" and
    /// "Package" (the installer, a path relative to the info file).
    /// </summary>
    public class CSFrmUpdateClient
    {
        private static readonly CSFrmUpdateClient _instance = new CSFrmUpdateClient();
        private readonly object _lock = new object();
        private Dictionary<string, string> _updateInfo = new Dictionary<string, string>();
        private string _infoFile;
        private bool _canUpdate;
        private volatile bool _cancel;
        private bool _downloading;
        private string _downloadedFile;

        internal CSFrmUpdateClient()
        {
        }

        public static CSFrmUpdateClient Instance()
        {
            return _instance;
        }

        public event EventHandler<CheckFinishedEventArgs> CheckFinishedValidEvent;
        public event EventHandler DownloadBeginHandler;
        public event EventHandler<DownloadProgressEventArgs> DownloadProgressHandler;
        public event EventHandler<DownloadFinishedEventArgs> DownloadFinishedHandler;

        /// <summary>Reads the newest version's info and compares it with the running program's version.</summary>
        public void CheckUpdate(string productId, UpdaterLanguage language)
        {
            new Thread(() =>
            {
                var code = xUpdateErrorCode.xEC_Success;
                try
                {
                    var baseDir = AppDomain.CurrentDomain.BaseDirectory;
                    var config = JObject.Parse(File.ReadAllText(Path.Combine(baseDir, "TSConfig.json")));
                    var infoFile = Path.Combine(baseDir, (string)config["UpdateClient"]["InfoFile"]);
                    var info = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(infoFile));
                    var running = (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName().Version;
                    lock (_lock)
                    {
                        _canUpdate = new Version(info["Version"]) > running;
                        _updateInfo = info;
                        _infoFile = infoFile;
                    }
                }
                catch (Exception)
                {
                    code = xUpdateErrorCode.xEC_CheckFailed;
                }
                CheckFinishedValidEvent?.Invoke(this, new CheckFinishedEventArgs(code));
            }) { IsBackground = true }.Start();
        }

        public bool IsCanUpdate()
        {
            lock (_lock)
            {
                return _canUpdate;
            }
        }

        public Dictionary<string, string> GetUpdateInfo()
        {
            lock (_lock)
            {
                return new Dictionary<string, string>(_updateInfo);
            }
        }

        /// <summary>Copies the package into the temp folder. A download already running (even one just cancelled) goes on instead.</summary>
        public void Download()
        {
            string source;
            lock (_lock)
            {
                _cancel = false;
                if (_downloading)
                {
                    return;
                }
                _downloading = true;
                _downloadedFile = null;
                _updateInfo.TryGetValue("Package", out source);
                source = source == null ? null : Path.Combine(Path.GetDirectoryName(_infoFile), source);
            }
            new Thread(() => CopyPackage(source)) { IsBackground = true }.Start();
        }

        public void ReDownload()
        {
            Download();
        }

        /// <summary>Stops a running download; it ends without a finished event and leaves no file.</summary>
        public void Cancel()
        {
            _cancel = true;
        }

        /// <summary>Starts the downloaded installer and ends this program so that it can be replaced.</summary>
        public void InstallAndRelaunch(int type)
        {
            string file;
            lock (_lock)
            {
                file = _downloadedFile;
            }
            if (file == null)
            {
                return;
            }
            Process.Start(new ProcessStartInfo(file) { UseShellExecute = true });
            Environment.Exit(0);
        }

        private void CopyPackage(string source)
        {
            var code = xUpdateErrorCode.xEC_Success;
            string target = null;
            try
            {
                DownloadBeginHandler?.Invoke(this, EventArgs.Empty);
                target = Path.Combine(Path.GetTempPath(), "TSCommonUpdate", Path.GetFileName(source));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                using (var input = File.OpenRead(source))
                using (var output = File.Create(target))
                {
                    var buffer = new byte[64 * 1024];
                    long done = 0;
                    int read;
                    while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        if (_cancel)
                        {
                            break;
                        }
                        output.Write(buffer, 0, read);
                        done += read;
                        DownloadProgressHandler?.Invoke(this, new DownloadProgressEventArgs(done, input.Length));
                    }
                }
            }
            catch (Exception)
            {
                code = xUpdateErrorCode.xEC_DownloadFailed;
            }

            lock (_lock)
            {
                _downloading = false;
                if (_cancel || code != xUpdateErrorCode.xEC_Success)
                {
                    try
                    {
                        if (target != null)
                        {
                            File.Delete(target);
                        }
                    }
                    catch (Exception)
                    {
                    }
                    if (_cancel)
                    {
                        return;
                    }
                }
                else
                {
                    _downloadedFile = target;
                }
            }
            DownloadFinishedHandler?.Invoke(this, new DownloadFinishedEventArgs(code));
        }
    }

    /// <summary>The same client under the name UpdaterHelper uses: UpdaterInterface.Instance() is CSFrmUpdateClient.Instance().</summary>
    public abstract class UpdaterInterface : CSFrmUpdateClient
    {
        private UpdaterInterface()
        {
        }
    }
}
