/*
 * Holds plain data classes for patient and sample details. It also has two wrappers, TESTSAMPLE
 * and TESTITEM. Each wrapper loads an executable from the application startup folder, creates an
 * instance of a named type from it, and exposes that instance's public fields as properties
 * through reflection. Every wrapper property reads or writes the field of the same name on
 * m_RefObject, so the wrappers only work while that type keeps those field names and compatible
 * field types. Construction must succeed before any property is used, because m_type is set only
 * in the constructor.
 */
using System;
using System.Collections.Generic;

namespace LisDLL
{
    /// <summary>
    /// DLL基础对象
    /// </summary>
    public class DLLObejct
    {
        /// <summary>
        /// Base fields shared by the derived data classes; each defaults to an empty string rather
        /// than null.
        /// </summary>
        public string ID = "";
        public string Name = "";
        public string Memo = "";
    }
    /// <summary>
    /// Flat record of one sample's identifiers, patient and rack placement; every string field
    /// starts empty, and SampleType starts at 其他, the enum's zero value.
    /// </summary>
    public class PatientInfo : DLLObejct
    {
        public string BarCode = "";         //条码号
        public string SampleID = "";        //样本编号
        public string PatientID = "";       //病人编码
        public string PatientName = "";     //病人姓名
        public string HisItemCode = "";     //HIS项目编码
        public string HisItemName = "";     //HIS项目名称
        public string MachineCode = "";     //仪器型号
        public string GetSampleDate = "";   //采样时间
        public string Priority = string.Empty; //急诊
        public string RackNo = string.Empty; //架子号
        public string Position = string.Empty; //位置
        public SampleTypes SampleType = SampleTypes.其他; //样本类型
        public string Acute = "";             //急性标识
    }
    /// <summary>
    /// ITestSampleSchema
    /// </summary>
    public class TESTSAMPLE
    {
        /// <summary>
        /// Public, so the underlying object itself can be passed on directly; every property below
        /// reads and writes fields of this instance.
        /// </summary>
        public object m_RefObject;
        /// <summary>
        /// Runtime type of m_RefObject, looked up once in the constructor and used by every
        /// property to find fields by name.
        /// </summary>
        private Type m_type;
        /// <summary>
        /// Loads the executable named by LisOperateDBRef.EXENAME from the startup folder and
        /// creates a LisMonitor.Config.TESTSAMPLE through its parameterless constructor. If GetType
        /// cannot find that name it returns null, and CreateInstance then throws. Any failure,
        /// including a missing file, shows a message box and then rethrows, so the caller still
        /// receives the original exception.
        /// </summary>
        public TESTSAMPLE()
        {
            try
            {
                if (m_RefObject == null)
                {
                    System.Reflection.Assembly ass = null;
                    ass = System.Reflection.Assembly.LoadFile(System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, LisOperateDBRef.EXENAME + ".exe"));
                    m_type = ass.GetType("LisMonitor.Config.TESTSAMPLE");
                    m_RefObject = Activator.CreateInstance(m_type);

                }
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("加载" + LisOperateDBRef.EXENAME + ".exe失败!");
                throw;

            }

            GC.Collect();
        }
        /// <summary>
        /// Each access looks the field up by name again. If the loaded type has no such field,
        /// GetField returns null and the access throws NullReferenceException. String getters go
        /// through Convert.ToString, so a null field value reads back as an empty string.
        /// </summary>
        public string SampleNO
        {
            get { return Convert.ToString(m_type.GetField("SampleNO").GetValue(m_RefObject)); }
            set { m_type.GetField("SampleNO").SetValue(m_RefObject, value); }
        }

        public string TestDateTime
        {
            get { return Convert.ToString(m_type.GetField("TestDateTime").GetValue(m_RefObject)); }
            set { m_type.GetField("TestDateTime").SetValue(m_RefObject, value); }
        }

        public string TestType
        {
            get { return Convert.ToString(m_type.GetField("TestType").GetValue(m_RefObject)); }
            set { m_type.GetField("TestType").SetValue(m_RefObject, value); }
        }

        /// <summary>
        /// Convert.ToInt16 narrows the stored value, so a value outside -32768..32767 makes the
        /// getter throw OverflowException even though the property is an int. The setter stores a
        /// boxed int, which must suit the field's declared type or SetValue throws.
        /// </summary>
        public int QCIndex
        {
            get { return Convert.ToInt16(m_type.GetField("QCIndex").GetValue(m_RefObject)); }
            set { m_type.GetField("QCIndex").SetValue(m_RefObject, value); }
        }

        public string BarCode
        {
            get { return Convert.ToString(m_type.GetField("BarCode").GetValue(m_RefObject)); }
            set { m_type.GetField("BarCode").SetValue(m_RefObject, value); }
        }

        public string Position
        {
            get { return Convert.ToString(m_type.GetField("Position").GetValue(m_RefObject)); }
            set { m_type.GetField("Position").SetValue(m_RefObject, value); }
        }

        public int ResultNum
        {
            get { return Convert.ToInt16(m_type.GetField("ResultNum").GetValue(m_RefObject)); }
            set { m_type.GetField("ResultNum").SetValue(m_RefObject, value); }
        }

        public string DataStream
        {
            get { return Convert.ToString(m_type.GetField("DataStream").GetValue(m_RefObject)); }
            set { m_type.GetField("DataStream").SetValue(m_RefObject, value); }
        }

