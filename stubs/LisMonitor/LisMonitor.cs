// Stand-in for LisMonitor.exe, the LIS host program that loads this driver (its database, screen and
// instrument connection are not rebuilt). It holds the host types that the driver reaches by reflection
// (LisMonitor.Config.TESTSAMPLE / TESTITEM, LisMonitor.LisOperateDB) and a Main that does the host's part:
// creates LisDLL.Machine, gives it its settings and input, and prints what the driver hands back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using Mono.Data.Sqlite;

namespace LisMonitor.Config
{
    public class TESTSAMPLE
    {
        public string SampleNO = "", TestDateTime = "", TestType = "", BarCode = "", Position = "", DataStream = "";
        public string MachineCode = "", GermsWords = "", ConfirmFlag = "";
        public int QCIndex, ResultNum;
        public List<object[]> TestItem = new List<object[]>();
        public List<object[]> GermWordsList = new List<object[]>();

        /// <summary>驱动之后会清空结果列表,保存时复制</summary>
        public TESTSAMPLE Copy()
        {
            TESTSAMPLE copy = (TESTSAMPLE)MemberwiseClone();
            copy.TestItem = new List<object[]>(TestItem);
            return copy;
        }
    }

    public class TESTITEM
    {
        public string SampleNO = "", ItemCode = "", ItemResult = "", AntiCode = "", AntiName = "", GermID = "", Flag = "";
        public string MIC = "", MB_ItemCode = "", MB_ItemResult = "", ODValue = "", CutoffValue = "";
    }
}

