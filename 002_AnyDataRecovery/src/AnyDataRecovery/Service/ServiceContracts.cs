/*
 * Declares the service contracts for languages, link building, licence registration and usage
 * logging. ILanguageService is initialized from a language folder, switches between
 * LanguageCulture entries and raises LanguageChanged. The registration and web log services are
 * both disposable, so whoever creates them must dispose them.
 */
using System;
using System.Collections.Generic;

namespace AnyDataRecovery.Service
{
    /// <summary>
    /// Chooses which kind of page GetLinkString builds for a given site and language name.
    /// </summary>
    public enum LinkType
    {
        Home = 0,
        Home_Show = 1,
        Help = 2,
        Support = 3,
        Purchase = 4,
        Product = 5,
        CustomerCenter = 6,
        UltData = 7
    }

    public interface ILanguageService
    {
        LanguageCulture CurrentCulture { get; }
        List<LanguageCulture> Cultures { get; }
        void Init(string languageFolder);
        void ChangeLanguage(LanguageCulture language);
        string GetString(string name);
        event EventHandler LanguageChanged;
    }

    public interface ILinkerService
    {
        string GetLinkString(string site, string languageName, LinkType linkType);
    }

    /// <summary>
    /// Besides the return values of its methods, this service reports registration state through
    /// CheckRegisterEvent, UnregisterEvent and RegistrationFailed.
    /// </summary>
    public interface IRegisterService : IDisposable
    {
        DllWrapper.Register.RegisterResult RegisterResult { get; }
        event DllWrapper.Register.CheckRegisterValidEventHandler CheckRegisterEvent;
        event EventHandler UnregisterEvent;
        event EventHandler RegistrationFailed;
        bool IsRegisted();
        void Check(bool checkNet);
        bool Register(string name, string code);
        string GetName();
        string GetCode();
        int GetUsedDeviceCount();
        string GetDeviceID();
        bool AddDeviceID(string deviceID);
        bool ExistDeviceID(string deviceID);
        DllWrapper.Register.LicenceInfo GetLicenceInfo();
        void Unregister();
    }

    public interface IWebLogService : IDisposable
    {
        void AddUserLog(WebLogInfo logInfo);
        int AddUserLogWithResult(WebLogInfo logInfo);
        DllWrapper.Weblog.WeblogWrapper WebLog { get; }
        string UserGUID { get; }
        /// <summary>
        /// Every report field is a plain string, so callers convert numbers and enum values
        /// themselves.
        /// </summary>
        void SendGAReport(string op_id, string product_name, string product_version, string category, string action, string result_lable, string dimension);
    }
}
