/*
 * Selects recovered disk files by turning filter choices into numeric filter keys, looking those
 * keys up in the shared DataParseHelper.FilterKeyFileDic index to get file ids, and resolving the
 * ids through DataParseHelper.FileDic. GetFilterConditions goes the other way and splits one
 * packed key back into its five filter fields. The Add* methods fill a caller-supplied
 * SafeDictionary keyed by file id, using TryAdd so a file reached through several keys is stored
 * once. Modify-time choices split into full buckets, whose files are added directly, and partial
 * buckets, whose files are kept only if their modify time falls inside the selected custom window.
 * Every public method swallows exceptions, so a failure gives an empty or partly filled result
 * instead of an error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ProtoBuf;

using DataRecoveryParser.Models;
using DataRecoveryParser.Models.Filter;

namespace DataRecoveryParser.Helper.Filter
{
    /// <summary>
    /// Stateless extension helpers; the only data they read lives in DataParseHelper's static
    /// dictionaries, so lookups return nothing until those are populated.
    /// </summary>
    public static class FilterHelper
    {
        /// <summary>
        /// Unpacks a combined filter key by masking it with each enum's All value, which treats All
        /// as the bit range owned by that field.
        /// </summary>
        public static FilterConditions GetFilterConditions(this int filterKey)
        {
            FilterConditions conditions = new FilterConditions()
            {
                FileStatus = FilterFileStatusType.All,
                FileFormat = FilterFileFormatType.All,
                FileSize = FilterFileSizeType.All,

                CreateTime = FilterCreateTimeType.All,
                ModifyTime = FilterModifyTimeType.All,

            };

            // Masking and casting cannot throw, so every default above is replaced; a key with no
            // bits inside a field's mask gives that enum's zero value, not All.
            try
            {
                // FilterFileStatusType 1F
                conditions.FileStatus = (FilterFileStatusType)(filterKey & (int)FilterFileStatusType.All);

                // FilterFileFormatType 3FE0
                conditions.FileFormat = (FilterFileFormatType)(filterKey & (int)FilterFileFormatType.All);

                // FilterFileSizeType 1FC000
                conditions.FileSize = (FilterFileSizeType)(filterKey & (int)FilterFileSizeType.All);

                // FilterCreateTimeType 3E00000
                conditions.CreateTime = (FilterCreateTimeType)(filterKey & (int)FilterCreateTimeType.All);

                // FilterModifyTimeType F8000000
                conditions.ModifyTime = (FilterModifyTimeType)(filterKey & (int)FilterModifyTimeType.All);
            }
            catch
            {

            }

            return conditions;
        }

        /// <summary>
        /// Concatenates the id lists stored under each requested key, in the order of keys, without
        /// removing duplicates, so an id filed under two keys appears twice.
        /// </summary>
        public static List<int> GetValues(this SafeDictionary<int, List<int>> keyFileIds, List<int> keys)
        {
            List<int> fileIds = new List<int>();
            try
            {
                // A null or empty dictionary or key list returns a new empty list, never null.
                if(keyFileIds == null || keyFileIds.Count == 0 || keys == null || keys.Count == 0)
                {
                    return fileIds;
                }

                foreach(int key in keys)
                {
                    List<int> ids;
                    // A missing key leaves ids null, and that key is then skipped.
                    keyFileIds.TryGetValue(key, out ids);
                    if (ids != null && ids.Count > 0)
                    {
                        fileIds.AddRange(ids);
                    }
                }
            }
            catch
            {

            }

            // If an exception interrupts the loop, the ids gathered so far are still returned.
            return fileIds;
        }

        /// <summary>
        /// Returns true as soon as one key maps to a non-empty id list; takes a plain Dictionary
        /// rather than the SafeDictionary used by GetValues.
        /// </summary>
        public static bool HasValues(this Dictionary<int, List<int>> keyFileIds, List<int> keys)
        {
            try
            {
                if (keyFileIds == null || keyFileIds.Count == 0)
                {
                    return false;
                }

                // A null keys list throws here; the catch then makes the method return false.
                foreach (int key in keys)
                {
                    if (keyFileIds.ContainsKey(key) && keyFileIds[key].Count > 0)
                    {
                        return true;
                    }
                    else
                    {
                        continue;
                    }
                }
            }
            catch
            {

            }

            return false;
        }


        /// <summary>
        /// Adds files matching status, format and size whose modify time matches the selected
        /// modify-time filters, with create time fixed to all buckets.
        /// </summary>
        public static void AddFilterFormatFiles(this SafeDictionary<int, DiskFile> filterFileDict, FilterFileStatusType fileStatus, FilterFileFormatType fileFormat, FilterFileSizeType fileSize, List<DateTimeFilter> modifyTimeFilters)
        {
            try
            {
                // Item1 holds the modify-time buckets covered in full, Item2 those covered only in
                // part, whose files need a per-file date check.
                Tuple<FilterModifyTimeType, FilterModifyTimeType> modifyTypeRange = FilterTimeRangeHelper.GetFilterTimeRange(modifyTimeFilters, false) as Tuple<FilterModifyTimeType, FilterModifyTimeType>;
                // Create time is fixed to all buckets with no partial part, so only the
                // modify-time values decide which branch below runs.
                FilterCreateTimeType createTimeFull = FilterCreateTimeType.All;
                FilterCreateTimeType createTimePartial = FilterCreateTimeType.None;

                FilterModifyTimeType modifyTimeFull = modifyTypeRange.Item1;
                FilterModifyTimeType modifyTimePartial = modifyTypeRange.Item2;

                // Without a selected Customized filter both bounds come from DateTime.Now at call
                // time, so the window is essentially a single instant.
                DateTime modifyStartTime = DateTime.Now;
                DateTime modifyEndTime = DateTime.Now;

                DateTimeFilter modifyTimeFilter = modifyTimeFilters.Find(o => o.IsSelected && o.Name == DateTimeType.Customized);
                if (modifyTimeFilter != null)
                {
                    modifyStartTime = modifyTimeFilter.StartTime;
                    modifyEndTime = modifyTimeFilter.EndTime;
                }

                // Nothing is added when neither full nor partial modify-time buckets are selected.
                if (modifyTypeRange == null || createTimeFull == FilterCreateTimeType.None && createTimePartial == FilterCreateTimeType.None ||
                       modifyTimeFull == FilterModifyTimeType.None && modifyTimePartial == FilterModifyTimeType.None)
                {
                    return;
                }
                else if (createTimePartial == FilterCreateTimeType.None && modifyTimePartial == FilterModifyTimeType.None)
                {
                    List<int> filterKeys = FilterKeyGenerator.GetFilterKeys(fileStatus, fileFormat, fileSize, createTimeFull, modifyTimeFull);
                    Parallel.ForEach(GetValues(DataParseHelper.FilterKeyFileDic, filterKeys), o =>
                    {
                        DiskFile file = DataParseHelper.FileDic[o];
                        filterFileDict.TryAdd(file.Id, file);
                    });
                    return;
                }

                if (!(createTimePartial == FilterCreateTimeType.None && modifyTimePartial == FilterModifyTimeType.None))
                {
                    List<int> filterKeys = new List<int>();
                    List<int> windowCheckedKeys = new List<int>();



                    if (createTimePartial != FilterCreateTimeType.None && modifyTimePartial != FilterModifyTimeType.None)
                    {

                        FilterCreateTimeType allCreateTimeType = createTimeFull | createTimePartial;
                        FilterModifyTimeType allModifyTimeType = modifyTimeFull | modifyTimePartial;

                        //All create Time Types filter files
                        List<int> allCreateFilterKeys = FilterKeyGenerator.GetFilterKeys(fileStatus, fileFormat, fileSize, allCreateTimeType, allModifyTimeType);

                        // Create Time Types filter files
                        filterKeys = FilterKeyGenerator.GetFilterKeys(fileStatus, fileFormat, fileSize, createTimeFull, modifyTimeFull);

                        // Keeps only the keys reachable through the partial buckets, since files
                        // under the full keys are added unchecked at the end.
                        windowCheckedKeys = allCreateFilterKeys.Except(filterKeys).ToList();

                        Parallel.ForEach(GetValues(DataParseHelper.FilterKeyFileDic, windowCheckedKeys).AsParallel(), o =>
                        {
                            {
                                DiskFile file = DataParseHelper.FileDic[o];
                                DateTime? modifyData = DataParseHelper.TimestampToDataTime(file.Modify_time);
                                // The bounds are inclusive; if the timestamp converts to null,
                                // both lifted comparisons are false and the file is left out.
                                if (modifyData >= modifyStartTime && modifyData <= modifyEndTime)
                                {
                                    filterFileDict.TryAdd(file.Id, file);
                                }
                            }
                        });
                    }
                    else if (modifyTimePartial != FilterModifyTimeType.None)
                    {
                        // Modify Time Types filter files
                        filterKeys = FilterKeyGenerator.GetFilterKeys(fileStatus, fileFormat, fileSize, createTimeFull, modifyTimeFull);

                        // Files under the partial modify buckets are added only when their modify
                        // time lies inside the custom window.
                        windowCheckedKeys = FilterKeyGenerator.GetFilterKeys(fileStatus, fileFormat, fileSize, createTimeFull, modifyTimePartial);

                        Parallel.ForEach(GetValues(DataParseHelper.FilterKeyFileDic, windowCheckedKeys), o =>
                        {
                            {
                                DiskFile file = DataParseHelper.FileDic[o];
                                DateTime? modifyData = DataParseHelper.TimestampToDataTime(file.Modify_time);
                                if (modifyData >= modifyStartTime && modifyData <= modifyEndTime)
                                {
                                    filterFileDict.TryAdd(file.Id, file);
                                }
                            }
                        });

                    }

                    // Full-bucket files are added last; TryAdd ignores any id already added by the
                    // window check.
                    Parallel.ForEach(GetValues(DataParseHelper.FilterKeyFileDic, filterKeys), o =>
                    {
                        DiskFile file = DataParseHelper.FileDic[o];
                        filterFileDict.TryAdd(file.Id, file);
                    });

                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Adds deep-scan results, meaning tag-identified and RAW files, that match format, size,
        /// tag selections and modify time, split into full and partial modify buckets like
        /// AddFilterFormatFiles.
        /// </summary>
        public static void AddDeepScanFiles(this SafeDictionary<int, DiskFile> filterFileDict, FilterFileStatusType fileStatus, FilterFileFormatType fileFormat, FilterFileSizeType fileSize, List<TagFilter> tagsSelects, List<DateTimeFilter> modifyTimeFilters)
        {
            try
            {
                Tuple<FilterModifyTimeType, FilterModifyTimeType> modifyTypeRange = FilterTimeRangeHelper.GetFilterTimeRange(modifyTimeFilters, false) as Tuple<FilterModifyTimeType, FilterModifyTimeType>;

                FilterModifyTimeType modifyTimeFull = modifyTypeRange.Item1;
                FilterModifyTimeType modifyTimePartial = modifyTypeRange.Item2;

                DateTime modifyStartTime = DateTime.Now;
                DateTime modifyEndTime = DateTime.Now;

                DateTimeFilter modifyTimeFilter = modifyTimeFilters.Find(o => o.IsSelected && o.Name == DateTimeType.Customized);
                if (modifyTimeFilter != null)
                {
                    modifyStartTime = modifyTimeFilter.StartTime;
                    modifyEndTime = modifyTimeFilter.EndTime;
                }

                {
                    // Returns without adding anything when no modify-time bucket is selected at
                    // all.
                    if (modifyTypeRange == null || (modifyTimeFull == FilterModifyTimeType.None && modifyTimePartial == FilterModifyTimeType.None))
                    {
                        return;
                    }

                    // Flags are tested with a full-mask comparison, so each status bit must be set
                    // in fileStatus for its file set to be considered.
                    if (modifyTimeFull != FilterModifyTimeType.None)
                    {
                        if ((fileStatus & FilterFileStatusType.TagFiles) == FilterFileStatusType.TagFiles)
                        {
                            filterFileDict.AddFilterTagsFiles(fileFormat, fileSize, tagsSelects ,modifyTimeFull);
                        }
                        if ((fileStatus & FilterFileStatusType.RAWFiles) == FilterFileStatusType.RAWFiles)
                        {
                            // RAW files are added only when no tags are selected; for example,
                            // status Tag|RAW with one tag chosen adds tag files only.
                            if (tagsSelects == null || tagsSelects.Count < 1)
                            {
                                filterFileDict.AddRAWFilterFiles(fileFormat, fileSize, modifyTimeFull);
                            }
                        }
                    }

                    // Without partial buckets the full-bucket pass above is the whole result.
                    if (modifyTimePartial == FilterModifyTimeType.None)
                    {
                        return;
                    }

                    if ((fileStatus & FilterFileStatusType.TagFiles) == FilterFileStatusType.TagFiles)
                    {
                        // Partial-bucket candidates go into a temporary dictionary first so that
                        // only those passing the window check reach filterFileDict.
                        SafeDictionary<int, DiskFile> modifyFilterFileDict = new SafeDictionary<int, DiskFile>();
                        modifyFilterFileDict.AddFilterTagsFiles(fileFormat, fileSize, tagsSelects, modifyTimePartial);

                        Parallel.ForEach(modifyFilterFileDict.Values, o =>
                        {
                            DateTime? modifyData = DataParseHelper.TimestampToDataTime(o.Modify_time);
                            // Same inclusive window as above; a null converted time fails both
                            // comparisons.
                            if (modifyData >= modifyStartTime && modifyData <= modifyEndTime)
                            {
                                filterFileDict.TryAdd(o.Id, o);
                            }
                        });
                    }
                    if ((fileStatus & FilterFileStatusType.RAWFiles) == FilterFileStatusType.RAWFiles)
                    {
                        if (tagsSelects == null || tagsSelects.Count < 1)
                        {
                            SafeDictionary<int, DiskFile> modifyFilterFileDict = new SafeDictionary<int, DiskFile>();
                            // Same tag rule as the full pass: RAW files count only when no tags
                            // are selected.
                            modifyFilterFileDict.AddRAWFilterFiles(fileFormat, fileSize, modifyTimePartial);

                            Parallel.ForEach(modifyFilterFileDict.Values, o =>
                            {
                                DateTime? modifyData = DataParseHelper.TimestampToDataTime(o.Modify_time);
                                if (modifyData >= modifyStartTime && modifyData <= modifyEndTime)
                                {
                                    filterFileDict.TryAdd(o.Id, o);
                                }
                            });
                        }
                    }
                }



            }
            catch
            {
            }

        }


        /// <summary>
        /// Finds files across existing, tag and RAW statuses that share the given extension and
        /// whose size lies within minSize and maxSize inclusive, over all create and modify times.
        /// </summary>
        public static List<DiskFile> GetSimilarScanFiles(FilterFileFormatType fileFormat, FilterFileSizeType fileSizeType, string extension, ulong? minSize, ulong? maxSize)
        {
            List<DiskFile> dataDiskFiles = new List<DiskFile>();
            try
            {
                List<int> filterKeys = FilterKeyGenerator.GetFilterKeys(FilterFileStatusType.ExistingFiles | FilterFileStatusType.TagFiles | FilterFileStatusType.RAWFiles, fileFormat, fileSizeType, FilterCreateTimeType.All, FilterModifyTimeType.All);
                List<int> values = DataParseHelper.FilterKeyFileDic.GetValues(filterKeys);

                // Runs sequentially, so results keep the key-then-id order that GetValues
                // produced.
                foreach (int o in values)
                {
                    DiskFile file = DataParseHelper.FileDic[o];

                    // Extension matching ignores case; a null minSize or maxSize makes its lifted
                    // comparison false, so no file is returned.
                    if (file.Extension.Equals(extension, StringComparison.OrdinalIgnoreCase) && file.Size >= minSize && file.Size <= maxSize)
                    {
                        dataDiskFiles.Add(file);
                    }
                }
            }
            catch
            {

            }

            // An exception, such as a file with a null Extension, ends the scan and returns the
            // files matched so far.
            return dataDiskFiles;
        }

        /// <summary>
        /// Adds tag-identified files for one modify-time type, with create time fixed to Today when
        /// building keys; when tags are given, a file must match one of them.
        /// </summary>
        static void AddFilterTagsFiles(this SafeDictionary<int, DiskFile> filterFileDict, FilterFileFormatType fileFormat, FilterFileSizeType fileSize, List<TagFilter> tagsSelects , FilterModifyTimeType modifyTimeType)
        {
            List<int> filterKeys = FilterKeyGenerator.GetFilterKeys(FilterFileStatusType.TagFiles, fileFormat, fileSize, FilterCreateTimeType.Today, modifyTimeType);
            List<int> values = DataParseHelper.FilterKeyFileDic.GetValues(filterKeys);

            if(tagsSelects == null || tagsSelects.Count < 1)
            {
                // Without tag selections every file under the keys is added.
                Parallel.ForEach(values, o =>
                {
                    DiskFile file = DataParseHelper.FileDic[o];
                    filterFileDict.TryAdd(file.Id, file);
                });
            }
            else
            {
                // Maps each tag type to the set of selected names; every entry in tagsSelects
                // counts, because its selection flag is not read here.
                Dictionary<TagsType, Dictionary<string, bool>> tagsDict = new Dictionary<TagsType, Dictionary<string, bool>>();

                tagsSelects.ForEach(o =>

                {
                    if (!tagsDict.ContainsKey(o.TagsType))
                    {
                        tagsDict.Add(o.TagsType, new Dictionary<string, bool>());
                    }

                    // Duplicate selections collapse into one entry, and name lookups use the
                    // default case-sensitive string comparison.
                    if (!tagsDict[o.TagsType].ContainsKey(o.Name))
                    {
                        tagsDict[o.TagsType].Add(o.Name, false);
                    }
                });

                // tagsDict is fully built before this parallel pass, which only reads it.
                Parallel.ForEach(values, o =>
                {
                    DiskFile file = DataParseHelper.FileDic[o];
                    // Files whose tag type is None or whose tag name is blank never match a
                    // selection.
                    if (file.TagType != TagsType.None && tagsDict.ContainsKey(file.TagType)
                        && !string.IsNullOrWhiteSpace(file.TagName) && tagsDict[file.TagType].ContainsKey(file.TagName))
                    {
                        filterFileDict.TryAdd(file.Id, file);
                    }
                });
            }
        }

        /// <summary>
        /// Adds every RAW file under the keys for the given format, size and modify-time type, with
        /// create time fixed to Today as in AddFilterTagsFiles.
        /// </summary>
        static void AddRAWFilterFiles(this SafeDictionary<int, DiskFile> filterFileDict, FilterFileFormatType fileFormat, FilterFileSizeType fileSize, FilterModifyTimeType modifyTimeType)
        {
            List<int> filterKeys = FilterKeyGenerator.GetFilterKeys(FilterFileStatusType.RAWFiles, fileFormat, fileSize, FilterCreateTimeType.Today, modifyTimeType);
            List<int> values = DataParseHelper.FilterKeyFileDic.GetValues(filterKeys);

            Parallel.ForEach(values, o =>
            {
                DiskFile file = DataParseHelper.FileDic[o];
                // TryAdd keeps a single entry when the same id comes from more than one key.
                filterFileDict.TryAdd(file.Id, file);
            });
        }
    }
}
