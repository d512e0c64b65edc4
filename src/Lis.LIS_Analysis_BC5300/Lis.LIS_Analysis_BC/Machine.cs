/*
 * Collects hematology analyzer results from three sources and turns them into TESTSAMPLE objects
 * for DLLFunction.LISDB.InsertResult: result files in a watched folder, rows from an instrument
 * database, and a socket character stream. Socket text enters through InceptChar, which buffers it
 * in m_ReadOriginalData until an FS arrives, acknowledges messages that contain "UNICODE", and
 * calls Analysis to read the OBR sample data, the OBX numeric results and the embedded images. A
 * barcode query block ending in EOT goes instead to GenASTMData, which fills m_AstmData with order
 * frames. InceptChar then runs an ENQ/ACK/NAK exchange, using Tim1 as a 15-second give-up timer
 * and Tim2 as a 10-second ENQ retry. The histogram cut-off fields set by Analysis are the
 * positions the curve-drawing methods mark with dashed lines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace LisDLL
{
    /// <summary>
    /// Relies on DLLFunction for the timers Tim1 and Tim2, the control characters ACK, NAK, ENQ,
    /// EOT, FS, CR and VT, the shared buffers and result lists, and the static LISDB service. None
    /// of these are declared here.
    /// </summary>
    public class Machine : DLLFunction
    {
        /// <summary>
        /// Winsock's ntohs converts a 16-bit value from network (big-endian) to host byte order.
        /// The histogram decoders apply it to each byte pair they decode.
        /// </summary>
        [DllImport("Ws2_32.dll")]
        private static extern ushort ntohs(ushort netshort);
        string MachineMarket = "Zalribex LIS - BC血常规系列 ";
        /// <summary>
        /// Builds the outgoing order frames that GenASTMData appends to m_AstmData.
        /// </summary>
        public MyASTM m_Astm = new MyASTM();
        /// <summary>
        /// Holds the text that followed an FS inside one received chunk, so it can be prefixed to
        /// the next chunk. count is 1 while such a remainder is waiting.
        /// </summary>
        private string code = string.Empty;
        private int count = 0;
        /// <summary>
        /// Item name of the last row parsed from a file. StartMonitorDoc puts it at the front of
        /// the backup file name. If InputData fails before its end, the previous value is kept.
        /// </summary>
        private string itemNameCode = "";
        /// <summary>
        /// Histogram marker positions in channel units. Analysis overwrites them when OBX items
        /// with the matching ids arrive, and 300 is only the starting value. The drawing methods
        /// turn these into x coordinates.
        /// </summary>
        private int wbcLeft = 300, wbcRight = 300, wbcMiddle = 300;
        private int rbcLeft = 300, rbcRight = 300;
        private int pltLeft = 300, pltRight = 300;

        /// <summary>
        /// Numbers the HL7 segment kinds MSH, PID, PV1, OBR and OBX from 1 to 5.
        /// </summary>
        private enum DataType
        {
            MSH = 1,
            PID = 2,
            PV1 = 3,
            OBR = 4,
            OBX = 5
        }

        public Machine()
        {
            // Wires the inherited timers to their tick handlers, so SetTimer only has to enable
            // them and set the interval.
            this.Tim1.Tick += new EventHandler(this.Tim1_Tick);
            this.Tim2.Tick += new EventHandler(this.Tim2_Tick);
        }

        /// <summary>
        /// 获取型号
        /// </summary>
        /// <returns></returns>
        public string GetMachineMarket()
        {
            return MachineMarket;
        }

        #region 通信

        #region 文件
        /// <summary>
        /// 监控文档目录，输入数据，显示数据；备份相应文档（备份成功，则原文档删除）
        /// </summary>
        public void StartMonitorDoc()
        {
            // Each listed file is handled in its own try block. An exception on one file shows a
            // message box and the loop goes on to the next file. Empty names are skipped.
            string[] strFileName = GetFileList();
            for (int i = 0; i < strFileName.Length; i++)
            {
                string strFile = strFileName[i];
                if (strFile.Length == 0)
                {
                    continue;
                }
                //文档数据处理
                try
                {
                    ArrayList list = new ArrayList();
                    FileStream fsRead = new FileStream(strFile, FileMode.Open, FileAccess.Read);
                    StreamReader sr = new StreamReader(fsRead, Encoding.GetEncoding("GB2312"));
                    sr.BaseStream.Seek(0, SeekOrigin.Begin);
                    string str = sr.ReadToEnd();
                    sr.Close();
                    fsRead.Close();
                    // Splitting on '\n' leaves any '\r' at the line ends. InputData later splits
                    // each entry on '\r', so Windows line endings yield one extra empty piece per
                    // line.
                    string[] strArray = str.Split('\n');
                    if (strArray.Length > 0)
                    {
                        list = SetArrayConvert(strArray, "");
                    }
                    string barcode = string.Empty;
                    // Resets the current sample and the result list so that samples from the
                    // previous file are not inserted again with this one.
                    m_TestSample = new TESTSAMPLE();
                    m_TestSampleList = new List<object>();
                    // InputData returns only -1 or 1, so results and raw text reach the database
                    // only on 1. The file is still moved to backup after a failed parse.
                    if (InputData(list, out barcode) >= 0)
                    {
                        DLLFunction.LISDB.InsertResult(m_TestSampleList,false);
                        DLLFunction.LISDB.ShowMachineOriginalData(str);
                    }

                    //备份
                    System.Threading.Thread.Sleep(1000);
                    // Each loop pass takes at least one second, so the second-resolution timestamp
                    // in the backup name changes from file to file.
                    string strSourseFile = strFile;
                    // Backup path is GetFilePath() + "bak" + separator + itemNameCode +
                    // yyyyMMddHHmmss + the file format with its first '*' removed. For example, a
                    // format of "*.txt" gives an extension of ".txt". A format without '*' makes
                    // IndexOf return -1 and Remove throw, so the message box appears and the file
                    // stays where it is.
                    string strDestFile = DLLFunction.LISDB.GetFilePath() + "bak" + Path.DirectorySeparatorChar
                        + itemNameCode
                        + System.DateTime.Now.ToString("yyyyMMddHHmmss") // TIME
                        + DLLFunction.LISDB.GetFileFormat().Remove(DLLFunction.LISDB.GetFileFormat().IndexOf('*'), 1);
                    //备份到指定文件夹
                    File.Move(strSourseFile, strDestFile);
                }
                catch (Exception e)
                {
                    MessageBox.Show(System.DateTime.Now.ToString() + e.ToString());
                }
                // Forces a collection after every file, whether it succeeded or failed.
                GC.Collect();
            }
        }

        /// <summary>
        /// 输入数据
        /// </summary>
        /// <param name="list"></param>
        /// <param name="barcode"></param>
        /// <returns></returns>
        private int InputData(ArrayList list, out string barcode)
        {
            // Returns -1 when the first entry is the text "null" or when any parse step throws,
            // and 1 otherwise. barcode and printTime are never filled here, so the samples carry
            // only a sample number and their items.
            CultureInfo ci = new CultureInfo("en-us");
            DataTable dt = new DataTable();
            DataColumn dc = new DataColumn();
            DataRow dr;
            string sampleNo = string.Empty;//样本号
            string itemNameCN = string.Empty;//项目名称
            string resultValue = string.Empty;//定量结果
            string printTime = string.Empty;//报告时间
            string machineCode = string.Empty;
            barcode = string.Empty;
            // A first entry equal to the text "null" is treated as a missing file. This check sits
            // outside the try block.
            if (Convert.ToString(list[0]) == "null")
            {
                MessageBox.Show("Can not find the file specified！");
                return -1;
            }
            try
            {
                string line = string.Empty;
                for (int j = 0; j <= list.Count - 1; j++)
                {
                    string[] ddataLine = Convert.ToString(list[j]).Split('\r');
                    // The column count comes from the '\r'-split pieces of the first line, and
                    // SetArrayToDataSet fills row j. Only column 0 is read below, so each record
                    // must sit in its line's first piece.
                    if (j == 0)
                    {
                        //生成字段数大的DATATABLE,后续行如果超字段数则以该DATATABLE为标准
                        for (int k = 0; k < ddataLine.Length; k++)
                        {
                            dc = new DataColumn();
                            dt.Columns.Add(dc);
                        }
                        SetArrayToDataSet(ref dt, ddataLine, j);
                    }
                    else
                    {
                        SetArrayToDataSet(ref dt, ddataLine, j);
                    }
                }


                // MAIN PROGRAM
                int ipos = 0;
                for (int i = 0; i <= dt.Rows.Count - 1; i++)
                {
                    dr = dt.Rows[i];
                    ipos = 0;
                    int ipos2 = 0;

                    // Column 0 is cut at fixed positions. Characters 4 to 17 hold the sample
                    // number, optionally ended by '@'. For example, "12@" followed by padding
                    // gives "12", and without '@' the 14 characters are trimmed. A line shorter
                    // than 18 characters makes Substring throw, which turns the whole file's
                    // result into -1.
                    string sync_no = dr[0].ToString().Substring(4, 14);
                    // parse sample no
                    if (sync_no.IndexOf("@") > -1)
                    {
                        ipos = sync_no.IndexOf("@", 0);
                        sampleNo = sync_no.Substring(0, ipos);
                    }
                    else
                    {
                        sampleNo = sync_no.Trim();
                    }

                    // Rows whose sample number is blank, such as headers or padding lines, are
                    // skipped without creating a sample.
                    if (sampleNo.Trim() == "")
                        continue;

                    // The result runs from position 18 to ipos, and the item name is the next
                    // bracketed text. When the line contains "性(", the result word carries its own
                    // bracketed sign, so the first '(' belongs to the result and the search moves
                    // on to the second '('. Grade words and signs are then replaced by runs of
                    // spaces, leaving any numeric text.
                    ipos = dr[0].ToString().IndexOf("(");
                    if (dr[0].ToString().IndexOf("性(") > -1)
                        ipos = dr[0].ToString().IndexOf("(", ipos + 1);

                    // parse VALUE
                    resultValue = dr[0].ToString().Substring(18, ipos - 18).Trim().Replace("阴性", "    ").Replace("弱阳性", "      ").Replace("阳性", "    ").Replace("(-)", "   ").Replace("(+)", "   ").Replace("(+-)", "    ");

                    // The closing ')' is found the same way. The item name keeps both brackets, so
                    // item codes given to AddTestItem look like "(name)".
                    ipos2 = dr[0].ToString().IndexOf(")");
                    if (dr[0].ToString().IndexOf("性(") > -1)
                       ipos2 = dr[0].ToString().IndexOf(")", ipos2 + 1);
                    // parse ITEM NAME
                    itemNameCN = dr[0].ToString().Substring(ipos, ipos2 - ipos + 1);
                    // The items added for this row are attached to the row's sample below through
                    // m_ItemListResult.
                    AddTestItem(itemNameCN, resultValue, "VALUERESULT");

                    // Two item names also produce extra items under fixed bracketed names, using
                    // the same result text. The second replace chain removes combined
                    // word-plus-sign forms before the bare words. If the order were reversed, a
                    // shorter word would be matched first and leave its sign behind.
                    if (itemNameCN.IndexOf("猫上皮") > -1)
                    {
                        resultValue = dr[0].ToString().Substring(18, ipos - 18).Trim().Replace("弱阳性(+-)", "          ").Replace("阴性(-)", "       ").Replace("阳性(+)", "       ").Replace("弱阳性", "      ").Replace("阴性", "    ").Replace("阳性", "    ");
                        itemNameCN = "(狗上皮)";
                        AddTestItem(itemNameCN, resultValue, "VALUERESULT");
                    }
                    if (itemNameCN.IndexOf("青霉菌") > -1)
                    {
                        // The first extra item keeps the trimmed result unchanged, grade words
                        // included. The second one gets the stripped form.
                        resultValue = dr[0].ToString().Substring(18, ipos - 18).Trim();
                        itemNameCN = "(烟曲菌)";
                        AddTestItem(itemNameCN, resultValue, "VALUERESULT");

                        resultValue = dr[0].ToString().Substring(18, ipos - 18).Trim().Replace("弱阳性(+-)", "          ").Replace("阴性(-)", "       ").Replace("阳性(+)", "       ").Replace("弱阳性", "      ").Replace("阴性", "    ").Replace("阳性", "    ");
                        itemNameCN = "(白色念珠菌)";
                        AddTestItem(itemNameCN, resultValue, "VALUERESULT");
                    }

                    // Each row becomes its own sample. A file with the same sample number on three
                    // rows therefore yields three sample objects with one or more items each.
                    m_TestSample.TestItem = m_ItemListResult;
                    m_TestSample.TestDateTime = printTime;
                    m_TestSample.SampleNO = sampleNo;
                    m_TestSample.BarCode = barcode;
                    m_TestSample.ResultNum = m_ItemListResult.Count;
                    m_TestSample.Position = "";
                    m_TestSample.TestType = "COMMON";
                    m_TestSample.MachineCode = "";
                    m_TestSample.DataStream = machineCode;
                    m_TestSampleList.Add(m_TestSample.m_RefObject);
                    // init
                    m_TestSample = new TESTSAMPLE();
                    m_ItemListResult = new List<object[]>();
                }
                // Only the last processed row's item name survives, or the fixed name substituted
                // for that row. This is the value that ends up in the backup file name.
                itemNameCode = itemNameCN;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return -1;
            }

            return 1;
        }
        #endregion


        #region 数据库

        /// <summary>
        /// 监控数据库
        /// </summary>
        public void StartMonitorDB()
        {
            // The value 99999 switches a bound off in the query: "(样本ID>={1} or {1}=99999)" is
            // true for every row when 99999 is substituted. For example, an empty start with an
            // end of "50" selects IDs up to 50 on the test date.
            string sampleStart = string.Empty;
            string sampleEnd = string.Empty;

            m_ItemListDB = new List<string[]>();
            m_TestSampleList = new List<object>();

            string strSQL = string.Empty;
            // Placeholders {0}, {1} and {2} line up with testDate, sampleStart and sampleEnd in
            // the order they are passed. The query's date is formatted yyyyMMdd to match testDate
            // below.
            strSQL = @"  select 样本ID,format(测定日期,'yyyyMMdd'),项目ID,测试结果 
                        from 样本测试数据表 where (样本ID>={1} or {1}=99999) and (样本ID<={2} or {2}=99999)
                        and format(测定日期,'yyyyMMdd') = '{0}'";
            try
            {
                if (DLLFunction.LISDB.GetSampleStart() == "")
                {
                    sampleStart = "99999";
                }
                else
                {
                    sampleStart = DLLFunction.LISDB.GetSampleStart();
                }

                if (DLLFunction.LISDB.GetSampleEnd() == "")
                {
                    sampleEnd = "99999";
                }
                else
                {
                    sampleEnd = DLLFunction.LISDB.GetSampleEnd();
                }

                // GetTestDate is parsed with the current culture and reformatted to yyyyMMdd. An
                // unparsable date throws, the message box shows, and nothing is inserted.
                string testDate = System.DateTime.Parse(DLLFunction.LISDB.GetTestDate()).ToString("yyyyMMdd");
                m_ItemListDB = DLLFunction.LISDB.GetItemResultFromMonitorDB(testDate, sampleStart, sampleEnd, strSQL, 4);//生化更改参数项目判断为4(测试日期)？
                // InputDataDB fills m_TestSampleList from m_ItemListDB, and the whole list is
                // inserted in one call.
                InputDataDB();
                DLLFunction.LISDB.InsertResult(m_TestSampleList,false);
            }
            catch (Exception e)
            {
                MessageBox.Show(System.DateTime.Now.ToString() + e.ToString());
            }
            GC.Collect();
        }
        /// <summary>
        /// 输入数据
        /// </summary>
        private void InputDataDB()
        {
            string sampleNo = string.Empty;//样本号 
            string testDate = string.Empty;//测试日期
            string testResult = string.Empty;//测试结果
            string barCode = string.Empty;
            string itemID = string.Empty;//项目ID
            string testItem = string.Empty;//仪器项目ID
            string machineCode = string.Empty;
            string position = string.Empty;

            object[] objList = new object[4];//用于保存查询库里的结果："样本ID","项目ID","测试结果","测试日期" 

            // Each row is read as [sample ID, date, item ID, result], following the query's column
            // order. Each row becomes its own sample with a single item, so a sample with five
            // items gives five sample objects sharing one sample number. Barcode, position and
            // machine code stay empty.
            for (int i = 0; i < m_ItemListDB.Count; i++)
            {
                m_TestSample = new TESTSAMPLE();
                m_ItemListResult = new List<object[]>();

                string[] strArray = (string[])m_ItemListDB[i];

                sampleNo = strArray[0];
                testDate = strArray[1];
                itemID = strArray[2];
                testResult = strArray[3];
                AddTestItem(itemID, testResult, "VALUERESULT");

                m_TestSample.TestItem = m_ItemListResult;
                m_TestSample.TestDateTime = testDate;
                m_TestSample.SampleNO = sampleNo;
                m_TestSample.BarCode = barCode;
                m_TestSample.ResultNum = m_ItemListResult.Count;
                m_TestSample.Position = position;
                m_TestSample.TestType = "COMMON";
                m_TestSample.MachineCode = machineCode;
                m_TestSample.DataStream = machineCode;
                m_TestSampleList.Add(m_TestSample.m_RefObject);
            }
        }
        /// <summary>
        /// 清灵状态
        /// </summary>
        public void ClearBarCodeLIST()
        {
            // Empties the inherited m_BarCodeList.
            m_BarCodeList.Clear();
        }
        #endregion

        #region 发送命令
        /// <summary>
        /// Builds a query block and pushes it through InceptChar one character at a time, as if it
        /// had been received. For barcodes "A1" and "B2" the block is "[ 2,701,06,A1,B2,]" followed
        /// by EOT. InceptChar's EOT branch then finds the block and starts GenASTMData and the ENQ
        /// exchange. Periodic sending is switched off on entry and switched back on here only when
        /// there are no barcodes; otherwise the exchange turns it back on when it ends.
        /// </summary>
        public void StartSendInfo(string barNum, bool flag)
        {
            DLLFunction.LISDB.SetTimeSendEnabled(false);
            List<string> barCodeList = new List<string>();
            string sendBuffer = "";
            //单查
            if (string.IsNullOrEmpty(barNum))
            {
                // An empty barNum means every barcode that GetBarCodeListFromMD returns for the
                // current test date.
                barCodeList = DLLFunction.LISDB.GetBarCodeListFromMD(DLLFunction.LISDB.GetTestDate());
            }
            else
            {
                barCodeList.Add(barNum);
            }

            if (barCodeList.Count > 0)
            {
                sendBuffer = "[ 2,701,06,";//发送带命令
                foreach (string str in barCodeList)
                {
                    sendBuffer = sendBuffer + str + ",";
                }
                sendBuffer = sendBuffer + "]" + EOT;

                for (int k = 0; k < sendBuffer.Length; k++)
                {
                    InceptChar(sendBuffer[k].ToString());
                }
            }
            else
            {
                DLLFunction.LISDB.SetTimeSendEnabled(true);
            }
        }
        public void Edit10State()
        {
            // Scans m_AnalysisData for every ",701,02," block. For each one it skips 23 characters
            // from the marker's start (8 for the marker plus 15 more) and takes the trimmed text
            // up to the next ']' as a barcode to mark. For example, a marker at index 5 starts the
            // text at 28. The scan resumes at that ']' and stops when no marker or no closing
            // bracket is found.
            int nStart = 0;
            int nPos = 0;
            string strBuffer;

            while (true)
            {
                nStart = m_AnalysisData.IndexOf(",701,02,", nPos);
                if (nStart < 0)
                {
                    return;
                }
                nStart += 8 + 13 + 2;
                nPos = m_AnalysisData.IndexOf("]", nStart);//
                if (nPos < 0)
                {
                    return;
                }
                strBuffer = m_AnalysisData.Substring(nStart, nPos - nStart);
                strBuffer = strBuffer.Trim();
                DLLFunction.LISDB.Edit10State(strBuffer, true);
            }
        }
        #endregion

        #region 解析
        /// <summary>
        /// 接收每一个字符
        /// </summary>
        public void InceptChar(string str)
        {
            // The try block covers the whole handler. Any exception shows a message and discards
            // all buffered receive state, including a partly received message.
            try
            {
                #region 解析通信协议
                //发送申请:仪器应答ACK/NAK
                if (m_bSend && (str == ACK.ToString() || str == NAK.ToString()))
                {
                    // During a send, a lone ACK or NAK is the instrument's reply, so the 15-second
                    // timeout stops. A NAK before the link is open schedules an ENQ retry in 10
                    // seconds. An ACK on an open link means the last frame was accepted, so it is
                    // removed.
                    this.Tim1.Enabled = false;
                    if (str == NAK.ToString() && !m_bEstablish)
                    {
                        SetTimer(2, 10);//ENQ被拒,稍后重发ENQ
                        return;
                    }
                    if (str == ACK.ToString() && m_bEstablish)
                    {
                        RemoveFrame();
                    }
                    // The first ACK, which answers the ENQ, only opens the link and removes
                    // nothing. A NAK on an open link leaves the frame at the head of the queue, so
                    // SendASTM sends the same frame again.
                    m_bEstablish = true;
                    if (m_AstmData.Count > 0)
                    {
                        SendASTM();
                        SetTimer(1, 15);
                    }
                    else
                    {
                        // With the frame queue empty, EOT ends the exchange and both flags reset
                        // so that new traffic is parsed as results.
                        DLLFunction.LISDB.SendToSocket(Convert.ToString(EOT));
                        m_bSend = false;
                        m_bEstablish = false;
                        DLLFunction.LISDB.SetTimeSendEnabled(true);
                    }
                    return;
                }
                // A chunk containing FS is cut just after the FS so the current message ends
                // there. Whatever followed the FS is held in code for the next chunk.
                if (str.IndexOf(FS) > -1)//接收
                {
                    int k = str.IndexOf(FS);
                    code = str.Substring(k + 1, str.Length - k - 1);
                    str = str.Substring(0, k + 1);
                    count = 1;
                }
                if (str.IndexOf(FS) == -1 && count == 1)
                {
                    str = code + str;
                    code = "";
                    count = 0;
                }
               //记录接收到原始数据
               m_ReadOriginalData = m_ReadOriginalData + str;
                //发送申请:命令以EOT结束
                int nCommand = str.IndexOf(EOT) > -1 ? m_ReadOriginalData.IndexOf("[ 2,701,06,") : -1;
                // The command search runs only on a chunk containing EOT. The block from "[
                // 2,701,06," onward moves to m_AnalysisData, and the text before it stays
                // buffered.
                if (nCommand > -1)
                {
                    m_AnalysisData = m_ReadOriginalData.Substring(nCommand);
                    m_ReadOriginalData = m_ReadOriginalData.Substring(0, nCommand);
                    // GenASTMData fills m_AstmData. If it produced frames, the exchange opens with
                    // ENQ and a 15-second timeout; otherwise periodic sending is re-enabled at
                    // once.
                    GenASTMData();
                    m_AnalysisData = "";
                    if (m_AstmData.Count > 0)
                    {
                        m_bSend = true;
                        DLLFunction.LISDB.SendToSocket(Convert.ToString(ENQ));
                        SetTimer(1, 15);
                    }
                    else
                    {
                        DLLFunction.LISDB.SetTimeSendEnabled(true);
                    }
                    return;
                }
                //至少接收到一组数据开始处理
                if (str.IndexOf(FS) > -1)
                {
                    // An FS means the buffer holds a complete message. If it contains "UNICODE",
                    // an HL7 acknowledgement is built from the MSH text split on '|'. In
                    // "MSH|^~\&|a|b|c|d|TIME||ORU^R01|42|...", index 6 is TIME and index 9 is the
                    // control ID "42". The reply echoes both, adds "MSA|AA|42", and is wrapped in
                    // VT ... FS CR.
                    int MSTIndex = 0;
                    int MSHIndex = 0;
                    if (m_ReadOriginalData.IndexOf("UNICODE") > -1)
                    {
                        char cLineFeedVT = VT;
                        char cLineFeedFS = FS;
                        char cLineFeedCR = CR;
                        string strResult = "";
                        MSHIndex = m_ReadOriginalData.IndexOf("MSH", 0);
                        MSTIndex = m_ReadOriginalData.IndexOf("UNICODE", MSHIndex + 1);
                        string strUnicode = m_ReadOriginalData.Substring(MSHIndex, MSTIndex - MSHIndex);
                        string[] strMachineItem = strUnicode.Split('|');
                        strResult = cLineFeedVT + "MSH|^~\\&|LIS||||" + strMachineItem[6] + "||ACK^R01|"
                           + strMachineItem[9] + "|P|2.3.1||||||UNICODE" + cLineFeedCR + "MSA|AA|" + strMachineItem[9] + cLineFeedFS + cLineFeedCR;
                        DLLFunction.LISDB.SendToSocket(strResult);
                    }
                    //数据解析
                    m_AnalysisData = m_ReadOriginalData;
                    // Analysis fills a fresh sample. Whatever it returns, the buffers and lists
                    // are cleared afterwards, so the next FS starts a new message.
                    m_TestSample = new TESTSAMPLE();
                    if (Analysis() > 0)
                    {
                        DLLFunction.LISDB.InsertResult(m_TestSampleList,false);
                    }
                    //初始化
                    m_ReadOriginalData = ""; m_AnalysisData = "";
                    m_TestSampleList.Clear(); m_ItemListResult.Clear();
                }
                #endregion
            }
            catch (Exception e)
            {
                MessageBox.Show(System.DateTime.Now.ToString() + e.ToString());
                m_ReadOriginalData = ""; m_AnalysisData = ""; m_TestSampleList.Clear(); m_ItemListResult.Clear();
            }
            finally
            {
                // Runs on every call, which is once per character when StartSendInfo feeds a
                // block.
                GC.Collect();
            }
        }

        ///<summary>
        ///上位数据解析
        ///</summary>
        ///<returns>-1 或 1</returns>
        private int Analysis()
        {
            // Returns -1 only when there is no "OBR". It reads the first OBR segment, from "OBR"
            // to the next CR or FS split on '|'. Field 3 becomes the sample number and the first 8
            // characters of field 7 the test date. For example, "OBR|1|x|123|a|b|c|YYYYMMDDhhmmss"
            // gives "123" and "YYYYMMDD".
            List<string> barcodeList = new List<string>();
            string sno = string.Empty;
            string itemID = string.Empty;
            string testResult = string.Empty;
            string barCode = string.Empty;
            string position = string.Empty;
            string testDateTime = "VALUERESULT";
            string analysisData = "";
            string machCode = string.Empty;
            string itemIDN = string.Empty;
            int start = 0;
            int end = 0;
            int i = 0;
            int j = 0;
            string strOBR = string.Empty;
            analysisData = m_AnalysisData;
            start = m_AnalysisData.IndexOf("OBR", 0);
            if (start < 0)
                return -1;

            end = m_AnalysisData.IndexOfAny(new char[] { CR, FS }, start + 1);
            strOBR = m_AnalysisData.Substring(start, end - start);
            string[] seg = strOBR.Split('|');
            testDateTime = seg[7].Substring(0, 8);
            sno = seg[3];

            // Walks every OBX after the OBR. Each segment runs to the next CR or FS, and field 3
            // split on '^' gives the numeric id at [0] and the name at [1].
            while (true)
            {
                start = m_AnalysisData.IndexOf("OBX", start + 3);
                if (start == -1)
                {
                    break;
                }
                end = m_AnalysisData.IndexOfAny(new char[] { CR, FS }, start + 3);

                string strSeg = string.Empty;
                strSeg = m_AnalysisData.Substring(start, end - start);

                string[] segOBX = strSeg.Split('|');
                string[] segOBX_3 = segOBX[3].Split('^');
                itemIDN = segOBX_3[0];
                // ITEM==>RESULT
                if (segOBX[2] == "NM" && segOBX_3[1].IndexOf("gram") == -1)
                {
                    itemID = segOBX_3[1];
                    testResult = segOBX[5];
                    AddTestItem(itemID, testResult, "VALUERESULT");
                }
                // The same NM segments also feed the histogram marker fields through int.Parse. A
                // non-integer value there throws, and the exception reaches InceptChar, which
                // drops the whole message.
                if (segOBX[2] == "NM")
                {
                    // parse VALUE
                    try
                    {
                        testResult = segOBX[5];
                    }
                    catch
                    {
                        testResult = "错误";
                    }

                    //计算白细胞参数值
                    if (itemIDN == "15001")
                    {
                        wbcLeft = int.Parse(testResult);
                    }
                    else if (itemIDN == "15002")
                    {
                        wbcRight = int.Parse(testResult);
                    }
                    else if (itemIDN == "15003")
                    {
                        wbcMiddle = int.Parse(testResult);
                    }
                    //计算红细胞参数值
                    else if (itemIDN == "15051")
                    {
                        rbcLeft = int.Parse(testResult);
                    }
                    else if (itemIDN == "15052")
                    {
                        rbcRight = int.Parse(testResult);
                    }
                    //计算血小板参数值
                    else if (itemIDN == "15111")
                    {
                        pltLeft = int.Parse(testResult);
                    }
                    else if (itemIDN == "15112")
                    {
                        pltRight = int.Parse(testResult);
                    }
                }
                else if (segOBX[2] == "ED")
                {
                    // ED segments with these four ids carry images. The text from character 18 of
                    // field 5 onward is passed to ImgDIFF as Base64. Failures are swallowed, so a
                    // bad image does not stop the remaining OBX segments.
                    if (itemIDN == "12003")
                    {
                        try
                        {
                            ImgDIFF("BASO", segOBX[5].Substring(18), sno, testDateTime);
                        }
                        catch
                        {

                        }
                    }
                    else if (itemIDN == "12053")
                    {
                        try
                        {
                            ImgDIFF("RBC", segOBX[5].Substring(18), sno, testDateTime);
                        }
                        catch
                        {

                        }
                    }
                    else if (itemIDN == "12103")
                    {
                        try
                        {
                            ImgDIFF("PLT", segOBX[5].Substring(18), sno, testDateTime);
                        }
                        catch
                        {

                        }
                    }
                    else if (itemIDN == "12151")
                    {
                        try
                        {
                            ImgDIFF("DIFF", segOBX[5].Substring(18), sno, testDateTime);
                        }
                        catch
                        {

                        }
                    }
                }
            }
            // One sample per message, with an empty barcode and the full raw message as
            // DataStream. It is returned as 1 even when no item was added.
            m_TestSample.TestItem = m_ItemListResult;
            m_TestSample.TestDateTime = testDateTime;
            m_TestSample.SampleNO = sno;
            m_TestSample.BarCode = barCode;
            m_TestSample.ResultNum = m_ItemListResult.Count;
            m_TestSample.Position = "";
            m_TestSample.TestType = "COMMON";
            m_TestSample.MachineCode = "";
            m_TestSample.DataStream = analysisData;
            m_TestSampleList.Add(m_TestSample.m_RefObject);
            return 1;
        }
        #endregion
        #region 协议消息
        /// <summary>
        /// 生成消息
        /// </summary>
        private int GenASTMData()
        {
            // Clears the previous frames, so frames left behind by an abandoned exchange are
            // discarded here.
            m_AstmData.Clear();
            Dictionary<string, string> order_info = new Dictionary<string, string>();
            List<string> item_info = new List<string>();

            string barcode = string.Empty;
            string sampleNo = string.Empty;
            string rackNo = string.Empty;
            string rackPos = string.Empty;
            string priority = string.Empty;
            string sampleType = string.Empty;
            string patientName = string.Empty;
            string patientSex = string.Empty;
            string patientNo = string.Empty;
            string patientAge = string.Empty;
            string sampleTime = string.Empty;
            string patientDept = string.Empty;
            string itemid = string.Empty;//项目编号
            int nPos = 0;
            int nPosNext = 0;

            //开始指针,0表示命令号
            nPos = this.m_AnalysisData.IndexOf("701,06,", 0) + 7;

            // nPos starts just after "701,06,", and each pass takes the text up to the next comma
            // as a barcode. For "[ 2,701,06,A1,B2,]" this gives "A1" and "B2". The search for a
            // comma after "]" then returns -1, and the method returns 0. An empty piece such as
            // ",," also ends the loop, and every exit returns 0.
            while (true)
            {
                nPosNext = m_AnalysisData.IndexOf(",", nPos);
                if (nPosNext < 0)
                {
                    return 0;
                }
                barcode = m_AnalysisData.Substring(nPos, nPosNext - nPos);
                barcode.Trim();
                if (barcode != "")
                {
                    // Keys are fixed, "SampleTye" included, and must match exactly what
                    // GetSampleInfo reads and fills by reference. All values start empty.
                    order_info.Clear();
                    item_info.Clear();
                    // 取样本
                    order_info.Add("Barcode", barcode);
                    order_info.Add("SampleNO", sampleNo);
                    order_info.Add("RackNO", rackNo);
                    order_info.Add("RackPos", rackPos);
                    order_info.Add("Priority", priority);
                    order_info.Add("SampleTye", sampleType);
                    order_info.Add("PatientNO", patientNo);
                    order_info.Add("PatientName", patientName);
                    order_info.Add("PatientSex", patientSex);
                    order_info.Add("PatientAge", patientAge);
                    order_info.Add("SampleTime", sampleTime);
                    order_info.Add("PatientDept", patientDept);
                    order_info.Add("DoctID", itemid);

                    int ret = DLLFunction.LISDB.GetSampleInfo(ref order_info, ref item_info);
                    // A barcode that GetSampleInfo rejects, or one that has no items, is marked
                    // with false and skipped.
                    if (ret == -1)
                    {
                        nPos = nPosNext + 1;
                        DLLFunction.LISDB.Edit10State(barcode, false);
                    }
                    else if (item_info.Count == 0)
                    {
                        nPos = nPosNext + 1;
                        DLLFunction.LISDB.Edit10State(barcode, false);
                    }
                    else
                    {
                        // An empty sample type becomes "Serum". Priority becomes "S" only for the
                        // one matching text and "R" for anything else, including empty.
                        // GetMessageOrder then appends this barcode's frames to m_AstmData.
                        if (order_info["SampleTye"] == "")
                        {
                            order_info["SampleTye"] = "Serum";
                        }
                        if (order_info["Priority"] == "急诊")
                        {
                            order_info["Priority"] = "S";
                        }
                        else
                        {
                            order_info["Priority"] = "R";
                        }
                        //生成order
                        m_Astm.GetMessageOrder(item_info, order_info, ref m_AstmData);
                        DLLFunction.LISDB.Edit10State(barcode, true);
                        nPos = nPosNext + 1;
                    }
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// 发送
        /// </summary>
        private void SendASTM()
        {
            string str = string.Empty;
            // Sends the head frame without removing it. It leaves the queue only through
            // RemoveFrame after an ACK, so a NAK or a retry resends it.
            str = m_AstmData[0].ToString();
            DLLFunction.LISDB.SendToSocket(str);
        }

        /// <summary>
        /// 删除第一行
        /// </summary>
        private void RemoveFrame()
        {
            // Drops exactly one frame and does nothing on an empty queue.
            if (m_AstmData.Count > 0)
            {
                m_AstmData.RemoveRange(0, 1);
            }
        }
        /// <summary>
        /// 运行计时器
        /// </summary>
        /// <param name="TimerNo"></param>
        /// <param name="Interval"></param>
        private void SetTimer(int TimerNo, int Interval)
        {
            // Interval is in seconds and is converted to milliseconds. Timer numbers other than 1
            // and 2 are ignored.
            if (TimerNo == 1)
            {
                this.Tim1.Enabled = true;
                this.Tim1.Interval = Interval * 1000;
            }
            else if (TimerNo == 2)
            {
                this.Tim2.Enabled = true;
                this.Tim2.Interval = Interval * 1000;
            }
        }

        private void Tim1_Tick(object sender, EventArgs e)
        {
            // Fires when no reply came within 15 seconds. It abandons the exchange by clearing
            // both flags, sending EOT and re-enabling periodic sending. Unsent frames stay queued
            // until the next GenASTMData clears them.
            m_bSend = false;
            m_bEstablish = false;
            this.Tim1.Enabled = false;
            DLLFunction.LISDB.SendToSocket(Convert.ToString(EOT));
            DLLFunction.LISDB.SetTimeSendEnabled(true);
        }

        private void Tim2_Tick(object sender, EventArgs e)
        {
            // Disables itself, which makes it one-shot. It then resends ENQ and arms the 15-second
            // timeout. m_bSend is still set, so the reply goes to the ACK/NAK branch.
            this.Tim1.Enabled = false;
            this.Tim2.Enabled = false;
            DLLFunction.LISDB.SendToSocket(Convert.ToString(ENQ));
            SetTimer(1, 15);
        }
        #endregion
        #endregion

        #region 运算

        /// <summary>
        /// 图片处理
        /// </summary>
        /// <param name="ItemCode">图片类型</param>
        /// <param name="result">数据流</param>
        /// <param name="sno">样本号</param>
        /// <param name="testdate">日期时间</param>
        private void ImgDIFF(string ItemCode, string result, string sno, string testdate)
        {
            // Decodes the Base64 image, inverts it with SetInvert and saves it as a GIF named
            // after the type in the current directory, for example ".\RBC.gif". The GIF is read
            // back and its bytes stored with SaveHistogramimage. Each type reuses one file name,
            // so later images overwrite earlier ones. Invalid Base64 throws a FormatException.
            MemoryStream tmpStream = new MemoryStream(Convert.FromBase64String(result));
            string file = @".\" + ItemCode + ".gif";
            using (Bitmap image = new Bitmap(tmpStream))
            using (Bitmap map = SetInvert(image))
            {
                map.Save(file, ImageFormat.Gif);
            }
            tmpStream.Flush();
            tmpStream.Close();
            FileStream fileStream = new FileStream(file, FileMode.Open);
            //创建2进制数组
            int dataStreamLength = (int)fileStream.Length;

            Byte[] tmpbyte = new Byte[dataStreamLength];
            //读取二进制数组流长度
            fileStream.Read(tmpbyte, 0, dataStreamLength);
            fileStream.Flush();
            fileStream.Close();
            //写入数据库
            DLLFunction.LISDB.SaveHistogramimage(sno, ItemCode, tmpbyte, testdate);
        }

        /// <summary>
        /// 图片处理白细胞
        /// </summary>
        /// <param name="ImgStream">数据流</param>
        /// <param name="sno">样本号</param>
        /// <param name="testdate">测试时间</param>
        private void ImgWBC(string ImgStream, string sno, string testdate)
        {
            // Line breaks are removed before decoding; the remaining Base64 text is decoded as is.
            string ImgStr = ImgStream;
            ImgStr = ImgStr.Replace("\n", "");
            ImgStr = ImgStr.Replace("\r", "");

            byte[] ImgByte = Convert.FromBase64String(ImgStr);
            //数组:y1,x128...x255,x0,x1....x128
            int[] Img = new int[256];
            // Each byte pair is combined low byte first and then byte-swapped by ntohs. On a
            // little-endian host this reads the pair big-endian: bytes 0x01, 0x02 give 0x0201, and
            // the swap gives 0x0102 = 258.
            for (int i = 0; i < ImgByte.Length; i += 2)
            {
                int img_L = ImgByte[i];
                int img_H = ImgByte[i + 1];
                Img[i / 2] = ntohs(Convert.ToUInt16((256 * img_H + img_L)));
            }
            //系数：256/56=4.57
            Bitmap tmpimg = new Bitmap(276, 150);
            Graphics g = Graphics.FromImage(tmpimg);

            // A 300-pixel-wide white line centred at x=145 covers the whole 276x150 bitmap, which
            // paints the background.
            g.DrawLine(new Pen(Color.White, 300), 145, -1, 145, 155);//清除老图片
            // Plots only the first 128 values, 2 pixels apart from x=10, with height value/41
            // above the baseline y=120. A value of 4100 reaches y=20. A marker at channel 50 is
            // drawn at x=110.
            for (int i = 1; i < Img.Length / 2; i++)
            {
                g.DrawLine(new Pen(Color.Black, 1), (i - 1) * 2 + 10, 120 - (Img[i - 1] / 41), (i) * 2 + 10, 120 - (Img[i] / 41));//曲线
            }
            //虚线
            Pen p = new Pen(Color.Black, 1);
            p.DashStyle = DashStyle.Dash;
            g.DrawLine(p, wbcLeft * 2 + 10, 120, wbcLeft * 2 + 10, 20);
            g.DrawLine(p, wbcMiddle * 2 + 10, 120, wbcMiddle * 2 + 10, 20);
            g.DrawLine(p, wbcRight * 2 + 10, 120, wbcRight * 2 + 10, 20);

            // Tick marks sit every 58 pixels from x=10 to 242, and the axes span x=10..266 and
            // y=20..120.
            g.DrawLine(new Pen(Color.Black, 2), 10, 120, 10, 125);
            g.DrawLine(new Pen(Color.Black, 2), 68, 120, 68, 125);
            g.DrawLine(new Pen(Color.Black, 2), 126, 120, 126, 125);
            g.DrawLine(new Pen(Color.Black, 2), 184, 120, 184, 125);
            g.DrawLine(new Pen(Color.Black, 2), 242, 120, 242, 125);

            g.DrawLine(new Pen(Color.Black, 2), 10, 120, 10, 20);
            g.DrawLine(new Pen(Color.Black, 2), 10, 120, 266, 120);
            g.DrawString("WBC/BASO", new Font("黑体", 12), Brushes.Black, 6, 3);
            g.DrawString("0", new Font("黑体", 12), Brushes.Black, 5, 125);
            g.DrawString("100", new Font("黑体", 12), Brushes.Black, 112, 125);
            g.DrawString("200 fL", new Font("黑体", 12), Brushes.Black, 226, 125);
            ImgSaveToTable(tmpimg, "WBC", sno, testdate);
        }
        /// <summary>
        /// 图片处理红细胞
        /// </summary>
        private void ImgRBC(string ImgStream, string sno, string testdate)
        {
            string ImgStr = ImgStream;
            ImgStr = ImgStr.Replace(Convert.ToString('\n'), "");
            ImgStr = ImgStr.Replace(Convert.ToString('\r'), "");
            byte[] ImgByte = Convert.FromBase64String(ImgStr);
            //数组:y1,x128...x255,x0,x1....x128
            int[] Img = new int[256];
            for (int i = 0; i < ImgByte.Length; i += 2)
            {
                int img_L = ImgByte[i];
                int img_H = ImgByte[i + 1];
                Img[i / 2] = ntohs(Convert.ToUInt16((256 * img_H + img_L)));
            }
            //系数：256/56=4.57
            Bitmap tmpimg = new Bitmap(276, 150);
            Graphics g = Graphics.FromImage(tmpimg);

            g.DrawLine(new Pen(Color.White, 300), 145, -1, 145, 155);//清除老图片
            // Plots all 256 values, one pixel apart from x=11, with height value/2.55, so 255
            // rises 100 pixels. Markers sit at rbcLeft+10 and rbcRight-10, and ticks every 40
            // pixels.
            for (int i = 1; i < Img.Length; i++)
            {
                g.DrawLine(new Pen(Color.Black, 1), (i - 1 + 10), 120 - (Img[i - 1] / 2.55f), (i + 10), 120 - Img[i] / 2.55f);//曲线
            }
            //虚线
            Pen p = new Pen(Color.Black, 1);
            p.DashStyle = DashStyle.Dash;
            g.DrawLine(p, rbcLeft + 10, 120, rbcLeft + 10, 20);
            g.DrawLine(p, rbcRight - 10, 120, rbcRight - 10, 20);

            g.DrawLine(new Pen(Color.Black, 2), 10, 120, 10, 125);//截止线
            g.DrawLine(new Pen(Color.Black, 2), 50, 120, 50, 125);
            g.DrawLine(new Pen(Color.Black, 2), 90, 120, 90, 125);
            g.DrawLine(new Pen(Color.Black, 2), 130, 120, 130, 125);
            g.DrawLine(new Pen(Color.Black, 2), 170, 120, 170, 125);
            g.DrawLine(new Pen(Color.Black, 2), 210, 120, 210, 125);
            g.DrawLine(new Pen(Color.Black, 2), 250, 120, 250, 125);

            g.DrawLine(new Pen(Color.Black, 2), 10, 120, 10, 20);//坐标
            g.DrawLine(new Pen(Color.Black, 2), 10, 120, 266, 120);
            g.DrawString("RBC", new Font("黑体", 12), Brushes.Black, 6, 3);//标题
            //刻度
            g.DrawString("0", new Font("黑体", 12), Brushes.Black, 5, 125);
            g.DrawString("100", new Font("黑体", 12), Brushes.Black, 75, 125);
            g.DrawString("200", new Font("黑体", 12), Brushes.Black, 155, 125);
            g.DrawString("fL", new Font("黑体", 12), Brushes.Black, 248, 125);
            ImgSaveToTable(tmpimg, "RBC", sno, testdate);
        }
        /// <summary>
        /// 图片处理血小板
        /// </summary>
        private void ImgPLT(string ImgStream, string sno, string testdate)
        {
            string ImgStr = ImgStream;
            ImgStr = ImgStr.Replace("\n", "");
            ImgStr = ImgStr.Replace("\r", "");
            byte[] ImgByte = Convert.FromBase64String(ImgStr);
            //数组:y1,x128...x255,x0,x1....x128
            int[] Img = new int[256];
            for (int i = 0; i < ImgByte.Length; i += 2)
            {
                int img_L = ImgByte[i];
                int img_H = ImgByte[i + 1];
                Img[i / 2] = ntohs(Convert.ToUInt16((256 * img_H + img_L)));
            }
            //系数：256/56=4.57
            Bitmap tmpimg = new Bitmap(276, 150);
            Graphics g = Graphics.FromImage(tmpimg);

            g.DrawLine(new Pen(Color.White, 300), 145, -1, 145, 155);//清除老图片
            // Plots the first 64 values, 4 pixels apart, ending at x=262, with height value/2.55.
            // Markers sit at pltLeft*4+10 and pltRight*4-25, and ticks every 32 pixels from 10 to
            // 266.
            for (int i = 1; i < Img.Length / 4; i++)
            {
                g.DrawLine(new Pen(Color.Black, 1), (i - 1) * 4 + 10, 120 - (Img[i - 1] / 2.55f), (i) * 4 + 10, 120 - Img[i] / 2.55f);//曲线
            }
            //虚线
            Pen p = new Pen(Color.Black, 1);
            p.DashStyle = DashStyle.Dash;
            g.DrawLine(p, pltLeft * 4 + 10, 120, pltLeft * 4 + 10, 20);
            g.DrawLine(p, pltRight * 4 - 25, 120, pltRight * 4 - 25, 20);

            g.DrawLine(new Pen(Color.Black, 2), 10, 120, 10, 125);//截止线
            g.DrawLine(new Pen(Color.Black, 2), 42, 120, 42, 125);
            g.DrawLine(new Pen(Color.Black, 2), 74, 120, 74, 125);
            g.DrawLine(new Pen(Color.Black, 2), 106, 120, 106, 125);
            g.DrawLine(new Pen(Color.Black, 2), 138, 120, 138, 125);
            g.DrawLine(new Pen(Color.Black, 2), 170, 120, 170, 125);
            g.DrawLine(new Pen(Color.Black, 2), 202, 120, 202, 125);
            g.DrawLine(new Pen(Color.Black, 2), 234, 120, 234, 125);
            g.DrawLine(new Pen(Color.Black, 2), 266, 120, 266, 125);

            g.DrawLine(new Pen(Color.Black, 2), 10, 120, 10, 20);//坐标
            g.DrawLine(new Pen(Color.Black, 2), 10, 120, 266, 120);
            g.DrawString("PLT", new Font("黑体", 12), Brushes.Black, 6, 3);//标题
            //刻度
            g.DrawString("0", new Font("黑体", 12), Brushes.Black, 5, 125);
            g.DrawString("10", new Font("黑体", 12), Brushes.Black, 59, 125);
            g.DrawString("20", new Font("黑体", 12), Brushes.Black, 123, 125);
            g.DrawString("30", new Font("黑体", 12), Brushes.Black, 187, 125);
            g.DrawString("fL", new Font("黑体", 12), Brushes.Black, 248, 125);
            ImgSaveToTable(tmpimg, "PLT", sno, testdate);
        }
        /// <summary>
        /// 图片写入
        /// </summary>
        private void ImgSaveToTable(Bitmap Img, string ImgName, string sno, string testdate)
        {
            MemoryStream ms = new MemoryStream();
            Img.Save(ms, ImageFormat.Gif);
            byte[] file = ms.ToArray();
            ms.Close();
        }
        /// <summary>
        /// 颜色取反1
        /// </summary>
        /// <param name="Img"></param>
        /// <returns></returns>
        private Image InvertColors(Image Img)
        {
            // Draws Img into a new 32bpp ARGB bitmap through a ColorMatrix with -1 on the red,
            // green and blue diagonal and alpha kept at 1. The caller owns the returned image.
            ImageAttributes ImgAttr = new ImageAttributes();
            ColorMatrix Matrix = new ColorMatrix(new float[][] {new float[] {-1, 0, 0, 0, 0},
                   new float[] { 0, -1, 0, 0, 0 },
                   new float[] { 0, 0, -1, 0, 0 },
                   new float[] { 0, 0, 0, 1, 0 },
                   new float[] { 0, 0, 0, 0, 1 }});
            ImgAttr.SetColorMatrix(Matrix);
            Bitmap NewImage = new Bitmap(Img.Width, Img.Height, PixelFormat.Format32bppArgb);
            NewImage.SetResolution(Img.HorizontalResolution, Img.VerticalResolution);
            Graphics GraphicHandle = Graphics.FromImage(NewImage);
            GraphicHandle.DrawImage(Img,
               new Rectangle(0, 0, NewImage.Width, NewImage.Height),
               0, 0, Img.Width, Img.Height,
               GraphicsUnit.Pixel,
               ImgAttr);
            GraphicHandle.Dispose();
            ImgAttr.Dispose();
            return NewImage;
        }
        /// <summary>
        /// 颜色取反2
        /// </summary>
        /// <param name="Img"></param>
        /// <returns></returns>
        private Bitmap InvertImg(Bitmap Img)
        {
            // Locks both bitmaps and copies the source bytes into an array. Each byte is replaced
            // by its bitwise complement, the array is copied into the new bitmap, and both are
            // unlocked. The caller owns the result.
            Bitmap NewImage = new Bitmap(Img.Width, Img.Height, Img.PixelFormat);
            // 定义原始位图的数据区域
            Rectangle rectOriSource = new Rectangle(0, 0, Img.Width, Img.Height);
            // 定义新位图的数据区域
            Rectangle rectNewImage = new Rectangle(0, 0, Img.Width, Img.Height);
            // 原始位图数据
            BitmapData bitmapDataOriSource = Img.LockBits(rectOriSource, ImageLockMode.ReadWrite, Img.PixelFormat);
            // 新位图数据
            BitmapData bitmapDataNewImage = NewImage.LockBits(rectNewImage, ImageLockMode.ReadWrite, NewImage.PixelFormat);
            // 原始位图点列阵的首地址指针
            IntPtr pointerOriSource = bitmapDataOriSource.Scan0;
            // 新位图点列阵的首地址指针
            IntPtr pointerNewImage = bitmapDataNewImage.Scan0;
            // 图片们的数据量
            int nBytes = Img.Width * Img.Height * 3;
            //位图数据转化为字节数组
            byte[] byteOriSource = new byte[nBytes];
            Marshal.Copy(pointerOriSource, byteOriSource, 0, nBytes);

            for (int i = 0; i < byteOriSource.Length; ++i)
            {
                //取反
                byteOriSource[i] = (byte)~byteOriSource[i];
            }
            //将数组中的数据拷贝到新的位图
            Marshal.Copy(byteOriSource, 0, pointerNewImage, nBytes);

            // 原始位图解锁
            Img.UnlockBits(bitmapDataOriSource);
            // 新位图解锁
            NewImage.UnlockBits(bitmapDataNewImage);

            return NewImage;
        }
        /// <summary>
        /// 颜色取反3
        /// </summary>
        /// <param name="bmp"></param>
        /// <returns></returns>
        public Bitmap SetInvert(Bitmap bmp)
        {
            Bitmap img = bmp;
            // Works on a 24bpp RGB clone, so the source bitmap is not changed and alpha is
            // dropped. Each channel becomes 255 minus itself, so (10, 200, 255) becomes (245, 55,
            // 0).
            Bitmap bmp1 = bmp.Clone(new Rectangle(0, 0, bmp.Width, bmp.Height), PixelFormat.Format24bppRgb);
            Color pixelColor;

            for (int x = 0; x < bmp1.Width; x++)
            {
                for (int y = 0; y < bmp1.Height; y++)
                {
                    pixelColor = bmp1.GetPixel(x, y);
                    bmp1.SetPixel(x, y, Color.FromArgb(255 - pixelColor.R, 255 - pixelColor.G, 255 - pixelColor.B));
                }
            }
            // Returns a further clone and disposes the working copy. ImgDIFF disposes the returned
            // bitmap through its using block.
            img = (Bitmap)bmp1.Clone();
            bmp1.Dispose();
            return img;
        }

        #endregion
    }
}
