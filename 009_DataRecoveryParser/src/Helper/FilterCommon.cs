/*
 * Wraps a Dictionary behind a single lock, so that reads, inserts and removals from several
 * threads all wait on one object, and exposes it through IReadOnlyDictionary. A process-wide flag
 * held in SafeDictionaryConfig decides whether Keys and Values hand out a copied snapshot or the
 * dictionary's own live collections. Every SafeDictionary instance reads that same flag on each
 * call, so setting it affects all instances at once.
 */
using System.Collections.Generic;
using System.Linq;

namespace DataRecoveryParser.Helper
{
    /// <summary>
    /// 安全的Dic
    /// </summary>
    public static class SafeDictionaryConfig
    {
        /// <summary>
        /// Stored as a long holding 0 or 1 rather than a bool, so that the Interlocked.Read and
        /// Interlocked.Exchange overloads for long can guard it; the setter only ever writes one of
        /// those two values.
        /// </summary>
        private static long _valueReadOnly = 0; //模拟bool

        /// <summary>
        /// Keys get之后还可以修改，因多线程关系，Config对象在程序运行期间
        /// 只能设置为true，用于读取Keys时保存数组，这里的实现是不正确的Keys直接操作，但因为Config对象只能设置一次
        /// 没有修改的可能，所以没有问题。
        /// </summary>
        public static bool ValueReadOnly
        {
            get
            {
                return System.Threading.Interlocked.Read(ref _valueReadOnly) == 1 ? true : false;
            }
            set
            {
                System.Threading.Interlocked.Exchange(ref _valueReadOnly, value ? 1 : 0);
            }
        }
    }

    public class SafeDictionary<TKey, TValue> : IReadOnlyDictionary<TKey, TValue>
    {
        /// <summary>
        /// This is not per-instance: it reflects the shared static flag at the moment of each call.
        /// </summary>
        public bool IsReadOnly { get { return SafeDictionaryConfig.ValueReadOnly; } }

        private readonly object _syncRoot = new object();

        readonly Dictionary<TKey, TValue> _innerDic;

        public SafeDictionary()
        {
            _innerDic = new Dictionary<TKey, TValue>();
        }

        public SafeDictionary(IEqualityComparer<TKey> comparer)
        {
            _innerDic = new Dictionary<TKey, TValue>(comparer);
        }

        public TValue this[TKey key]
        {
            get
            {
                lock (_syncRoot)
                {
                    return _innerDic[key];
                }
            }
            set
            {
                lock (_syncRoot)
                {
                    _innerDic[key] = value;
                }
            }
        }

        /// <summary>
        /// 可以在Get Keys之后，调用Remove等修改对象，导致原本得到的Key集合出错
        /// </summary>
        public IEnumerable<TKey> Keys
        {
            get
            {
                lock (_syncRoot)
                {
                    // With the flag set, ToList copies the keys while the lock is held and the
                    // copy is wrapped read-only, so later Remove or Clear calls cannot change what
                    // the caller enumerates. Without the flag, the caller receives the
                    // dictionary's own KeyCollection, which is enumerated after the lock has been
                    // released.
                    return IsReadOnly ? new System.Collections.ObjectModel.ReadOnlyCollection<TKey>(_innerDic.Keys.ToList()) : _innerDic.Keys;
                }
            }
        }

        /// <summary>
        /// 可以在Get Values之后，调用Remove等修改对象，导致原本得到的Value集合出错
        /// </summary>
        public IEnumerable<TValue> Values
        {
            get
            {
                lock (_syncRoot)
                {
                    return IsReadOnly ? new System.Collections.ObjectModel.ReadOnlyCollection<TValue>(_innerDic.Values.ToList()) : _innerDic.Values;
                }
            }
        }

        public bool ContainsKey(TKey key)
        {
            lock (_syncRoot)
            {
                return _innerDic.ContainsKey(key);
            }
        }

        public bool TryAdd(TKey key, TValue value)
        {
            lock (_syncRoot)
            {
                // The check and the Add run inside one lock, so two threads adding the same key
                // cannot both succeed. The second thread sees the key, gets false, and the stored
                // value stays unchanged.
                var ret = !_innerDic.ContainsKey(key);
                if (ret)
                {
                    _innerDic.Add(key, value);
                }
                return ret;
            }
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            lock (_syncRoot)
            {
                return _innerDic.TryGetValue(key, out value);
            }
        }

        public bool TryRemove(TKey key, out TValue value)
        {
            lock (_syncRoot)
            {
                // The value is fetched before removal so the caller receives what was stored. On a
                // missing key, value is default and false is returned.
                var ret = _innerDic.TryGetValue(key, out value);
                if (ret)
                {
                    _innerDic.Remove(key);
                }
                return ret;
            }
        }

        public int Count
        {
            get
            {
                return _innerDic.Count;
            }
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            return ((IEnumerable<KeyValuePair<TKey, TValue>>)_innerDic).GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return ((System.Collections.IEnumerable)_innerDic).GetEnumerator();
        }

        public void Clear()
        {
            lock (_syncRoot)
            {
               _innerDic.Clear();
            }
        }
    }
}
