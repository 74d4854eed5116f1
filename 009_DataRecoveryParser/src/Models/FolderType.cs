/*
 * Byte-backed file category choices: 0 for all types, then 1 to 9 from photo to no extension.
 * These are the same categories as FilterFileFormatType, but with video before document.
 */
using System.ComponentModel;

namespace DataRecoveryParser.Models
{
    public enum FolderType : byte
    {
        [Description("文件管理(所有格式类型)")]
        AllType = 0,
        [Description("文件管理(照片)")]
        Photo,
        [Description("文件管理(视频)")]
        Video,
        [Description("文件管理(文档)")]
        Document,
        [Description("文件管理(音频)")]
        Audio,
        [Description("文件管理(压缩文件)")]
        Archive,
        [Description("文件管理(邮件)")]
        Mail,
        [Description("文件管理(网页)")]
        WebFile,
        [Description("文件管理(其他文件)")]
        Other,
        [Description("文件管理(无后缀)")]
        NoExtension
    }
}
