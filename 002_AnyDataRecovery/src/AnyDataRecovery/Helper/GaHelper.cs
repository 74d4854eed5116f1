using System;
using System.Collections.Generic;
using AnyDataRecovery;
using AnyDataRecovery.Helper;
using DataRecoveryParser.Models;
using AnyDataRecovery.ViewModel;
using AnyDataRecovery.Models;
using System.Collections.Concurrent;
using DataRecoveryParser;
using AnyDataRecovery.DataBase.DataBaseOption;
using GalaSoft.MvvmLight.Messaging;
using System.Windows;
using System.Windows.Controls;
using TS.Common;
using CYSAREX.Language;
using TS.MsgSupport;
using IxdeNia;
using TS.Common.Events;
using TS.Common.Helpers;
using TS.Common.Structures;
using TS.Common.TSException;

namespace AnyDataRecovery.Helper
{
    /// <summary>
    /// Static holder for the analytics site, registration state and dimension string. The state is
    /// shared across the whole process.
    /// </summary>
    public static class GaHelper
    {
        public static string Site { get; private set; }

        public static string Dimension { get; private set; }
        public static bool IsRegistered { get; private set; }
        public static int Pid { get; private set; }
        public static string Account { get; private set; }

        /// <summary>
        /// Process bitness: 32 when pointers are 4 bytes, otherwise 64.
        /// </summary>
        private static readonly int s_isPro = IntPtr.Size == 4 ? 32 : 64;
        private static string s_sessionId = null;
        private static string s_clientId = null;
        private static long s_currentTime = 0L;

        private static int s_createScanCount = 0;
        private static string s_IsScanned = null;

        /// <summary>
        /// Case-insensitive, so trademark casing does not matter. Each key maps to itself, so the
        /// table only tests whether a trademark is known.
        /// </summary>
        private static readonly Dictionary<string, string> s_siteDic = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            {Trademark.GarviTix_WIN, Trademark.GarviTix_WIN},
            {Trademark.GarroLix_WIN, Trademark.GarroLix_WIN},
            {Trademark.TordaDor_WIN, Trademark.TordaDor_WIN},
            {Trademark.Syromex_WIN, Trademark.Syromex_WIN},
            {Trademark.Syromexalliance_WIN, Trademark.Syromexalliance_WIN},
            { Trademark.PeldabexAnyDataRecovery, Trademark.PeldabexAnyDataRecovery},
            {Trademark.Peldabex_WIN, Trademark.Peldabex_WIN},
            { Trademark.ObvitraUndelete, Trademark.ObvitraUndelete},
            { Trademark.GaltaVia, Trademark.GaltaVia},
            { Trademark.DaldetraAnyDataRecovery, Trademark.DaldetraAnyDataRecovery},
            { Trademark.Lorbelio, Trademark.Lorbelio},
            {Trademark.IxraLioAnyDataRecovery, Trademark.IxraLioAnyDataRecovery},
        };

        static GaHelper()
        {
            string site;
            // Any trademark missing from the table gets the fixed placeholder site instead.
            if (!s_siteDic.TryGetValue($"{MainAssemblyHelper.Trademark}", out site))
            {
                site = "GT-XXXXXXX";
            }
            Site = site;
            s_IsScanned = null;
        }



        private static readonly Dictionary<GAction, uint> s_actionPurpose = new Dictionary<GAction, uint>();

        public static void InitPipe(string exeDir, Version exeVersion)
        {
        }

        public static void UpdateGAInfo()
        {
            // Codes other than "2" and "1" leave every property as it was. Before the first
            // matching call, that means false, 0 and null.
            switch (ToolConstants.Registered.Code)
            {
                case "2":
                    IsRegistered = true;
                    Pid = ToolConstants.Registered.SubProductCode;
                    Account = ToolConstants.Registered.Email;
                    // For example, product code 5 gives "IsRegistered=True$PID=5$Account="
                    // followed by the email.
                    Dimension = String.Format("IsRegistered={0}$PID={1}$Account={2}", IsRegistered, Pid, Account);
                    break;
                case "1":
                    IsRegistered = false;
                    Pid = 0;
                    // Unregistered users report the literal text "NULL" rather than a null
                    // account.
                    Account = "NULL";
                    Dimension = String.Format("IsRegistered={0}", IsRegistered);
                    break;
            }
        }

        public static void SendGA(GACategory category, GAction action, string label = "Null", bool isSync = false, bool isExit = false)
        {
            // A single label becomes a one-entry dictionary whose key and value are both the
            // label.
            SendGA(category, action, new Dictionary<string, string>() { { label, label } }, isSync, isExit);
        }

        public static void SendGA(GACategory category, GAction action, Dictionary<string,string> labels, bool isSync = false, bool isExit = false)
        {
            // Forwards with default function name and event type, and a core step of -1.
            GaHelper.SendGA(GACoreFuncName.Default, GACoreEventType.Default, -1, category, action, labels, isSync, isExit);
        }

        public static void SendGA(GACoreFuncName funcName, GACoreEventType eventType, int coreStep, GACategory category, GAction action, Dictionary<string, string> labels, bool isSync = false, bool isExit = false)
        {
            GaHelper.SendGANew(funcName, eventType, coreStep, category, action, labels, isSync, isExit);
        }

        public static void SendGANew(GACoreFuncName funcName, GACoreEventType eventType, int coreStep, GACategory category, GAction action, Dictionary<string, string> labels, bool isSync = false, bool isExit = false)
        {
        }

        public static void SendGA(string ga4ID, string category, string action, string label, string dimension, bool isSync = false)
        {
           
        }

        public static void UpdateLoginState(bool isLogin)
        {
        }
    }
}
