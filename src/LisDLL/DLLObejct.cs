using System;
using System.Collections.Generic;

namespace LisDLL
{
    /// <summary>
    /// DLL基础对象
    /// </summary>
    public class DLLObejct
    {
        public string ID = "";
        public string Name = "";
        public string Memo = "";
    }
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
        public object m_RefObject;
        private Type m_type;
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

            }

            GC.Collect();
        }
        public string SampleNO
        {
            get { return m_type.GetField("SampleNO").ToString(); }
            set { m_type.GetField("SampleNO").SetValue(m_RefObject, value); }
        }

        public string TestDateTime
        {
            get { return m_type.GetField("TestDateTime").ToString(); }
            set { m_type.GetField("TestDateTime").SetValue(m_RefObject, value); }
        }

        public string TestType
        {
            get { return m_type.GetField("TestType").ToString(); }
            set { m_type.GetField("TestType").SetValue(m_RefObject, value); }
        }

        public int QCIndex
        {
            get { return Convert.ToInt16(m_type.GetField("QCIndex").ToString()); }
            set { m_type.GetField("QCIndex").SetValue(m_RefObject, value); }
        }

        public string BarCode
        {
            get { return m_type.GetField("BarCode").ToString(); }
            set { m_type.GetField("BarCode").SetValue(m_RefObject, value); }
        }

        public string Position
        {
            get { return m_type.GetField("Position").ToString(); }
            set { m_type.GetField("Position").SetValue(m_RefObject, value); }
        }

        public int ResultNum
        {
            get { return Convert.ToInt16(m_type.GetField("ResultNum")); }
            set { m_type.GetField("ResultNum").SetValue(m_RefObject, value); }
        }

        public string DataStream
        {
            get { return m_type.GetField("DataStream").ToString(); }
            set { m_type.GetField("DataStream").SetValue(m_RefObject, value); }
        }

        public List<object[]> TestItem
        {
            get { return new List<object[]>(); }
            set { m_type.GetField("TestItem").SetValue(m_RefObject, value); }
        }

        public List<object[]> GermWordsList
        {
            get { return new List<object[]>(); }
            set { m_type.GetField("GermWordsList").SetValue(m_RefObject, value); }
        }

        public string MachineCode
        {
            get { return m_type.GetField("MachineCode").ToString(); }
            set { m_type.GetField("MachineCode").SetValue(m_RefObject, value); }
        }
        public string GermsWords
        {
            get { return m_type.GetField("GermsWords").ToString(); }
            set { m_type.GetField("GermsWords").SetValue(m_RefObject, value); }
        }

        public string ConfirmFlag
        {
            get { return m_type.GetField("ConfirmFlag").ToString(); }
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

            }

            GC.Collect();
        }
        public string SampleNO
        {
            get { return m_type.GetField("SampleNO").ToString(); }
            set { m_type.GetField("SampleNO").SetValue(m_RefObject, value); }
        }
        public string ItemCode
        {
            get { return m_type.GetField("ItemCode").ToString(); }
            set { m_type.GetField("ItemCode").SetValue(m_RefObject, value); }
        }
        public string ItemResult
        {
            get { return m_type.GetField("ItemResult").ToString(); }
            set { m_type.GetField("ItemResult").SetValue(m_RefObject, value); }
        }

        public string AntiCode
        {
            get { return m_type.GetField("AntiCode").ToString(); }
            set { m_type.GetField("AntiCode").SetValue(m_RefObject, value); }
        }

        public string AntiName
        {
            get { return m_type.GetField("AntiName").ToString(); }
            set { m_type.GetField("AntiName").SetValue(m_RefObject, value); }
        }

        public string GermID
        {
            get { return m_type.GetField("GermID").ToString(); }
            set { m_type.GetField("GermID").SetValue(m_RefObject, value); }
        }
        public string Flag
        {
            get { return m_type.GetField("Flag").ToString(); }
            set { m_type.GetField("Flag").SetValue(m_RefObject, value); }
        }
        public string MIC
        {
            get { return m_type.GetField("MIC").ToString(); }
            set { m_type.GetField("MIC").SetValue(m_RefObject, value); }
        }
        public string MB_ItemCode
        {
            get { return m_type.GetField("MB_ItemCode").ToString(); }
            set { m_type.GetField("MB_ItemCode").SetValue(m_RefObject, value); }
        }

        public string MB_ItemResult
        {
            get { return m_type.GetField("MB_ItemResult").ToString(); }
            set { m_type.GetField("MB_ItemResult").SetValue(m_RefObject, value); }
        }
        public string ODValue
        {
            get { return m_type.GetField("ODValue").ToString(); }
            set { m_type.GetField("ODValue").SetValue(m_RefObject, value); }
        }
        public string CutoffValue
        {
            get { return m_type.GetField("CutoffValue").ToString(); }
            set { m_type.GetField("CutoffValue").SetValue(m_RefObject, value); }

        }
    }
}
