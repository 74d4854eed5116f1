using System.Collections.Generic;
using DataRecoveryParser.Models;

namespace AnyDataRecovery.Helper
{
    public static class SortHelper
    {
        /// <summary>
        /// Always returns 0, so every item is inserted at the front of the list.
        /// </summary>
        public static int GetSortInsertIndex(IList<DiskFolder> array, DiskFolder insertItem)
        {
            return 0;
        }
    }
}
