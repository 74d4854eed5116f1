/*
 * Converts recovery data to bytes and text. ToProtoBuf builds a RecoveryFileInfo request for one
 * DiskFile on a DiskPartition and encodes it with protobuf-net through Serialize, which Derialize
 * reverses. The JSON helpers use ServiceStack.Text, whose global settings the static constructor
 * sets once, before any member here runs: nulls are written and enums appear as integers.
 */
using DataRecoveryParser.Models;
using ProtoBuf;
using System.IO;
using ServiceStack;
using ServiceStack.Text;
using System.Linq;

namespace DataRecoveryParser.Helper
{
    public static class SerializableHelper
    {
        static SerializableHelper()
        {
            JsConfig.IncludeNullValues = true;
            JsConfig.TreatEnumAsInteger = true;
        }

        public static byte[] ToProtoBuf(this DiskFile file, DiskPartition part, string destPath)
        {
            // 处理存储信息
            System.Collections.Generic.List<StorageInfo> storages = null;
            // When storage data is present it must parse to at least one extent, or no request is
            // built and null is returned. A null FileStoragesData leaves Storage null.
            if(file.FileStoragesData != null)
            {
                var extents = StorageInfo.ParseStoragesData(file.FileStoragesData);
                if (extents.Count == 0)
                {
                    return null;
                }
                // Each parsed extent is read by position as offset, start and size.
                storages = extents.Select(p => {
                    return new StorageInfo
                    {
                        Offset = p[0],
                        Start = p[1],
                        Size = p[2]
                    };
                }).ToList();
            }

            // For external partitions the first MountPoint.Length characters of SourcePath are
            // replaced by MountPoint, so mount "E:\" and source "F:\x.jpg" give "E:\x.jpg".
            // Thumbnail scans are skipped, and the passed DiskFile itself is changed.
            if (part.IsExternal)
            {
                if (!string.IsNullOrWhiteSpace(file.SourcePath) && !string.IsNullOrWhiteSpace(file.MountPoint))
                {
                    if(file.ScanType != FileScanType.FILE_INFO_THUMB_SCAN)
                    {
                        if (!file.SourcePath.StartsWith(file.MountPoint, System.StringComparison.OrdinalIgnoreCase))
                        {
                            file.SourcePath = file.MountPoint + file.SourcePath.Substring(file.MountPoint.Length);
                        }
                    }
                }
            }

            // Size uses .Value, which throws InvalidOperationException when the file has no size,
            // while missing create and modify times default to 0.
            var request = new RecoveryFileInfo
            {
                Type = RecoveryFileType.IOS_FILE_TYPE_FILE,
                Size = file.Size.Value,
                Dest = destPath,
                SourcePath = file.SourcePath,
                CreateTime = file.Create_time ?? 0,
                ModifyTime = file.Modify_time ?? 0,
                Storage = storages,
                DeviceId = part.DeviceId,
                IsUsedDiskId = part.IsUsedDiskId,
                Name = part.Name,
                DiskOffset = part.DiskOffset,
                TotalSize = part.TotalSize,
                FreeSize = part.FreeSize,
                BlockSize = part.BlockSize
            };
            return request.Serialize();
        }

        public static byte[] Serialize<T>(this T obj)
        {
            using (var ms = new MemoryStream())
            {
                Serializer.Serialize<T>(ms, obj);
                return ms.ToArray();
            }
        }

        public static T Derialize<T>(this byte[] buffer) where T : class
        {
            using (var ms = new MemoryStream(buffer))
            {
                ms.Seek(0, SeekOrigin.Begin);
                // The buffer must hold bytes written by Serialize for the same type T.
                return Serializer.Deserialize<T>(ms);
            }
        }

        public static string SerializeJson(this object obj)
        {
            if(obj == null)
            {
                return null;
            }
            return obj.ToJson();
        }

        public static string SerializeJsonCaseName(this object obj)
        {
            var config = new Config()
            {
                TextCase = TextCase.CamelCase
            };
            // JsConfig.With applies camelCase only inside this using scope, leaving the global
            // settings untouched afterwards; a null obj gives null.
            using (JsConfig.With(config))
            {
                return obj?.ToJson();
            }
        }

        public static T DerializeJson<T>(this string json) where T : class
        {
            // A null string gives null instead of being passed to the parser.
            if(json == null)
             {
                return null;
            }
            return json.FromJson<T>();
        }
    }
}
