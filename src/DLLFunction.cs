/*
 * Converts instrument output into tables, lists and report pictures for the code that holds an
 * instance. Text records are split with the SetArrayConvert variants and
 * ConvertArrayListToDataTable. Result files are found under the directory and file pattern
 * supplied by the shared static LISDB; Excel workbooks are first re-saved as CSV and then deleted.
 * XML results are read into DataTables, and their files are deleted once loaded. Parsed values are
 * classified or relabelled by small mapping methods and appended through the Add methods to
 * m_ItemListResult and m_GermWordsList, which the caller reads afterwards. The ConvertImage
 * methods draw histograms, dot grids and curves with GDI+, and when drawing throws they return the
 * untouched bitmap they created first.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Data;
using System.Collections;
using System.Drawing;
using System.Xml;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using Microsoft.Office.Interop.Excel;
using Font = System.Drawing.Font;
using Point = System.Drawing.Point;
namespace LisDLL
{
    /// <summary>
    /// One instance carries the mutable state of a conversion session in public fields. The Add
    /// methods append to m_ItemListResult and m_GermWordsList, and RemoveETBData rewrites
    /// m_AnalysisData in place using the ETB and STX fields. The remaining lists, flags and strings
    /// are plain storage for the code that holds the instance. LISDB is static, so every instance
    /// reads its file path, file pattern and test date from the same object. No member takes a
    /// lock, so an instance shared between threads needs outside coordination.
    /// </summary>
    public class DLLFunction
    {
	
	
      
        //数据库操作类
      
        public static LisOperateDBRef LISDB = new LisOperateDBRef();
        //接收数据字节
        public static int iCounter = 0;
        //成客队列结果索引
        public List<object> m_TestSampleList = new List<object>();
        //样本结果实体
        public TESTSAMPLE m_TestSample = new TESTSAMPLE();
        /// <summary>
        /// 检验成功后传给应用程序的参数
        /// </summary>
        public List<object[]> m_ItemListResult = new List<object[]>();
       
        /// <summary>
        /// 药敏菌结果
        /// </summary>
        public List<object[]> m_GermWordsList = new List<object[]>();
        /// <summary>
        /// 数据库返回的项目列表
        /// </summary>
        public List<string[]> m_ItemListDB = new List<string[]>();
        /// <summary>
        /// 接收过来的astm数据
        /// </summary>
        public List<string> m_AstmData = new List<string>();       
       
        /// 时间控制类
        public IFormatProvider format = new System.Globalization.CultureInfo("zh-CN", true);
        //协议定义
        public char ACK = (char)6, NAK = (char)21, EOT = (char)4, ENQ = (char)5, ETX = (char)3, STX = (char)2, LF = (char)10, CR = (char)13,
                     ETB = (char)23, SUB = (char)26, Sp = (char)20, SOH = (char)1, VT = (char)11, FS = (char)28;
        //主机发送的数据
        public string m_ReadOriginalData = "";
        //主机分析后的数据
        public string m_AnalysisData = "";
        //建立连接
        public bool m_bEstablish = false;
        //是否发送数据
        public bool m_bSend = false;
        //发送数据包数量
        public List<string> m_BarCodeList = new List<string>();
        //第一次查询并发送
        public Timer Tim1 = new Timer();
        /// <summary>
        /// Among the imported namespaces only System.Windows.Forms supplies a Timer type, so Tim1,
        /// Tim2 and TimQurey are Windows Forms timers whose Tick events run on the thread of the
        /// form's message loop. Nothing in this class sets an interval, attaches a handler or
        /// starts them.
        /// </summary>
        public Timer Tim2 = new Timer();
        //3500医生站定时查询
        public Timer TimQurey = new Timer();
        /// <summary>
        /// Builds a table from delimited text lines. Each ArrayList entry is split on split_char
        /// and appended as one DataRow through the three-argument SetArrayToDataSet, so the first
        /// line is stored as data, not as column names. Columns are unnamed and the table only
        /// grows: the first line adds one column per field, and a later line with more fields adds
        /// the missing ones. Example with '|': "a|b" then "c|d|e" gives two columns, then a third,
        /// and the first row's third cell stays DBNull. dt must be non-null, and any columns it
        /// already has are kept ahead of the new ones.
        /// </summary>
        public void ConvertArrayListToDataTable(ref DataTable dt, ArrayList list, char split_char)
        {
            DataColumn dc = new DataColumn();
            string dr = string.Empty;
            for (int i = 0; i <= list.Count - 1; i++)
            {
                // Convert.ToString returns an empty string for a null entry, so such an entry
                // becomes a single empty field instead of throwing.
                string inf = Convert.ToString(list[i]);
                string[] preparam = inf.Split(split_char);
                if (i == 0)
                {
                    for (int j = 0; j < preparam.Length; j++)
                    {
                        // A DataColumn created without a name receives a generated default name
                        // (Column1, Column2, ...) when it is added to the collection.
                        dc = new DataColumn();
                        dt.Columns.Add(dc);
                    }
                    this.SetArrayToDataSet(ref dt, preparam, i);
                }
                else
                {
                    //当读取的数组长度大于column列表时，判断读书是否为header行头
                    if (dt.Columns.Count < preparam.Length)
                    {
                        // DataRow.ItemArray throws when given more values than the table has
                        // columns, so the table is widened before the row is set. A shorter line
                        // just leaves its trailing cells DBNull.
                        int columnCount = preparam.Length - dt.Columns.Count;
                        for (int j = 0; j < columnCount; j++)
                        {
                            dc = new DataColumn();
                            dt.Columns.Add(dc);
                        }
                    }
                    this.SetArrayToDataSet(ref dt, preparam, i);
                }
            }
        }




        public void SetArrayToDataSet(ref DataTable dt, string[] strinfo, int iRow, bool IsHeaderRow)
        {
            DataSet dataSet = new DataSet();
            if (strinfo.Length > 0)
            {
                // The last field must contain a carriage return; otherwise IndexOf returns -1 and
                // Remove throws. Remove(endIndex, 1) drops only that one character, so "Result\r"
                // becomes "Result", while anything after the \r stays. This runs for every line,
                // including data rows that never use lastString.
                int endIndex = strinfo[strinfo.Length - 1].IndexOf('\r');
                string lastString = strinfo[strinfo.Length - 1].Remove(endIndex, 1);
                if (IsHeaderRow)
                {
                    if (iRow == 0)
                    {
                        for (int i = 0; i < strinfo.Length; i++)
                        {
                            if (i == strinfo.Length - 1)
                            {
                                DataColumn dc = new DataColumn(lastString);
                                dt.Columns.Add(dc);
                            }
                            else
                            {
                                DataColumn dc = new DataColumn(strinfo[i]);
                                dt.Columns.Add(dc);
                            }
                        }
                    }
                    else
                    {
                        DataRow dr = dt.NewRow();
                        // Data rows take the fields unchanged, so the last cell of each stored row
                        // still ends with its carriage return.
                        dr.ItemArray = strinfo;
                        dt.Rows.Add(dr);
                    }
                }
                else
                {
                    // Without the header flag, the first line is used twice: its fields name the
                    // columns, and then the same fields are stored as a row.
                    if (iRow == 0)
                    {
                        for (int i = 0; i < strinfo.Length; i++)
                        {
                            if (i == strinfo.Length - 1)
                            {
                                DataColumn dc = new DataColumn(lastString);
                                dt.Columns.Add(dc);
                            }
                            else
                            {
                                DataColumn dc = new DataColumn(strinfo[i]);
                                dt.Columns.Add(dc);
                            }
                        }
                    }
                    DataRow dr = dt.NewRow();
                    dr.ItemArray = strinfo;
                    dt.Rows.Add(dr);
                }
            }
        }



        /// <summary>
        /// Appends strinfo as one new row; an empty array adds nothing. The row must not have more
        /// fields than dt has columns, which ConvertArrayListToDataTable ensures by widening the
        /// table before each call.
        /// </summary>
        public void SetArrayToDataSet(ref DataTable dt, string[] strinfo, int iRow)
        {
            if (strinfo.Length > 0)
            {
                int endIndex = 0;

                endIndex = strinfo[strinfo.Length - 1].IndexOf('\r');

                // No trimming happens here, so a trailing carriage return on the last field is
                // stored in the cell as it is.
                DataRow dr = dt.NewRow();
                dr.ItemArray = strinfo;
                dt.Rows.Add(dr);

            }
        }
        /// <summary>
        /// 转存成数组List（是否有过滤条件,
        /// </summary>
        /// <param name="temp"></param>
        /// <param name="Flag"></param>
        /// <returns></returns>
        public ArrayList SetArrayConvert(string[] temp, string Flag)
        {
            // Picks entries out of a line array in two modes. With no Flag, every non-empty entry
            // is kept in order. With a Flag, the first entry that contains it marks a header; the
            // search covers all entries but the last. The entries after that header, up to but not
            // including the last one, are kept, empty or not. Example: {"H","#RES","x","","y","z"}
            // with Flag "#RES" gives x, "", y. If no entry contains Flag, kong stays 0 and copying
            // starts at index 1, so only the first and last entries are dropped.
            int kong = 0;
            ArrayList templist = new ArrayList();

            if (string.IsNullOrEmpty(Flag))
            {
                for (int i = 0; i < temp.Length; i++)
                {
                    if (temp[i].Length > 0)
                    {
                        templist.Add(temp[i]);
                    }
                }
            }
            else
            {


                for (int i = 0; i < temp.Length - 1; i++)
                {
                    if (temp[i].IndexOf(Flag) >= 0)
                    {
                        kong = i;
                        break;
                    }
                }

                for (int i = kong + 1; i < temp.Length - 1; i++)
                {
                    templist.Add(temp[i]);
                }
            }

            return templist;
        }

        /// <summary>
        /// 转存成数组List（是否有过滤条件,
        /// </summary>
        /// <param name="temp"></param>
        /// <param name="Flag"></param>
        /// <returns></returns>
        public ArrayList SetArrayConvertRM(string[] temp, string Flag)
        {
            // Same two modes as SetArrayConvert, except that without a Flag only entries longer
            // than 20 characters that contain no '=' are kept.
            int kong = 0;
            ArrayList templist = new ArrayList();

            if (string.IsNullOrEmpty(Flag))
            {
                for (int i = 0; i < temp.Length; i++)
                {
                    if (temp[i].Length > 0 && temp[i].Length > 20 && temp[i].IndexOf("=") < 0)
                    {
                        templist.Add(temp[i]);
                    }
                }
            }
            else
            {


                for (int i = 0; i < temp.Length - 1; i++)
                {
                    if (temp[i].IndexOf(Flag) >= 0)
                    {
                        kong = i;
                        break;
                    }
                }

                for (int i = kong + 1; i < temp.Length - 1; i++)
                {
                    templist.Add(temp[i]);
                }
            }

            return templist;
        }

        /// <summary>
        /// BS800分析仪X间隔U间隔 从A1板开始
        /// </summary>
        /// <param name="temp"></param>
        /// <param name="Flag"></param>
        /// <returns></returns>
        public ArrayList SetArrayConvertPCR(string[] temp, string Flag)
        {
            // The Flag mode is the same as in SetArrayConvert. Without a Flag, the list starts at
            // the first entry that begins with "A1" and keeps everything from there, empty entries
            // included. If no entry begins with "A1", i_A1 stays 0 and the whole array is kept.
            // Example: {"Run","Plate","A1;12","A2;15"} gives the last two entries.
            int kong = 0;
            int i_A1 = 0;
            for (int k = 0; k < temp.Length; k++)
            {
                // IndexOf returning 0 means the entry starts with "A1"; an "A1" later in the entry
                // does not count.
                if (temp[k].IndexOf("A1") == 0)
                {
                    i_A1 = k;
                    break;
                }
            }
            ArrayList templist = new ArrayList();

            if (string.IsNullOrEmpty(Flag))
            {
                for (int i = 0; i < temp.Length; i++)
                {
                    if (i >= i_A1)
                    {
                        templist.Add(temp[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < temp.Length - 1; i++)
                {
                    if (temp[i].IndexOf(Flag) >= 0)
                    {
                        kong = i;
                        break;
                    }
                }

                for (int i = kong + 1; i < temp.Length - 1; i++)
                {
                    templist.Add(temp[i]);
                }
            }

            return templist;
        }



        /// <summary>
        /// 转换结果
        /// </summary>
        /// <param name="temp"></param>
        /// <returns></returns>
        public string ConvertStringResult(string temp)
        {
            // Maps an exact symbol to a labelled result: "-" to negative, "+" to positive, and
            // "+-" and "+/-" to weak positive, each label keeping the symbol it came from. Any
            // other text, surrounding spaces included, gives an empty string, and a null argument
            // throws. ConvertStringToYinYang handles these symbols differently: it returns unknown
            // input unchanged.
            string result = "";

            if (temp.CompareTo("-") == 0)
            {
                result = "阴性(-)";
            }

            if (temp.CompareTo("+") == 0)
            {
                result = "阳性(+)";
            }

            if (temp.CompareTo("+-") == 0)
            {
                result = "弱阳性(+-)";
            }

            if (temp.CompareTo("+/-") == 0)
            {
                result = "弱阳性(+/-)";
            }

            return result;
        }


        /// <summary>
        /// 获取当前文件名和扩展名
        /// </summary>
        /// <param name="directoryPath"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        public string GetDirectoryFile(string directoryPath, string param)
        {
            // Returns every file in directoryPath that matches the search pattern param as one
            // string of full paths, each followed by '|'. The path is built by plain
            // concatenation, so directoryPath must end with a directory separator. Example: "in\"
            // holding a.txt and b.txt gives "in\a.txt|in\b.txt|", and splitting that on '|' leaves
            // an empty last element. A missing directory throws DirectoryNotFoundException, and
            // GetFiles makes no promise about order.
            string filename = string.Empty;
            // 指定目录
            DirectoryInfo directorys = new DirectoryInfo(directoryPath);
            FileInfo file;
            foreach (FileInfo fileItem in directorys.GetFiles(param))
            {
                file = fileItem;
                filename = filename + directoryPath + file.Name + "|";
            }
            return filename;
        }



        /// <summary>
        /// 获取当前文件名和扩展名
        /// </summary>
        /// <param name="directoryPath"></param>
        /// <param name="param"></param>
        /// <param name="fileNameList"></param>
        /// <returns></returns>
        public string GetDirectoryFileAndName(string directoryPath, string param, ref ArrayList fileNameList)
        {
            // Builds the same string as GetDirectoryFile and also refills fileNameList with the
            // bare file names in the same order, so element i of the list names the file in
            // segment i of the string. The list is cleared first, so its previous contents are
            // lost. SaveAsExcel relies on this pairing.
            string filename = string.Empty;
            // 指定目录
            DirectoryInfo directorys = new DirectoryInfo(directoryPath);
            fileNameList.Clear();
            FileInfo file;
            foreach (FileInfo fileItem in directorys.GetFiles(param))
            {
                file = fileItem;
                filename = filename + directoryPath + file.Name + "|";
                fileNameList.Add(file.Name);

            }
            return filename;
        }




        /// <summary>
        /// 获取仪器保存的文件
        /// </summary>
        /// <returns></returns>
        public String[] GetFileList()
        {
            // Lists the files under LISDB's directory that match LISDB's file pattern. A missing
            // directory gives a zero-length array. An existing directory always gives at least one
            // element, because the trailing '|' leaves an empty string at the end; an empty
            // directory gives just that one empty string.
            string filepath = LISDB.GetFilePath();
            string filesname = string.Empty;
            //遍历文件
            //如果文件目录不存在，则返回空
            if (!Directory.Exists(filepath))
            {
                return new string[0];
            }
            else
            {
                ArrayList fileNameList = new ArrayList();
                filesname = this.GetDirectoryFileAndName(filepath, LISDB.GetFileFormat(), ref fileNameList);
                string[] filelist = filesname.Split('|');
                return filelist;
            }
        }


        /// <summary>
        /// 获取仪器保存的文件
        /// </summary>
        /// <returns></returns>
        public String[] GetFileListAndName(ref ArrayList nameList)
        {
            // Converts the matching instrument files to CSV and returns the CSV paths. The first
            // listing feeds SaveAsExcel, which writes a .csv next to each workbook and deletes the
            // workbook. The second listing then picks up every *.csv in the directory, including
            // CSV files that were already there. nameList is replaced and refilled, so on return
            // it holds the CSV names, aligned with the returned paths except for the trailing
            // empty element.
            string filepath = LISDB.GetFilePath();
            string filesname = string.Empty;
            //遍历文件
            //如果文件目录不存在，则返回空
            if (!Directory.Exists(filepath))
            {
                return new string[0];
            }
            else
            {
                nameList = new ArrayList();
                filesname = this.GetDirectoryFileAndName(filepath, LISDB.GetFileFormat(), ref nameList);
                string[] filelist = filesname.Split('|');
                SaveAsExcel(filelist, nameList);
                filesname = this.GetDirectoryFileAndName(filepath, "*.csv", ref nameList);
                filelist = filesname.Split('|');
                return filelist;
            }
        }
        /// <summary>
        /// 转换文件格式，获取csv文件
        /// </summary>
        /// <param name="fileNameList"></param>
        /// <param name="namelist"></param>
        public static void SaveAsExcel(String[] fileNameList, ArrayList namelist)
        {
            // For each listed workbook, opens a new Excel instance through COM interop, saves the
            // worksheet named after the file as CSV beside it, and deletes the workbook. The loop
            // runs over namelist, so the empty element that ends fileNameList is never reached;
            // the two arrays must be aligned as GetDirectoryFileAndName produces them. No
            // exception is caught here, so a failure stops the loop and reaches the caller.
            string NewFilename;
            for (int i = 0; i < namelist.Count; i++)
            {
                // fileNameList[i] is the full path and namelist[i] the bare name of the same file.
                string filename = fileNameList[i];
                string sheetname = namelist[i].ToString();
                // The sheet name is the file name up to its first dot, so "run1.xls" gives "run1".
                // A name without a dot makes IndexOf return -1, and Substring then throws.
                sheetname = sheetname.Substring(0, sheetname.IndexOf('.'));
                if (filename.Length > 0)
                {
                    // Replace changes every "xls" in the full path, not only the extension:
                    // "out\run1.xls" becomes "out\run1.csv".
                    NewFilename = filename.Replace("xls", "csv");
                    //Excel转csv
                    object Nothing = System.Reflection.Missing.Value;
                    // A separate Excel process is started for each file and quit after its sheet
                    // is saved.
                    Microsoft.Office.Interop.Excel.Application excel = new Microsoft.Office.Interop.Excel.ApplicationClass();
                    Microsoft.Office.Interop.Excel.Workbook wb = excel.Application.Workbooks.Open(filename, Nothing, Nothing, Nothing, Nothing, Nothing, Nothing, Nothing, Nothing, Nothing, Nothing, Nothing, Nothing, Nothing, Nothing);
                    // Indexing Worksheets by name requires a sheet named exactly like the file;
                    // otherwise the COM call fails and the exception propagates.
                    Microsoft.Office.Interop.Excel.Worksheet sheet = (Microsoft.Office.Interop.Excel.Worksheet)wb.Worksheets[sheetname];
                    // XlFileFormat.xlCSV writes only this worksheet, as comma-separated text.
                    sheet.SaveAs(NewFilename, Microsoft.Office.Interop.Excel.XlFileFormat.xlCSV, Nothing, Nothing, false, false, false, Nothing, Nothing, false);
                    wb.Close(false, Nothing, Nothing);
                    excel.Quit();
                    //删除原文件
                    string filepath = filename.Replace(namelist[i].ToString(), "");
                    DirectoryInfo dinfo = new DirectoryInfo(filepath);
                    dinfo.Attributes = 0;
                    File.Delete(filename);
                }
            }
        }

        /// <summary>
        /// 获取仪器保存的文件
        /// </summary>
        /// <returns></returns>
        public String[] GetFileListByDate()
        {
            // Lists the files for LISDB's test date from a year/month/day folder tree under
            // LISDB's directory. Any failure while listing, such as a missing day folder, is
            // swallowed and yields a single empty string after the split. A missing root directory
            // yields a zero-length array.
            string filepath = LISDB.GetFilePath();
            string filesname = string.Empty;
            //遍历文件
            //如果文件目录不存在，则返回空
            if (!Directory.Exists(filepath))
            {
                return new string[0];
            }
            else
            {
                string date = LISDB.GetTestDate();
                date = date.Replace("-", "");
                date = date.Replace("/", "");

                // With '-' and '/' removed, the date must start with yyyyMMdd, so "yyyy-MM-dd"
                // becomes root + yyyy + separator + MM + separator + dd + separator. The day part
                // takes everything from index 6 onward. A compact date shorter than six characters
                // makes Substring throw, outside the try block.
                filepath = filepath + date.Substring(0, 4) + Path.DirectorySeparatorChar + date.Substring(4, 2) + Path.DirectorySeparatorChar + date.Substring(6) + Path.DirectorySeparatorChar;
                try
                {
                    filesname = this.GetDirectoryFile(filepath, LISDB.GetFileFormat());
                }
                catch
                {

                }
                string[] filelist = filesname.Split('|');
                return filelist;
            }
        }


        /// <summary>
        /// 获取仪器保存的文件
        /// </summary>
        /// <returns></returns>
        public ArrayList GetFileListByFileName()
        {
            // Collects the files matching LISDB's pattern from every immediate subfolder of
            // LISDB's directory whose full path contains the test date with '-' and '/' removed.
            // Because each folder's listing ends with '|', the result holds an empty string after
            // each matching folder's files. Errors while listing a folder are swallowed and that
            // folder is skipped; a missing root gives an empty list.
            string filepath = LISDB.GetFilePath();
            string filesname = string.Empty;
            ArrayList fileNameList = new ArrayList();
            //遍历文件
            //如果文件目录不存在，则返回空
            if (!Directory.Exists(filepath))
            {
                return fileNameList;
            }
            else
            {
                string date = LISDB.GetTestDate();
                date = date.Replace("-", "");
                date = date.Replace("/", "");
                string[] dirList = Directory.GetDirectories(filepath);
                foreach (string dirItem in dirList)
                {
                    // IndexOf(date) > 0 accepts the date anywhere after the first character of the
                    // subfolder's full path, which always begins with the root.
                    if (dirItem.IndexOf(date) > 0)
                    {
                        try
                        {
                            filesname = this.GetDirectoryFile(dirItem + Path.DirectorySeparatorChar, LISDB.GetFileFormat());
                            string[] filelist = filesname.Split('|');
                            foreach (String fileitem in filelist)
                            {
                                fileNameList.Add(fileitem);
                            }
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                }
                return fileNameList;
            }
        }



        /// <summary>
        /// 获取文件SheetName
        /// </summary>
        /// <returns></returns>
        public List<string> GetExcelSheetNames(string filePath)
        {
            // Opens the workbook in a new Excel instance and returns its worksheet names in
            // workbook order. Excel's Worksheets collection is indexed from 1, hence the loop from
            // 1 to Count. The workbook is closed without saving. Any failure returns the names
            // gathered so far, which is an empty list if opening failed.
            List<string> LSheetName = new List<string>();
            try
            {
                ApplicationClass m_excel = new ApplicationClass();
                Workbooks m_workbooks = m_excel.Workbooks;
                Workbook m_workbook = m_workbooks.Open(filePath, Type.Missing,
                 Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                 Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                 Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                int icount = m_workbook.Worksheets.Count;

                //
                //获取xls中每个sheet的名字
                //
                for (int i = 1; i <= icount; i++)
                {
                    string SheetName = ((Worksheet)m_workbook.Worksheets[i]).Name;
                    LSheetName.Add(SheetName);
                }
                m_workbook.Close(false, filePath, false);

                return LSheetName;
            }
            catch
            {
                return LSheetName;
            }

        }

        /// <summary>
        /// 解析结果——
        /// </summary>
        /// <param name="range">参考范围</param>
        /// <param name="result">检测结果</param>
        /// <returns></returns>
        public string DefinitionNature(string range, string result)
        {
            // Classifies a numeric result against a reference range. A range without '-' is a
            // single upper limit: a result above it gives "+", otherwise "-", and an empty range
            // always gives "-". A range "low-high" gives 正常 inside the inclusive bounds, 低 below
            // them and 高 above them: with "3.5-5.5", 5.5 is normal and 6 is high. Both strings are
            // parsed with double.Parse under the current culture. Any parse error ends in the
            // catch, and because every assignment comes after its parse, the empty string is
            // returned.
            string finalResult = "";
            int index = range.IndexOf('-');
            try
            {
                if (index < 0)
                {
                    if (range != "")
                    {
                        if (double.Parse(result) > double.Parse(range))
                        {
                            finalResult = "+";
                        }
                        else
                        {
                            finalResult = "-";
                        }
                    }
                    else
                    {
                        finalResult = "-";
                    }
                }
                else
                {
                    string[] left_right = range.Split('-');
                    if ((double.Parse(result) >= double.Parse(left_right[0])) && (double.Parse(result) <= double.Parse(left_right[1])))
                    {
                        finalResult = "正常";
                    }
                    else if (double.Parse(result) < double.Parse(left_right[0]))
                    {
                        finalResult = "低";
                    }
                    else if (double.Parse(result) > double.Parse(left_right[1]))
                    {
                        finalResult = "高";
                    }
                    else
                    {

                    }
                }
            }
            catch
            {
                return finalResult;
            }
            return finalResult;

        }

        /// <summary>
        /// 去掉00
        /// </summary>
        /// <param name="result">结果返回值</param>
        public void RemoveResult00(ref string result)
        {
            // Removes leading zeros from the part after the last '+' or '-', so "1.23e+003"
            // becomes "1.23e+3". If the string has no sign, index is -1 and the whole string is
            // trimmed, so "007" becomes "7". An all-zero tail is removed entirely, leaving the
            // sign at the end. Null input throws.
            int index = 0;
            string strEnd = "";
            index = result.LastIndexOfAny(new char[] { '+', '-' });
            // strEnd is everything after the sign. The string is cut back to end at the sign
            // before the trimmed tail is appended.
            strEnd = result.Substring(index + 1, result.Length - 1 - index);
            result = result.Remove(index + 1, strEnd.Length);
            strEnd = strEnd.TrimStart('0');
            result = result + strEnd;
        }

        /// <summary>
        /// 转化为十进制表示
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        public string ConvertoTenDecimer(string result)
        {
            // Rewrites scientific notation as mantissa*10^exponent with the mantissa rounded to
            // two decimals: "1.2345E+03" gives "1.23*10^3", and "5e-04" gives "5*10^-4". An
            // upper-case E is used only when it stands after the first character; otherwise a
            // lower-case e is searched for, and input with neither makes Substring throw. Number
            // parsing and formatting follow the current culture.
            string firstnum = "";
            string endnum = "";
            if (result.IndexOf("E") > 0)
            {
                firstnum = result.Substring(0, result.IndexOf("E"));
            }
            else
            {
                firstnum = result.Substring(0, result.IndexOf("e"));
            }
            firstnum = Math.Round(Convert.ToDouble(firstnum), 2).ToString();
            endnum = result.Substring(result.ToUpper().IndexOf("E") + 1);
            // int.Parse accepts the sign and drops leading zeros, so "+03" gives 3 and "-04" gives
            // -4.
            endnum = int.Parse(endnum).ToString();
            return firstnum += "*10^" + endnum;
        }



        /// <summary>
        /// 以特定的字符分割成数组集合
        /// </summary>
        /// <param name="splitString"></param>
        /// <param name="splitChar"></param>
        /// <returns></returns>
        public ArrayList SplitStringToArrayList(string splitString, char splitChar)
        {
            // Splits on splitChar and keeps only the non-empty pieces: "a,,b," with ',' gives a
            // and b. A null string throws inside the try and returns an empty list.
            ArrayList arrList = new ArrayList();
            try
            {
                string[] arrTemp = null;
                arrTemp = splitString.Split(splitChar);
                if (arrTemp.Length > 0)
                {
                    for (int i = 0; i < arrTemp.Length; i++)
                    {
                        if (arrTemp[i] != "")
                        {
                            arrList.Add(arrTemp[i]);
                        }
                    }
                }
            }
            catch
            {
                return arrList;
            }
            return arrList;
        }


        /// <summary>
        /// 添加检测项目及结果
        ///0=ItemCode,1=Result,2=TestType
        /// </summary>
        /// <param name="itemCode">项目</param>
        /// <param name="result">结果</param>
        /// <param name="testType">检测类型</param>
        public void AddTestItem(string itemCode, object result, string testType)
        {
            // Appends a four-slot array {itemCode, result, testType, null} to m_ItemListResult.
            // AddMbTestItem and AddGermTestItem append to the same list with other meanings for
            // the slots, so whoever reads the list must know which method filled it.
            object[] pararray = new Object[4];
            try
            {

                pararray[0] = itemCode;
                pararray[1] = result;
                pararray[2] = testType;
            }
            catch
            {
            }
            m_ItemListResult.Add(pararray);
        }

        /// <summary>
        /// 添加微生物检测项目及结果
        /// </summary>
        /// <param name="MB_ItemCode">项目</param>
        /// <param name="MB_ItemResult">结果</param>
        public void AddMbTestItem(string MB_ItemCode, string MB_ItemResult, string ODValue, string CutoffValue)
        {
            // Appends {item code, result, OD value, cutoff value} to the shared m_ItemListResult.
            // The array has the same four-slot shape as those of the other Add methods, so entries
            // cannot be told apart by length.
            m_ItemListResult.Add(new object[] { MB_ItemCode, MB_ItemResult, ODValue, CutoffValue });
        }

        /// <summary>
        /// 添加药敏测试项目及结果
        ///Object[]属性顺序：0=GermID,1=AntiCode,2=Flag,3=MIC
        /// </summary>
        /// <param name="GermID">菌ID</param>
        /// <param name="AntiCode">抗生素代码</param>
        /// <param name="Flag">敏感标志</param>
        /// <param name="MIC">MIC值</param>
        public void AddGermTestItem(string GermID, string AntiCode, string Flag, string MIC)
        {
            // Appends {GermID, AntiCode, Flag, MIC} to m_ItemListResult, the same list that
            // AddTestItem fills, not to a separate list.
            object[] pararray = new Object[4];
            try
            {

                pararray[0] = GermID;
                pararray[1] = AntiCode;
                pararray[2] = Flag;
                pararray[3] = MIC;

            }
            catch
            {
            }
            m_ItemListResult.Add(pararray);
        }

        /// <summary>
        /// 添加菌提示词
        /// </summary>
        /// <param name="GermID">菌ID</param>
        /// <param name="Words">菌提示词</param>
        public void AddGermWord(string GermID, string Words)
        {
            // Germ notes go to m_GermWordsList as two-slot arrays {GermID, Words}, apart from the
            // result list.
            object[] pararray = new Object[2];
            try
            {

                pararray[0] = GermID;
                pararray[1] = Words;

            }
            catch
            {
            }
            m_GermWordsList.Add(pararray);
        }
        /// <summary>
        /// 阴阳
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public string ConvertStringToYinYang(string str)
        {
            // Relabels a qualitative result by exact, case-sensitive match: the words neg, pos and
            // norm and the symbols +, - and +- become display labels. Unmatched text, including
            // "+/-", is returned unchanged, and a null argument falls through to default and comes
            // back null.
            string result = string.Empty;
            switch (str)
            {
                case "neg":
                    result = "阴性(-)";
                    break;
                case "norm":
                    result = "正常";
                    break;
                case "pos":
                    result = "阳性(+)";
                    break;
                case "+":
                    result = "阳性(+)";
                    break;
                case "-":
                    result = "阴性(-)";
                    break;
                case "+-":
                    result = "弱阳性(±)";
                    break;
                default:
                    result = str;
                    break;

            }
            return result;
        }
        /// <summary>
        ///获取文件编码
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public System.Text.Encoding GetEncoding(string filePath)
        {
            // Guesses a file's text encoding from its byte order mark and otherwise falls back to
            // the system default encoding. A missing file or an empty file returns the default
            // without error. A null path throws ArgumentNullException, and I/O errors while
            // reading are rethrown unchanged.
            if (filePath == null)
            {
                throw new System.ArgumentNullException("filePath");
            }
            System.Text.Encoding currentEncoding = System.Text.Encoding.Default;  //默认为ANSI
            if (System.IO.File.Exists(filePath))
            {
                try
                {
                    using (System.IO.FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                    {
                        if (fs.Length > 0)
                        {
                            using (StreamReader sr = new StreamReader(fs, true))
                            {
                                char[] chars = new char[1];
                                // StreamReader detects a byte order mark only on its first read,
                                // so one character is read before CurrentEncoding is consulted.
                                sr.Read(chars, 0, 1); //先随便读几个字符，以便StreamReader自动识别编码

                                currentEncoding = sr.CurrentEncoding;  //获取StreamReader自动识别的编码

                                // The reader wraps fs, so rewinding its base stream lets the next
                                // fs.Read start at byte 0 for the preamble check.
                                sr.BaseStream.Position = 0; //释放

                                //判断文件是否没有BOM标记
                                if (currentEncoding == System.Text.Encoding.UTF8)
                                {
                                    // When UTF-8 is reported, the first bytes are compared with
                                    // UTF-8's preamble. A mismatch, or a file shorter than the
                                    // preamble, makes the method return the default encoding
                                    // instead.
                                    byte[] bomBuffer = currentEncoding.GetPreamble();
                                    if (fs.Length >= bomBuffer.Length)
                                    {
                                        byte[] buffer = new byte[bomBuffer.Length];
                                        fs.Read(buffer, 0, buffer.Length);
                                        for (int i = 0; i < buffer.Length; i++)
                                        {
                                            if (buffer[i] != bomBuffer[i])
                                            {
                                                currentEncoding = System.Text.Encoding.Default;
                                                break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        currentEncoding = System.Text.Encoding.Default;
                                    }

                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw;
                }
                if (currentEncoding == null)
                {
                    currentEncoding = System.Text.Encoding.UTF8;
                }
            }
            return currentEncoding;
        }
        /// <summary>
        /// 转换结果菌耐药5000
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public string ConvertStringToMinGan(string str)
        {
            // Maps the grade strings "0", "+1", "+2" and "+3" to the negative label and the mild,
            // moderate and strong sensitivity labels. Any other value, including "1" without a
            // plus, is returned unchanged.
            string result = string.Empty;
            switch (str)
            {
                case "0":
                    result = "阴性";
                    break;
                case "+1":
                    result = "轻度敏感";
                    break;
                case "+2":
                    result = "中度敏感";
                    break;
                case "+3":
                    result = "高度敏感";
                    break;
                default:
                    result = str;
                    break;
            }
            return result;

        }
        /// <summary>
        /// 1400的文件中要删除E事物块
        /// </summary>
        public void RemoveETBData()
        {
            // Joins ASTM frames in m_AnalysisData by cutting out each intermediate frame boundary.
            // For every ETB it removes the ETB, everything up to the next STX, the STX itself and
            // the one character after it. In ASTM framing that span holds the checksum, CR LF, STX
            // and the next frame number, so the record text continues without a break. The loop
            // ends only when no ETB is left. Every ETB must be followed somewhere by an STX;
            // otherwise Remove receives an invalid count and throws.
            int where = 0;
            int z = 0;
            while (true)
            {
                where = m_AnalysisData.IndexOf(ETB, where);
                if (where == -1) return;
                // z is the index just past the character that follows the STX, so Remove cuts from
                // the ETB through that character. Example: "ab", ETB, "xy", CR, LF, STX, "2cd"
                // becomes "abcd".
                z = m_AnalysisData.IndexOf(STX, where) + 2;
                // The search resumes at the same index, which now holds the text that followed the
                // removed span.
                m_AnalysisData = m_AnalysisData.Remove(where, z - where);
            }

        }
        public string ConvertScientificNotation(string result)
        {
            // Formats a numeric string as lower-case scientific notation with two decimals, using
            // en-US symbols. "1234.5" gives "1.23e+003", because the "e" format always writes a
            // sign and at least three exponent digits. Parsing uses the current culture, and
            // unparseable input returns an empty string. The output has the shape that
            // RemoveResult00 and ConvertoTenDecimer read.
            string temp = string.Empty;
            try
            {
                System.Globalization.CultureInfo ufomt = new System.Globalization.CultureInfo("en-us");
                temp = Convert.ToDouble(result).ToString("e02", ufomt);

            }
            catch
            {

            }
            return temp;

        }
        /// <summary>
        /// Turns a three-letter English month abbreviation, in any letter case, into a two-digit
        /// month number, so "Sep" gives "09". Full month names and anything else give an empty
        /// string, and a null argument throws from ToLower.
        /// </summary>
        public string GetMonth(string str)
        {
            string result = string.Empty;
            switch (str.ToLower())
            {
                case "jan":
                    result = "01";
                    break;
                case "feb":
                    result = "02";
                    break;
                case "mar":
                    result = "03";
                    break;
                case "apr":
                    result = "04";
                    break;
                case "may":
                    result = "05";
                    break;
                case "jun":
                    result = "06";
                    break;
                case "jul":
                    result = "07";
                    break;
                case "aug":
                    result = "08";
                    break;
                case "sep":
                    result = "09";
                    break;
                case "oct":
                    result = "10";
                    break;
                case "nov":
                    result = "11";
                    break;
                case "dec":
                    result = "12";
                    break;
            }
            return result;
        }
        /// <summary>
        /// Right-pads str with spaces to TotalLength characters and never shortens it. "AB" with 5
        /// gives "AB   ", and a string already that long or longer comes back unchanged. A null str
        /// makes the length check throw inside the try, and null is returned.
        /// </summary>
        public string GetStrSpace(int TotalLength, string str)
        {
            string result = string.Empty;
            try
            {
                // Each pass beyond the current end appends one space, so the length is exactly
                // TotalLength when the loop ends.
                for (int i = 0; i < TotalLength; i++)
                {
                    if (i >= str.Length)
                    {
                        str += " ";
                    }
                }
                result = str;
            }
            catch
            {
                result = str;
            }
            return result;
        }
        /// <summary>
        /// Maps the words for sensitive, resistant and intermediate to S, R and I. Anything else,
        /// including these words with extra spaces, yields an empty string. The method is virtual,
        /// so a derived class can supply its own mapping.
        /// </summary>
        protected virtual string GetAntiFlag(string p)
        {
            string result = string.Empty;

            switch (p)
            {
                case "敏感":
                    result = "S";
                    break;
                case "耐药":
                    result = "R";
                    break;
                case "中介":
                    result = "I";
                    break;
                default:
                    result = "";
                    break;
            }
            return result;
        }
        /// <summary>
        /// 从2040报告image表中读取jpg文件并转换为图片
        /// </summary>
        /// <param name="image">图片对象</param>
        /// <returns>转换后的图片对象</returns>
        public Bitmap GetImgByBirArray(byte[] image)
        {
            // Decodes image bytes into a Bitmap. The outer constructor copies the pixels into a
            // new bitmap: a GDI+ Bitmap created from a stream needs that stream for its whole
            // life, and the copy does not. Bytes that are not a supported image make the Bitmap
            // constructor throw ArgumentException, and a null array throws from MemoryStream.
            MemoryStream ms = null;
            Bitmap bf = null;
            ms = new MemoryStream(image);
            bf = new Bitmap(new Bitmap(ms));
            return bf;
        }
        /// <summary>
        /// 从文件中读取jpg文件并转换为图片
        /// </summary>
        /// <param name="filename">文件名</param>
        /// <returns>转换后的图片对象</returns>
        public Bitmap Get2040JPGFile(string filename)
        {
            // Loads LISDB's directory + filename + ".jpg" as a Bitmap and deletes the file
            // afterwards, so each image can be read only once. The directory must end with a
            // separator, since it is joined by concatenation. A missing file returns null. If
            // decoding fails the ArgumentException is rethrown, but the finally block still closes
            // the streams and deletes the file.
            FileStream fs = null;
            MemoryStream ms = null;
            Bitmap bf = null;
            try
            {
                if (System.IO.File.Exists(LISDB.GetFilePath() + filename + ".jpg"))
                {
                    fs = System.IO.File.OpenRead(LISDB.GetFilePath() + filename + ".jpg");
                    int fileLength = 0;
                    fileLength = (int)fs.Length;
                    Byte[] image = new Byte[fileLength];

                    fs.Read(image, 0, fileLength);
                    ms = new MemoryStream(image);
                    bf = new Bitmap(new Bitmap(ms));
                }
            }
            catch (ArgumentNullException ae)
            {
                throw ae;
            }
            catch (ArgumentException e)
            {
                throw e;
            }
            finally
            {
                if (System.IO.File.Exists(LISDB.GetFilePath() + filename + ".jpg"))
                {
                    if (fs != null)
                    {
                        fs.Close();
                    }
                    if (ms != null)
                    {
                        ms.Close();
                    }
                    System.IO.File.Delete(LISDB.GetFilePath() + filename + ".jpg");
                }

            }
            return bf;
        }
        /// <summary>
        /// 从文件中读取jpg文件并转换为图片
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public Bitmap GetNCZJPGFile(string filename)
        {
            // Reads and copies the image the same way as Get2040JPGFile, but takes a full path and
            // leaves the file in place. A missing file returns null.
            FileStream fs = null;
            MemoryStream ms = null;
            Bitmap bf = null;
            try
            {
                if (System.IO.File.Exists(filename))
                {
                    fs = System.IO.File.OpenRead(filename);
                    int fileLength = 0;
                    fileLength = (int)fs.Length;
                    Byte[] image = new Byte[fileLength];

                    fs.Read(image, 0, fileLength);
                    ms = new MemoryStream(image);
                    bf = new Bitmap(new Bitmap(ms));
                }
            }
            catch (ArgumentNullException ae)
            {
                throw ae;
            }
            catch (ArgumentException e)
            {
                throw e;
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                }
                if (ms != null)
                {
                    ms.Close();
                }
            }
            return bf;
        }
        /// <summary>
        /// 转换字符床为图片
        /// </summary>
        /// <param name="strImg"></param>
        /// <returns></returns>
        public Bitmap ConvertImageStringProtein(string strImg)
        {
            // Draws a 300×300 protein curve from a hex string in which every four characters are
            // one sample. A leading "8" marks a saturated sample: its index is remembered and the
            // 8 is replaced by 0, so "8123" is read as 0x0123 = 291. Each sample becomes a crimson
            // bar rising from y 256 with height value/16, and a grey strip below it darkens with
            // that height. Characters beyond a multiple of four are ignored, and a non-hex group
            // ends in the catch, returning the blank bitmap.
            Bitmap bf = new Bitmap(300, 300);
            try
            {
                //字符串长度
                int length = strImg.Length;
                //每4位字符点一个数字
                short[] point = new short[length / 4];
                //储存高于255为255的点key
                ArrayList kl = new ArrayList();
                for (int i = 0; i < length / 4; i++)
                {
                    //获取当前点
                    string tempStr = strImg.Substring(i * 4, 4);
                    //这个判断在转换中心提示高度已经到255就用255的颜色表示,并将该点key添加到kl集合中
                    if (tempStr.Substring(0, 1) == "8")
                    {
                        // kl collects the indices of saturated samples for the tick marks drawn at
                        // the end.
                        kl.Add(i);
                        //去掉开头的8
                        tempStr = "0" + tempStr.Remove(0, 1);
                    }
                    // Convert.ToInt16 with base 16 reads four hex digits as a signed 16-bit value.
                    // Groups starting with 0–7 give 0 to 32767, and groups starting with 9–F give
                    // negative numbers, which the drawing loop clamps to 0. After the 8 is
                    // replaced, a saturated sample lies in 0–4095, so its bar is at most 255 high.
                    point[i] = Convert.ToInt16(tempStr, 16);

                }
                //画图
                Bitmap tempImg = new Bitmap(300, 300);
                Graphics g = Graphics.FromImage(tempImg);
                // A 320-pixel-wide pen drawn along y = 150 covers y −10 to 310, so this single
                // line paints the whole canvas white.
                g.DrawLine(new Pen(Color.White, 320), 0, 150, 320, 150);

                // x = i while the sample read is point[Length − i − 1], so the last sample appears
                // at the left edge. Only the first 300 positions fall inside the image.
                for (int i = 0; i < point.Length; i++)
                {
                    //高度以极小值0为底
                    int height = point[point.Length - i - 1] / 16;
                    //当height为负数时，GC2410会报错
                    if (height < 0)
                    {
                        height = 0;
                    }
                    // Bars rise from y 256, so a height above 256 runs past the top of the image.
                    g.DrawLine(new Pen(Color.Crimson, 1), i, 256, i, 256 - height);
                    //颜色深浅取决height
                    height = height * 3;
                    if (height > 255)
                    {
                        height = 255;
                    }
                    // Color.FromArgb(alpha, 0, 0, 0) draws black with alpha equal to three times
                    // the bar height: a bar 18 high gives alpha 54, and any bar 85 or higher gives
                    // full black.
                    g.DrawLine(new Pen(Color.FromArgb(height, 0, 0, 0), 1), i, 265, i, 300);
                }

                for (int i = 0; i < kl.Count; i++)
                {
                    // Saturation ticks are placed at x = 300 − index, from y 257 to 265, between
                    // the bars and the strip.
                    g.DrawLine(new Pen(Color.Black, 1), 300 - int.Parse(kl[i].ToString()), 257, 300 - int.Parse(kl[i].ToString()), 265);
                }
                //刻度
                g.DrawRectangle(new Pen(Color.Black, 1), 0, 257, 300, 265);
                g.DrawRectangle(new Pen(Color.White, 4), 0, 0, 300, 300);
                bf = tempImg;
            }
            catch
            {
            }
            finally
            {
            }
            return bf;
        }

        /// <summary>
        /// Differs from ConvertImageStringProtein only in direction. Samples are drawn left to
        /// right in input order (x = i uses point[i]), and each saturation tick sits at the
        /// sample's own x, under its bar.
        /// </summary>
        public Bitmap ConvertImageStringProteinNew(string strImg)
        {
            Bitmap bf = new Bitmap(300, 300);
            try
            {
                //字符串长度
                int length = strImg.Length;
                //每4位字符点一个数字
                short[] point = new short[length / 4];
                //储存高于255为255的点key
                ArrayList kl = new ArrayList();
                for (int i = 0; i < length / 4; i++)
                {
                    //获取当前点
                    string tempStr = strImg.Substring(i * 4, 4);
                    //这个判断在转换中心提示高度已经到255就用255的颜色表示,并将该点key添加到kl集合中
                    if (tempStr.Substring(0, 1) == "8")
                    {
                        kl.Add(i);
                        //去掉开头的8
                        tempStr = "0" + tempStr.Remove(0, 1);
                    }
                    point[i] = Convert.ToInt16(tempStr, 16);

                }
                //画图
                Bitmap tempImg = new Bitmap(300, 300);
                Graphics g = Graphics.FromImage(tempImg);
                g.DrawLine(new Pen(Color.White, 320), 0, 150, 320, 150);

                for (int i = 0; i < point.Length; i++)
                {
                    //高度以极小值0为底
                    int height = point[i] / 16;
                    //当height为负数时，GC2410会报错
                    if (height < 0)
                    {
                        height = 0;
                    }
                    g.DrawLine(new Pen(Color.Crimson, 1), i, 256, i, 256 - height);
                    //颜色深浅取决height
                    height = height * 3;
                    if (height > 255)
                    {
                        height = 255;
                    }
                    g.DrawLine(new Pen(Color.FromArgb(height, 0, 0, 0), 1), i, 265, i, 300);
                }

                for (int i = 0; i < kl.Count; i++)
                {
                    g.DrawLine(new Pen(Color.Black, 1), int.Parse(kl[i].ToString()), 257, int.Parse(kl[i].ToString()), 265);
                }
                //刻度
                g.DrawRectangle(new Pen(Color.Black, 1), 0, 257, 300, 265);
                g.DrawRectangle(new Pen(Color.White, 4), 0, 0, 300, 300);
                bf = tempImg;
            }
            catch
            {
            }
            finally
            {
            }
            return bf;
        }

        public Bitmap ConvertImageStringHT100(string strImg)
        {
            // Draws a viscosity chart from twelve '|'-separated decimals: three curves of four
            // values each. Values 0–3 and 4–7 become thin red curves and values 8–11 the thick
            // black one, matching the legend's thin reference lines and thick result line. Each
            // value is plotted at y = 220 − 6 × value, so 5 units are 30 pixels; a value of 10
            // lands on the tick at y 160. Missing values stay 0 and sit on the baseline. A
            // non-numeric piece or more than twelve values ends in the catch and returns the blank
            // 310×250 bitmap; a drawn chart is 340 wide.
            Bitmap bf = new Bitmap(310, 250);
            try
            {
                double[] gra = new double[12];
                string[] tempStr = strImg.Split('|');
                for (int i = 0; i < tempStr.Length; i++)
                {
                    gra[i] = Convert.ToDouble(tempStr[i]);
                }

                Bitmap tempImg = new Bitmap(340, 250);

                Graphics g = Graphics.FromImage(tempImg);
                // A 500-pixel pen along y = 0 covers y −250 to 250, whitening the full 250-pixel
                // height.
                g.DrawLine(new Pen(Color.White, 500), 0, 0, 340, 0);
                //绘制边框
                g.DrawRectangle(new Pen(Color.Blue, 2), 15, 20, 310, 200);
                g.InterpolationMode = InterpolationMode.High;           //双三次插值法
                g.SmoothingMode = SmoothingMode.HighQuality;            //高质量的光滑处理算法         

                g.DrawString("20", new Font("Arial", 9), Brushes.Black, 40, 224);
                g.DrawString("40", new Font("Arial", 9), Brushes.Black, 70, 224);
                g.DrawString("60", new Font("Arial", 9), Brushes.Black, 100, 224);
                g.DrawString("80", new Font("Arial", 9), Brushes.Black, 130, 224);
                g.DrawString("100", new Font("Arial", 9), Brushes.Black, 160, 224);
                g.DrawString("120", new Font("Arial", 9), Brushes.Black, 190, 224);
                g.DrawString("140", new Font("Arial", 9), Brushes.Black, 220, 224);
                g.DrawString("160", new Font("Arial", 9), Brushes.Black, 250, 224);
                g.DrawString("180", new Font("Arial", 9), Brushes.Black, 280, 224);
                g.DrawString("200", new Font("Arial", 9), Brushes.Black, 310, 224);
                g.DrawString("切变率(1/s)", new Font("Arial", 10), Brushes.Black, 120, 236);//横坐标文字

                g.DrawString("细线:参考线", new Font("Arial", 8), Brushes.Black, 205, 33);//标注文字
                g.DrawString("粗线:结果线", new Font("Arial", 8), Brushes.Black, 205, 50);//标注文字

                g.DrawLine(new Pen(Color.Black, 1), 15, 220, 15, 215);
                g.DrawLine(new Pen(Color.Black, 1), 45, 220, 45, 215);
                g.DrawLine(new Pen(Color.Black, 1), 75, 220, 75, 215);
                g.DrawLine(new Pen(Color.Black, 1), 105, 220, 105, 215);
                g.DrawLine(new Pen(Color.Black, 1), 135, 220, 135, 215);
                g.DrawLine(new Pen(Color.Black, 1), 165, 220, 165, 215);
                g.DrawLine(new Pen(Color.Black, 1), 195, 220, 195, 215);
                g.DrawLine(new Pen(Color.Black, 1), 225, 220, 225, 215);
                g.DrawLine(new Pen(Color.Black, 1), 255, 220, 255, 215);
                g.DrawLine(new Pen(Color.Black, 1), 285, 220, 285, 215);
                g.DrawLine(new Pen(Color.Black, 1), 315, 220, 315, 215);


                g.DrawString("0", new Font("Arial", 9), Brushes.Black, 0, 220);
                g.DrawString("5", new Font("Arial", 9), Brushes.Black, 0, 180);
                g.DrawString("10", new Font("Arial", 9), Brushes.Black, 0, 150);
                g.DrawString("15", new Font("Arial", 9), Brushes.Black, 0, 120);
                g.DrawString("20", new Font("Arial", 9), Brushes.Black, 0, 90);
                g.DrawString("25", new Font("Arial", 9), Brushes.Black, 0, 60);
                g.DrawString("30", new Font("Arial", 9), Brushes.Black, 0, 30);

                g.DrawString("粘度值(mPa.s)", new Font("Arial", 10), Brushes.Black, 10, 1);//纵坐标文字

                g.DrawLine(new Pen(Color.Black, 1), 15, 220, 20, 220);
                g.DrawLine(new Pen(Color.Black, 1), 15, 190, 20, 190);
                g.DrawLine(new Pen(Color.Black, 1), 15, 160, 20, 160);
                g.DrawLine(new Pen(Color.Black, 1), 15, 130, 20, 130);
                g.DrawLine(new Pen(Color.Black, 1), 15, 100, 20, 100);
                g.DrawLine(new Pen(Color.Black, 1), 15, 70, 20, 70);
                g.DrawLine(new Pen(Color.Black, 1), 15, 40, 20, 40);

                // Within each group the four values go to x = 325, 240, 135 and 15, so the fourth
                // value of a group is the leftmost point. Convert.ToInt16 rounds 6 × value to the
                // nearest integer and throws beyond the Int16 range.
                Point point1 = new Point(325, 220 - Convert.ToInt16(6 * gra[0]));
                Point point2 = new Point(240, 220 - Convert.ToInt16(6 * gra[1]));
                Point point3 = new Point(135, 220 - Convert.ToInt16(6 * gra[2]));
                Point point4 = new Point(15, 220 - Convert.ToInt16(6 * gra[3]));

                Point point5 = new Point(325, 220 - Convert.ToInt16(6 * gra[4]));
                Point point6 = new Point(240, 220 - Convert.ToInt16(6 * gra[5]));
                Point point7 = new Point(135, 220 - Convert.ToInt16(6 * gra[6]));
                Point point8 = new Point(15, 220 - Convert.ToInt16(6 * gra[7]));

                Point point9 = new Point(325, 220 - Convert.ToInt16(6 * gra[8]));
                Point point10 = new Point(240, 220 - Convert.ToInt16(6 * gra[9]));
                Point point11 = new Point(135, 220 - Convert.ToInt16(6 * gra[10]));
                Point point12 = new Point(15, 220 - Convert.ToInt16(6 * gra[11]));


                // Each array lists one group from left to right. DrawBeziers with four points
                // draws one cubic Bézier: it passes through the first and last points only, and
                // the two middle values act as control points that bend the curve without lying on
                // it.
                Point[] ptr2 = { point4, point3, point2, point1 };//绘制曲线所需点集合
                Point[] ptr3 = { point8, point7, point6, point5 };//绘制曲线所需点集合
                Point[] ptr1 = { point12, point11, point10, point9 };//绘制曲线所需点集合

                // The reference curves are drawn first, so the wider result curve is painted over
                // them where they cross.
                g.DrawBeziers(new Pen(Color.Red, 1), ptr3);
                g.DrawBeziers(new Pen(Color.Red, 1), ptr2);
                g.DrawBeziers(new Pen(Color.Black, 2), ptr1);

                g.DrawString("血流变图形".PadRight(3), new Font("Arial", 8), Brushes.Black, 110, 22);
                bf = tempImg;
            }
            catch
            {
            }
            finally
            {
            }
            return bf;
        }
        /// <summary>
        /// Same chart and input format as ConvertImageStringHT100; the only difference is that the
        /// third value of each group is placed at x 105 instead of 135.
        /// </summary>
        public Bitmap ConvertImageStringLBYN6C(string strImg)
        {
            Bitmap bf = new Bitmap(310, 250);
            try
            {
                double[] gra = new double[12];
                string[] tempStr = strImg.Split('|');
                for (int i = 0; i < tempStr.Length; i++)
                {
                    gra[i] = Convert.ToDouble(tempStr[i]);
                }

                Bitmap tempImg = new Bitmap(340, 250);

                Graphics g = Graphics.FromImage(tempImg);
                g.DrawLine(new Pen(Color.White, 500), 0, 0, 340, 0);
                //绘制边框
                g.DrawRectangle(new Pen(Color.Blue, 2), 15, 20, 310, 200);
                g.InterpolationMode = InterpolationMode.High;           //双三次插值法
                g.SmoothingMode = SmoothingMode.HighQuality;            //高质量的光滑处理算法         

                g.DrawString("20", new Font("Arial", 9), Brushes.Black, 40, 224);
                g.DrawString("40", new Font("Arial", 9), Brushes.Black, 70, 224);
                g.DrawString("60", new Font("Arial", 9), Brushes.Black, 100, 224);
                g.DrawString("80", new Font("Arial", 9), Brushes.Black, 130, 224);
                g.DrawString("100", new Font("Arial", 9), Brushes.Black, 160, 224);
                g.DrawString("120", new Font("Arial", 9), Brushes.Black, 190, 224);
                g.DrawString("140", new Font("Arial", 9), Brushes.Black, 220, 224);
                g.DrawString("160", new Font("Arial", 9), Brushes.Black, 250, 224);
                g.DrawString("180", new Font("Arial", 9), Brushes.Black, 280, 224);
                g.DrawString("200", new Font("Arial", 9), Brushes.Black, 310, 224);
                g.DrawString("切变率(1/s)", new Font("Arial", 10), Brushes.Black, 120, 236);//横坐标文字

                g.DrawString("细线:参考线", new Font("Arial", 8), Brushes.Black, 205, 33);//标注文字
                g.DrawString("粗线:结果线", new Font("Arial", 8), Brushes.Black, 205, 50);//标注文字

                g.DrawLine(new Pen(Color.Black, 1), 15, 220, 15, 215);
                g.DrawLine(new Pen(Color.Black, 1), 45, 220, 45, 215);
                g.DrawLine(new Pen(Color.Black, 1), 75, 220, 75, 215);
                g.DrawLine(new Pen(Color.Black, 1), 105, 220, 105, 215);
                g.DrawLine(new Pen(Color.Black, 1), 135, 220, 135, 215);
                g.DrawLine(new Pen(Color.Black, 1), 165, 220, 165, 215);
                g.DrawLine(new Pen(Color.Black, 1), 195, 220, 195, 215);
                g.DrawLine(new Pen(Color.Black, 1), 225, 220, 225, 215);
                g.DrawLine(new Pen(Color.Black, 1), 255, 220, 255, 215);
                g.DrawLine(new Pen(Color.Black, 1), 285, 220, 285, 215);
                g.DrawLine(new Pen(Color.Black, 1), 315, 220, 315, 215);


                g.DrawString("0", new Font("Arial", 9), Brushes.Black, 0, 220);
                g.DrawString("5", new Font("Arial", 9), Brushes.Black, 0, 180);
                g.DrawString("10", new Font("Arial", 9), Brushes.Black, 0, 150);
                g.DrawString("15", new Font("Arial", 9), Brushes.Black, 0, 120);
                g.DrawString("20", new Font("Arial", 9), Brushes.Black, 0, 90);
                g.DrawString("25", new Font("Arial", 9), Brushes.Black, 0, 60);
                g.DrawString("30", new Font("Arial", 9), Brushes.Black, 0, 30);

                g.DrawString("粘度值(mPa.s)", new Font("Arial", 10), Brushes.Black, 10, 1);//纵坐标文字

                g.DrawLine(new Pen(Color.Black, 1), 15, 220, 20, 220);
                g.DrawLine(new Pen(Color.Black, 1), 15, 190, 20, 190);
                g.DrawLine(new Pen(Color.Black, 1), 15, 160, 20, 160);
                g.DrawLine(new Pen(Color.Black, 1), 15, 130, 20, 130);
                g.DrawLine(new Pen(Color.Black, 1), 15, 100, 20, 100);
                g.DrawLine(new Pen(Color.Black, 1), 15, 70, 20, 70);
                g.DrawLine(new Pen(Color.Black, 1), 15, 40, 20, 40);

                Point point1 = new Point(325, 220 - Convert.ToInt16(6 * gra[0]));
                Point point2 = new Point(240, 220 - Convert.ToInt16(6 * gra[1]));
                Point point3 = new Point(105, 220 - Convert.ToInt16(6 * gra[2]));
                Point point4 = new Point(15, 220 - Convert.ToInt16(6 * gra[3]));

                Point point5 = new Point(325, 220 - Convert.ToInt16(6 * gra[4]));
                Point point6 = new Point(240, 220 - Convert.ToInt16(6 * gra[5]));
                Point point7 = new Point(105, 220 - Convert.ToInt16(6 * gra[6]));
                Point point8 = new Point(15, 220 - Convert.ToInt16(6 * gra[7]));

                Point point9 = new Point(325, 220 - Convert.ToInt16(6 * gra[8]));
                Point point10 = new Point(240, 220 - Convert.ToInt16(6 * gra[9]));
                Point point11 = new Point(105, 220 - Convert.ToInt16(6 * gra[10]));
                Point point12 = new Point(15, 220 - Convert.ToInt16(6 * gra[11]));


                Point[] ptr2 = { point4, point3, point2, point1 };//绘制曲线所需点集合
                Point[] ptr3 = { point8, point7, point6, point5 };//绘制曲线所需点集合
                Point[] ptr1 = { point12, point11, point10, point9 };//绘制曲线所需点集合

                g.DrawBeziers(new Pen(Color.Red, 1), ptr3);
                g.DrawBeziers(new Pen(Color.Red, 1), ptr2);
                g.DrawBeziers(new Pen(Color.Black, 2), ptr1);

                g.DrawString("血流变图形".PadRight(3), new Font("Arial", 8), Brushes.Black, 110, 22);
                bf = tempImg;
            }
            catch
            {
            }
            finally
            {
            }
            return bf;
        }
        public Bitmap ConvertImageStringSH210A(string strImg)
        {
            // Viscosity chart variant that takes fifteen '|'-separated decimals in three groups of
            // five. Values 0–4 and 5–9 are thin red reference curves, and values 10–14 form the
            // thick black result curve. Within a group the points go to x = 285, 75, 60, 30 and
            // 15, and y follows the same 220 − 6 × value rule. The blank bitmap returned on
            // failure is 340×250, the same size as a drawn one.
            Bitmap bf = new Bitmap(340, 250);
            try
            {
                double[] gra = new double[15];
                string[] tempStr = strImg.Split('|');
                for (int i = 0; i < tempStr.Length; i++)
                {
                    gra[i] = Convert.ToDouble(tempStr[i]);
                }

                Bitmap tempImg = new Bitmap(340, 250);

                Graphics g = Graphics.FromImage(tempImg);
                g.DrawLine(new Pen(Color.White, 500), 0, 0, 340, 0);
                //绘制边框
                g.DrawRectangle(new Pen(Color.Blue, 2), 15, 20, 300, 200);
                g.InterpolationMode = InterpolationMode.High;           //双三次插值法
                g.SmoothingMode = SmoothingMode.HighQuality;            //高质量的光滑处理算法         

                g.DrawString("20", new Font("Arial", 9), Brushes.Black, 40, 224);
                g.DrawString("40", new Font("Arial", 9), Brushes.Black, 70, 224);
                g.DrawString("60", new Font("Arial", 9), Brushes.Black, 100, 224);
                g.DrawString("80", new Font("Arial", 9), Brushes.Black, 130, 224);
                g.DrawString("100", new Font("Arial", 9), Brushes.Black, 160, 224);
                g.DrawString("120", new Font("Arial", 9), Brushes.Black, 190, 224);
                g.DrawString("160", new Font("Arial", 9), Brushes.Black, 220, 224);
                g.DrawString("180", new Font("Arial", 9), Brushes.Black, 250, 224);
                g.DrawString("200", new Font("Arial", 9), Brushes.Black, 280, 224);
                g.DrawString("切变率(1/s)", new Font("Arial", 10), Brushes.Black, 120, 236);//横坐标文字

                g.DrawString("细线:参考线", new Font("Arial", 8), Brushes.Black, 205, 33);//标注文字
                g.DrawString("粗线:结果线", new Font("Arial", 8), Brushes.Black, 205, 50);//标注文字

                g.DrawLine(new Pen(Color.Black, 1), 15, 220, 15, 215);
                g.DrawLine(new Pen(Color.Black, 1), 45, 220, 45, 215);
                g.DrawLine(new Pen(Color.Black, 1), 75, 220, 75, 215);
                g.DrawLine(new Pen(Color.Black, 1), 105, 220, 105, 215);
                g.DrawLine(new Pen(Color.Black, 1), 135, 220, 135, 215);
                g.DrawLine(new Pen(Color.Black, 1), 165, 220, 165, 215);
                g.DrawLine(new Pen(Color.Black, 1), 195, 220, 195, 215);
                g.DrawLine(new Pen(Color.Black, 1), 225, 220, 225, 215);
                g.DrawLine(new Pen(Color.Black, 1), 255, 220, 255, 215);
                g.DrawLine(new Pen(Color.Black, 1), 285, 220, 285, 215);


                g.DrawString("0", new Font("Arial", 9), Brushes.Black, 0, 220);
                g.DrawString("5", new Font("Arial", 9), Brushes.Black, 0, 180);
                g.DrawString("10", new Font("Arial", 9), Brushes.Black, 0, 150);
                g.DrawString("15", new Font("Arial", 9), Brushes.Black, 0, 120);
                g.DrawString("20", new Font("Arial", 9), Brushes.Black, 0, 90);
                g.DrawString("25", new Font("Arial", 9), Brushes.Black, 0, 60);
                g.DrawString("30", new Font("Arial", 9), Brushes.Black, 0, 30);

                g.DrawString("粘度值(mPa.s)", new Font("Arial", 10), Brushes.Black, 10, 1);//纵坐标文字

                g.DrawLine(new Pen(Color.Black, 1), 15, 220, 20, 220);
                g.DrawLine(new Pen(Color.Black, 1), 15, 190, 20, 190);
                g.DrawLine(new Pen(Color.Black, 1), 15, 160, 20, 160);
                g.DrawLine(new Pen(Color.Black, 1), 15, 130, 20, 130);
                g.DrawLine(new Pen(Color.Black, 1), 15, 100, 20, 100);
                g.DrawLine(new Pen(Color.Black, 1), 15, 70, 20, 70);
                g.DrawLine(new Pen(Color.Black, 1), 15, 40, 20, 40);

                Point point1 = new Point(285, 220 - Convert.ToInt16(6 * gra[0]));
                Point point2 = new Point(75, 220 - Convert.ToInt16(6 * gra[1]));
                Point point3 = new Point(60, 220 - Convert.ToInt16(6 * gra[2]));
                Point point4 = new Point(30, 220 - Convert.ToInt16(6 * gra[3]));
                Point point5 = new Point(15, 220 - Convert.ToInt16(6 * gra[4]));

                Point point6 = new Point(285, 220 - Convert.ToInt16(6 * gra[5]));
                Point point7 = new Point(75, 220 - Convert.ToInt16(6 * gra[6]));
                Point point8 = new Point(60, 220 - Convert.ToInt16(6 * gra[7]));
                Point point9 = new Point(30, 220 - Convert.ToInt16(6 * gra[8]));
                Point point10 = new Point(15, 220 - Convert.ToInt16(6 * gra[9]));

                Point point11 = new Point(285, 220 - Convert.ToInt16(6 * gra[10]));
                Point point12 = new Point(75, 220 - Convert.ToInt16(6 * gra[11]));
                Point point13 = new Point(60, 220 - Convert.ToInt16(6 * gra[12]));
                Point point14 = new Point(30, 220 - Convert.ToInt16(6 * gra[13]));
                Point point15 = new Point(15, 220 - Convert.ToInt16(6 * gra[14]));

                // Seven points make two cubic Bézier segments, since DrawBeziers takes 1 + 3n
                // points, and repeating a point sets both control points of a segment to it. The
                // first segment runs from the x-15 point to the x-60 point, bent toward the x-30
                // point; the second runs from the x-60 point to the x-285 point, bent toward the
                // x-75 point. The curve therefore passes through only the first, third and fifth
                // points from the left.
                Point[] ptr2 = { point5, point4, point4, point3, point2, point2, point1 };//绘制曲线所需点集合
                Point[] ptr3 = { point10, point9, point9, point8, point7, point7, point6 };//绘制曲线所需点集合
                Point[] ptr1 = { point15, point14, point14, point13, point12, point12, point11 };//绘制曲线所需点集合

                g.DrawBeziers(new Pen(Color.Red, 1), ptr3);
                g.DrawBeziers(new Pen(Color.Red, 1), ptr2);
                g.DrawBeziers(new Pen(Color.Black, 2), ptr1);

                g.DrawString("血流变图形".PadRight(3), new Font("Arial", 8), Brushes.Black, 110, 22);
                bf = tempImg;
            }
            catch
            {
            }
            finally
            {
            }
            return bf;
        }
        public Bitmap ConvertImageStringSA9000(string strImg)
        {
            // Five-points-per-curve chart like the SA7000 one, but each '|'-separated value is a
            // hexadecimal Int16: "14" means 20 and is plotted at y 220 − 120 = 100. Points sit at
            // x = 288, 218, 150, 80 and 15, with values 10–14 as the 3-pixel black result curve.
            // This method paints no white background, so pixels that are not drawn on stay
            // transparent.
            Bitmap bf = new Bitmap(340, 250);
            try
            {
                short[] gra = new short[15];
                string[] tempStr = strImg.Split('|');
                for (int i = 0; i < tempStr.Length; i++)
                {
                    gra[i] = Convert.ToInt16(tempStr[i], 16);
                }

                Bitmap tempImg = new Bitmap(340, 250);

                Graphics g = Graphics.FromImage(tempImg);

                //绘制边框
                g.DrawRectangle(new Pen(Color.Blue, 2), 15, 20, 270, 200);
                g.DrawString("1", new Font("Arial", 9), Brushes.Black, 10, 224);
                g.DrawString("10", new Font("Arial", 9), Brushes.Black, 65, 224);
                g.DrawString("30", new Font("Arial", 9), Brushes.Black, 120, 224);
                g.DrawString("40", new Font("Arial", 9), Brushes.Black, 175, 224);
                g.DrawString("200", new Font("Arial", 9), Brushes.Black, 270, 224);
                g.DrawString("切变率(1/s)", new Font("Arial", 10), Brushes.Black, 120, 236);//横坐标文字

                g.DrawString("细线:参考线", new Font("Arial", 8), Brushes.Black, 205, 33);//标注文字
                g.DrawString("粗线:结果线", new Font("Arial", 8), Brushes.Black, 205, 50);//标注文字

                g.DrawLine(new Pen(Color.Black, 1), 15, 220, 15, 215);
                g.DrawLine(new Pen(Color.Black, 1), 70, 220, 70, 215);
                g.DrawLine(new Pen(Color.Black, 1), 125, 220, 125, 215);
                g.DrawLine(new Pen(Color.Black, 1), 180, 220, 180, 215);
                g.DrawLine(new Pen(Color.Black, 1), 235, 220, 235, 215);
                g.DrawLine(new Pen(Color.Black, 1), 285, 220, 285, 215);

                g.DrawString("0", new Font("Arial", 9), Brushes.Black, 0, 210);
                g.DrawString("5", new Font("Arial", 9), Brushes.Black, 0, 180);
                g.DrawString("10", new Font("Arial", 9), Brushes.Black, 0, 150);
                g.DrawString("15", new Font("Arial", 9), Brushes.Black, 0, 120);
                g.DrawString("20", new Font("Arial", 9), Brushes.Black, 0, 90);
                g.DrawString("25", new Font("Arial", 9), Brushes.Black, 0, 60);
                g.DrawString("30", new Font("Arial", 9), Brushes.Black, 0, 30);

                g.DrawString("粘度值(mPa.s)", new Font("Arial", 10), Brushes.Black, 10, 1);//纵坐标文字

                g.DrawLine(new Pen(Color.Black, 1), 15, 220, 20, 220);
                g.DrawLine(new Pen(Color.Black, 1), 15, 190, 20, 190);
                g.DrawLine(new Pen(Color.Black, 1), 15, 160, 20, 160);
                g.DrawLine(new Pen(Color.Black, 1), 15, 130, 20, 130);
                g.DrawLine(new Pen(Color.Black, 1), 15, 100, 20, 100);
                g.DrawLine(new Pen(Color.Black, 1), 15, 70, 20, 70);
                g.DrawLine(new Pen(Color.Black, 1), 15, 40, 20, 40);

                // The y values are computed in int arithmetic, so no rounding happens; a value of
                // 37 or more puts the point above the top of the image.
                Point point1 = new Point(288, 220 - 6 * gra[0]);
                Point point2 = new Point(218, 220 - 6 * gra[1]);
                Point point3 = new Point(150, 220 - 6 * gra[2]);
                Point point4 = new Point(80, 220 - 6 * gra[3]);
                Point point5 = new Point(15, 220 - 6 * gra[4]);

                Point point6 = new Point(288, 220 - 6 * gra[5]);
                Point point7 = new Point(218, 220 - 6 * gra[6]);
                Point point8 = new Point(150, 220 - 6 * gra[7]);
                Point point9 = new Point(80, 220 - 6 * gra[8]);
                Point point10 = new Point(15, 220 - 6 * gra[9]);

                Point point11 = new Point(288, 220 - 6 * gra[10]);
                Point point12 = new Point(218, 220 - 6 * gra[11]);
                Point point13 = new Point(150, 220 - 6 * gra[12]);
                Point point14 = new Point(80, 220 - 6 * gra[13]);
                Point point15 = new Point(15, 220 - 6 * gra[14]);

                Point[] ptr2 = { point5, point4, point4, point3, point2, point2, point1 };//绘制曲线所需点集合
                Point[] ptr3 = { point10, point9, point9, point8, point7, point7, point6 };//绘制曲线所需点集合
                Point[] ptr1 = { point15, point14, point14, point13, point12, point12, point11 };//绘制曲线所需点集合

                g.DrawBeziers(new Pen(Color.Red, 1), ptr3);
                g.DrawBeziers(new Pen(Color.Red, 1), ptr2);
                g.DrawBeziers(new Pen(Color.Black, 3), ptr1);

                g.DrawString("血流变图形".PadRight(3), new Font("Arial", 8), Brushes.Black, 110, 22);
                bf = tempImg;
            }
            catch
            {
            }
            finally
            {
            }
            return bf;
        }
        public Bitmap ConvertImageStringSA7000(string strImg)
        {
            // Takes fifteen '|'-separated decimals in three groups of five. Values 0–4 and 5–9 are
            // thin red reference curves, and values 10–14 form the 3-pixel black result curve, at
            // x = 288, 218, 150, 80 and 15. The x-axis labels read 1, 10, 30, 50 and 200.
            Bitmap bf = new Bitmap(340, 250);
            try
            {
                double[] gra = new double[15];
                string[] tempStr = strImg.Split('|');
                for (int i = 0; i < tempStr.Length; i++)
                {
                    gra[i] = Convert.ToDouble(tempStr[i]);
                }

                Bitmap tempImg = new Bitmap(340, 250);

                Graphics g = Graphics.FromImage(tempImg);
                g.DrawLine(new Pen(Color.White, 500), 0, 0, 340, 0);
                g.InterpolationMode = InterpolationMode.High;           //双三次插值法
                g.SmoothingMode = SmoothingMode.HighQuality;            //高质量的光滑处理算法 

                //绘制边框
                g.DrawRectangle(new Pen(Color.Blue, 2), 15, 20, 270, 200);
                g.DrawString("1", new Font("Arial", 9), Brushes.Black, 10, 224);
                g.DrawString("10", new Font("Arial", 9), Brushes.Black, 65, 224);
                g.DrawString("30", new Font("Arial", 9), Brushes.Black, 120, 224);
                g.DrawString("50", new Font("Arial", 9), Brushes.Black, 175, 224);
                g.DrawString("200", new Font("Arial", 9), Brushes.Black, 270, 224);
                g.DrawString("切变率(1/s)", new Font("Arial", 10), Brushes.Black, 120, 236);//横坐标文字

                g.DrawString("细线:参考线", new Font("Arial", 8), Brushes.Black, 205, 33);//标注文字
                g.DrawString("粗线:结果线", new Font("Arial", 8), Brushes.Black, 205, 50);//标注文字

                g.DrawLine(new Pen(Color.Black, 1), 15, 220, 15, 215);
                g.DrawLine(new Pen(Color.Black, 1), 70, 220, 70, 215);
                g.DrawLine(new Pen(Color.Black, 1), 125, 220, 125, 215);
                g.DrawLine(new Pen(Color.Black, 1), 180, 220, 180, 215);
                g.DrawLine(new Pen(Color.Black, 1), 235, 220, 235, 215);
                g.DrawLine(new Pen(Color.Black, 1), 285, 220, 285, 215);

                g.DrawString("0", new Font("Arial", 9), Brushes.Black, 0, 210);
                g.DrawString("5", new Font("Arial", 9), Brushes.Black, 0, 180);
                g.DrawString("10", new Font("Arial", 9), Brushes.Black, 0, 150);
                g.DrawString("15", new Font("Arial", 9), Brushes.Black, 0, 120);
                g.DrawString("20", new Font("Arial", 9), Brushes.Black, 0, 90);
                g.DrawString("25", new Font("Arial", 9), Brushes.Black, 0, 60);
                g.DrawString("30", new Font("Arial", 9), Brushes.Black, 0, 30);

                g.DrawString("粘度值(mPa.s)", new Font("Arial", 10), Brushes.Black, 10, 1);//纵坐标文字

                g.DrawLine(new Pen(Color.Black, 1), 15, 220, 20, 220);
                g.DrawLine(new Pen(Color.Black, 1), 15, 190, 20, 190);
                g.DrawLine(new Pen(Color.Black, 1), 15, 160, 20, 160);
                g.DrawLine(new Pen(Color.Black, 1), 15, 130, 20, 130);
                g.DrawLine(new Pen(Color.Black, 1), 15, 100, 20, 100);
                g.DrawLine(new Pen(Color.Black, 1), 15, 70, 20, 70);
                g.DrawLine(new Pen(Color.Black, 1), 15, 40, 20, 40);

                // The whole y expression is rounded once by Convert.ToInt16: 12.34 gives 220 −
                // 74.04 = 145.96, so y is 146.
                Point point1 = new Point(288, (int)Convert.ToInt16(220 - 6 * gra[0]));
                Point point2 = new Point(218, (int)Convert.ToInt16(220 - 6 * gra[1]));
                Point point3 = new Point(150, (int)Convert.ToInt16(220 - 6 * gra[2]));
                Point point4 = new Point(80, (int)Convert.ToInt16(220 - 6 * gra[3]));
                Point point5 = new Point(15, (int)Convert.ToInt16(220 - 6 * gra[4]));

                Point point6 = new Point(288, (int)Convert.ToInt16(220 - 6 * gra[5]));
                Point point7 = new Point(218, (int)Convert.ToInt16(220 - 6 * gra[6]));
                Point point8 = new Point(150, (int)Convert.ToInt16(220 - 6 * gra[7]));
                Point point9 = new Point(80, (int)Convert.ToInt16(220 - 6 * gra[8]));
                Point point10 = new Point(15, (int)Convert.ToInt16(220 - 6 * gra[9]));

                Point point11 = new Point(288, (int)Convert.ToInt16(220 - 6 * gra[10]));
                Point point12 = new Point(218, (int)Convert.ToInt16(220 - 6 * gra[11]));
                Point point13 = new Point(150, (int)Convert.ToInt16(220 - 6 * gra[12]));
                Point point14 = new Point(80, (int)Convert.ToInt16(220 - 6 * gra[13]));
                Point point15 = new Point(15, (int)Convert.ToInt16(220 - 6 * gra[14]));

                Point[] ptr2 = { point5, point4, point4, point3, point2, point2, point1 };//绘制曲线所需点集合
                Point[] ptr3 = { point10, point9, point9, point8, point7, point7, point6 };//绘制曲线所需点集合
                Point[] ptr1 = { point15, point14, point14, point13, point12, point12, point11 };//绘制曲线所需点集合

                g.DrawBeziers(new Pen(Color.Red, 1), ptr3);
                g.DrawBeziers(new Pen(Color.Red, 1), ptr2);
                g.DrawBeziers(new Pen(Color.Black, 3), ptr1);

                g.DrawString("血流变图形".PadRight(3), new Font("Arial", 8), Brushes.Black, 110, 22);
                bf = tempImg;
            }
            catch
            {
            }
            finally
            {
            }
            return bf;
        }
        public Bitmap ConvertImageStringSA5600(string strImg)
        {
            // Identical to ConvertImageStringSA7000 in input, scaling and curves; only the x-axis
            // labels differ (1, 5, 50, 100, 200).
            Bitmap bf = new Bitmap(340, 250);
            try
            {
                double[] gra = new double[15];
                string[] tempStr = strImg.Split('|');
                for (int i = 0; i < tempStr.Length; i++)
                {
                    gra[i] = Convert.ToDouble(tempStr[i]);
                }

                Bitmap tempImg = new Bitmap(340, 250);
                Graphics g = Graphics.FromImage(tempImg);
                g.DrawLine(new Pen(Color.White, 500), 0, 0, 340, 0);
                g.InterpolationMode = InterpolationMode.High;           //双三次插值法
                g.SmoothingMode = SmoothingMode.HighQuality;            //高质量的光滑处理算法 

                //绘制边框
                g.DrawRectangle(new Pen(Color.Blue, 2), 15, 20, 270, 200);
                g.DrawString("1", new Font("Arial", 9), Brushes.Black, 10, 224);
                g.DrawString("5", new Font("Arial", 9), Brushes.Black, 65, 224);
                g.DrawString("50", new Font("Arial", 9), Brushes.Black, 120, 224);
                g.DrawString("100", new Font("Arial", 9), Brushes.Black, 175, 224);
                g.DrawString("200", new Font("Arial", 9), Brushes.Black, 270, 224);
                g.DrawString("切变率(1/s)", new Font("Arial", 10), Brushes.Black, 120, 236);//横坐标文字

                g.DrawString("细线:参考线", new Font("Arial", 8), Brushes.Black, 205, 33);//标注文字
                g.DrawString("粗线:结果线", new Font("Arial", 8), Brushes.Black, 205, 50);//标注文字

                g.DrawLine(new Pen(Color.Black, 1), 15, 220, 15, 215);
                g.DrawLine(new Pen(Color.Black, 1), 70, 220, 70, 215);
                g.DrawLine(new Pen(Color.Black, 1), 125, 220, 125, 215);
                g.DrawLine(new Pen(Color.Black, 1), 180, 220, 180, 215);
                g.DrawLine(new Pen(Color.Black, 1), 235, 220, 235, 215);
                g.DrawLine(new Pen(Color.Black, 1), 285, 220, 285, 215);

                g.DrawString("0", new Font("Arial", 9), Brushes.Black, 0, 210);
                g.DrawString("5", new Font("Arial", 9), Brushes.Black, 0, 180);
                g.DrawString("10", new Font("Arial", 9), Brushes.Black, 0, 150);
                g.DrawString("15", new Font("Arial", 9), Brushes.Black, 0, 120);
                g.DrawString("20", new Font("Arial", 9), Brushes.Black, 0, 90);
                g.DrawString("25", new Font("Arial", 9), Brushes.Black, 0, 60);
                g.DrawString("30", new Font("Arial", 9), Brushes.Black, 0, 30);

                g.DrawString("粘度值(mPa.s)", new Font("Arial", 10), Brushes.Black, 10, 1);//纵坐标文字

                g.DrawLine(new Pen(Color.Black, 1), 15, 220, 20, 220);
                g.DrawLine(new Pen(Color.Black, 1), 15, 190, 20, 190);
                g.DrawLine(new Pen(Color.Black, 1), 15, 160, 20, 160);
                g.DrawLine(new Pen(Color.Black, 1), 15, 130, 20, 130);
                g.DrawLine(new Pen(Color.Black, 1), 15, 100, 20, 100);
                g.DrawLine(new Pen(Color.Black, 1), 15, 70, 20, 70);
                g.DrawLine(new Pen(Color.Black, 1), 15, 40, 20, 40);

                Point point1 = new Point(288, (int)Convert.ToInt16(220 - 6 * gra[0]));
                Point point2 = new Point(218, (int)Convert.ToInt16(220 - 6 * gra[1]));
                Point point3 = new Point(150, (int)Convert.ToInt16(220 - 6 * gra[2]));
                Point point4 = new Point(80, (int)Convert.ToInt16(220 - 6 * gra[3]));
                Point point5 = new Point(15, (int)Convert.ToInt16(220 - 6 * gra[4]));

                Point point6 = new Point(288, (int)Convert.ToInt16(220 - 6 * gra[5]));
                Point point7 = new Point(218, (int)Convert.ToInt16(220 - 6 * gra[6]));
                Point point8 = new Point(150, (int)Convert.ToInt16(220 - 6 * gra[7]));
                Point point9 = new Point(80, (int)Convert.ToInt16(220 - 6 * gra[8]));
                Point point10 = new Point(15, (int)Convert.ToInt16(220 - 6 * gra[9]));

                Point point11 = new Point(288, (int)Convert.ToInt16(220 - 6 * gra[10]));
                Point point12 = new Point(218, (int)Convert.ToInt16(220 - 6 * gra[11]));
                Point point13 = new Point(150, (int)Convert.ToInt16(220 - 6 * gra[12]));
                Point point14 = new Point(80, (int)Convert.ToInt16(220 - 6 * gra[13]));
                Point point15 = new Point(15, (int)Convert.ToInt16(220 - 6 * gra[14]));

                Point[] ptr2 = { point5, point4, point4, point3, point2, point2, point1 };//绘制曲线所需点集合
                Point[] ptr3 = { point10, point9, point9, point8, point7, point7, point6 };//绘制曲线所需点集合
                Point[] ptr1 = { point15, point14, point14, point13, point12, point12, point11 };//绘制曲线所需点集合

                g.DrawBeziers(new Pen(Color.Red, 1), ptr3);
                g.DrawBeziers(new Pen(Color.Red, 1), ptr2);
                g.DrawBeziers(new Pen(Color.Black, 3), ptr1);

                g.DrawString("血流变图形".PadRight(3), new Font("Arial", 8), Brushes.Black, 110, 22);
                bf = tempImg;
            }
            catch
            {
            }
            finally
            {
            }
            return bf;
        }
        public Bitmap ConvertImageStringSA6600(string strImg)
        {
            // Viscosity chart for nine '|'-separated decimals in three groups of three, placed at
            // x = 280, 90 and 15. Unlike the other chart methods, the black result curve is the
            // middle group (values 3–5), and the red reference curves are values 0–2 and 6–8. A
            // tenth value still fits the array and is ignored; an eleventh ends in the catch.
            Bitmap bf = new Bitmap(310, 250);

            try
            {
                double[] gra = new double[10];
                string[] tempStr = strImg.Split('|');
                for (int i = 0; i < tempStr.Length; i++)
                {
                    gra[i] = Convert.ToDouble(tempStr[i]);
                }

                Bitmap tempImg = new Bitmap(310, 250);

                Graphics g = Graphics.FromImage(tempImg);
                g.DrawLine(new Pen(Color.White, 500), 0, 0, 310, 0);

                //绘制边框
                g.DrawRectangle(new Pen(Color.Blue, 2), 15, 20, 270, 200);
                g.InterpolationMode = InterpolationMode.High;           //双三次插值法
                g.SmoothingMode = SmoothingMode.HighQuality;            //高质量的光滑处理算法 

                g.DrawString("1", new Font("Arial", 9), Brushes.Black, 10, 224);
                g.DrawString("50", new Font("Arial", 9), Brushes.Black, 65, 224);
                g.DrawString("200", new Font("Arial", 9), Brushes.Black, 270, 224);
                g.DrawString("切变率(1/s)", new Font("Arial", 10), Brushes.Black, 120, 230);//横坐标文字

                g.DrawString("细线:参考线", new Font("Arial", 8), Brushes.Black, 205, 33);//标注文字
                g.DrawString("粗线:结果线", new Font("Arial", 8), Brushes.Black, 205, 50);//标注文字

                g.DrawLine(new Pen(Color.Black, 1), 15, 220, 15, 215);
                g.DrawLine(new Pen(Color.Black, 1), 70, 220, 70, 215);
                g.DrawLine(new Pen(Color.Black, 1), 125, 220, 125, 215);
                g.DrawLine(new Pen(Color.Black, 1), 180, 220, 180, 215);
                g.DrawLine(new Pen(Color.Black, 1), 235, 220, 235, 215);
                g.DrawLine(new Pen(Color.Black, 1), 285, 220, 285, 215);

                g.DrawString("0", new Font("Arial", 9), Brushes.Black, 0, 210);
                g.DrawString("5", new Font("Arial", 9), Brushes.Black, 0, 180);
                g.DrawString("10", new Font("Arial", 9), Brushes.Black, 0, 150);
                g.DrawString("15", new Font("Arial", 9), Brushes.Black, 0, 120);
                g.DrawString("20", new Font("Arial", 9), Brushes.Black, 0, 90);
                g.DrawString("25", new Font("Arial", 9), Brushes.Black, 0, 60);
                g.DrawString("30", new Font("Arial", 9), Brushes.Black, 0, 30);

                g.DrawString("粘度值(mPa.s)", new Font("Arial", 10), Brushes.Black, 10, 1);//纵坐标文字

                g.DrawLine(new Pen(Color.Black, 1), 15, 220, 20, 220);
                g.DrawLine(new Pen(Color.Black, 1), 15, 190, 20, 190);
                g.DrawLine(new Pen(Color.Black, 1), 15, 160, 20, 160);
                g.DrawLine(new Pen(Color.Black, 1), 15, 130, 20, 130);
                g.DrawLine(new Pen(Color.Black, 1), 15, 100, 20, 100);
                g.DrawLine(new Pen(Color.Black, 1), 15, 70, 20, 70);
                g.DrawLine(new Pen(Color.Black, 1), 15, 40, 20, 40);


                Point point1 = new Point(280, (int)Convert.ToInt16(220 - 6 * gra[0]));
                Point point2 = new Point(90, (int)Convert.ToInt16(220 - 6 * gra[1]));
                Point point3 = new Point(15, (int)Convert.ToInt16(220 - 6 * gra[2]));

                Point point4 = new Point(280, (int)Convert.ToInt16(220 - 6 * gra[3]));
                Point point5 = new Point(90, (int)Convert.ToInt16(220 - 6 * gra[4]));
                Point point6 = new Point(15, (int)Convert.ToInt16(220 - 6 * gra[5]));

                Point point7 = new Point(280, (int)Convert.ToInt16(220 - 6 * gra[6]));
                Point point8 = new Point(90, (int)Convert.ToInt16(220 - 6 * gra[7]));
                Point point9 = new Point(15, (int)Convert.ToInt16(220 - 6 * gra[8]));

                // DrawCurve draws a cardinal spline that passes through all three points, unlike
                // the Bézier charts, where the middle points only bend the curve.
                Point[] ptr1 = { point3, point2, point1 };//绘制曲线所需点集合
                Point[] ptr3 = { point6, point5, point4 };//绘制曲线所需点集合
                Point[] ptr2 = { point9, point8, point7 };//绘制曲线所需点集合

                g.DrawCurve(new Pen(Color.Red, 1), ptr2);
                g.DrawCurve(new Pen(Color.Red, 1), ptr1);
                g.DrawCurve(new Pen(Color.Black, 2), ptr3);

                g.DrawString("血流变图形".PadRight(3), new Font("Arial", 10), Brushes.Black, 110, 30);
                bf = tempImg;

            }
            catch
            {
            }
            finally
            {
            }
            return bf;
        }
        public Bitmap ConvertImageStringABXPEN60WbcDot(string strImg, string title)
        {
            // Renders a dot grid of 128 rows × 32 columns from strImg, reading one character per
            // cell row by row, over a fixed set of separator lines and scale ticks. A cell whose
            // character code is above 48 (the digit 0) gets a small square at x = 8 × column + 6,
            // y = 2 × row, so "0" and lower characters leave the cell empty. The string needs at
            // least 4096 characters. A shorter one ends in the catch, and the blank 260×260 bitmap
            // is returned, not a partly drawn one.
            Bitmap bfm = new Bitmap(260, 260);
            try
            {
                int k = 0;
                Point[] ptr = new Point[64 * 32];
                ASCIIEncoding asciiEncoding = new ASCIIEncoding();
                // ASCIIEncoding gives one byte per character and turns characters outside ASCII
                // into '?', which is above 48 and so counts as a dot.
                byte[] byteArray = asciiEncoding.GetBytes(strImg);

                Bitmap tempImg = new Bitmap(260, 260);
                Graphics g = Graphics.FromImage(tempImg);  //设置背景色

                g.DrawLine(new Pen(Color.White, 600), 0, 0, 270, 0);
                g.DrawRectangle(new Pen(Color.Black, 2), 3, 0, 256, 256);
                //标注线
                g.DrawString(title, new Font("Arial", 16, FontStyle.Bold), Brushes.Navy, 2, 2);
                g.DrawLine(new Pen(Color.Black, 1), 3, 206, 8, 206);
                g.DrawLine(new Pen(Color.Black, 1), 3, 156, 8, 156);
                g.DrawLine(new Pen(Color.Black, 1), 3, 106, 8, 106);
                g.DrawLine(new Pen(Color.Black, 1), 3, 56, 8, 56);
                g.DrawLine(new Pen(Color.Black, 1), 3, 6, 8, 6);
                g.DrawLine(new Pen(Color.Black, 1), 254, 251, 254, 256);
                g.DrawLine(new Pen(Color.Black, 1), 204, 251, 204, 256);
                g.DrawLine(new Pen(Color.Black, 1), 154, 251, 154, 256);
                g.DrawLine(new Pen(Color.Black, 1), 104, 251, 104, 256);
                g.DrawLine(new Pen(Color.Black, 1), 45, 251, 45, 256);
                //绘制白细胞图
                g.DrawLine(new Pen(Color.Black, 2), 248, 0, 248, 256);
                g.DrawLine(new Pen(Color.Black, 2), 115, 0, 115, 100);
                g.DrawLine(new Pen(Color.Black, 2), 248, 100, 60, 100);
                g.DrawLine(new Pen(Color.Black, 2), 60, 100, 60, 192);
                g.DrawLine(new Pen(Color.Black, 2), 75, 100, 75, 192);
                g.DrawLine(new Pen(Color.Black, 2), 50, 192, 50, 256);
                g.DrawLine(new Pen(Color.Black, 2), 65, 192, 65, 256);
                g.DrawLine(new Pen(Color.Black, 2), 165, 192, 165, 256);
                g.DrawLine(new Pen(Color.Black, 2), 165, 192, 50, 192);
                g.DrawLine(new Pen(Color.Black, 2), 248, 172, 218, 172);
                g.DrawLine(new Pen(Color.Black, 2), 218, 172, 165, 192);
                g.DrawLine(new Pen(Color.Black, 2), 218, 256, 165, 192);

                int x = 0;
                int y = 0;
                for (y = 1; y <= 128; y++)
                {
                    for (x = 1; x <= 32; x++)
                    {
                        int z = Convert.ToInt16(byteArray[k]);
                        if (z > 48)
                        {
                            g.DrawRectangle(new Pen(Color.Black, 2), 8 * x + 6, 2 * y, 1, 1);
                        }
                        k++;
                    }
                }

                bfm = tempImg;
            }
            catch
            {
            }
            return bfm;
        }

        public Bitmap ConvertImageStringABXPEN60Line(string strImg, string title)
        {
            // Draws a 128-point curve plus dashed marker lines from a string of the form
            // curve|@|markers. The curve part must be non-empty and come first: if "|@|" is absent
            // or at index 0, both parts stay null, and the first encoding call throws inside the
            // try, returning the blank bitmap. Markers are ';'-separated integers, each drawn as a
            // dashed vertical line at x = 2 × value + 3, so "10;40" gives lines at 23 and 83. An
            // empty marker item makes Convert.ToInt16 throw, which also returns the blank image.
            string[] arr = new string[2];
            if (strImg.IndexOf("|@|") > 0)
            {
                arr[0] = strImg.Substring(0, strImg.IndexOf("|@|"));
                arr[1] = strImg.Substring(strImg.IndexOf("|@|") + 3, strImg.Length - strImg.IndexOf("|@|") - 3);
            }

            Bitmap bfm = new Bitmap(260, 260);
            try
            {
                Point[] ptr = new Point[128];     //画散点图 
                List<int> arrList = new List<int>();
                //散点图结果数组

                UnicodeEncoding asciiEncoding = new UnicodeEncoding();
                // UnicodeEncoding writes each character as two little-endian bytes, so the loop
                // below takes every second byte, starting at 0, to get the low byte of each
                // character. The curve part needs at least 128 characters (256 bytes).
                byte[] byteArray = asciiEncoding.GetBytes(arr[0]);

                byte[] byteArray1 = new byte[128];
                int a = 0;
                for (int z = 0; z < byteArray1.Length; z++)
                {
                    byteArray1[z] = byteArray[a];
                    a += 2;
                }

                //散点图
                for (int k = 0; k < byteArray1.Length; k++)
                {
                    int x = k * 2 + 3;                                      //x值
                    // Character code 32 (space) sits on the baseline at y 256, and each step above
                    // it rises one pixel, so "A" (65) plots at y 223. Points are 2 pixels apart,
                    // from x 3 to 257.
                    int y = 256 - (Convert.ToInt16(byteArray1[k]) - 32);    //y值
                    ptr[k] = new Point(x, y);
                }



                //直方图
                arr = arr[1].Split(';');

                for (int j = 0; j < arr.Length; j++)
                {
                    arrList.Add(Convert.ToInt16(arr[j]) * 2);
                }

                Bitmap tempImg = new Bitmap(260, 260);

                Graphics g = Graphics.FromImage(tempImg);  //设置背景色

                g.DrawLine(new Pen(Color.White, 600), 0, 0, 270, 0);
                g.DrawLine(new Pen(Color.Black, 2), 3, 0, 3, 256);
                g.DrawLine(new Pen(Color.Black, 2), 3, 256, 260, 256);
                g.DrawString(title, new Font("Arial", 16, FontStyle.Bold), Brushes.Navy, 190, 2);
                g.DrawLine(new Pen(Color.Black, 1), 3, 206, 8, 206);
                g.DrawLine(new Pen(Color.Black, 1), 3, 156, 8, 156);
                g.DrawLine(new Pen(Color.Black, 1), 3, 106, 8, 106);
                g.DrawLine(new Pen(Color.Black, 1), 3, 56, 8, 56);
                g.DrawLine(new Pen(Color.Black, 1), 3, 6, 8, 6);
                g.DrawLine(new Pen(Color.Black, 1), 254, 251, 254, 256);
                g.DrawLine(new Pen(Color.Black, 1), 204, 251, 204, 256);
                g.DrawLine(new Pen(Color.Black, 1), 154, 251, 154, 256);
                g.DrawLine(new Pen(Color.Black, 1), 104, 251, 104, 256);
                g.DrawLine(new Pen(Color.Black, 1), 54, 251, 54, 256);

                for (int s = 0; s < arrList.Count; s++)
                {
                    Pen p = new Pen(Color.Black, 1);
                    p.DashCap = DashCap.Round;
                    p.DashStyle = DashStyle.Dash;
                    // Each marker spans the full plot height.
                    g.DrawLine(p, arrList[s] + 3, 0, arrList[s] + 3, 256);
                }

                g.DrawLines(new Pen(Color.Navy, 2), ptr);

                bfm = tempImg;
            }
            catch
            {
            }
            return bfm;
        }

        /// <summary>
        /// Same input format and drawing as ConvertImageStringABXPEN60Line, except for the fixed
        /// title "BAS" and a vertical scale four times larger.
        /// </summary>
        public Bitmap ConvertImageStringABXPEN60BasLine(string strImg)
        {
            string[] arr = new string[2];
            if (strImg.IndexOf("|@|") > 0)
            {
                arr[0] = strImg.Substring(0, strImg.IndexOf("|@|"));
                arr[1] = strImg.Substring(strImg.IndexOf("|@|") + 3, strImg.Length - strImg.IndexOf("|@|") - 3);
            }

            Bitmap bfm = new Bitmap(260, 260);
            try
            {
                Point[] ptr = new Point[128];     //画散点图 
                List<int> arrList = new List<int>();
                //散点图结果数组

                UnicodeEncoding asciiEncoding = new UnicodeEncoding();
                byte[] byteArray = asciiEncoding.GetBytes(arr[0]);

                byte[] byteArray1 = new byte[128];
                int a = 0;
                for (int z = 0; z < byteArray1.Length; z++)
                {
                    byteArray1[z] = byteArray[a];
                    a += 2;
                }

                //散点图
                for (int k = 0; k < byteArray1.Length; k++)
                {
                    int x = k * 2 + 3;                                      //x值
                    // Four pixels per character step: a space stays at y 256, "@" (64) reaches y
                    // 128, and "`" (96) reaches the top edge at 0.
                    int y = 256 - (Convert.ToInt16(byteArray1[k]) - 32) * 4;    //y值
                    ptr[k] = new Point(x, y);
                }



                //直方图
                arr = arr[1].Split(';');

                for (int j = 0; j < arr.Length; j++)
                {
                    arrList.Add(Convert.ToInt16(arr[j]) * 2);
                }

                Bitmap tempImg = new Bitmap(260, 260);

                Graphics g = Graphics.FromImage(tempImg);  //设置背景色

                g.DrawLine(new Pen(Color.White, 600), 0, 0, 270, 0);
                g.DrawLine(new Pen(Color.Black, 2), 3, 0, 3, 256);
                g.DrawLine(new Pen(Color.Black, 2), 3, 256, 260, 256);
                g.DrawString("BAS", new Font("Arial", 16, FontStyle.Bold), Brushes.Navy, 190, 2);
                g.DrawLine(new Pen(Color.Black, 1), 3, 206, 8, 206);
                g.DrawLine(new Pen(Color.Black, 1), 3, 156, 8, 156);
                g.DrawLine(new Pen(Color.Black, 1), 3, 106, 8, 106);
                g.DrawLine(new Pen(Color.Black, 1), 3, 56, 8, 56);
                g.DrawLine(new Pen(Color.Black, 1), 3, 6, 8, 6);
                g.DrawLine(new Pen(Color.Black, 1), 254, 251, 254, 256);
                g.DrawLine(new Pen(Color.Black, 1), 204, 251, 204, 256);
                g.DrawLine(new Pen(Color.Black, 1), 154, 251, 154, 256);
                g.DrawLine(new Pen(Color.Black, 1), 104, 251, 104, 256);
                g.DrawLine(new Pen(Color.Black, 1), 54, 251, 54, 256);

                for (int s = 0; s < arrList.Count; s++)
                {
                    Pen p = new Pen(Color.Black, 1);
                    p.DashCap = DashCap.Round;
                    p.DashStyle = DashStyle.Dash;
                    g.DrawLine(p, arrList[s] + 3, 0, arrList[s] + 3, 256);
                }

                g.DrawLines(new Pen(Color.Navy, 2), ptr);

                bfm = tempImg;
            }
            catch
            {
            }
            return bfm;
        }
        /// <summary>
        /// 转换图片
        /// </summary>
        /// <param name="gra"></param>
        /// <returns></returns>
        public Bitmap ConvertImageStringPCR(double[] gra)
        {
            // Plots 40 fluorescence values against cycle number on a 435×350 bitmap. Value i is
            // drawn at x = 8i + 28 and y = 320 − round(3 × value), so the 0–100 grid spaced every
            // 30 pixels gives 3 pixels per unit. Index 4 lands on the grid line labelled 5 at x
            // 60, so value i belongs to cycle i + 1. More than 40 values end in the catch, and the
            // blank bitmap is returned.
            Bitmap bf = new Bitmap(435, 350);
            try
            {
                Point[] ptr = new Point[40];
                for (int i = 0; i < gra.Length; i++)
                {
                    int x = i * 8 + 28;
                    int y = 320 - Convert.ToInt32(gra[i] * 3);
                    ptr[i] = new Point(x, y);
                }

                Bitmap tempImg = new Bitmap(435, 350);
                Graphics g = Graphics.FromImage(tempImg);
                // An 800-pixel pen along y = 0 covers y −400 to 400, whitening the whole 350-pixel
                // height.
                g.DrawLine(new Pen(Color.White, 800), 0, 0, 435, 0);
                g.InterpolationMode = InterpolationMode.High;           //双三次插值法
                g.SmoothingMode = SmoothingMode.HighQuality;            //高质量的光滑处理算法 
                g.DrawString("荧光强度", new Font("Arial", 12), Brushes.Black, 5, 0);

                g.DrawLine(new Pen(Color.Black, 2), 20, 320, 420, 320);
                g.DrawLine(new Pen(Color.Black, 2), 20, 20, 20, 320);
                Pen p = new Pen(Color.Black, 1);
                p.DashCap = DashCap.Round;
                p.DashStyle = DashStyle.Dash;

                g.DrawString("0", new Font("Arial", 8), Brushes.Black, 10, 322);
                g.DrawLine(p, 20, 290, 420, 290);
                g.DrawString("10", new Font("Arial", 8), Brushes.Black, 0, 286);
                g.DrawLine(p, 20, 260, 420, 260);
                g.DrawString("20", new Font("Arial", 8), Brushes.Black, 0, 256);
                g.DrawLine(p, 20, 230, 420, 230);
                g.DrawString("30", new Font("Arial", 8), Brushes.Black, 0, 226);
                g.DrawLine(p, 20, 200, 420, 200);
                g.DrawString("40", new Font("Arial", 8), Brushes.Black, 0, 196);
                g.DrawLine(p, 20, 170, 420, 170);
                g.DrawString("50", new Font("Arial", 8), Brushes.Black, 0, 166);
                g.DrawLine(p, 20, 140, 420, 140);
                g.DrawString("60", new Font("Arial", 8), Brushes.Black, 0, 136);
                g.DrawLine(p, 20, 110, 420, 110);
                g.DrawString("70", new Font("Arial", 8), Brushes.Black, 0, 106);
                g.DrawLine(p, 20, 80, 420, 80);
                g.DrawString("80", new Font("Arial", 8), Brushes.Black, 0, 76);
                g.DrawLine(p, 20, 50, 420, 50);
                g.DrawString("90", new Font("Arial", 8), Brushes.Black, 0, 46);
                g.DrawLine(p, 20, 20, 420, 20);
                g.DrawString("100", new Font("Arial", 8), Brushes.Black, 0, 16);

                g.DrawLine(p, 60, 20, 60, 320);
                g.DrawString("5", new Font("Arial", 8), Brushes.Black, 56, 322);
                g.DrawLine(p, 100, 20, 100, 320);
                g.DrawString("10", new Font("Arial", 8), Brushes.Black, 96, 322);
                g.DrawLine(p, 140, 20, 140, 320);
                g.DrawString("15", new Font("Arial", 8), Brushes.Black, 136, 322);
                g.DrawLine(p, 180, 20, 180, 320);
                g.DrawString("20", new Font("Arial", 8), Brushes.Black, 176, 322);
                g.DrawLine(p, 220, 20, 220, 320);
                g.DrawString("25", new Font("Arial", 8), Brushes.Black, 216, 322);
                g.DrawLine(p, 260, 20, 260, 320);
                g.DrawString("30", new Font("Arial", 8), Brushes.Black, 256, 322);
                g.DrawLine(p, 300, 20, 300, 320);
                g.DrawString("35", new Font("Arial", 8), Brushes.Black, 296, 322);
                g.DrawLine(p, 340, 20, 340, 320);
                g.DrawString("40", new Font("Arial", 8), Brushes.Black, 336, 322);
                g.DrawLine(p, 380, 20, 380, 320);
                g.DrawString("45", new Font("Arial", 8), Brushes.Black, 376, 322);
                g.DrawLine(p, 420, 20, 420, 320);
                g.DrawString("50", new Font("Arial", 8), Brushes.Black, 416, 322);


                g.DrawString("循 环 数".PadRight(3), new Font("Arial", 12), Brushes.Black, 190, 332);


                g.DrawLines(new Pen(Color.Navy, 3), ptr);

                bf = tempImg;
            }
            catch
            {
            }
            finally
            {
            }
            return bf;
        }

        /// <summary>
        /// 转换图片
        /// </summary>
        /// <param name="gra"></param>
        /// <returns></returns>
        public Bitmap ConvertImageStringGenePCR(double[] gra)
        {
            // Uses the same cycle axis as ConvertImageStringPCR, but scales the vertical axis from
            // the data and marks every point with a small square. The axis runs down to y 350,
            // which is −10 steps below zero. gra must hold exactly 40 values: fewer makes gra[39]
            // throw, more overruns ptr, and both end in the catch.
            Bitmap bf = new Bitmap(435, 380);
            try
            {
                int min = 1;
                // The step is min = (last value rounded to Int16) / 100 + 1, using integer
                // division: a last value of 2500 gives 26, so each grid line steps 260 units and
                // the top line reads 2600. The scale comes from gra[39] alone.
                Int16 max = Convert.ToInt16(gra[39] / min);
                min = Convert.ToInt16(max / 100) + 1;
                Bitmap tempImg = new Bitmap(435, 380);
                Graphics g = Graphics.FromImage(tempImg);
                Point[] ptr = new Point[40];
                g.DrawLine(new Pen(Color.White, 800), 0, 0, 435, 0);
                for (int i = 0; i < gra.Length; i++)
                {
                    int x = i * 8 + 28;
                    // The value is divided by the step and rounded before the factor 3 is applied,
                    // so points move in 3-pixel steps. With step 26, a value of 1300 gives 50 and
                    // y 170, on the grid line labelled 1300.
                    int y = 320 - Convert.ToInt32(gra[i] / min) * 3;
                    ptr[i] = new Point(x, y);
                    g.DrawRectangle(new Pen(Color.Black, 2), x - 2, y - 1, 3, 3);
                }
                g.InterpolationMode = InterpolationMode.High;           //双三次插值法
                g.SmoothingMode = SmoothingMode.HighQuality;            //高质量的光滑处理算法 
                g.DrawString("荧光强度", new Font("Arial", 12), Brushes.Black, 5, 0);

                g.DrawLine(new Pen(Color.Black, 2), 20, 350, 420, 350);
                g.DrawLine(new Pen(Color.Black, 2), 20, 20, 20, 350);
                Pen p = new Pen(Color.Black, 1);
                p.DashCap = DashCap.Round;
                p.DashStyle = DashStyle.Dash;

                // Grid labels are multiples of the step: −10, 0, 10, … 100 steps, from y 350 up to
                // y 20.
                g.DrawString("" + (-10 * min), new Font("Arial", 8), Brushes.Black, 0, 352);
                g.DrawLine(p, 20, 320, 420, 320);
                g.DrawString("" + 0, new Font("Arial", 8), Brushes.Black, 0, 316);
                g.DrawLine(p, 20, 290, 420, 290);
                g.DrawString("" + 10 * min, new Font("Arial", 8), Brushes.Black, 0, 286);
                g.DrawLine(p, 20, 260, 420, 260);
                g.DrawString("" + 20 * min, new Font("Arial", 8), Brushes.Black, 0, 256);
                g.DrawLine(p, 20, 230, 420, 230);
                g.DrawString("" + 30 * min, new Font("Arial", 8), Brushes.Black, 0, 226);
                g.DrawLine(p, 20, 200, 420, 200);
                g.DrawString("" + 40 * min, new Font("Arial", 8), Brushes.Black, 0, 196);
                g.DrawLine(p, 20, 170, 420, 170);
                g.DrawString("" + 50 * min, new Font("Arial", 8), Brushes.Black, 0, 166);
                g.DrawLine(p, 20, 140, 420, 140);
                g.DrawString("" + 60 * min, new Font("Arial", 8), Brushes.Black, 0, 136);
                g.DrawLine(p, 20, 110, 420, 110);
                g.DrawString("" + 70 * min, new Font("Arial", 8), Brushes.Black, 0, 106);
                g.DrawLine(p, 20, 80, 420, 80);
                g.DrawString("" + 80 * min, new Font("Arial", 8), Brushes.Black, 0, 76);
                g.DrawLine(p, 20, 50, 420, 50);
                g.DrawString("" + 90 * min, new Font("Arial", 8), Brushes.Black, 0, 46);
                g.DrawLine(p, 20, 20, 420, 20);
                g.DrawString("" + 100 * min, new Font("Arial", 8), Brushes.Black, 0, 16);

                g.DrawLine(p, 60, 20, 60, 350);
                g.DrawString("5", new Font("Arial", 8), Brushes.Black, 56, 352);
                g.DrawLine(p, 100, 20, 100, 350);
                g.DrawString("10", new Font("Arial", 8), Brushes.Black, 96, 352);
                g.DrawLine(p, 140, 20, 140, 350);
                g.DrawString("15", new Font("Arial", 8), Brushes.Black, 136, 352);
                g.DrawLine(p, 180, 20, 180, 350);
                g.DrawString("20", new Font("Arial", 8), Brushes.Black, 176, 352);
                g.DrawLine(p, 220, 20, 220, 350);
                g.DrawString("25", new Font("Arial", 8), Brushes.Black, 216, 352);
                g.DrawLine(p, 260, 20, 260, 350);
                g.DrawString("30", new Font("Arial", 8), Brushes.Black, 256, 352);
                g.DrawLine(p, 300, 20, 300, 350);
                g.DrawString("35", new Font("Arial", 8), Brushes.Black, 296, 352);
                g.DrawLine(p, 340, 20, 340, 350);
                g.DrawString("40", new Font("Arial", 8), Brushes.Black, 336, 352);
                g.DrawLine(p, 380, 20, 380, 350);
                g.DrawString("45", new Font("Arial", 8), Brushes.Black, 376, 352);
                g.DrawLine(p, 420, 20, 420, 350);
                g.DrawString("50", new Font("Arial", 8), Brushes.Black, 416, 352);


                g.DrawString("循 环 数".PadRight(3), new Font("Arial", 11), Brushes.Black, 190, 363);


                g.DrawLines(new Pen(Color.Navy, 2), ptr);

                bf = tempImg;
            }
            catch
            {
            }
            finally
            {
            }
            return bf;
        }
        /// <summary>
        /// 转换图片
        /// </summary>
        /// <param name="tempCT"></param>
        /// <returns></returns>
        public Bitmap ConvertImageStringGeneCTPCR(string[] tempCT)
        {
            // Draws a standard curve from "cycle,ct" strings. It expects cycles in ascending order
            // and CT values in descending order, since the axis ranges come from the first and
            // last entries. The bitmap size follows the data, at 70 pixels per cycle and 15 pixels
            // per CT unit. Each pair is marked with a small square, and a straight line joins the
            // first and last points. A malformed entry, a missing comma or an empty array ends in
            // the catch and returns the blank 435×380 bitmap.
            Bitmap bf = new Bitmap(435, 380);
            try
            {
                double[] cycle = new double[tempCT.Length];
                double[] ct = new double[tempCT.Length];
                string[] tempC = new string[2];
                for (int i = 0; i < tempCT.Length; i++)
                {
                    // Each string must split into at least two numeric parts; any parts after the
                    // second are ignored.
                    tempC = tempCT[i].Split(',');
                    cycle[i] = Convert.ToDouble(tempC[0]);
                    ct[i] = Convert.ToDouble(tempC[1]);
                }
                // The cycle axis runs from the floor of the first cycle to the ceiling of the
                // last.
                int mincycle = Convert.ToInt32(Math.Floor(cycle[0]));
                int maxcycle = Convert.ToInt32(Math.Ceiling(cycle[cycle.Length - 1]));
                int maxct = Convert.ToInt32(Math.Ceiling(ct[0]));
                int minct = Convert.ToInt32(Math.Floor(ct[ct.Length - 1]));
                // The CT bounds are rounded outward to even numbers, so the grid lines every 2 CT
                // units fall on whole labels: 19 would become 18 and 33 would become 34. Worked
                // example with the pairs (3.0, 31.2) and (7.0, 18.4): maxct = ceiling of 31.2 = 32
                // and minct = floor of 18.4 = 18, both already even.
                if (minct % 2 == 1)
                {
                    minct--;
                }
                if (maxct % 2 == 1)
                {
                    maxct++;
                }
                // Continuing the example: width = (7 − 3) × 70 + 30 = 310 and height = (32 − 18) ×
                // 15 + 20 = 230, so the bitmap is 360 × 280.
                int width = Convert.ToInt32((cycle[cycle.Length - 1] - cycle[0]) * 70) + 20 + 10;
                int height = (maxct - minct) * 15 + 20;
                Point[] ptrcenter = new Point[2];
                // A point's y is 20 + (maxct − ct) × 15, so 31.2 gives 32 and 18.4 gives 224. The
                // joining line runs from x 25 to width − 5, close to the centres of the first and
                // last squares.
                ptrcenter[0] = new Point(25, 20 + Convert.ToInt32((maxct - ct[0]) * 15));
                ptrcenter[1] = new Point(width - 5, 20 + Convert.ToInt32((maxct - ct[ct.Length - 1]) * 15));
                Bitmap tempImg = new Bitmap(width + 50, height + 50);
                Graphics g = Graphics.FromImage(tempImg);
                g.DrawLine(new Pen(Color.White, 800), 0, 0, width + 50, 0);
                g.InterpolationMode = InterpolationMode.High;           //双三次插值法
                g.SmoothingMode = SmoothingMode.HighQuality;            //高质量的光滑处理算法 

                for (int i = 0; i < cycle.Length; i++)
                {
                    g.DrawRectangle(new Pen(Color.Black, 2), 23 + Convert.ToInt32((cycle[i] - cycle[0]) * 70), 20 + Convert.ToInt32((maxct - ct[i]) * 15), 3, 3);
                }
                // The x axis sits 5 pixels below the lowest point: 25 + 204 = 229 in the example.
                int index = 25 + Convert.ToInt32((maxct - ct[ct.Length - 1]) * 15);
                g.DrawLine(new Pen(Color.Black, 2), 20, index, width, index);
                g.DrawLine(new Pen(Color.Black, 2), 20, 20, 20, index);
                Pen p = new Pen(Color.Black, 1);
                p.DashCap = DashCap.Round;
                p.DashStyle = DashStyle.Dash;
                // Rows every 30 pixels carry the labels maxct, maxct − 2, and so on; the last pass
                // draws a grid line along the axis instead. In the example i runs from 0 to 7,
                // labelling 32 down to 20 at y 20 to 200.
                for (int i = 0; i <= (maxct - minct) / 2; i++)
                {
                    if (i == (maxct - minct) / 2)
                    {
                        g.DrawLine(p, 20, index, width, index);
                    }
                    else
                    {
                        g.DrawString("" + (maxct - i * 2), new Font("Arial", 8), Brushes.Black, 0, 14 + i * 30);
                        g.DrawLine(p, 20, 20 + i * 30, width, 20 + i * 30);
                    }

                }
                // Draws one vertical grid line per whole cycle after mincycle. center is the x of
                // the first whole cycle above cycle[0], later lines follow every 70 pixels, and
                // the last pass draws the right border at width without a label. Example: mincycle
                // 3 and maxcycle 7 give center 95, labels 4, 5 and 6 at x 91, 161 and 231, and a
                // border at 310.
                for (int i = 0; i < maxcycle - mincycle; i++)
                {
                    int center = 25 + Convert.ToInt32((mincycle + 1 - cycle[0]) * 70);
                    if (i == 0)
                    {
                        g.DrawString("" + (mincycle + i + 1), new Font("Arial", 8), Brushes.Black, center - 4, index + 2);
                        g.DrawLine(p, center, 20, center, index);
                    }
                    else if (i == maxcycle - mincycle - 1)
                    {
                        g.DrawLine(p, width, 20, width, index);
                    }
                    else
                    {
                        g.DrawString("" + (mincycle + i + 1), new Font("Arial", 8), Brushes.Black, center + i * 70 - 4, index + 2);
                        g.DrawLine(p, center + i * 70, 20, center + i * 70, index);
                    }
                }
                g.DrawString("CT值", new Font("Arial", 10), Brushes.Black, 5, 0);
                g.DrawString("LogCO-(病原体数量的对数值)".PadRight(3), new Font("Arial", 10), Brushes.Black, width - 170, index + 17);


                g.DrawString("图-标准品CT曲线".PadRight(3), new Font("Arial", 11), Brushes.Black, width / 2 - 70, index + 40);


                // Only two points are joined, so the standard curve is always drawn as a straight
                // line between the first and last pairs.
                g.DrawLines(new Pen(Color.Navy, 2), ptrcenter);
                bf = tempImg;
            }
            catch
            {
            }
            finally
            {
            }
            return bf;
        }
        /// <summary>
        /// 转换图片
        /// </summary>
        /// <param name="gra"></param>
        /// <returns></returns>
        public Bitmap ConvertImageStringMEKWBC(double[] gra, string title)
        {
            // Plots up to 256 values as a line, one pixel apart starting at x 3, with y = 256 −
            // value after rounding to Int16; a value above 256 goes above the top edge. More than
            // 256 values overrun ptr and return the blank bitmap.
            Bitmap bf = new Bitmap(260, 260);
            try
            {
                Point[] ptr = new Point[256];
                for (int i = 0; i < gra.Length; i++)
                {
                    int x = i + 3;
                    int y = 256 - Convert.ToInt16(gra[i]);
                    ptr[i] = new Point(x, y);
                }

                Bitmap tempImg = new Bitmap(260, 260);
                Graphics g = Graphics.FromImage(tempImg);  //设置背景色
                g.DrawLine(new Pen(Color.White, 600), 0, 0, 270, 0);
                g.DrawLine(new Pen(Color.Black, 2), 3, 0, 3, 256);
                g.DrawLine(new Pen(Color.Black, 2), 3, 256, 260, 256);
                g.DrawString(title, new Font("Arial", 16, FontStyle.Bold), Brushes.Navy, 190, 2);
                g.DrawLine(new Pen(Color.Black, 1), 3, 206, 8, 206);
                g.DrawLine(new Pen(Color.Black, 1), 3, 156, 8, 156);
                g.DrawLine(new Pen(Color.Black, 1), 3, 106, 8, 106);
                g.DrawLine(new Pen(Color.Black, 1), 3, 56, 8, 56);
                g.DrawLine(new Pen(Color.Black, 1), 3, 6, 8, 6);
                g.DrawLine(new Pen(Color.Black, 1), 254, 251, 254, 256);
                g.DrawLine(new Pen(Color.Black, 1), 204, 251, 204, 256);
                g.DrawLine(new Pen(Color.Black, 1), 154, 251, 154, 256);
                g.DrawLine(new Pen(Color.Black, 1), 104, 251, 104, 256);
                g.DrawLine(new Pen(Color.Black, 1), 54, 251, 54, 256);
                g.DrawLines(new Pen(Color.Navy, 2), ptr);

                bf = tempImg;
            }
            catch
            {
            }
            return bf;
        }
        /// <summary>
        /// 转换图片
        /// </summary>
        /// <param name="gra"></param>
        /// <returns></returns>
        public Bitmap ConvertImageStringMEKRBC(double[] gra, string title)
        {
            Bitmap bf = new Bitmap(260, 260);
            try
            {
                Point[] ptr = new Point[256];
                for (int i = 0; i < gra.Length; i++)
                {
                    int x = i + 3;
                    // Each value is rounded to Int16 and then integer-divided by 10, so the
                    // vertical scale is a tenth of ConvertImageStringMEKWBC's: 1234.6 rounds to
                    // 1235, becomes 123 and plots at y 133.
                    int y = 256 - Convert.ToInt16(gra[i]) / 10;
                    ptr[i] = new Point(x, y);
                }

                Bitmap tempImg = new Bitmap(260, 260);
                Graphics g = Graphics.FromImage(tempImg);  //设置背景色
                g.DrawLine(new Pen(Color.White, 600), 0, 0, 270, 0);
                g.DrawLine(new Pen(Color.Black, 2), 3, 0, 3, 256);
                g.DrawLine(new Pen(Color.Black, 2), 3, 256, 260, 256);
                g.DrawString(title, new Font("Arial", 16, FontStyle.Bold), Brushes.Navy, 190, 2);
                g.DrawLine(new Pen(Color.Black, 1), 3, 206, 8, 206);
                g.DrawLine(new Pen(Color.Black, 1), 3, 156, 8, 156);
                g.DrawLine(new Pen(Color.Black, 1), 3, 106, 8, 106);
                g.DrawLine(new Pen(Color.Black, 1), 3, 56, 8, 56);
                g.DrawLine(new Pen(Color.Black, 1), 3, 6, 8, 6);
                g.DrawLine(new Pen(Color.Black, 1), 254, 251, 254, 256);
                g.DrawLine(new Pen(Color.Black, 1), 204, 251, 204, 256);
                g.DrawLine(new Pen(Color.Black, 1), 154, 251, 154, 256);
                g.DrawLine(new Pen(Color.Black, 1), 104, 251, 104, 256);
                g.DrawLine(new Pen(Color.Black, 1), 54, 251, 54, 256);
                g.DrawLines(new Pen(Color.Navy, 2), ptr);

                bf = tempImg;
            }
            catch
            {
            }
            return bf;
        }
        /// <summary>
        /// 转换图片
        /// </summary>
        /// <param name="gra"></param>
        /// <returns></returns>
        public Bitmap ConvertImageStringMEKPLT(double[] gra, string title)
        {
            // Same as ConvertImageStringMEKWBC with a one-to-one vertical scale, but with only 128
            // points, so the curve covers x 3 to 130, the left half of the plot. More than 128
            // values return the blank bitmap.
            Bitmap bf = new Bitmap(260, 260);
            try
            {
                Point[] ptr = new Point[128];
                for (int i = 0; i < gra.Length; i++)
                {
                    int x = i + 3;
                    int y = 256 - Convert.ToInt16(gra[i]);
                    ptr[i] = new Point(x, y);
                }

                Bitmap tempImg = new Bitmap(260, 260);
                Graphics g = Graphics.FromImage(tempImg);  //设置背景色
                g.DrawLine(new Pen(Color.White, 600), 0, 0, 270, 0);
                g.DrawLine(new Pen(Color.Black, 2), 3, 0, 3, 256);
                g.DrawLine(new Pen(Color.Black, 2), 3, 256, 260, 256);
                g.DrawString(title, new Font("Arial", 16, FontStyle.Bold), Brushes.Navy, 190, 2);
                g.DrawLine(new Pen(Color.Black, 1), 3, 206, 8, 206);
                g.DrawLine(new Pen(Color.Black, 1), 3, 156, 8, 156);
                g.DrawLine(new Pen(Color.Black, 1), 3, 106, 8, 106);
                g.DrawLine(new Pen(Color.Black, 1), 3, 56, 8, 56);
                g.DrawLine(new Pen(Color.Black, 1), 3, 6, 8, 6);
                g.DrawLine(new Pen(Color.Black, 1), 254, 251, 254, 256);
                g.DrawLine(new Pen(Color.Black, 1), 204, 251, 204, 256);
                g.DrawLine(new Pen(Color.Black, 1), 154, 251, 154, 256);
                g.DrawLine(new Pen(Color.Black, 1), 104, 251, 104, 256);
                g.DrawLine(new Pen(Color.Black, 1), 54, 251, 54, 256);
                g.DrawLines(new Pen(Color.Navy, 2), ptr);

                bf = tempImg;
            }
            catch
            {
            }
            return bf;
        }
        /// <summary>
        ///  转换白细胞字符床为图片
        /// </summary>
        /// <param name="strImg"></param>
        /// <returns></returns>
        public Bitmap ConvertImageMEKWBC(string strImg, string title)
        {
            // Draws the same 32 × 128 dot grid and separator lines as
            // ConvertImageStringABXPEN60WbcDot from the same kind of string: at least 4096
            // characters, where a code above that of the digit 0 sets a dot.
            Bitmap bfm = new Bitmap(260, 260);
            try
            {
                int k = 0;
                Point[] ptr = new Point[49];
                ASCIIEncoding asciiEncoding = new ASCIIEncoding();
                byte[] byteArray = asciiEncoding.GetBytes(strImg);

                Bitmap tempImg = new Bitmap(260, 260);
                Graphics g = Graphics.FromImage(tempImg); //设置背景色

                g.DrawLine(new Pen(Color.White, 600), 0, 0, 270, 0);
                g.DrawRectangle(new Pen(Color.Black, 2), 3, 0, 256, 256);
                //标注线
                g.DrawString(title, new Font("Arial", 16, FontStyle.Bold), Brushes.Navy, 2, 2);
                g.DrawLine(new Pen(Color.Black, 1), 3, 206, 8, 206);
                g.DrawLine(new Pen(Color.Black, 1), 3, 156, 8, 156);
                g.DrawLine(new Pen(Color.Black, 1), 3, 106, 8, 106);
                g.DrawLine(new Pen(Color.Black, 1), 3, 56, 8, 56);
                g.DrawLine(new Pen(Color.Black, 1), 3, 6, 8, 6);
                g.DrawLine(new Pen(Color.Black, 1), 254, 251, 254, 256);
                g.DrawLine(new Pen(Color.Black, 1), 204, 251, 204, 256);
                g.DrawLine(new Pen(Color.Black, 1), 154, 251, 154, 256);
                g.DrawLine(new Pen(Color.Black, 1), 104, 251, 104, 256);
                g.DrawLine(new Pen(Color.Black, 1), 45, 251, 45, 256);
                //绘制白细胞图
                g.DrawLine(new Pen(Color.Black, 2), 248, 0, 248, 256);
                g.DrawLine(new Pen(Color.Black, 2), 115, 0, 115, 100);
                g.DrawLine(new Pen(Color.Black, 2), 248, 100, 60, 100);
                g.DrawLine(new Pen(Color.Black, 2), 60, 100, 60, 192);
                g.DrawLine(new Pen(Color.Black, 2), 75, 100, 75, 192);
                g.DrawLine(new Pen(Color.Black, 2), 50, 192, 50, 256);
                g.DrawLine(new Pen(Color.Black, 2), 65, 192, 65, 256);
                g.DrawLine(new Pen(Color.Black, 2), 165, 192, 165, 256);
                g.DrawLine(new Pen(Color.Black, 2), 165, 192, 50, 192);
                g.DrawLine(new Pen(Color.Black, 2), 248, 172, 218, 172);
                g.DrawLine(new Pen(Color.Black, 2), 218, 172, 165, 192);
                g.DrawLine(new Pen(Color.Black, 2), 218, 256, 165, 192);
                int x = 0;
                int y = 0;
                for (y = 1; y <= 128; y++)
                {
                    for (x = 1; x <= 32; x++)
                    {
                        int z = Convert.ToInt16(byteArray[k]);
                        if (z > 48) //计数线
                        {
                            g.DrawRectangle(new Pen(Color.Black, 2), 8 * x + 6, 2 * y, 1, 1);
                        }
                        k++;
                    }
                }
                bfm = tempImg;
            }
            catch
            {
            }
            return bfm;
        }
        /// <summary>
        ///  转换字符床为图片
        /// </summary>
        /// <param name="gra"></param>
        /// <returns></returns>
        public Bitmap ConvertImageDoubleCD3700(double[] gra, string title)
        {
            // Plots up to 64 values four pixels apart, from x 0 to 252, with y = 256 − value
            // rounded to Int16. A 65th value overruns ptr and returns the blank bitmap.
            Bitmap bf = new Bitmap(260, 260); //非均一细胞峰图
            try
            {
                Point[] ptr = new Point[64];    //画散点图       
                //散点图结果数组
                for (int i = 0; i < gra.Length; i++)
                {
                    int x = i * 4;      //x值
                    int y = 256 - Convert.ToInt16(gra[i]);     //y值
                    ptr[i] = new Point(x, y);
                }

                Bitmap tempImg = new Bitmap(260, 260);
                Graphics g = Graphics.FromImage(tempImg);  //设置背景色
                g.DrawLine(new Pen(Color.White, 600), 0, 0, 270, 0);
                g.DrawLine(new Pen(Color.Black, 2), 3, 0, 3, 256);
                g.DrawLine(new Pen(Color.Black, 2), 3, 256, 260, 256);
                g.DrawString(title, new Font("Arial", 16, FontStyle.Bold), Brushes.Navy, 190, 2);
                g.DrawLine(new Pen(Color.Black, 1), 3, 206, 8, 206);
                g.DrawLine(new Pen(Color.Black, 1), 3, 156, 8, 156);
                g.DrawLine(new Pen(Color.Black, 1), 3, 106, 8, 106);
                g.DrawLine(new Pen(Color.Black, 1), 3, 56, 8, 56);
                g.DrawLine(new Pen(Color.Black, 1), 3, 6, 8, 6);
                g.DrawLine(new Pen(Color.Black, 1), 254, 251, 254, 256);
                g.DrawLine(new Pen(Color.Black, 1), 204, 251, 204, 256);
                g.DrawLine(new Pen(Color.Black, 1), 154, 251, 154, 256);
                g.DrawLine(new Pen(Color.Black, 1), 104, 251, 104, 256);
                g.DrawLine(new Pen(Color.Black, 1), 54, 251, 54, 256);

                g.DrawLines(new Pen(Color.Navy, 2), ptr);

                bf = tempImg;
            }
            catch
            {
            }
            return bf;
        }
        /// <summary>
        ///  转换字符床为图片
        /// </summary>
        /// <param name="gra"></param>
        /// <returns></returns>
        public Bitmap ConvertImageStringBS1800(int[] gra, string title)
        {
            // Plots up to 256 integer channel values one pixel apart starting at x 3, with y = 256
            // − value, then adds dashed boundary lines chosen by title. Channel i is drawn at x =
            // i + 3, so the WBC lines at 13, 53 and 103 mark channels 10, 50 and 100. The RBC
            // lines mark channels 20 and 200, and any other title gets channels 10 and 235. The
            // title match is exact and case-sensitive.
            Bitmap bf = new Bitmap(260, 260);
            try
            {
                Point[] ptr = new Point[256];    //画散点图       
                //散点图结果数组
                for (int i = 0; i < gra.Length; i++)
                {
                    int x = i + 3;      //x值
                    int y = 256 - gra[i];     //y值
                    ptr[i] = new Point(x, y);
                }

                Bitmap tempImg = new Bitmap(260, 260);
                Graphics g = Graphics.FromImage(tempImg);  //设置背景色
                g.DrawLine(new Pen(Color.White, 600), 0, 0, 270, 0);
                g.DrawLine(new Pen(Color.Black, 2), 3, 0, 3, 256);
                g.DrawLine(new Pen(Color.Black, 2), 3, 256, 260, 256);
                g.DrawString(title, new Font("Arial", 16, FontStyle.Bold), Brushes.Navy, 190, 2);
                g.DrawLine(new Pen(Color.Black, 1), 3, 206, 8, 206);
                g.DrawLine(new Pen(Color.Black, 1), 3, 156, 8, 156);
                g.DrawLine(new Pen(Color.Black, 1), 3, 106, 8, 106);
                g.DrawLine(new Pen(Color.Black, 1), 3, 56, 8, 56);
                g.DrawLine(new Pen(Color.Black, 1), 3, 6, 8, 6);
                g.DrawLine(new Pen(Color.Black, 1), 254, 251, 254, 256);
                g.DrawLine(new Pen(Color.Black, 1), 204, 251, 204, 256);
                g.DrawLine(new Pen(Color.Black, 1), 154, 251, 154, 256);
                g.DrawLine(new Pen(Color.Black, 1), 104, 251, 104, 256);
                g.DrawLine(new Pen(Color.Black, 1), 54, 251, 54, 256);
                if (title == "WBC")
                {
                    Pen p = new Pen(Color.Black, 1);
                    p.DashCap = DashCap.Round;
                    p.DashStyle = DashStyle.Dash;
                    g.DrawLine(p, 13, 0, 13, 256);
                    g.DrawLine(p, 53, 0, 53, 256);
                    g.DrawLine(p, 103, 0, 103, 256);
                }
                else if (title == "RBC")
                {
                    Pen p = new Pen(Color.Black, 1);
                    p.DashCap = DashCap.Round;
                    p.DashStyle = DashStyle.Dash;
                    g.DrawLine(p, 23, 0, 23, 256);
                    g.DrawLine(p, 203, 0, 203, 256);
                }
                else
                {
                    Pen p = new Pen(Color.Black, 1);
                    p.DashCap = DashCap.Round;
                    p.DashStyle = DashStyle.Dash;
                    g.DrawLine(p, 13, 0, 13, 256);
                    g.DrawLine(p, 238, 0, 238, 256);
                }
                g.DrawLines(new Pen(Color.Navy, 2), ptr);

                bf = tempImg;
            }
            catch
            {
            }
            return bf;
        }
        /// <summary>
        /// XML读取方法
        /// </summary>
        /// <param name="filePath">XML文件</param>
        /// <param name="NodeAttributs">结果属性节点集合</param>
        /// <returns></returns>
        public DataTable ReadXmlToDataTable(string filePath, string[] NodeAttributs)
        {
            // Reads test elements whose sample children carry the result attributes named in
            // NodeAttributs. Each kept sample becomes a row with those attributes plus an itemCode
            // column taken from the test's name attribute. NodeAttributs must include "id", since
            // a row is kept only when that column is non-empty; a sample whose id is empty, "+" or
            // "-" leaves every column unset and is dropped. Example: a test named GLU with one
            // sample having id 12 and value 5.6, read with {"id","value"}, yields one row: 12,
            // 5.6, GLU.
            DataTable dt = new DataTable();
            for (int i = 0; i < NodeAttributs.Length; i++)
            {
                dt.Columns.Add(NodeAttributs[i], typeof(System.String));
            }
            dt.Columns.Add("itemCode", typeof(System.String));
            XmlDocument xmlDoc = new XmlDocument();
            // With XmlResolver set to null, external DTDs and entities referenced by the file are
            // not fetched while it loads.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(filePath);
            // The file is deleted right after loading, before any parsing, so it is gone even if
            // reading attributes throws later.
            System.IO.File.Delete(filePath);
            // GetElementsByTagName matches test elements at any depth, in document order.
            XmlNodeList nodIFM = xmlDoc.GetElementsByTagName("test");

            foreach (XmlNode nod in nodIFM)
            {
                foreach (XmlNode node in nod.ChildNodes)
                {
                    if (node.Name == "sample")
                    {
                        DataRow dr = dt.NewRow();
                        for (int i = 0; i < NodeAttributs.Length + 1; i++)
                        {
                            if (i < NodeAttributs.Length)
                            {
                                // Every sample needs an id attribute, and kept samples need every
                                // attribute listed in NodeAttributs. A missing one gives a null
                                // node and a NullReferenceException that is not caught.
                                string id = node.Attributes.GetNamedItem("id").Value;
                                if (id == "" || id == "+" || id == "-")
                                {
                                    continue;
                                }
                                dr[NodeAttributs[i]] = node.Attributes.GetNamedItem(NodeAttributs[i]).Value;
                            }
                        }
                        dr["itemCode"] = nod.Attributes.GetNamedItem("name").Value;
                        // A skipped sample's id cell is DBNull, whose ToString is empty, so the
                        // row is not added.
                        if (dr["id"].ToString() != "")
                        {
                            dt.Rows.Add(dr);
                        }
                    }
                }
            }
            return dt;
        }


        /// <summary>
        /// Reads SAMPLE elements in which each child is a test and each grandchild a named
        /// variable. Columns are filled by position, so NodeAttributs must name at least four
        /// columns. Column 0 gets the sample's sample attribute, column 1 the value of the variable
        /// named MyResult, column 2 the value of the one named OD, and column 3 the test's name.
        /// The file is deleted as soon as it is loaded.
        /// </summary>
        public DataTable ReadXmlToDataTableNEXGEN(string filePath, string[] NodeAttributs)
        {
            DataTable dt = new DataTable();
            for (int i = 0; i < NodeAttributs.Length; i++)
            {
                dt.Columns.Add(NodeAttributs[i], typeof(System.String));
            }
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(filePath);
            // Element names are case-sensitive, so only elements named exactly SAMPLE, at any
            // depth, are read.
            System.IO.File.Delete(filePath);
            XmlNodeList l_SampleNodeList = xmlDoc.GetElementsByTagName("SAMPLE");
            foreach (XmlNode samplenode in l_SampleNodeList)
            {
                foreach (XmlNode testnode in samplenode.ChildNodes)
                {
                    // A row is created for every child of a sample, including tests without a
                    // MyResult variable; those rows are discarded below.
                    DataRow dr = dt.NewRow();
                    foreach (XmlNode veriationnode in testnode.ChildNodes)
                    {
                        {
                            // Every grandchild must carry a name attribute, and MyResult and OD
                            // variables also need a value attribute; a missing one throws a
                            // NullReferenceException that is not caught. A later variable with the
                            // same name overwrites the earlier one in the row.
                            if (veriationnode.Attributes.GetNamedItem("name").Value == "MyResult")
                            {
                                dr[0] = samplenode.Attributes.GetNamedItem("sample").Value;
                                dr[1] = veriationnode.Attributes.GetNamedItem("value").Value;
                                dr[3] = testnode.Attributes.GetNamedItem("name").Value;
                            }
                            if (veriationnode.Attributes.GetNamedItem("name").Value == "OD")
                            {
                                dr[2] = veriationnode.Attributes.GetNamedItem("value").Value;
                            }
                        }
                    }
                    // dr[0] stays DBNull when no MyResult was seen, and its empty ToString drops
                    // tests that carried only OD or other values.
                    if (dr[0].ToString() != "")
                    {
                        dt.Rows.Add(dr);
                    }
                }
            }
            return dt;
        }
    }
}