        /// <summary>
        /// The cast returns the field's own list reference, so adding rows through the result
        /// changes the wrapped instance. A null field yields null, and a field holding another type
        /// throws InvalidCastException.
        /// </summary>
        public List<object[]> TestItem
        {
            get { return (List<object[]>)m_type.GetField("TestItem").GetValue(m_RefObject); }
            set { m_type.GetField("TestItem").SetValue(m_RefObject, value); }
        }

        /// <summary>
        /// Same reference behaviour as TestItem: edits to the returned list reach the wrapped
        /// object.
        /// </summary>
        public List<object[]> GermWordsList
        {
            get { return (List<object[]>)m_type.GetField("GermWordsList").GetValue(m_RefObject); }
            set { m_type.GetField("GermWordsList").SetValue(m_RefObject, value); }
        }

        public string MachineCode
        {
            get { return Convert.ToString(m_type.GetField("MachineCode").GetValue(m_RefObject)); }
            set { m_type.GetField("MachineCode").SetValue(m_RefObject, value); }
        }
        public string GermsWords
        {
            get { return Convert.ToString(m_type.GetField("GermsWords").GetValue(m_RefObject)); }
            set { m_type.GetField("GermsWords").SetValue(m_RefObject, value); }
        }

        public string ConfirmFlag
        {
            get { return Convert.ToString(m_type.GetField("ConfirmFlag").GetValue(m_RefObject)); }
            set { m_type.GetField("ConfirmFlag").SetValue(m_RefObject, value); }
        }
    }

    /// <summary>
    /// ITestItemSchema
    /// </summary>
    public class TESTITEM
    {
        public object m_RefObject;
        private Type m_type;

        /// <summary>
        /// Same loading steps as the TESTSAMPLE constructor, but it instantiates
        /// LisMonitor.Config.TESTITEM. Each construction repeats LoadFile and creates a fresh
        /// instance.
        /// </summary>
        public TESTITEM()
        {


            try
            {
                if (m_RefObject == null)
                {
                    System.Reflection.Assembly ass = null;
                    ass = System.Reflection.Assembly.LoadFile(System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, LisOperateDBRef.EXENAME + ".exe"));

                    m_type = ass.GetType("LisMonitor.Config.TESTITEM");
                    m_RefObject = Activator.CreateInstance(m_type);

                }
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("加载" + LisOperateDBRef.EXENAME + ".exe失败!");
                throw;

            }

            GC.Collect();
        }
        /// <summary>
        /// These properties follow the TESTSAMPLE pattern: a by-name lookup on each access, null
        /// values read back as empty strings, and an unknown field name throws.
        /// </summary>
        public string SampleNO
        {
            get { return Convert.ToString(m_type.GetField("SampleNO").GetValue(m_RefObject)); }
            set { m_type.GetField("SampleNO").SetValue(m_RefObject, value); }
        }
        public string ItemCode
        {
            get { return Convert.ToString(m_type.GetField("ItemCode").GetValue(m_RefObject)); }
            set { m_type.GetField("ItemCode").SetValue(m_RefObject, value); }
        }
        public string ItemResult
        {
            get { return Convert.ToString(m_type.GetField("ItemResult").GetValue(m_RefObject)); }
            set { m_type.GetField("ItemResult").SetValue(m_RefObject, value); }
        }

        public string AntiCode
        {
            get { return Convert.ToString(m_type.GetField("AntiCode").GetValue(m_RefObject)); }
            set { m_type.GetField("AntiCode").SetValue(m_RefObject, value); }
        }

        public string AntiName
        {
            get { return Convert.ToString(m_type.GetField("AntiName").GetValue(m_RefObject)); }
            set { m_type.GetField("AntiName").SetValue(m_RefObject, value); }
        }

        public string GermID
        {
            get { return Convert.ToString(m_type.GetField("GermID").GetValue(m_RefObject)); }
            set { m_type.GetField("GermID").SetValue(m_RefObject, value); }
        }
        public string Flag
        {
            get { return Convert.ToString(m_type.GetField("Flag").GetValue(m_RefObject)); }
            set { m_type.GetField("Flag").SetValue(m_RefObject, value); }
        }
        public string MIC
        {
            get { return Convert.ToString(m_type.GetField("MIC").GetValue(m_RefObject)); }
            set { m_type.GetField("MIC").SetValue(m_RefObject, value); }
        }
        public string MB_ItemCode
        {
            get { return Convert.ToString(m_type.GetField("MB_ItemCode").GetValue(m_RefObject)); }
            set { m_type.GetField("MB_ItemCode").SetValue(m_RefObject, value); }
        }

        public string MB_ItemResult
        {
            get { return Convert.ToString(m_type.GetField("MB_ItemResult").GetValue(m_RefObject)); }
            set { m_type.GetField("MB_ItemResult").SetValue(m_RefObject, value); }
        }
        public string ODValue
        {
            get { return Convert.ToString(m_type.GetField("ODValue").GetValue(m_RefObject)); }
            set { m_type.GetField("ODValue").SetValue(m_RefObject, value); }
        }
        public string CutoffValue
        {
            get { return Convert.ToString(m_type.GetField("CutoffValue").GetValue(m_RefObject)); }
            set { m_type.GetField("CutoffValue").SetValue(m_RefObject, value); }

        }
    }
}
