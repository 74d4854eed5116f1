/*
 * Builds analytics events and passes each one to MsgSupportClient.Send as a GAPipeMsg. The static
 * constructor picks Site once from a table of known trademarks, and UpdateGAInfo fills Pid,
 * Account and Dimension from the registration state. Every outgoing message copies Pid and
 * Account, so they go out as 0 and null until UpdateGAInfo has run. The label-based SendGA
 * overloads funnel into the core-function overload and then into SendGANew, while the GA4 overload
 * and UpdateLoginState build their messages directly. InitPipe only sets the relay executable's
 * path.
 */
using System;
using System.Collections.Generic;
using AnyDataRecovery;
using AnyDataRecovery.Helper;
using DataRecoveryParser.Models;
using AnyDataRecovery.Models;
using System.Collections.Concurrent;
using DataRecoveryParser;
using GalaSoft.MvvmLight.Messaging;
using System.Windows;
using System.Windows.Controls;
using TS.Common;
using CYSAREX.Language;
using TS.MsgSupport;
using MsgSupportService;
using System.IO;
using System.Linq;

namespace AnyDataRecovery.Helper
{
    public static class GaHelper
    {
        public static string Site { get; private set; }

        public static string Dimension { get; private set; }
        public static bool IsRegistered { get; private set; }
        public static int Pid { get; private set; }
        public static string Account { get; private set; }

        /// <summary>
        /// 32 when pointers are 4 bytes (a 32-bit process), 64 otherwise.
        /// </summary>
        private static readonly int s_isPro = IntPtr.Size == 4 ? 32 : 64;
        private static string s_sessionId = null;
        private static string s_clientId = null;
        private static long s_currentTime = 0L;

        private static int s_createScanCount = 0;
        private static string s_IsScanned = null;

        /// <summary>
        /// Case-insensitive lookup where each trademark maps to itself, so a hit both confirms the
        /// trademark is listed and yields the table's own spelling.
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
            // Interpolation turns the trademark into a string, and any value not in the table
            // falls back to a fixed placeholder site.
            if (!s_siteDic.TryGetValue($"{MainAssemblyHelper.Trademark}", out site))
            {
                site = "GT-XXXXXXX";
            }
            Site = site;
            s_IsScanned = null;
        }



        private static readonly Dictionary<GAction, uint> s_actionPurpose = new Dictionary<GAction, uint>();

        /// <summary>
        /// The analytics relay (MsgSupportService.exe) is started from the program's folder.
        /// </summary>
        public static void InitPipe(string exeDir, Version exeVersion)
        {
            MsgSupportClient.ServicePath = Path.Combine(exeDir, "MsgSupportService.exe");
        }

        public static void UpdateGAInfo()
        {
            // Only codes "2" and "1" change anything; any other code keeps the previous values,
            // which start as Pid 0 with null Account and Dimension. Example: code "2" with
            // sub-product 7 gives Dimension "IsRegistered=True$PID=7$Account=" followed by the
            // email.
            switch (ToolConstants.Registered.Code)
            {
                case "2":
                    IsRegistered = true;
                    Pid = ToolConstants.Registered.SubProductCode;
                    Account = ToolConstants.Registered.Email;
                    Dimension = String.Format("IsRegistered={0}$PID={1}$Account={2}", IsRegistered, Pid, Account);
                    break;
                case "1":
                    IsRegistered = false;
                    Pid = 0;
                    // Account becomes the text "NULL", not a null reference.
                    Account = "NULL";
                    Dimension = String.Format("IsRegistered={0}", IsRegistered);
                    break;
            }
        }

        public static void SendGA(GACategory category, GAction action, string label = "Null", bool isSync = false, bool isExit = false)
        {
            // The single label becomes both the key and the value of a one-entry dictionary; when
            // omitted it is the text "Null".
            SendGA(category, action, new Dictionary<string, string>() { { label, label } }, isSync, isExit);
        }

        public static void SendGA(GACategory category, GAction action, Dictionary<string,string> labels, bool isSync = false, bool isExit = false)
        {
            // GACoreFuncName.Null marks a plain event, so SendGANew ignores the event type and the
            // -1 step and sends the event as Multi.
            GaHelper.SendGA(GACoreFuncName.Null, GACoreEventType.Event, -1, category, action, labels, isSync, isExit);
        }

        public static void SendGA(GACoreFuncName funcName, GACoreEventType eventType, int coreStep, GACategory category, GAction action, Dictionary<string, string> labels, bool isSync = false, bool isExit = false)
        {
            GaHelper.SendGANew(funcName, eventType, coreStep, category, action, labels, isSync, isExit);
        }

        /// <summary>
        /// Sends the event to the analytics relay; the action goes without its "{category}_" prefix.
        /// A core-function event carries its function, event type and step.
        /// </summary>
        public static void SendGANew(GACoreFuncName funcName, GACoreEventType eventType, int coreStep, GACategory category, GAction action, Dictionary<string, string> labels, bool isSync = false, bool isExit = false)
        {
            // Replace drops every "{category}_" occurrence, so a category named X with an action
            // named X_Y yields "Y". Label is the first key of labels, or null when labels is null
            // or empty.
            var info = new GAInfo { Pid = Pid, Account = Account, Dimension = Dimension, Category = category.ToString(), Action = action.ToString().Replace($"{category}_", ""), Label = labels?.Keys.FirstOrDefault(), Labels = labels };
            if (funcName != GACoreFuncName.Null)
            {
                info.CoreFuncName = funcName.ToString();
                info.EventType = eventType.ToString();
                info.StepNum = coreStep;
            }
            MsgSupportClient.Send(new GAPipeMsg { GAType = funcName != GACoreFuncName.Null ? GAType.CoreFunc : GAType.Multi, Info = info, IsSync = isSync, IsExit = isExit });
        }

        public static void SendGA(string ga4ID, string category, string action, string label, string dimension, bool isSync = false)
        {
            // Sends the caller's own dimension string instead of the stored Dimension, with no
            // Labels dictionary and no exit flag.
            MsgSupportClient.Send(new GAPipeMsg { GAType = GAType.GA4Id, Info = new GAInfo { Pid = Pid, Account = Account, GA4Id = ga4ID, Category = category, Action = action, Label = label, Dimension = dimension }, IsSync = isSync });
        }

        public static void UpdateLoginState(bool isLogin)
        {
            // Carries only the stored identity and Dimension along with the login flag; category,
            // action and labels are left unset.
            MsgSupportClient.Send(new GAPipeMsg { GAType = GAType.Login, Info = new GAInfo { Pid = Pid, Account = Account, Dimension = Dimension }, IsLogin = isLogin });
        }
    }
}
