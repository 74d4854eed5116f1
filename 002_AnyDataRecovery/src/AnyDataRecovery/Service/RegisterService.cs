using System;
using System.ComponentModel.Composition;
using CommonRegister.Helpers;
using DllWrapper.Register;
using DllWrapper.Weblog;

namespace AnyDataRecovery.Service
{
    /// <summary>
    /// The older screens' registration: 003's state (an account or a licence code) and the licence wrapper 003 uses.
    /// </summary>
    [Export(typeof(IRegisterService))]
    public class RegisterService : IRegisterService
    {
        readonly RegisterCore _core = RegisterCore.Instance();

        public RegisterService()
        {
            _core.CheckRegisterValidEvent += (s, result) =>
            {
                RegisterResult = result;
                CheckRegisterEvent?.Invoke(this, result);
            };
        }

        public RegisterResult RegisterResult { get; private set; } = RegisterResult.NeedRegister;

        public event CheckRegisterValidEventHandler CheckRegisterEvent;
        public event EventHandler UnregisterEvent;
        public event EventHandler RegistrationFailed;

        public bool IsRegisted() => NewRegisterBuyHelper.IsRegisted || _core.IsRegsitered();

        public void Check(bool checkNet) => _core.CheckRegisterInfoValid(false);

        public bool Register(string name, string code)
        {
            bool ok = _core.Register(name, code);
            if (!ok)
                RegistrationFailed?.Invoke(this, EventArgs.Empty);
            return ok;
        }

        public string GetName() => _core.GetRegEmail();

        public string GetCode() => _core.GetRegCode();

        public int GetUsedDeviceCount() => _core.GetUsedDeviceCount();

        /// <summary>This machine's id: its name, as the device list of the licence holds machines.</summary>
        public string GetDeviceID() => Environment.MachineName;

        public bool AddDeviceID(string deviceID)
        {
            _core.AddDeviceID(deviceID);
            return _core.ExistDeviceID(deviceID);
        }

        public bool ExistDeviceID(string deviceID) => _core.ExistDeviceID(deviceID);

        public LicenceInfo GetLicenceInfo() => _core.GetLicenceInfo();

        public void Unregister()
        {
            _core.RemoveRegisterInfo();
            UnregisterEvent?.Invoke(this, EventArgs.Empty);
        }

        public void Dispose()
        {
        }
    }
}
