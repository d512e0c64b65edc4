/*
 * Helpers for the tests. The assembly attribute turns off parallel test runs because every test
 * reads and writes the same static LisOperateDB fields. Reset is called at the start of a test to
 * clear those fields and hand out a new folder. MessageBoxes runs an action while repeatedly
 * closing any open forms.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LisMonitor;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Lis.LIS_Analysis_BC.Tests
{
    /// <summary>
    /// 测试前清空主程序(LisMonitor)的静态状态,并给每个测试一个临时目录
    /// </summary>
    public static class Host
    {
        public static string Reset()
        {
            LisOperateDB.Samples.Clear();
            LisOperateDB.Sent.Clear();
            LisOperateDB.Shown.Clear();
            LisOperateDB.Marked.Clear();
            LisOperateDB.SendEnabled.Clear();
            LisOperateDB.Orders.Clear();
            // FileFormat and DbFile keep their last values, so each test that depends on them sets
            // them itself.
            LisOperateDB.SampleStart = LisOperateDB.SampleEnd = "";
            LisOperateDB.TestDate = DateTime.Today.ToString("yyyy-MM-dd");
            // The trailing separator lets callers build paths by plain concatenation (dir +
            // "result.xls"), and the GUID keeps each test's folder separate.
            string dir = Path.Combine(Path.GetTempPath(), "bc5300-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(dir);
            LisOperateDB.FilePath = LisOperateDB.ImageDir = dir;
            return dir;
        }

        /// <summary>
        /// 运行act,关闭它弹出的每个消息框,返回消息框个数
        /// </summary>
        public static int MessageBoxes(Action act)
        {
            int boxes = 0;
            // A WinForms Timer only ticks while this thread pumps messages, so it fires while act
            // is inside a modal dialog's loop. Each tick, every 100 ms, counts and closes every
            // open form.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                {
                    boxes++;
                    form.Close();
                }
            };
            timer.Start();
            act();
            // Disposing stops the timer, so no later tick can close forms belonging to a following
            // test.
            timer.Dispose();
            return boxes;
        }
    }
}