namespace LisMonitor
{
    /// <summary>
    /// Access的Format(日期,格式)
    /// </summary>
    [SqliteFunction(Name = "format", Arguments = 2, FuncType = FunctionType.Scalar)]
    public class FormatFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            DateTime date;
            if (DateTime.TryParse(Convert.ToString(args[0]), out date))
            {
                return date.ToString(Convert.ToString(args[1]));
            }
            return Convert.ToString(args[0]);
        }
    }

    /// <summary>
    /// 主程序数据库操作类:设置、结果、申请、与仪器的连接(状态为静态,驱动与主程序共用)
    /// </summary>
    public class LisOperateDB
    {
        public static string FilePath = "", FileFormat = "", SampleStart = "", SampleEnd = "", DbFile = "", ImageDir = "";
        public static string TestDate = DateTime.Today.ToString("yyyy-MM-dd");
        public static List<Config.TESTSAMPLE> Samples = new List<Config.TESTSAMPLE>();
        public static List<string> Sent = new List<string>(), Shown = new List<string>(), Marked = new List<string>();
        public static List<bool> SendEnabled = new List<bool>();
        public static bool TimeSendEnabled = true;
        /// <summary>LIS的待发申请:条码 -> 条码,样本号,病人号,姓名,性别,年龄,科室,采样时间,样本类型,优先级,项目</summary>
        public static Dictionary<string, string[]> Orders = new Dictionary<string, string[]>();
        public static Stream Socket;

        public string GetFilePath() { return FilePath; }
        public string GetFileFormat() { return FileFormat; }
        public string GetTestDate() { return TestDate; }
        public string GetSampleStart() { return SampleStart; }
        public string GetSampleEnd() { return SampleEnd; }
        public DateTime GetSystemDateTime() { return DateTime.Now; }

        public List<string> GetBarCodeListFromMD(string testDate)
        {
            List<string> list = new List<string>();
            foreach (string[] order in Orders.Values)
            {
                if (order[7].StartsWith(testDate.Replace("-", "")) && !Marked.Contains(order[0] + " True"))
                {
                    list.Add(order[0]);
                }
            }
            return list;
        }

        public List<string[]> GetItemResultFromMonitorDB(string testDate, string sampleStart, string sampleEnd, string strSQL, int count)
        {
            List<string[]> rows = new List<string[]>();
            SqliteFunction.RegisterFunction(typeof(FormatFunction));
            using (SqliteConnection conn = new SqliteConnection("Data Source=" + DbFile))
            {
                conn.Open();
                SqliteCommand cmd = new SqliteCommand(string.Format(strSQL, testDate, sampleStart, sampleEnd), conn);
                using (SqliteDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        string[] row = new string[count];
                        for (int i = 0; i < count && i < reader.FieldCount; i++)
                        {
                            row[i] = Convert.ToString(reader[i]);
                        }
                        rows.Add(row);
                    }
                }
            }
            return rows;
        }

        public int GetSampleInfo(ref Dictionary<string, string> orderInfo, ref List<string> itemInfo)
        {
            string[] order;
            if (!Orders.TryGetValue(orderInfo["Barcode"], out order))
            {
                return -1;
            }
            string[] keys = { "Barcode", "SampleNO", "PatientNO", "PatientName", "PatientSex", "PatientAge", "PatientDept", "SampleTime", "SampleTye", "Priority" };
            for (int i = 0; i < keys.Length; i++)
            {
                orderInfo[keys[i]] = order[i];
            }
            itemInfo.Clear();
            itemInfo.AddRange(order[10].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
            return 0;
        }

        public void InsertResult(List<object> testSampleList, bool flag)
        {
            foreach (Config.TESTSAMPLE sample in testSampleList)
            {
                Config.TESTSAMPLE copy = sample.Copy();
                Samples.Add(copy);
                Console.WriteLine("InsertResult: SampleNO=" + copy.SampleNO + " TestDateTime=" + copy.TestDateTime + " BarCode=" + copy.BarCode);
                foreach (object[] item in copy.TestItem)
                {
                    Console.WriteLine("  " + item[0] + " = " + item[1]);
                }
            }
        }

        public void ShowMachineOriginalData(string data)
        {
            Shown.Add(data);
            Console.WriteLine("ShowMachineOriginalData: " + data.Replace("\r", "").TrimEnd('\n').Replace("\n", Environment.NewLine + "  "));
        }

        public void SaveHistogramimage(string sampleNo, string itemCode, byte[] image, string testDate)
        {
            string file = Path.Combine(ImageDir, sampleNo + "_" + itemCode + ".gif");
            File.WriteAllBytes(file, image);
            Console.WriteLine("SaveHistogramimage: " + file + " (" + image.Length + " bytes, " + testDate + ")");
        }

        public void SendToSocket(string data)
        {
            Sent.Add(data);
            Console.WriteLine("SendToSocket: " + Escape(data));
            if (Socket != null)
            {
                byte[] bytes = Encoding.UTF8.GetBytes(data);
                Socket.Write(bytes, 0, bytes.Length);
            }
        }

        public void SetTimeSendEnabled(bool enabled)
        {
            SendEnabled.Add(enabled);
            TimeSendEnabled = enabled;
            Console.WriteLine("SetTimeSendEnabled: " + enabled);
        }

        public void Edit10State(string barCode, bool state)
        {
            Marked.Add(barCode + " " + state);
            Console.WriteLine("Edit10State: " + barCode + " " + state);
        }

        /// <summary>控制字符显示为&lt;VT&gt;等</summary>
        public static string Escape(string data)
        {
            string[] names = { "NUL", "SOH", "STX", "ETX", "EOT", "ENQ", "ACK", "BEL", "BS", "HT", "LF", "VT", "FF", "CR", "SO", "SI",
                "DLE", "DC1", "DC2", "DC3", "DC4", "NAK", "SYN", "ETB", "CAN", "EM", "SUB", "ESC", "FS", "GS", "RS", "US" };
            StringBuilder sb = new StringBuilder();
            foreach (char c in data)
            {
                sb.Append(c < 32 ? "<" + names[c] + ">" : c.ToString());
            }
            return sb.ToString();
        }
    }

    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            Dictionary<string, string> opt = new Dictionary<string, string>();
            for (int i = 1; i + 1 < args.Length; i += 2)
            {
                opt[args[i].TrimStart('-')] = args[i + 1];
            }
            string mode = args.Length > 0 ? args[0] : "";
            if (opt.ContainsKey("date")) LisOperateDB.TestDate = opt["date"];
            LisDLL.Machine machine = new LisDLL.Machine();
            Console.WriteLine(machine.GetMachineMarket());
            if (mode == "file")
            {
                LisOperateDB.FilePath = opt["dir"].TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                LisOperateDB.FileFormat = opt["format"];
                machine.StartMonitorDoc();
            }
            else if (mode == "db")
            {
                LisOperateDB.DbFile = opt["db"];
                if (opt.ContainsKey("start")) LisOperateDB.SampleStart = opt["start"];
                if (opt.ContainsKey("end")) LisOperateDB.SampleEnd = opt["end"];
                machine.StartMonitorDB();
            }
            else if (mode == "net")
            {
                if (opt.ContainsKey("images")) LisOperateDB.ImageDir = opt["images"];
                if (opt.ContainsKey("orders")) ReadOrders(opt["orders"]);
                RunNet(machine, int.Parse(opt["port"]), opt.ContainsKey("barcode") ? opt["barcode"] : "", opt.ContainsKey("orders"));
            }
            else if (mode != "")
            {
                Console.WriteLine("usage: LisMonitor.exe [net --port P [--images DIR] [--orders FILE] [--barcode B] | file --dir DIR --format PATTERN | db --db FILE [--start N] [--end N]] [--date yyyy-MM-dd]");
                return 1;
            }
            return 0;
        }

        /// <summary>申请文件:每行一个申请,Tab分隔</summary>
        private static void ReadOrders(string file)
        {
            foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
            {
                string[] order = line.Split('\t');
                if (order.Length >= 11)
                {
                    LisOperateDB.Orders[order[0]] = order;
                }
            }
        }

        /// <summary>等仪器连接,收到的数据在WinForms线程交给InceptChar;仪器断开则结束</summary>
        private static void RunNet(LisDLL.Machine machine, int port, string barcode, bool orders)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("Listening on 127.0.0.1:" + port);
            TcpClient client = null;
            Decoder decoder = Encoding.UTF8.GetDecoder();
            byte[] buffer = new byte[8192];
            Timer readTimer = new Timer();
            readTimer.Interval = 50;
            readTimer.Tick += delegate
            {
                if (client == null)
                {
                    if (!listener.Pending()) return;
                    client = listener.AcceptTcpClient();
                    LisOperateDB.Socket = client.GetStream();
                    Console.WriteLine("Instrument connected");
                }
                while (client.Available > 0)
                {
                    int n = client.GetStream().Read(buffer, 0, buffer.Length);
                    char[] chars = new char[decoder.GetCharCount(buffer, 0, n)];
                    decoder.GetChars(buffer, 0, n, chars, 0);
                    machine.InceptChar(new string(chars));
                }
                if (client.Client.Poll(0, SelectMode.SelectRead) && client.Available == 0)
                {
                    Console.WriteLine("Instrument disconnected");
                    LisOperateDB.Socket = null;
                    client.Close();
                    listener.Stop();
                    Application.Exit();
                }
            };
            Timer sendTimer = new Timer();
            sendTimer.Interval = 2000;
            sendTimer.Tick += delegate
            {
                if (client != null && LisOperateDB.TimeSendEnabled)
                {
                    machine.StartSendInfo(barcode, true);
                }
            };
            readTimer.Start();
            sendTimer.Enabled = orders;
            Application.Run();
        }
    }
}
