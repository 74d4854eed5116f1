/*
 * Format filter flags in bits 5 to 13: each category is 1 << (Begin + n) for n from 0 to 8, and
 * All ORs the nine. Status flags use bits 0 to 4, sizes 14 to 20, create times 21 to 25 and modify
 * times 27 to 31, so no two filter enums share a bit.
 */
using System;
using System.ComponentModel;
namespace DataRecoveryParser.Models.Filter
{
    [Flags]
    public enum FilterFileFormatType
    {
        None = 0,

        /// <summary>
        /// Begin (5) is Photo's bit position, not a flag.
        /// </summary>
        [Description("Begin")]
        Begin = 5,
        /// <summary>
        /// End (13) is the bit position of NoExt, the last flag.
        /// </summary>
        [Description("End")]
        End = 13,

        /// <summary>
        /// 照片
        /// </summary>
        [Description("Photo")]
        Photo = 0x00000001 << Begin,
        /// <summary>
        /// 文档
        /// </summary>
        [Description("Document")]
        Document = 0x00000001 << (Begin + 1),
        /// <summary>
        /// 视频
        /// </summary>
        [Description("Video")]
        Video = 0x00000001 << (Begin + 2),
        /// <summary>
        /// 音频
        /// </summary>
        [Description("Audio")]
        Audio = 0x00000001 << (Begin + 3),
        /// <summary>
        /// 压缩包
        /// </summary>
        [Description("Archive")]
        Archive = 0x00000001 << (Begin + 4),
        /// <summary>
        /// 邮件文件
        /// </summary>
        [Description("Email")]
        Email = 0x00000001 << (Begin + 5),
        /// <summary>
        /// 网页
        /// </summary>
        [Description("Web")]
        WebFile = 0x00000001 << (Begin + 6),
        /// <summary>
        /// 其他
        /// </summary>
        [Description("Others")]
        Others = 0x00000001 << (Begin + 7),
        /// <summary>
        /// 无后缀名文件
        /// </summary>
        [Description("No extension")]
        NoExt = 0x00000001 << (Begin + 8),

        /// <summary>
        /// 所有格式
        /// </summary>
        [Description("Any format")]
        All = Photo | Document | Video | Audio | Archive | Email | WebFile | Others | NoExt,
    }
}
