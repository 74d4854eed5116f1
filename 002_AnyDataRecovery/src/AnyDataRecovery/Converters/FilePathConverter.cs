/*
 * Picks the text shown for a scanned file record from two bound values, a PathType mode and a
 * DiskBase. Tag-organized records take their tag name or a path from GetVirtualPath. Other records
 * choose between FilePath, FileName, VirtualPath, DeletePath and MovePath according to the mode
 * and the scan type. Run rewrites a string using the shared static RulesDict. GetVirtualPath reads
 * the scan type from the current RecoveryJob's option rather than from the record.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Data;
using AnyDataRecovery.Utility;
using DataRecoveryParser.Models;
using DataRecoveryParser.Utility;

namespace AnyDataRecovery.Converters
{
    /// <summary>
    /// 路径转换器
    /// 依据识别方式，修正路径。
    /// <para>穿入两个参数， Value[0] 识别方式。Value[1] 文件路径。</para>
    /// -- Name  只显示文件名（符号）
    /// -- Path  使用 路径 路径字符串。（默认）
    /// -- VirtualPath 去除重复路径，实际显示的最终路径，一般在最后有文件名（变短）
    /// -- Size 仅显示尺寸
    /// -- DeletePath 显示分区名
    /// -- MovePath 显示转移路径
    /// </summary>
    public class FilePathConverter : IMultiValueConverter
    {
        /// <summary>
        /// 符号链接规则字典。
        /// </summary>
        private static readonly Dictionary<string, List<Tuple<PathType, Regex>>> RulesDict = new Dictionary<string, List<Tuple<PathType, Regex>>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Expects exactly two values, in the order mode then record; any other count or types
        /// return null.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if(values == null || values.Length != 2)
                return null;
            if (!(values[0] is PathType))
                return null;
            if (!(values[1] is DiskBase))
                return null;
            var type = (PathType)values[0];
            var disk = values[1] as DiskBase;
            switch (type)
            {
                case PathType.Name:
                    {
                        // Tag-organized records show their tag name. A no-partition scan derives
                        // the name from FilePath through the Name rules, and other scans use
                        // FileName unchanged.
                        if (disk.OrganizeType == FileOrganizeType.Tag)
                            return disk.TagFileName;
                        switch (disk.Type)
                        {
                            case SuperTrash.ScanType.NoPartition:
                                return Run(disk.FilePath, PathType.Name);
                            default:
                                return disk.FileName;
                        }
                    }
                case PathType.Path:
                    {
                        if (disk.OrganizeType == FileOrganizeType.Tag)
                            return GetVirtualPath(disk);
                        switch (disk.Type)
                        {
                            case SuperTrash.ScanType.NoPartition:
                                return disk.FilePath;
                            default:
                                // A non-blank VirtualPath is rewritten by the Path rules; a blank
                                // one is rebuilt by GetVirtualPath.
                                if (!string.IsNullOrWhiteSpace(disk.VirtualPath))
                                    return Run(disk.VirtualPath, PathType.Path);
                                return GetVirtualPath(disk);
                        }
                    }
                case PathType.DeletePath:
                    {
                        switch (disk.OrganizeType)
                        {
                            case FileOrganizeType.Tag:
                                return GetVirtualPath(disk);
                            default:
                                // Passes DeletePath to SafeIO.SubString with start 0 and length 2,
                                // so only its two leading characters are kept, such as the "D:" of
                                // a drive path.
                                return SafeIO.SubString(disk.DeletePath, 0, 2);
                        }
                    }
                case PathType.MovePath:
                    {
                        return disk.MovePath;
                    }
            }
            // Modes without a case above fall back to the raw FilePath.
            return disk.FilePath;
        }

        /// <summary>
        /// With no current job or option, returns FilePath unchanged.
        /// </summary>
        public static string GetVirtualPath(DiskBase data)
        {
            var option = RecoveryJob.CurrentJob?.Option;
            if (option == null)
                return data.FilePath;
            // This value is kept only when the record from a no-partition scan is not a DiskNode.
            string virtualPath = Run("", PathType.Path);
            if (RecoveryJob.CurrentJob != null)
            {
                switch (RecoveryJob.CurrentJob.Option.ScanType)
                {
                    case SuperTrash.ScanType.NoPartition:
                        {
                            var node = data as DiskNode;
                            if (node != null)
                            {
                                // Rebuilds the path from the parent node's name and the node's own
                                // name with SafeIO.Combine, using an empty parent name when the
                                // node has no parent.
                                virtualPath = Run(SafeIO.Combine(node.Parent != null ? node.Parent.Name:"", node.Name), PathType.Path);
                            }
                            break;
                        }
                    default:
                        {
                            virtualPath = Run(data.VirtualPath, PathType.Path);
                            break;
                        }
                }
                return virtualPath;
            }
            virtualPath = Run(data.VirtualPath, PathType.Path);
            return virtualPath;
        }

        /// <summary>
        /// Walks RulesDict in dictionary order. A rule applies only when its key occurs in the
        /// input, ignoring case, and only its regexes tagged with the requested mode are tried.
        /// </summary>
        private static string Run(string input, PathType converter)
        {
            foreach (var rule in RulesDict)
            {
                if (input.IndexOf(rule.Key, StringComparison.OrdinalIgnoreCase) < 0)
                    continue;
                foreach (var tuple in rule.Value)
                {
                    if (tuple.Item1 == converter)
                    {
                        Match match = tuple.Item2.Match(input);
                        // The first successful match wins and yields the text of capture group 2,
                        // so each rule regex needs at least two groups; if nothing matches, the
                        // input is returned as is.
                        if (match.Success)
                            return match.Result("$2");
                    }
                }
            }
            return input;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        public static void Clear()
        {

        }
    }
}
