using LisDLL;
using Xunit;

namespace Lis.LIS_Analysis_BC.Tests
{
    public class MachineTests
    {
        [Fact]
        public void GetMachineMarket_NamesTheModel()
        {
            Assert.Equal("Zalribex LIS - BC血常规系列 ", new Machine().GetMachineMarket());
        }
    }
}
