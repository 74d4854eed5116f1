/*
 * Signed byte tag kinds: 0 for none, then artist, camera model and last editor.
 */
using System;

namespace DataRecoveryParser.Models
{
    [Flags]
    public enum TagsType : sbyte
    {
        None = 0,
        Artists,    //作者
        Camera,     //相机型号
        LastEditor, //最后保存者
    }
}
