using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using AnyDataRecovery.Config;
using AnyDataRecovery.Dialogs;
using AnyDataRecovery.ViewModels;
using AnyDataRecovery.Views;
using CYSAREX.Language;
using DataRecoveryParser.Helper;
using DataRecoveryParser.Models;
using DllWrapper.Weblog;
using IxdeNia.Helpers;

namespace AnyDataRecovery.Helper
{
    /// <summary>
    /// The recover command of the result and preview screens: the free limit, the save folder, and
    /// the progress window over DataParser's recovery.
    /// </summary>
    public static class RecoveryHelper
    {
        /// <summary>
        /// Recovers these files to a folder the user chooses; the folder opens when they are done.
        /// </summary>
        public static void Recover(IEnumerable<DiskFile> files)
        {
            var list = files?.Where(f => f != null).Distinct().ToList();
            if (list == null || list.Count == 0)
                return;
            if (!CanRecover())
                return;
            string folder = FolderRecoveryDialog.ChooseFolder();
            if (string.IsNullOrEmpty(folder))
                return;
            var previous = SetRecoveryFiles(list, folder);
            try
            {
                var model = new RecoveryProgressVM
                {
                    CompletedAction = code =>
                    {
                        if (code == 1)
                            Process.Start("explorer.exe", $"\"{folder}\"");
                    }
                };
                new RecoveryProgressWindow(model).ShowDialog();
            }
            finally
            {
                var restore = new HashSet<DiskFile>(previous);
                foreach (var file in DataParseHelper.FileDic.Values)
                    file.IsChecked = restore.Contains(file);
            }
        }

        /// <summary>
        /// The free limit, with the limit dialog's offer to buy.
        /// </summary>
        public static bool CanRecover()
        {
            return CanRecover(OfferPurchase);
        }

        /// <summary>
        /// The free limit: an unregistered copy recovers nothing. It is offered the purchase, and
        /// goes on only if it is registered afterwards (what 003's RegisterHelper.IsRegsitered asks).
        /// </summary>
        public static bool CanRecover(Action offerPurchase)
        {
            if (WebLog.Instance().IsRegsitered())
                return true;
            offerPurchase();
            return WebLog.Instance().IsRegsitered();
        }

        /// <summary>
        /// Makes these files the checked ones, which DataParser recovers, and the folder the save
        /// folder; gives back the files that were checked before.
        /// </summary>
        public static List<DiskFile> SetRecoveryFiles(List<DiskFile> files, string folder)
        {
            var chosen = new HashSet<DiskFile>(files);
            var previous = DataParseHelper.FileDic.Values.Where(f => f.IsChecked == true).ToList();
            foreach (var file in DataParseHelper.FileDic.Values)
                file.IsChecked = chosen.Contains(file);
            GlobalParameters.SaveFolder = folder;
            GlobalParameters.RecoveredFilesType = RecoveredType.None;
            return previous;
        }

        static void OfferPurchase()
        {
            var language = LanguageService.Instance;
            if (RecoveryLimitDialog.ShowDialog(language.GetString("RecoveryLimitText"), language.GetString("RecoveryLimitBuy")))
                RalvoTraPurchaseBaseHelper.ShowPurchaseDialog();
        }
    }
}
