using System.Collections;
using System.IO;
using LisDLL;
using LisMonitor;
using Xunit;

namespace Lis.LIS_Analysis_BC.Tests
{
    public class ExcelTests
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
    }
}
