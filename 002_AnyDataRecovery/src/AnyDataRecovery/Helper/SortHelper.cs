using System.Collections.Generic;
using DataRecoveryParser.Models;

namespace AnyDataRecovery.Helper
{
    public static class SortHelper
    {
        /// <summary>
        /// The index that keeps a list sorted by name (ignoring case) when the item is inserted there,
        /// after any items of the same name.
        /// </summary>
        public static int GetSortInsertIndex(IList<DiskFolder> array, DiskFolder insertItem)
        {
            int low = 0, high = array.Count;
            while (low < high)
            {
                int middle = (low + high) / 2;
                if (string.Compare(array[middle].FileName, insertItem.FileName, System.StringComparison.OrdinalIgnoreCase) <= 0)
                    low = middle + 1;
                else
                    high = middle;
            }
            return low;
        }
    }
}
