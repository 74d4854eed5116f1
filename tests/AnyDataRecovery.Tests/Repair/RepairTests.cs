using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using AnyDataRecovery.Helper;
using Xunit;

namespace AnyDataRecovery.Tests.Repair
{
    /// <summary>
    /// Photos, videos and documents repaired through the program's repair clients and the engine stand-in.
    /// </summary>
    public class RepairTests : IDisposable
    {
        readonly string folder = Path.Combine(Path.GetTempPath(), "adr-repair-" + Guid.NewGuid().ToString("N"));

        public RepairTests()
        {
            AppConfigHelper.Instance.SetAppSettingValue("DataRecoveryParserPath", "DataRecoveryEngine.exe");
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            NamedPipeImageRepair.Instance.Dispose();
            NamedPipeDocRepair.Instance.Dispose();
            NamedPipeVideoRepair.Instance.Dispose();
            Directory.Delete(folder, true);
        }

        string PathOf(string name) => Path.Combine(folder, name);

        static byte[] Segment(byte marker, params byte[] body)
        {
            return new byte[] { 0xFF, marker, (byte)((body.Length + 2) >> 8), (byte)(body.Length + 2) }.Concat(body).ToArray();
        }

        /// <summary>The header of a 640x480 baseline JPEG up to and with its start-of-scan segment.</summary>
        static byte[] JpegHeader(byte tableValue)
        {
            return new byte[] { 0xFF, 0xD8 }
                .Concat(Segment(0xE0, Encoding.ASCII.GetBytes("JFIF\0\u0001\u0001\0\0\u0001\0\u0001\0\0")))
                .Concat(Segment(0xDB, new byte[] { 0 }.Concat(Enumerable.Repeat(tableValue, 64)).ToArray()))
                .Concat(Segment(0xC0, 8, 0x01, 0xE0, 0x02, 0x80, 3, 1, 0x22, 0, 2, 0x11, 0, 3, 0x11, 0))
                .Concat(Segment(0xC4, new byte[] { 0 }.Concat(Enumerable.Repeat((byte)0, 15)).Concat(new byte[] { 1, 0 }).ToArray()))
                .Concat(Segment(0xDA, 3, 1, 0, 2, 0x11, 3, 0x11, 0, 0x3F, 0))
                .ToArray();
        }

        static byte[] ScanData(int seed)
        {
            var random = new Random(seed);
            return Enumerable.Range(0, 4000).Select(_ => (byte)random.Next(0, 0xFF)).ToArray();
        }

        [Fact]
        public void RepairJpg_GivesAPhotoCutOffInItsScanDataItsEndMarker()
        {
            var cut = JpegHeader(3).Concat(ScanData(1)).ToArray();
            File.WriteAllBytes(PathOf("cut.jpg"), cut);
            Assert.True(NamedPipeImageRepair.Instance.IsInCompleteJpg(PathOf("cut.jpg")));

            Assert.Equal(0, NamedPipeImageRepair.Instance.RepairJpg(PathOf("cut.jpg"), PathOf("out/cut.jpg")));

            Assert.Equal(cut.Concat(new byte[] { 0xFF, 0xD9 }), File.ReadAllBytes(PathOf("out/cut.jpg")));
            Assert.False(NamedPipeImageRepair.Instance.IsInCompleteJpg(PathOf("out/cut.jpg")));
        }

        [Fact]
        public void AdvancedRepairJpg_PutsTheHeaderOfASampleFromTheSameCameraBeforeTheScanData()
        {
            var sample = JpegHeader(3).Concat(ScanData(1)).Concat(new byte[] { 0xFF, 0xD9 }).ToArray();
            var header = JpegHeader(3);
            var broken = JpegHeader(3);
            for (int i = 0; i < 40; i++) broken[i] = 0;
            File.WriteAllBytes(PathOf("sample.jpg"), sample);
            File.WriteAllBytes(PathOf("broken.jpg"), broken.Concat(ScanData(2)).Concat(new byte[] { 0xFF, 0xD9 }).ToArray());
            Assert.NotEqual(0, NamedPipeImageRepair.Instance.RepairJpg(PathOf("broken.jpg"), PathOf("plain.jpg")));
            Assert.Equal("", NamedPipeImageRepair.Instance.GetJpegInfo(PathOf("broken.jpg")));

            Assert.Equal(0, NamedPipeImageRepair.Instance.AdvancedRepairJpg(PathOf("sample.jpg"), PathOf("broken.jpg"), PathOf("fixed.jpg")));

            Assert.Equal(header.Concat(ScanData(2)).Concat(new byte[] { 0xFF, 0xD9 }), File.ReadAllBytes(PathOf("fixed.jpg")));
            Assert.Equal("640x480", NamedPipeImageRepair.Instance.GetJpegInfo(PathOf("fixed.jpg")));
        }

