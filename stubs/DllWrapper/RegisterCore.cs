// Stand-in for the maker's native licence wrapper: always refuses; no key is made or accepted.
using System.Collections.Generic;
using System.Threading.Tasks;
using DllWrapper.Register;

namespace DllWrapper.Weblog
{
    /// <summary>The one licence wrapper; 003 reaches it as WebLog, WeblogWrapper, WeblogRegister and Weblog.RegisterCore.</summary>
    public class RegisterCore
    {
        static readonly RegisterCore _instance = new RegisterCore();
        readonly HashSet<string> _devices = new HashSet<string>();

        protected RegisterCore()
        {
        }

        public static RegisterCore Instance()
        {
            return _instance;
        }

        public event CheckRegisterValidEventHandler CheckRegisterValidEvent;

        public bool IsRegsitered() => false;

        public bool Register(string email, string code) => false;

        public bool RegisterForNewModel(string email, string code) => false;

        /// <summary>Reports, as the real check does, on another thread: never registered.</summary>
        public void CheckRegisterInfoValid(bool isRegistering)
        {
            Task.Run(() => CheckRegisterValidEvent?.Invoke(this, RegisterResult.NeedRegister));
        }

        public string GetRegEmail() => string.Empty;

        public string GetRegCode() => string.Empty;

        public ulong GetExpiresTime() => 0;

        public LicenceInfo GetLicenceInfo() => new LicenceInfo();

        public int GetUsedDeviceCount()
        {
            lock (_devices) return _devices.Count;
        }

        public int GetRecordPCCount() => 0;

        public bool ExistDeviceID(string id)
        {
            lock (_devices) return _devices.Contains(id);
        }

        public void AddDeviceID(string id)
        {
            lock (_devices) _devices.Add(id);
        }

        public void RemoveRegisterInfo()
        {
            lock (_devices) _devices.Clear();
        }

        public WebPage CheckWebPageUrlOnStart() => null;
    }

    public class WebLog : RegisterCore
    {
        WebLog() { }
    }

    public class WeblogWrapper : RegisterCore
    {
        WeblogWrapper() { }
    }

    public class WeblogRegister : RegisterCore
    {
        WeblogRegister() { }
    }
}
