// Stand-in for Microsoft.Office.Interop.Excel (Excel's interop assembly, not served by NuGet):
// only the members that DLLFunction.SaveAsExcel and GetExcelSheetNames call. Workbooks are read
// with ExcelDataReader; Worksheet.SaveAs writes the sheet's cells as CSV.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using ExcelDataReader;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlFileFormat
    {
        xlCSV = 6
    }

    public interface Application
    {
        Application Application { get; }
        Workbooks Workbooks { get; }
        void Quit();
    }

    public class ApplicationClass : Application
    {
        private readonly Workbooks m_Workbooks = new Workbooks();

        public Application Application
        {
            get { return this; }
        }

        public Workbooks Workbooks
        {
            get { return m_Workbooks; }
        }

        /// <summary>
        /// Empty here; Excel's Quit closes the Excel application.
        /// </summary>
        public void Quit()
        {
        }
    }

    public class Workbooks
    {
        /// <summary>
        /// Only Filename is used; the other arguments are ignored, whereas Excel applies options
        /// such as ReadOnly and Password.
        /// </summary>
        public Workbook Open(string Filename, object UpdateLinks, object ReadOnly, object Format, object Password,
            object WriteResPassword, object IgnoreReadOnlyRecommended, object Origin, object Delimiter, object Editable,
            object Notify, object Converter, object AddToMru, object Local, object CorruptLoad)
        {
            Workbook workbook = new Workbook();
            using (FileStream stream = File.Open(Filename, FileMode.Open, FileAccess.Read))
            using (IExcelDataReader reader = ExcelReaderFactory.CreateReader(stream))
            {
                do
                {
                    Worksheet sheet = new Worksheet(reader.Name);
                    while (reader.Read())
                    {
                        object[] row = new object[reader.FieldCount];
                        for (int i = 0; i < row.Length; i++)
                        {
                            row[i] = reader.GetValue(i);
                        }
                        sheet.Rows.Add(row);
                    }
                    workbook.Worksheets.Add(sheet);
                } while (reader.NextResult());
            }
            return workbook;
        }
    }

    public class Workbook
    {
        private readonly Sheets m_Worksheets = new Sheets();

        public Sheets Worksheets
        {
            get { return m_Worksheets; }
        }

        /// <summary>
        /// Empty here; Excel's Close closes the workbook and honours SaveChanges.
        /// </summary>
        public void Close(object SaveChanges, object Filename, object RouteWorkbook)
        {
        }
    }

    public class Sheets
    {
        private readonly List<Worksheet> m_List = new List<Worksheet>();

        public int Count
        {
            get { return m_List.Count; }
        }

        /// <summary>工作表名称,或从1开始的序号</summary>
        public object this[object Index]
        {
            get
            {
                if (Index is int)
                {
                    return m_List[(int)Index - 1];
                }
                Worksheet found = m_List.Find(s => s.Name == Convert.ToString(Index));
                if (found == null)
                {
                    // Excel raises a COMException for an unknown sheet name; this stub throws
                    // ArgumentException.
                    throw new ArgumentException("No sheet named " + Index);
                }
                return found;
            }
        }

        internal void Add(Worksheet sheet)
        {
            m_List.Add(sheet);
        }
    }

    public class Worksheet
    {
        internal readonly List<object[]> Rows = new List<object[]>();

        internal Worksheet(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public void SaveAs(string Filename, object FileFormat, object Password, object WriteResPassword,
            object ReadOnlyRecommended, object CreateBackup, object AddToMru, object TextCodepage,
            object TextVisualLayout, object Local)
        {
            StringBuilder csv = new StringBuilder();
            foreach (object[] row in Rows)
            {
                for (int i = 0; i < row.Length; i++)
                {
                    string cell = Convert.ToString(row[i], CultureInfo.CurrentCulture);
                    if (cell.IndexOfAny(new char[] { ',', '"', '\r', '\n' }) >= 0)
                    {
                        cell = "\"" + cell.Replace("\"", "\"\"") + "\"";
                    }
                    csv.Append(i > 0 ? "," : "").Append(cell);
                }
                csv.Append("\r\n");
            }
            File.WriteAllText(Filename, csv.ToString(), Encoding.Default);
        }
    }
}