        [Fact]
        public void RepairDoc_RepacksTheEntriesOfACutOffDocumentThatCanStillBeRead()
        {
            var random = new Random(3);
            var picture = new byte[20000];
            random.NextBytes(picture);
            using (var file = new FileStream(PathOf("whole.docx"), FileMode.Create))
            using (var zip = new ZipArchive(file, ZipArchiveMode.Create))
            {
                foreach (var part in new[] { "[Content_Types].xml", "_rels/.rels", "word/document.xml" })
                    using (var writer = new StreamWriter(zip.CreateEntry(part).Open()))
                        writer.Write("<?xml version=\"1.0\"?><part name=\"" + part + "\"/>");
                using (var stream = zip.CreateEntry("word/media/image1.png").Open())
                    stream.Write(picture, 0, picture.Length);
            }
            var whole = File.ReadAllBytes(PathOf("whole.docx"));
            File.WriteAllBytes(PathOf("cut.docx"), whole.Take(whole.Length - 5000).ToArray());

            Assert.Equal(0, NamedPipeDocRepair.Instance.RepairDoc(PathOf("cut.docx"), PathOf("out/cut.docx")));

            using (var zip = ZipFile.OpenRead(PathOf("out/cut.docx")))
            {
                Assert.Equal(new[] { "[Content_Types].xml", "_rels/.rels", "word/document.xml" }, zip.Entries.Select(e => e.FullName));
                using (var reader = new StreamReader(zip.GetEntry("word/document.xml").Open()))
                    Assert.Contains("word/document.xml", reader.ReadToEnd());
            }
        }

        static byte[] Box(string type, params byte[][] content)
        {
            var body = content.SelectMany(c => c).ToArray();
            var size = Enumerable.Reverse(BitConverter.GetBytes(body.Length + 8));
            return size.Concat(Encoding.ASCII.GetBytes(type)).Concat(body).ToArray();
        }

        static byte[] Int(int value) => Enumerable.Reverse(BitConverter.GetBytes(value)).ToArray();

        [Fact]
        public void GetVideoInfo_ReadsThePictureSizeAndLengthOfAnMp4()
        {
            var mvhd = Box("mvhd", new byte[12], Int(600), Int(4500), new byte[80]);
            var audio = Box("trak", Box("tkhd", new byte[76], Int(0), Int(0)));
            var video = Box("trak", Box("tkhd", new byte[76], Int(1280 << 16), Int(720 << 16)));
            File.WriteAllBytes(PathOf("clip.mp4"), Box("ftyp", Encoding.ASCII.GetBytes("isom\0\0\u0002\0")).Concat(Box("moov", mvhd, audio, video)).Concat(Box("mdat", new byte[100])).ToArray());

            var info = NamedPipeVideoRepair.Instance.GetVideoInfo(PathOf("clip.mp4"));

            Assert.Equal(1280, info.Width);
            Assert.Equal(720, info.Height);
            Assert.Equal(7500, info.Duration);
        }

        [Fact]
        public void AFileTheEngineCantMend_IsReportedNotRepairedAndWritesNothing()
        {
            File.WriteAllText(PathOf("notes.jpg"), "not a photo at all");
            File.WriteAllText(PathOf("notes.docx"), "not a document either");
            File.WriteAllBytes(PathOf("clip.mp4"), Encoding.ASCII.GetBytes("\0\0\0\u0010mdat-without-moov"));

            Assert.NotEqual(0, NamedPipeImageRepair.Instance.RepairJpg(PathOf("notes.jpg"), PathOf("out/notes.jpg")));
            Assert.NotEqual(0, NamedPipeDocRepair.Instance.RepairDoc(PathOf("notes.docx"), PathOf("out/notes.docx")));
            Assert.NotEqual(0, NamedPipeVideoRepair.Instance.RepairMp4(PathOf("clip.mp4"), PathOf("out/clip.mp4")));

            Assert.False(Directory.Exists(PathOf("out")));
        }

        [Fact]
        public void WithoutTheEngine_NoDocumentOrVideoIsReportedRepaired()
        {
            File.WriteAllText(PathOf("a.pdf"), "%PDF-1.4 %%EOF");
            AppConfigHelper.Instance.SetAppSettingValue("DataRecoveryParserPath", PathOf("missing.exe"));
            try
            {
                Assert.NotEqual(0, NamedPipeDocRepair.Instance.RepairDoc(PathOf("a.docx"), PathOf("b.docx")));
                Assert.False(NamedPipeDocRepair.Instance.IsNormalPdfFile(PathOf("a.pdf")));
                Assert.Null(NamedPipeVideoRepair.Instance.GetVideoInfo(PathOf("a.mp4")));
            }
            finally
            {
                AppConfigHelper.Instance.SetAppSettingValue("DataRecoveryParserPath", "DataRecoveryEngine.exe");
            }
            Assert.True(NamedPipeDocRepair.Instance.IsNormalPdfFile(PathOf("a.pdf")));
        }
    }
}
