using System.Collections;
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
            File.Copy(Path.Combine("Data", "result.xls"), dir + "result.xls");
            LisOperateDB.FileFormat = "*.xls";
            ArrayList names = new ArrayList();

            string[] files = new Machine().GetFileListAndName(ref names);

            Assert.Equal(new[] { dir + "result.csv", "" }, files);
            Assert.Equal("SampleNO,Item,Result\r\n1,WBC,5.6\r\n2,\"RBC, total\",4.5\r\n", File.ReadAllText(dir + "result.csv"));
            Assert.False(File.Exists(dir + "result.xls"));
        }

        [Fact]
        public void GetExcelSheetNames_ListsTheWorkbooksSheets()
        {
            Assert.Equal(new[] { "result" }, new Machine().GetExcelSheetNames(Path.Combine("Data", "result.xls")));
            Assert.Empty(new Machine().GetExcelSheetNames("missing.xls"));
        }

        [Fact]
        public void FileListsByDateAndFolder_AndMbTestItem()
        {
            string dir = Host.Reset();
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
            Assert.Equal(new object[] { "HBsAg", "阳性", "1.20", "0.10" }, machine.m_ItemListResult.Single());
        }
    }
}
