/*
 * Describes one storage run of a file (offset, start, size) and packs it into a compact
 * variable-width record. Compress writes a tag byte followed by each value in 1, 2, 4 or 8 bytes;
 * UnCompress reads the tag to learn those widths and returns the record length with the value,
 * which the two Parse methods use to step through a buffer of concatenated records. DiskFile keeps
 * its storage list in this packed form.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace DataRecoveryParser.Models
{
    [ProtoContract]
    public class StorageInfo
    {
        [ProtoMember(1, DataFormat = DataFormat.FixedSize)]
        /// <summary>
        /// 偏移量
        /// </summary>
        public ulong Offset { set; get; }
        [ProtoMember(2, DataFormat = DataFormat.FixedSize)]
        /// <summary>
        /// 起始位置
        /// </summary>
        public ulong Start { set; get; }
        [ProtoMember(3, DataFormat = DataFormat.FixedSize)]
        /// <summary>
        /// 大小
        /// </summary>
        public ulong Size { set; get; }

		public static byte[] Compress(StorageInfo storage)
		{
            var offsetData = GetCompressData(storage.Offset);
            var startData = GetCompressData(storage.Start);
            var sizeData = GetCompressData(storage.Size);

            // Tag layout: bits 0 and 1 hold the offset's width code, bits 2 and 3 the start's,
            // bits 4 and 5 the size's. E.g. Offset 10, Start 300, Size 70000 give codes 0, 1, 2,
            // tag 0 + 4 + 32 = 36, and a 1 + 1 + 2 + 4 = 8-byte record.
            byte[] data = new byte[1 + offsetData.Item2 + startData.Item2 + sizeData.Item2];
            data[0] = (byte)(offsetData.Item1 + startData.Item1 * 4 + sizeData.Item1 * 16);
            // Values are copied in BitConverter byte order, which is the machine's own; Extract
            // reads them back with the same order.
            offsetData.Item3.CopyTo(data, 1);
            startData.Item3.CopyTo(data, 1 + offsetData.Item2);
            sizeData.Item3.CopyTo(data, 1 + offsetData.Item2 + startData.Item2);
            return data;
        }

        public static Tuple<byte, StorageInfo> UnCompress(byte[] data, int offset)
        {
            byte tag = data[offset];
            //上述数据包支持的最大数量为0xFF-1个，后续如果有需要可以进行自由扩充
            byte offsetLength = GetLengthFromTag(tag, 0);
            byte startLength = GetLengthFromTag(tag, 1);
            byte sizeLength = GetLengthFromTag(tag, 2);

            var storage = new StorageInfo()
            {
                Offset = Extract(offsetLength, data, offset + 1),
                Start = Extract(startLength, data, offset + 1 + offsetLength),
                Size = Extract(sizeLength, data, offset + 1 + offsetLength + startLength)
            };
            // The length is at most 1 + 3 × 8 = 25, so it fits in the byte returned.
            return Tuple.Create<byte, StorageInfo>((byte)(1 + offsetLength + startLength + sizeLength), storage);
        }

        private static Tuple<byte, byte, byte[]> GetCompressData(ulong value)
        {
            //min:1 max <= 255
            //min:2 max <= 0xFFFF
            //min:4 max <= 0xFFFFFFFF
            //min:8 max
            if (value > UInt32.MaxValue)
            {
                // The tuple is (width code for the tag, byte count, bytes); e.g. 255 still takes
                // one byte while 256 takes two.
                return Tuple.Create<byte, byte, byte[]>(0x3, 0x8, BitConverter.GetBytes(value));
            }
            else if (value > UInt16.MaxValue)
            {
                return Tuple.Create<byte, byte, byte[]>(0x2, 0x4, BitConverter.GetBytes((uint)value));
            }
            else if (value > Byte.MaxValue)
            {
                return Tuple.Create<byte, byte, byte[]>(0x1, 0x2, BitConverter.GetBytes((ushort)value));
            }
            return Tuple.Create<byte, byte, byte[]>(0x0, 0x1, new byte[] { (byte)value });
        }

        //index代表偏移量第一个为偏移量，第二个为起始位置，第三个为大小
        private static byte GetLengthFromTag(uint tag, int index)
        {
            uint length = 0;
            if (index == 0) //第一个数字为偏移量
            {
                length = tag & 0x3;
            }
            else if (index == 1) //第二个数字为起始位置
            {
                length = tag & 0xC;
                length >>= 2;
            }
            else if (index == 2) //第三个数字为大小
            {
                length = tag & 0x30;
                length >>= 4;
            }

            // Maps the two-bit code back to a width: code 3 means 8 bytes, 2 means 4, 1 means 2
            // and 0 means 1. Bits 6 and 7 of the tag are never read.
            if (length == 3)
            {
                return 8;
            }
            else if (length == 2)
            {
                return 4;
            }
            else if (length == 1)
            {
                return 2;
            }
            else
            {
                return 1;
            }
        }

        private static ulong Extract(int size, byte[] data, int offset)
        {
            ulong value = 0;
            if (size == 8)
            {
                // Reading past the buffer end throws from BitConverter or the array index, so a
                // truncated record fails rather than yielding a value.
                value = BitConverter.ToUInt64(data, offset);
            }
            else if (size == 4)
            {
                value = BitConverter.ToUInt32(data, offset);
            }
            else if (size == 2)
            {
                value = BitConverter.ToUInt16(data, offset);
            }
            else if (size == 1)
            {
                value = data[offset];
            }
            else
            {
                // GetLengthFromTag only returns 1, 2, 4 or 8, so UnCompress never reaches this
                // branch.
                throw new Exception("Unexpected");
            }
            return value;
        }

        public static List<List<ulong>> ParseStoragesData(byte[] data)
        {
            // A null or empty buffer gives an empty list here, whereas ParseStoragesDataToList
            // gives null for the same input.
            if (data == null || data.Length == 0)
            {
                return new List<List<ulong>>();
            }

            List<List<ulong>> res = new List<List<ulong>>();
            int index = 0;
            while (index < data.Length)
            {
                var record = UnCompress(data, index);
                // Advancing by the record's own length is what keeps the loop aligned on the next
                // tag byte.
                index += record.Item1;
                // Each run becomes a three-item list in the order offset, start, size.
                List<ulong> item = new List<ulong>();
                item.Add(record.Item2.Offset);
                item.Add(record.Item2.Start);
                item.Add(record.Item2.Size);
                res.Add(item);
            }

            return res;
        }

        public static List<StorageInfo> ParseStoragesDataToList(byte[] data)
        {
            if (data == null || data.Length == 0)
            {
                return null;
            }

            List<StorageInfo> res = new List<StorageInfo>();
            int index = 0;
            while (index < data.Length)
            {
                var record = UnCompress(data, index);
                index += record.Item1;
                res.Add(record.Item2);
            }

            return res;
        }
    }
}
