using System;
using System.IO;
using MsgSupportService;
using ProtoBuf;
using Xunit;

namespace AnyDataRecovery.Tests.Relay
{
    public class GAPipeMsgWireTests
    {
        [Fact]
        public void TagsAndFixed32FieldsMatchTheContract()
        {
            GAPipeMsg msg = new GAPipeMsg { GAType = GAType.CoreFunc, IsSync = true, IsExit = true, IsLogin = true,
                Info = new GAInfo { Pid = -2, Category = "c", StepNum = 3 } };
            MemoryStream stream = new MemoryStream();
            Serializer.Serialize(stream, msg);
            // 1 varint 3; 2 bytes { 1 fixed32 -2; 2 "c"; 11 fixed32 3 }; 3, 4, 5 varint 1.
            Assert.Equal("08-03-12-0D-0D-FE-FF-FF-FF-12-01-63-5D-03-00-00-00-18-01-20-01-28-01", BitConverter.ToString(stream.ToArray()));
            stream.Position = 0;
            GAPipeMsg back = Serializer.Deserialize<GAPipeMsg>(stream);
            Assert.Equal(-2, back.Info.Pid);
            Assert.Equal(3, back.Info.StepNum);
        }
    }
}
