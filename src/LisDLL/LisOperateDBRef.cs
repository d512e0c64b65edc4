/*
 * Reaches the host program's database class by reflection. The constructor loads the executable
 * named by EXENAME from the application's startup folder and creates an instance of
 * LisMonitor.LisOperateDB. Every public method then forwards to the host method of the same name
 * through Invoke and casts the result back. The loaded type and instance are held per object, so
 * calls only work on a fully constructed object. If loading fails, the constructor shows a message
 * box and rethrows, so no object is produced.
 */
using System;
using System.Collections.Generic;

namespace LisDLL
{
    /// <summary>
    /// 主程序数据库操作类的引用(反射调用LisMonitor.LisOperateDB)
    /// </summary>
    public class LisOperateDBRef
    {
        /// <summary>
        /// Read on each construction, so changing it affects only objects built afterwards; the
        /// ".exe" extension is appended here and must not be part of the value.
        /// </summary>
        public static string EXENAME = "LisMonitor";
        /// <summary>
        /// The host's LisOperateDB instance on which every forwarded call runs.
        /// </summary>
        public object m_RefObject;
        private Type m_type;

        public LisOperateDBRef()
        {
            try
            {
                if (m_RefObject == null)
                {
                    System.Reflection.Assembly ass = null;
                    ass = System.Reflection.Assembly.LoadFile(System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, EXENAME + ".exe"));
                    // Assembly.GetType returns null for an unknown type name;
                    // Activator.CreateInstance(null) then throws ArgumentNullException, which
                    // lands in the catch below like a missing file does.
                    m_type = ass.GetType("LisMonitor.LisOperateDB");
                    m_RefObject = Activator.CreateInstance(m_type);
                }
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("加载" + EXENAME + ".exe失败!");
                // Rethrowing after the message means callers still see the failure instead of
                // getting an object whose later calls would hit a null type.
                throw;
            }

            GC.Collect();
        }

        private object Invoke(string name, params object[] args)
        {
            // Lookup is by name alone: an overloaded host method makes GetMethod throw
            // AmbiguousMatchException, and a missing one returns null, so the call fails with
            // NullReferenceException. Exceptions raised inside the host method arrive wrapped in
            // TargetInvocationException.
            return m_type.GetMethod(name).Invoke(m_RefObject, args);
        }

        public string GetFilePath()
        {
            return (string)Invoke("GetFilePath");
        }

        public string GetFileFormat()
        {
            return (string)Invoke("GetFileFormat");
        }

        public string GetTestDate()
        {
            return (string)Invoke("GetTestDate");
        }

        public string GetSampleStart()
        {
            return (string)Invoke("GetSampleStart");
        }

        public string GetSampleEnd()
        {
            return (string)Invoke("GetSampleEnd");
        }

        public DateTime GetSystemDateTime()
        {
            // Unboxing requires the host to return exactly a DateTime; a null or other type throws
            // InvalidCastException.
            return (DateTime)Invoke("GetSystemDateTime");
        }

        public List<string> GetBarCodeListFromMD(string testDate)
        {
            return (List<string>)Invoke("GetBarCodeListFromMD", testDate);
        }

        public List<string[]> GetItemResultFromMonitorDB(string testDate, string sampleStart, string sampleEnd, string strSQL, int count)
        {
            return (List<string[]>)Invoke("GetItemResultFromMonitorDB", testDate, sampleStart, sampleEnd, strSQL, count);
        }

        public int GetSampleInfo(ref Dictionary<string, string> orderInfo, ref List<string> itemInfo)
        {
            // Because args is already an object[], it is passed as the params array itself, so
            // MethodInfo.Invoke writes the host's by-ref results back into this same array.
            // Reading args[0] and args[1] afterwards is what carries any replaced dictionary or
            // list back to the caller.
            object[] args = new object[] { orderInfo, itemInfo };
            int ret = (int)Invoke("GetSampleInfo", args);
            orderInfo = (Dictionary<string, string>)args[0];
            itemInfo = (List<string>)args[1];
            return ret;
        }

        public void InsertResult(List<object> testSampleList, bool flag)
        {
            Invoke("InsertResult", testSampleList, flag);
        }

        public void ShowMachineOriginalData(string data)
        {
            Invoke("ShowMachineOriginalData", data);
        }

        public void SaveHistogramimage(string sampleNo, string itemCode, byte[] image, string testDate)
        {
            Invoke("SaveHistogramimage", sampleNo, itemCode, image, testDate);
        }

        public void SendToSocket(string data)
        {
            Invoke("SendToSocket", data);
        }

        public void SetTimeSendEnabled(bool enabled)
        {
            Invoke("SetTimeSendEnabled", enabled);
        }

        public void Edit10State(string barCode, bool state)
        {
            Invoke("Edit10State", barCode, state);
        }
    }
}
