/*
 * Tests Machine's file-listing, Excel-conversion, number-formatting, range-checking and chart
 * helpers against the host stub. Each test sets the static LisOperateDB fields it needs, and
 * Host.Reset supplies a fresh temporary folder as FilePath so file searches only see the files the
 * test created.
 */
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using LisDLL;
using LisMonitor;
using Xunit;

namespace Lis.LIS_Analysis_BC.Tests
{
    public class DLLFunctionTests
    {
        [Fact]
        public void GetFileListAndName_TurnsTheSheetIntoCsvAndDeletesTheXls()
        {
            string dir = Host.Reset();
            // The workbook comes from the Data folder next to the test binaries and is copied,
            // because the method under test deletes the .xls after converting it.
            File.Copy(Path.Combine("Data", "result.xls"), dir + "result.xls");
            LisOperateDB.FileFormat = "*.xls";
            ArrayList names = new ArrayList();

            string[] files = new Machine().GetFileListAndName(ref names);

            // The returned array is expected to end with an empty entry after the file paths.
            Assert.Equal(new[] { dir + "result.csv", "" }, files);
            // The cell containing a comma is written quoted, while the other cells stay bare.
            Assert.Equal("SampleNO,Item,Result\r\n1,WBC,5.6\r\n2,\"RBC, total\",4.5\r\n", File.ReadAllText(dir + "result.csv"));
            Assert.False(File.Exists(dir + "result.xls"));
        }

        [Fact]
        public void GetExcelSheetNames_ListsTheWorkbooksSheets()
        {
            Assert.Equal(new[] { "result" }, new Machine().GetExcelSheetNames(Path.Combine("Data", "result.xls")));
            // A file that does not exist gives an empty list rather than an exception.
            Assert.Empty(new Machine().GetExcelSheetNames("missing.xls"));
        }

        [Fact]
        public void FileListsByDateAndFolder_AndMbTestItem()
        {
            string dir = Host.Reset();
            // The test expects GetFileListByDate to look in a year/month/day folder built from
            // TestDate (2026-12-10 → 2026/12/10). It also expects GetFileListByFileName to look in
            // folders whose names contain the date without dashes (20261210).
            string day = Path.Combine(dir + "2026", "12", "10");
            Directory.CreateDirectory(day);
            Directory.CreateDirectory(dir + "run20261210");
            File.WriteAllText(Path.Combine(day, "a.txt"), "");
            File.WriteAllText(Path.Combine(dir + "run20261210", "b.txt"), "");
            LisOperateDB.FileFormat = "*.txt";
            LisOperateDB.TestDate = "2026-12-10";
            Machine machine = new Machine();

            Assert.Equal(new[] { Path.Combine(day, "a.txt"), "" }, machine.GetFileListByDate());
            Assert.Equal(new object[] { Path.Combine(dir + "run20261210", "b.txt"), "" }, machine.GetFileListByFileName().ToArray());

            machine.AddMbTestItem("HBsAg", "阳性", "1.20", "0.10");
            // The four arguments are expected to be stored in this order as one object[] entry.
            Assert.Equal(new object[] { "HBsAg", "阳性", "1.20", "0.10" }, machine.m_ItemListResult.Single());
        }

        [Fact]
        public void ScientificResults_KeepTheirExponent()
        {
            Machine machine = new Machine();
            string result = "1.20E+010";
            // The zeros padding the exponent are dropped while its sign is kept: E+010 becomes
            // E+10 and E-05 becomes E-5.
            machine.RemoveResult00(ref result);
            Assert.Equal("1.20E+10", result);
            result = "1.05E-05";
            machine.RemoveResult00(ref result);
            Assert.Equal("1.05E-5", result);

            Assert.Equal("5.6*10^10", machine.ConvertoTenDecimer("5.6E+10"));
            // The mantissa is cut to at most two decimals without padding (1.234 → 1.23, 5.6 stays
            // 5.6), and the exponent loses its plus sign and leading zeros.
            Assert.Equal("1.23*10^-5", machine.ConvertoTenDecimer("1.234e-05"));
        }

        [Fact]
        public void DefinitionNature_CountsTheBoundsAsNormal()
        {
            Machine machine = new Machine();
            Assert.Equal("正常", machine.DefinitionNature("3.50-5.50", "3.50"));
            // Both the lower bound 3.50 and the upper bound 5.50 of the range must count as
            // normal.
            Assert.Equal("正常", machine.DefinitionNature("3.50-5.50", "5.50"));
        }

        [Fact]
        public void ConvertImageStringSA9000_DrawsTheChart()
        {
            Bitmap chart = new Machine().ConvertImageStringSA9000("1|2|3|4|5|1|2|3|4|5|2|3|4|5|1");
            Assert.Equal(Color.Blue.ToArgb(), chart.GetPixel(100, 20).ToArgb());
        }

        [Fact]
        public void ConvertImageStringGenePCR_KeepsThePointMarkers()
        {
            // Forty equal values give a flat curve whose point markers can be found at known
            // coordinates.
            Bitmap chart = new Machine().ConvertImageStringGenePCR(Enumerable.Repeat(10.0, 40).ToArray());
            // 第6点(x=68,y=290)的方框
            Assert.Equal(Color.Black.ToArgb(), chart.GetPixel(66, 288).ToArgb());
        }
    }
}
