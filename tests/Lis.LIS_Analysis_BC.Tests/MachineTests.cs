/*
 * Drives Machine through its input paths and checks what reaches the host stub's static lists. HL7
 * text comes in through InceptChar, result files through StartMonitorDoc and SQLite rows through
 * StartMonitorDB. The checks read Sent for acknowledgements, Samples for inserted results, Shown
 * for raw text and Marked for state changes. Other tests cover the reflection wrappers failing
 * when the host executable is absent and a few smaller public helpers. Each test begins with
 * Host.Reset, so state from earlier tests does not leak in.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using LisDLL;
using LisMonitor;
using Mono.Data.Sqlite;
using Xunit;

namespace Lis.LIS_Analysis_BC.Tests
{
    public class MachineTests
    {
        [Fact]
        public void GetMachineMarket_NamesTheModel()
        {
            // The expected name includes a trailing space.
            Assert.Equal("Zalribex LIS - BC血常规系列 ", new Machine().GetMachineMarket());
        }

        private static string[] Items(LisMonitor.Config.TESTSAMPLE sample)
        {
            // Renders each item as code=result, taking element 0 as the code and element 1 as the
            // result, trimmed.
            return sample.TestItem.Select(i => i[0] + "=" + Convert.ToString(i[1]).Trim()).ToArray();
        }

        [Fact]
        public void InceptChar_Hl7Result_AcksInsertsAndSavesHistogram()
        {
            string dir = Host.Reset();
            MemoryStream bmp = new MemoryStream();
            Bitmap white = new Bitmap(4, 2);
            using (Graphics g = Graphics.FromImage(white)) g.Clear(Color.White);
            white.Save(bmp, ImageFormat.Bmp);
            // The frame starts with VT (0x0B), ends each segment with CR and closes with FS (0x1C)
            // plus CR. OBX 3 and 4 are histogram metadata and OBX 5 carries a Base64 BMP, and none
            // of these three is expected among the sample's items.
            string message = "\u000bMSH|^~\\&|BC-5300|Mindray|||20261210101500||ORU^R01|42|P|2.3.1||||||UNICODE\r"
                + "PID|1||^^^^MR\rOBR|1||17|00001^Automated Count^99MRC|||20261210101010\r"
                + "OBX|1|NM|6690-2^WBC^LN||5.60|10*9/L|4.00-10.00|N|||F\r"
                + "OBX|2|NM|789-8^RBC^LN||4.50|10*12/L|3.50-5.50|N|||F\r"
                + "OBX|3|NM|15050^RBC Histogram. Meta Length^99MRC||64||||||F\r"
                + "OBX|4|NM|15001^WBC Histogram. Left Line^99MRC||12||||||F\r"
                + "OBX|5|ED|12053^RBC Histogram. BMP^99MRC||^Image^BMP^Base64^" + Convert.ToBase64String(bmp.ToArray()) + "||||||F\r"
                + "\u001c\r";
            Machine machine = new Machine();

            machine.InceptChar(message.Substring(0, 100));
            // After only the first 100 characters no acknowledgement is sent, so Machine has to
            // keep partial input until the closing FS arrives.
            Assert.Empty(LisOperateDB.Sent);
            machine.InceptChar(message.Substring(100));

            // The acknowledgement echoes the message time 20261210101500 and control ID 42, names
            // LIS as sender and answers MSA|AA.
            Assert.Equal("\u000bMSH|^~\\&|LIS||||20261210101500||ACK^R01|42|P|2.3.1||||||UNICODE\rMSA|AA|42\u001c\r", LisOperateDB.Sent.Single());
            LisMonitor.Config.TESTSAMPLE sample = LisOperateDB.Samples.Single();
            Assert.Equal("17", sample.SampleNO);
            // Only the date part of OBR-7 is kept: 20261210101010 → 20261210.
            Assert.Equal("20261210", sample.TestDateTime);
            Assert.Equal(new[] { "WBC=5.60", "RBC=4.50" }, Items(sample));
            using (Bitmap gif = new Bitmap(dir + "17_RBC.gif"))
            {
                Assert.Equal(ImageFormat.Gif, gif.RawFormat);
                // An all-white BMP is expected to come back black at (0,0), so the histogram is
                // inverted before it is saved as sampleNo_itemCode.gif.
                Assert.Equal(Color.Black.ToArgb(), gif.GetPixel(0, 0).ToArgb());
            }

            machine.InceptChar("\u000bMSH|^~\\&|BC-5300|Mindray|||20261210101600||ORU^R01|43|P|2.3.1||||||UNICODE\rPID|1\r\u001c\r");
            Assert.Contains("MSA|AA|43", LisOperateDB.Sent.Last());
            // A message without OBR or OBX is still acknowledged but adds no sample.
            Assert.Single(LisOperateDB.Samples);

            // 最后一段没有回车也照收
            machine.InceptChar("\u000bMSH|^~\\&|BC-5300|Mindray|||20261210101700||ORU^R01|44|P|2.3.1||||||UNICODE\rOBR|1||18||||20261210101700\rOBX|1|NM|6690-2^WBC^LN||6.10\u001c\r");
            Assert.Equal(new[] { "WBC=6.10" }, Items(LisOperateDB.Samples.Last()));
            // 解析失败要告诉用户
            Assert.Equal(1, Host.MessageBoxes(() => machine.InceptChar("\u000bMSH|^~\\&|BC-5300|Mindray|||20261210101800||ORU^R01|45|P|2.3.1||||||UNICODE\rOBR|1||19\r\u001c\r")));
            Assert.Equal(2, LisOperateDB.Samples.Count);
        }

        [Fact]
        public void StartMonitorDoc_InsertsSamplesShowsTextAndMovesFileToBak()
        {
            string dir = Host.Reset();
            Directory.CreateDirectory(dir + "bak");
            LisOperateDB.FileFormat = "*.txt";
            // Each line has a four-character prefix, a 14-character sample-number field, then the
            // value, the text and the allergen in brackets. The line with a blank sample number is
            // expected to be skipped, and "2@x" to yield sample 2.
            string text = "0001" + "1".PadRight(14) + "0.35 阴性(-)(猫上皮)\r\n"
                + "0002" + "2@x".PadRight(14) + "1.20(尘螨)\r\n"
                + "0003" + "".PadRight(14) + "0.10(尘螨)\r\n"
                + "0004" + "4".PadRight(14) + "0.80 弱阳性(+-)(尘螨)\r\n";
            // Written in GB2312; Shown must equal the original text, so Machine has to read the
            // file with that encoding.
            File.WriteAllText(dir + "r1.txt", text, Encoding.GetEncoding("GB2312"));

            new Machine().StartMonitorDoc();

            Assert.Equal(new[] { "1", "2", "4" }, LisOperateDB.Samples.Select(s => s.SampleNO));
            // The single (猫上皮) line is expected to produce two items with the same value, 0.35.
            Assert.Equal(new[] { "(猫上皮)=0.35", "(狗上皮)=0.35" }, Items(LisOperateDB.Samples[0]));
            Assert.Equal(new[] { "(尘螨)=1.20" }, Items(LisOperateDB.Samples[1]));
            Assert.Equal(new[] { "(尘螨)=0.80" }, Items(LisOperateDB.Samples[2]));
            Assert.Equal(text, LisOperateDB.Shown.Single());
            Assert.False(File.Exists(dir + "r1.txt"));
            // After processing, the source file must be gone from FilePath and a .txt must be in
            // its bak subfolder.
            Assert.EndsWith(".txt", Directory.GetFiles(dir + "bak").Single());
        }

        [Fact]
        public void StartMonitorDB_InsertsMatchingRowsEachWithItsOwnItem()
        {
            string dir = Host.Reset();
            LisOperateDB.DbFile = dir + "bc5300.db";
            using (SqliteConnection conn = new SqliteConnection("Data Source=" + LisOperateDB.DbFile))
            {
                conn.Open();
                // Only rows dated 2026-12-10 with sample ID between SampleStart 1 and SampleEnd 2
                // should be inserted. Row 3 falls outside the range and the 2026-12-09 row falls
                // outside the date.
                new SqliteCommand("create table 样本测试数据表(样本ID integer, 测定日期 text, 项目ID text, 测试结果 text);"
                    + "insert into 样本测试数据表 values(1,'2026-12-10 09:00:00','WBC','5.6'),(2,'2026-12-10 09:05:00','RBC','4.5'),"
                    + "(3,'2026-12-10 09:10:00','HGB','140'),(1,'2026-12-09 09:00:00','PLT','200');", conn).ExecuteNonQuery();
            }
            LisOperateDB.TestDate = "2026-12-10";
            LisOperateDB.SampleStart = "1";
            LisOperateDB.SampleEnd = "2";

            Machine machine = new Machine();
            machine.StartMonitorDB();

            Assert.Equal(new[] { "1 20261210 WBC=5.6", "2 20261210 RBC=4.5" },
                LisOperateDB.Samples.Select(s => s.SampleNO + " " + s.TestDateTime + " " + string.Join(",", Items(s))));
            // 驱动的样本包装读回主程序样本的字段值
            TESTSAMPLE last = machine.m_TestSample;
            // TESTSAMPLE here is LisDLL's type, because LisMonitor.Config is not imported. The
            // last sample is expected with type COMMON, one result, QC index 0 and the single item
            // RBC.
            Assert.Equal("2 20261210 COMMON 1 0 RBC", last.SampleNO + " " + last.TestDateTime + " " + last.TestType + " "
                + last.ResultNum + " " + last.QCIndex + " " + last.TestItem.Single()[0]);

            // 查询失败要告诉用户
            LisOperateDB.TestDate = "";
            Assert.Equal(1, Host.MessageBoxes(machine.StartMonitorDB));
        }

        [Fact]
        public void MissingHost_StopsBuildingTheWrappers()
        {
            // EXENAME is static, so this change reaches every wrapper built inside the block. The
            // wrapper classes' constructors are all expected to throw, and MessageBoxes closes the
            // box each failure shows. The finally block restores the name so later tests can load
            // the host again.
            LisOperateDBRef.EXENAME = "Missing";
            try
            {
                Host.MessageBoxes(() =>
                {
                    Assert.ThrowsAny<Exception>(() => new TESTSAMPLE());
                    Assert.ThrowsAny<Exception>(() => new TESTITEM());
                    Assert.ThrowsAny<Exception>(() => new LisOperateDBRef());
                });
            }
            finally
            {
                LisOperateDBRef.EXENAME = "LisMonitor";
            }
        }

        [Fact]
        public void OtherPublicCalls_InvertClearAndMarkCommand()
        {
            Host.Reset();
            Machine machine = new Machine();
            Bitmap bmp = new Bitmap(1, 1);
            bmp.SetPixel(0, 0, Color.FromArgb(10, 200, 255));
            // Each channel is inverted as 255 minus its value: (10,200,255) → (245,55,0).
            Assert.Equal(Color.FromArgb(245, 55, 0).ToArgb(), machine.SetInvert(bmp).GetPixel(0, 0).ToArgb());

            machine.m_BarCodeList.Add("B1");
            machine.ClearBarCodeLIST();
            Assert.Empty(machine.m_BarCodeList);

            // Edit10State is expected to take the barcode from the last field without its first
            // character ("0B123" → "B123") and mark it True in the host.
            machine.m_AnalysisData = "[ 2,701,02,1234567890123,0B123 ]";
            machine.Edit10State();
            Assert.Equal(new[] { "B123 True" }, LisOperateDB.Marked);
        }
    }
}
