/*
 * Runs keyword searches through the shared search manager on the UI thread and reports the results
 * with KeywordSearchDoneEvent.
 */
using AnyDataRecovery.Helper;
using AppService.Core;
using DataRecoveryDLL;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows.Documents;
using System.Windows.Threading;
using TS.UI.UIBase;

namespace AnyDataRecovery.Manager
{
    [Export(typeof(IKeywordSearchingManager))]
    class KeywordSearchingManager : ViewModelBase,IKeywordSearchingManager
    {
        private ISearchManager _searchManger;

        private List<IItemInfoBase> result;

        /// <summary>
        /// search completed event
        /// </summary>
        public event KeywordSearchDone KeywordSearchDoneEvent;

        /// <summary>
        /// Queues the search with BeginInvoke and returns at once; the search, the result swap and
        /// the event then run on the dispatcher, and handlers receive the list returned by
        /// GetResult.
        /// </summary>
        public void SearchContentAssociationKeyword(string keywordName)
        {
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                result.Clear();             
                _searchManger.StartSearch(keywordName);              
                result = _searchManger.GetResult();
                if (KeywordSearchDoneEvent != null)
                {
                    KeywordSearchDoneEvent(this,result);
                }

            }));

        } 

        public KeywordSearchingManager()
        {
            // The search manager is taken from the singleton once, at construction.
            _searchManger = SearchManager.Instance().GetSearchManager();
            result = new List<IItemInfoBase>();
        }
       
    }
}
