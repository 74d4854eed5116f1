/*
 * Turns recovered files and filter selections into filter flag values and one integer key per
 * file. The single-file methods sort a DiskFile into status, format, size, create-time and
 * modify-time buckets, and GetFilterKey passes all five buckets to
 * FilterKeyGenerator.GetAccurateFilterKey. The selection methods map option values through static
 * dictionaries or switches, and each list overload ORs the per-element results onto a None
 * default, so several choices become one combined flag value. A "recent N days" choice widens into
 * the union of all narrower day buckets, so newer files also match. Test fills a key-indexed
 * dictionary with random numbers in a loop that never ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using DataRecoveryParser.Models;
using DataRecoveryParser.Models.Filter;
using System.Diagnostics;

namespace DataRecoveryParser.Helper.Filter
{
    /// <summary>
    /// The class holds only static extension methods, on DiskFile, ulong?, the option enums and
    /// lists of them, so callers can chain conversions such as file.GetFilterKey() or
    /// selected.GetFilterFileSize().
    /// </summary>
    public static class FilterConverter
    {
        #region var&const

        /// <summary>
        /// Binary units in bytes. The products are computed as int and then widened to ulong;
        /// 1024^3 = 1073741824 still fits in int. Because MB and KB are ulong, expressions like 500
        /// * MB below are computed in ulong.
        /// </summary>
        private static readonly ulong GB = 1024 * 1024 * 1024;
        private static readonly ulong MB = 1024 * 1024;
        private static readonly ulong KB = 1024;

        /// <summary>
        /// The None defaults are the starting value that the list overloads OR onto. They are also
        /// returned for an empty list, a null list, or an option with no mapping.
        /// </summary>
        private static readonly FilterFileFormatType _defFileFormatType = FilterFileFormatType.None;

        private static readonly FilterFileStatusType _defFileStatusType = FilterFileStatusType.None;

        private static readonly FilterFileSizeType _defFileSizeType = FilterFileSizeType.None;

        private static readonly FilterCreateTimeType _defCreateTimeType = FilterCreateTimeType.None;

        private static readonly FilterModifyTimeType _defModifyTimeType = FilterModifyTimeType.None;

        /// <summary>
        /// Maps each folder category option to its format flag. A FolderType missing from this
        /// table makes GetFilterFileFormat(FolderType) return None.
        /// </summary>
        private static readonly Dictionary<FolderType, FilterFileFormatType> _dictFileFormatType = new Dictionary<FolderType, FilterFileFormatType>()
        {
            {FolderType.AllType, FilterFileFormatType.All},
            {FolderType.Photo, FilterFileFormatType.Photo},
            {FolderType.Document, FilterFileFormatType.Document},
            {FolderType.Video, FilterFileFormatType.Video},
            {FolderType.Audio, FilterFileFormatType.Audio},
            {FolderType.Archive, FilterFileFormatType.Archive},
            {FolderType.Mail, FilterFileFormatType.Email},
            {FolderType.WebFile, FilterFileFormatType.WebFile},
            {FolderType.Other, FilterFileFormatType.Others},
            {FolderType.NoExtension, FilterFileFormatType.NoExt}
        };

        /// <summary>
        /// Maps each file status option to its status flag. Unlisted values fall back to None.
        /// </summary>
        private static readonly Dictionary<FileStatusType, FilterFileStatusType> _dictFileStatusType = new Dictionary<FileStatusType, FilterFileStatusType>()
        {
            {FileStatusType.AllStatus, FilterFileStatusType.All},
            {FileStatusType.ExistFile, FilterFileStatusType.ExistingFiles},
            {FileStatusType.FileWithTag, FilterFileStatusType.TagFiles},
            {FileStatusType.DeleteFile, FilterFileStatusType.DeleteFiles},
            {FileStatusType.LostLocation, FilterFileStatusType.LostFiles},
            {FileStatusType.RawFile, FilterFileStatusType.RAWFiles}
        };

        /// <summary>
        /// Maps each size range option one to one onto the size bucket flag that
        /// GetFilterFileSize(DiskFile) assigns to files.
        /// </summary>
        private static readonly Dictionary<FileSizeType, FilterFileSizeType> _dictFileSizeType = new Dictionary<FileSizeType, FilterFileSizeType>()
        {
            {FileSizeType.AllSize, FilterFileSizeType.All},
            {FileSizeType.Size_0_512KB, FilterFileSizeType.Size0_512K},
            {FileSizeType.Size_512KB_1MB, FilterFileSizeType.Size512K_1M},
            {FileSizeType.Size_1MB_10MB, FilterFileSizeType.Size1M_10M},
            {FileSizeType.Size_10MB_100MB, FilterFileSizeType.Size10M_100M},
            {FileSizeType.Size_100MB_500MB, FilterFileSizeType.Size100M_500M},
            {FileSizeType.Size_500MB_1GB, FilterFileSizeType.Size500M_1G},
            {FileSizeType.Size_Greater_1GB, FilterFileSizeType.Size1GMore},
        };
        #endregion

        #region 单文件过滤

        /// <summary>
        /// 获取文件对应按扫过滤Key
        /// </summary>
        public static int GetFilterKey(this DiskFile diskFile, bool isDeepScan = false)
        {
            // A null file yields key 0 instead of going through the bucket methods.
            if (diskFile == null)
            {
                return 0;
            }
            FilterFileStatusType status = diskFile.GetFilterFileStatus(isDeepScan);
            FilterFileFormatType format = diskFile.GetFilterFileFormat();
            FilterFileSizeType size = diskFile.GetFilterFileSize();
            // In a deep scan the create-time bucket is forced to Today, whatever the file's own
            // create time is. The modify time is still computed from the file.
            FilterCreateTimeType createTime = isDeepScan ? FilterCreateTimeType.Today : diskFile.GetFilterCreateTime();
            FilterModifyTimeType modifyTime = diskFile.GetFilterModifiedTime();

            // The five bucket values together decide the key, so files that share all five buckets
            // get the same key.
            return FilterKeyGenerator.GetAccurateFilterKey(status, format, size, createTime, modifyTime);
        }

        /// <summary>
        /// 获取文件对应过滤状态
        /// </summary>
        public static FilterFileStatusType GetFilterFileStatus(this DiskFile diskFile, bool isDeepScan = false)
        {
            // In a deep scan, status depends only on tagging. Lost, existing and deleted are not
            // told apart, and every untagged file counts as RAW.
            if (isDeepScan)
            {
                // Both conditions must hold. A file with a TagType but a blank or whitespace
                // TagName still falls to RAWFiles.
                if (diskFile.TagType != TagsType.None && !string.IsNullOrWhiteSpace(diskFile.TagName))
                {
                    return FilterFileStatusType.TagFiles;
                }
                else
                {
                    return FilterFileStatusType.RAWFiles;
                }
            }
            else
            {
                // A lost location is checked first, so a lost file is reported as LostFiles even
                // when IsExist is true. A null file also counts as lost here.
                if (diskFile == null || diskFile.IsLostLocation)
                {
                    return FilterFileStatusType.LostFiles;
                }
                else
                {
                    if (diskFile.IsExist)
                    {
                        return FilterFileStatusType.ExistingFiles;
                    }
                    else
                    {
                        return FilterFileStatusType.DeleteFiles;
                    }
                }
            }
        }

        /// <summary>
        /// 获取文件对应过滤格式
        /// </summary>
        public static FilterFileFormatType GetFilterFileFormat(this DiskFile diskFile)
        {
            // A null file is classed as Others instead of None, so it still lands in a real format
            // bucket.
            if (diskFile == null)
            {
                return FilterFileFormatType.Others;
            }
            else
            {
                return diskFile.FolderType.GetFilterFileFormat();
            }
        }

        /// <summary>
        /// 获取文件对应过滤大小
        /// </summary>
        public static FilterFileSizeType GetFilterFileSize(this DiskFile diskFile)
        {
            if (diskFile == null)
            {
                // A null file goes into the smallest bucket, the same as a zero-length file.
                return FilterFileSizeType.Size0_512K;
            }
            else
            {
                // A file with no size is treated as 0 bytes and ends in Size0_512K.
                ulong length = diskFile.Size ?? 0;

                // Thresholds are tested from largest to smallest, and each lower bound is
                // inclusive. For example, 524288 bytes (512 KB) gives Size512K_1M, 524287 gives
                // Size0_512K, and exactly 1073741824 bytes gives Size1GMore.
                if (length >= GB)
                {
                    return FilterFileSizeType.Size1GMore;
                }

                if (length >= 500 * MB)
                {
                    return FilterFileSizeType.Size500M_1G;
                }

                if (length >= 100 * MB)
                {
                    return FilterFileSizeType.Size100M_500M;
                }

                if (length >= 10 * MB)
                {
                    return FilterFileSizeType.Size10M_100M;
                }

                if (length >= MB)
                {
                    return FilterFileSizeType.Size1M_10M;
                }

                if (length >= 512 * KB)
                {
                    return FilterFileSizeType.Size512K_1M;
                }

                return FilterFileSizeType.Size0_512K;
            }
        }

        /// <summary>
        /// 获取文件对应过滤大小(意味着需要大于该大小条件)
        /// </summary>
        public static FilterFileSizeType GetFilterFileSize(this ulong? fileSize)
        {
            // Same bucketing as the DiskFile overload, applied to a bare size value. Null is
            // treated as 0, so it gives Size0_512K.
            ulong length = fileSize ?? 0;

            if (length >= GB)
            {
                return FilterFileSizeType.Size1GMore;
            }

            if (length >= 500 * MB)
            {
                return FilterFileSizeType.Size500M_1G;
            }

            if (length >= 100 * MB)
            {
                return FilterFileSizeType.Size100M_500M;
            }

            if (length >= 10 * MB)
            {
                return FilterFileSizeType.Size10M_100M;
            }

            if (length >= MB)
            {
                return FilterFileSizeType.Size1M_10M;
            }

            if (length >= 512 * KB)
            {
                return FilterFileSizeType.Size512K_1M;
            }

            return FilterFileSizeType.Size0_512K;
        }
        
        /// <summary>
        /// 获取文件对应过滤创建时间
        /// </summary>
        public static FilterCreateTimeType GetFilterCreateTime(this DiskFile diskFile)
        {
            // A missing create time, or a null file, gets its own DayNull bucket. The "recent N
            // days" selections below never include this bucket.
            if (diskFile == null || diskFile.Create_time == null)
            {
                return FilterCreateTimeType.DayNull;
            }
            else
            {
                // The day count is unsigned, so it cannot be negative. It is compared from the
                // widest range down: 45 days gives Day30More, 7 gives Day7_30, 3 gives Day1_7, and
                // 0 gives Today.
                ulong days = DataParseHelper.GetCreateDaysBeforeScan(diskFile);

                if (days >= 30)
                {
                    return FilterCreateTimeType.Day30More;
                }

                if (days >= 7)
                {
                    return FilterCreateTimeType.Day7_30;
                }

                if (days >= 1)
                {
                    return FilterCreateTimeType.Day1_7;
                }

                return FilterCreateTimeType.Today;
            }
        }

        /// <summary>
        /// 获取文件对应过滤修改时间
        /// </summary>
        public static FilterModifyTimeType GetFilterModifiedTime(this DiskFile diskFile)
        {
            // A missing modify time, or a null file, gets DayNull. Like the create-time bucket, it
            // only matches an All-style selection.
            if (diskFile == null || diskFile.Modify_time == null)
            {
                return FilterModifyTimeType.DayNull;
            }
            else
            {
                // The same thresholds as for create time, inclusive at 30, 7 and 1 days. For
                // example, exactly 30 days gives Day30More and 1 day gives Day1_7.
                ulong days = DataParseHelper.GetModifyDaysBeforeScan(diskFile);

                if (days >= 30)
                {
                    return FilterModifyTimeType.Day30More;
                }

                if (days >= 7)
                {
                    return FilterModifyTimeType.Day7_30;
                }

                if (days >= 1)
                {
                    return FilterModifyTimeType.Day1_7;
                }

                return FilterModifyTimeType.Today;
            }
        }
        #endregion

        #region 多文件过滤

        /// <summary>
        /// 获取对应过滤格式
        /// </summary>
        public static FilterFileFormatType GetFilterFileFormat(this FolderType folderType)
        {
            // Lookup with fallback. A FolderType with a table entry returns its mapped flag, and
            // anything else returns the None default.
            FilterFileFormatType result = _defFileFormatType;
            if (_dictFileFormatType.ContainsKey(folderType))
            {
                return _dictFileFormatType[folderType];
            }
            return result;
        }

        /// <summary>
        /// 获取对应过滤状态
        /// </summary>
        public static FilterFileStatusType GetFilterFileStatus(this FileStatusType fileStatus)
        {
            // Same lookup pattern for status. An unmapped FileStatusType gives None, and None adds
            // nothing when ORed in a list.
            FilterFileStatusType result = _defFileStatusType;
            if (_dictFileStatusType.ContainsKey(fileStatus))
            {
                return _dictFileStatusType[fileStatus];
            }
            return result;
        }

        /// <summary>
        /// 获取对应过滤大小
        /// </summary>
        public static FilterFileSizeType GetFilterFileSize(this FileSizeType fileSize)
        {
            // Same lookup pattern for size. Each option maps to exactly one bucket, so choosing
            // several ranges needs the list overload.
            FilterFileSizeType result = _defFileSizeType;
            if (_dictFileSizeType.ContainsKey(fileSize))
            {
                return _dictFileSizeType[fileSize];
            }
            return result;
        }

        /// <summary>
        /// 获取对应过滤创建时间
        /// 全部： 此条件下创建时间的状态必定为全部
        /// 今天： 今天+之后的Keys
        /// 近7天： 近7天 + 今天 + 之后的Keys
        /// 近30天： 近30天 + 近7天 + 今天 + 之后的Keys
        /// </summary>
        public static FilterCreateTimeType GetFilterCreateTime(this DateTimeType createTime)
        {
            // Option values without a case, and Customized, leave the result at None. The caller
            // has to handle custom date ranges some other way.
            FilterCreateTimeType result = _defCreateTimeType;
            switch (createTime)
            {
                case DateTimeType.AllDate:
                    result = FilterCreateTimeType.All;
                    break;
                case DateTimeType.Today:
                    result = FilterCreateTimeType.Today;
                    break;
                case DateTimeType.Recent7Days:
                    // "Recent 7 days" is the union of the buckets for 0 days and 1 to 6 days. A
                    // file 7 or more days old, or one with no create time, does not match.
                    result = FilterCreateTimeType.Today | FilterCreateTimeType.Day1_7;
                    break;
                case DateTimeType.Recent30Days:
                    // "Recent 30 days" adds the 7 to 29 day bucket to the 7-day union. Day30More
                    // and DayNull stay excluded.
                    result = FilterCreateTimeType.Today | FilterCreateTimeType.Day1_7 | FilterCreateTimeType.Day7_30;
                    break;
                case DateTimeType.Customized:
                    result = _defCreateTimeType;
                    break;
            }
            return result;
        }

        /// <summary>
        /// 获取对应过滤修改时间
        /// 全部： 此条件下修改时间的状态必定为全部
        /// 今天： 今天+之后的Keys
        /// 近7天： 近7天 + 今天 + 之后的Keys
        /// 近30天： 近30天 + 近7天 + 今天 + 之后的Keys
        /// </summary>
        public static FilterModifyTimeType GetFilterModifyTime(this DateTimeType modifyTime)
        {
            // Mirrors the create-time switch, using the modify-time flags. Customized and unlisted
            // options give None.
            FilterModifyTimeType result = _defModifyTimeType;
            switch (modifyTime)
            {
                case DateTimeType.AllDate:
                    result = FilterModifyTimeType.All;
                    break;
                case DateTimeType.Today:
                    result = FilterModifyTimeType.Today;
                    break;
                case DateTimeType.Recent7Days:
                    // Same widening as for create time: Today plus the 1 to 6 day bucket.
                    result = FilterModifyTimeType.Today | FilterModifyTimeType.Day1_7;
                    break;
                case DateTimeType.Recent30Days:
                    result = FilterModifyTimeType.Today | FilterModifyTimeType.Day1_7 | FilterModifyTimeType.Day7_30;
                    break;
                case DateTimeType.Customized:
                    result = _defModifyTimeType;
                    break;
            }
            return result;
        }
        #endregion

        #region 封装的List类型过滤条件转换

        /// <summary>
        /// 获取对应过滤格式
        /// </summary>
        public static FilterFileFormatType GetFilterFileFormat(this List<FolderType> folderTypes)
        {
            FilterFileFormatType result = _defFileFormatType;
            // An empty or null selection gives None, not All. Callers must decide what "nothing
            // selected" means.
            if (folderTypes == null || folderTypes.Count == 0)
            {
                return result;
            }
            // Each option is mapped, then ORed in. Duplicates change nothing because OR is
            // idempotent; for example, [Photo, Video, Photo] gives Photo | Video.
            folderTypes.ForEach(o =>
            {
                result |= o.GetFilterFileFormat();
            });
            return result;
        }

        /// <summary>
        /// 获取对应过滤状态
        /// </summary>
        public static FilterFileStatusType GetFilterFileStatus(this List<FileStatusType> fileStatuses)
        {
            FilterFileStatusType result = _defFileStatusType;
            if (fileStatuses == null || fileStatuses.Count == 0)
            {
                return result;
            }
            // Statuses are combined the same way; an unmapped status adds None, which changes
            // nothing.
            fileStatuses.ForEach(o =>
            {
                result |= o.GetFilterFileStatus();
            });
            return result;
        }

        /// <summary>
        /// 获取对应过滤大小
        /// </summary>
        public static FilterFileSizeType GetFilterFileSize(this List<FileSizeType> fileSizes)
        {
            FilterFileSizeType result = _defFileSizeType;
            if (fileSizes == null || fileSizes.Count == 0)
            {
                return result;
            }
            // For example, choosing the 0-512KB and 1MB-10MB ranges gives Size0_512K | Size1M_10M,
            // which skips the 512K-1M bucket between them.
            fileSizes.ForEach(o =>
            {
                result |= o.GetFilterFileSize();
            });
            return result;
        }

        /// <summary>
        /// 获取对应过滤创建时间
        /// </summary>
        public static FilterCreateTimeType GetFilterCreateTime(this List<DateTimeType> createTimes)
        {
            FilterCreateTimeType result = _defCreateTimeType;
            if (createTimes == null || createTimes.Count == 0)
            {
                return result;
            }
            // If AllDate is among the selections, All is returned at once and the other options
            // are ignored. The modify-time list overload has no such check and ORs
            // FilterModifyTimeType.All in with the others instead.
            if (createTimes.Contains(DateTimeType.AllDate))
            {
                return FilterCreateTimeType.All;
            }
            // Overlapping choices merge naturally. For example, Today with Recent7Days gives Today
            // | Day1_7, the same as Recent7Days alone.
            createTimes.ForEach(o =>
            {
                result |= o.GetFilterCreateTime();
            });
            return result;
        }

        /// <summary>
        /// 获取对应过滤修改时间
        /// </summary>
        public static FilterModifyTimeType GetFilterModifyTime(this List<DateTimeType> modifyTimes)
        {
            FilterModifyTimeType result = _defModifyTimeType;
            if (modifyTimes == null || modifyTimes.Count == 0)
            {
                return result;
            }
            // Each modify-time option is widened through GetFilterModifyTime(DateTimeType) before
            // being ORed in, so Customized adds nothing.
            modifyTimes.ForEach(o =>
            {
                result |= o.GetFilterModifyTime();
            });
            return result;
        }

        #endregion

        #region 过滤条件列表转换

        /// <summary>
        /// 获取对应过滤格式
        /// </summary>
        public static FilterFileFormatType GetFilterFileFormat(this List<FilterFileFormatType> formatTypes)
        {
            // These lists already hold filter flags, so each element is ORed in directly with no
            // mapping step. An empty list still gives None.
            FilterFileFormatType result = _defFileFormatType;
            if (formatTypes == null || formatTypes.Count == 0)
            {
                return result;
            }
            formatTypes.ForEach(o =>
            {
                result |= o;
            });
            return result;
        }

        /// <summary>
        /// 获取对应过滤状态
        /// </summary>
        public static FilterFileStatusType GetFilterFileStatus(this List<FilterFileStatusType> fileStatuses)
        {
            FilterFileStatusType result = _defFileStatusType;
            if (fileStatuses == null || fileStatuses.Count == 0)
            {
                return result;
            }
            // Status flags are ORed as given. The result is only as wide as the flags supplied.
            fileStatuses.ForEach(o =>
            {
                result |= o;
            });
            return result;
        }

        /// <summary>
        /// 获取对应过滤大小
        /// </summary>
        public static FilterFileSizeType GetFilterFileSize(this List<FilterFileSizeType> fileSizes)
        {
            FilterFileSizeType result = _defFileSizeType;
            if (fileSizes == null || fileSizes.Count == 0)
            {
                return result;
            }
            // Size flags are ORed as given. Combined flags already in the list keep all their
            // bits.
            fileSizes.ForEach(o =>
            {
                result |= o;
            });
            return result;
        }

        /// <summary>
        /// 获取对应过滤创建时间
        /// </summary>
        public static FilterCreateTimeType GetFilterCreateTime(this List<FilterCreateTimeType> createTimes)
        {
            FilterCreateTimeType result = _defCreateTimeType;
            if (createTimes == null || createTimes.Count == 0)
            {
                return result;
            }
            // Create-time flags are ORed as given. Unlike the DateTimeType list overload, no check
            // for All is made first.
            createTimes.ForEach(o =>
            {
                result |= o;
            });
            return result;
        }

        /// <summary>
        /// 获取对应过滤修改时间
        /// </summary>
        public static FilterModifyTimeType GetFilterModifyTime(this List<FilterModifyTimeType> modifyTimes)
        {
            FilterModifyTimeType result = _defModifyTimeType;
            if (modifyTimes == null || modifyTimes.Count == 0)
            {
                return result;
            }
            // Modify-time flags are ORed as given, onto the None default.
            modifyTimes.ForEach(o =>
            {
                result |= o;
            });
            return result;
        }
        #endregion

        #region 测试方法
        /// <summary>
        /// The loop has no exit, so calling this method blocks the calling thread forever and keeps
        /// filling memory.
        /// </summary>
        public static void Test()
        {
            Stopwatch sw = Stopwatch.StartNew();

            Dictionary<int, List<int>> dict = new Dictionary<int, List<int>>();
            // The dictionary starts with one empty list per key returned by
            // FilterKeyGenerator.GetFilterKeys for FilterFileStatusType.All. Dictionary.Add throws
            // if that list repeats a key.
            List<int> keys = FilterKeyGenerator.GetFilterKeys(FilterFileStatusType.All);
            keys.ForEach(o =>
            {
                dict.Add(o, new List<int>());
            });

            sw.Restart();
            Random r = new Random();
            int j = 0;
            while(true)
            {
                // Each pass picks 0 to 9 random keys, and for each one adds 0 to 99 random values
                // below 1000000.
                int k = r.Next(10);
                int l = r.Next(100);
                int m = 0;
                for (int i = 0; i < k; i++)
                {
                    int index = r.Next(keys.Count);
                    int key = keys[index];
                    // Adds a missing key before indexing into it, so dict[key] below cannot throw.
                    if (!dict.ContainsKey(key))
                    {
                        dict.Add(key, new List<int>());
                    }
                    List<int> nums = new List<int>();
                    for (int n = 0; n < l; n++)
                    {
                        nums.Add(r.Next(1000000));
                    }
                    nums.ForEach(o =>
                    {
                        dict[key].Add(o);
                    });
                    // m counts the values added in this pass, and j keeps the running total across
                    // passes.
                    m += nums.Count;
                }
                j += m;
                // The stopwatch is restarted every pass, so it only ever measures the time since
                // the last restart.
                sw.Restart();
            }
        }
        #endregion
    }
}
