/*
 * Checks that MyASTM.GetMessageOrder builds five framed records (header, patient, order, comment,
 * terminator), each with STX, a checksum and CRLF, and that Hz2Py turns Chinese characters into
 * capitalised pinyin syllables. Host.Reset runs first to clear shared state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LisDLL;
using Xunit;

namespace Lis.LIS_Analysis_BC.Tests
{
    public class MyASTMTests
    {
        [Fact]
        public void GetMessageOrder_BuildsFiveChecksummedFrames()
        {
            Host.Reset();
            Dictionary<string, string> info = new Dictionary<string, string>
            {
                { "Barcode", "B001" }, { "SampleNO", "7" }, { "RackNO", "" }, { "RackPos", "" }, { "Priority", "R" },
                { "SampleTye", "Serum" }, { "PatientNO", "P9" }, { "PatientName", "张三" }, { "PatientSex", "男" },
                { "PatientAge", "30岁" }, { "SampleTime", "20261210083000" }, { "PatientDept", "内科" }
            };
            List<string> frames = new List<string>();
            new MyASTM().GetMessageOrder(new List<string> { "WBC", "RBC" }, info, ref frames);

            // Index 0 is STX, so characters 1 and 2 are the frame number followed by the record
            // type letter.
            Assert.Equal(new[] { "1H", "2P", "3O", "4C", "5L" }, frames.Select(f => f.Substring(1, 2)));
            foreach (string frame in frames)
            {
                int etx = frame.IndexOf('\u0003');
                Assert.Equal('\u0002', frame[0]);
                // Substring(1, etx) spans from the frame number through ETX itself, and the sum
                // mod 256 must match the two hex digits after ETX.
                Assert.Equal((frame.Substring(1, etx).Sum(c => c) % 256).ToString("X2"), frame.Substring(etx + 1, 2));
                Assert.EndsWith("\r\n", frame);
            }
            // An age of "30岁" yields a birth date of the current year minus 30 followed by today's
            // MMdd.
            string birthday = (DateTime.Now.Year - 30) + DateTime.Now.ToString("MMdd");
            Assert.Contains("P|1|P9||001-50-1234|ZhangSan||" + birthday + "|M|", frames[1]);
            Assert.Contains("Fac 1^NeiKe^Rm 1", frames[1]);
            // Test codes are joined with a backslash, each in the form ^^^code^.
            Assert.Contains("O|1|B001|B001^^^^S1^SC|^^^WBC^\\^^^RBC^|R||20261210083000|", frames[2]);

            // The sex 女 should map to F, and an empty age should fall back to today's yyyyMMdd.
            info["PatientSex"] = "女";
            info["PatientAge"] = "";
            frames.Clear();
            new MyASTM().GetMessageOrder(new List<string> { "WBC" }, info, ref frames);
            Assert.Contains("|" + DateTime.Now.ToString("yyyyMMdd") + "|F|", frames[1]);
            // An empty sex should give B, and an empty patient number should be replaced by the
            // fixed value asserted below.
            info["PatientSex"] = "";
            info["PatientNO"] = "";
            frames.Clear();
            new MyASTM().GetMessageOrder(new List<string> { "WBC" }, info, ref frames);
            Assert.Contains("P|1|1234567890|", frames[1]);
            Assert.Contains("|B|", frames[1]);
        }

        [Fact]
        public void Hz2Py_GivesSyllablesOfLevelOneCharacters()
        {
            // Each syllable starts with a capital letter, so 张三 becomes ZhangSan.
            Assert.Equal("ZhangSan", Hz2Py.Convert("张三"));
            Assert.Equal("NeiKe", Hz2Py.Convert("内科"));
            // 一级汉字的首尾及ü韵
            Assert.Equal("AZuoLvNve", Hz2Py.Convert("啊座吕虐"));
            // 非汉字及二级汉字原样保留
            Assert.Equal("Wang A-1,亍", Hz2Py.Convert("王 A-1,亍"));
        }
    }
}
