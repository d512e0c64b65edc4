/*
 * Builds an ASTM-style order message for one sample as five framed records: header, patient,
 * order, control and terminator. GetMessageOrder resets the frame counter and then calls each
 * record builder in order. Each builder formats its fields, ends the text with CR and passes it to
 * AddFrame. AddFrame adds STX, a cycling frame number, ETX, a two-digit hex checksum and CR LF.
 * The frame counter is instance state, so messages built on one instance must not be interleaved.
 */
using System;
using System.Collections.Generic;
using System.Text;


namespace LisDLL
{
    public class MyASTM
    {
        public IFormatProvider format = new System.Globalization.CultureInfo("zh-CN", true);
        /// <summary>
        /// Last frame number handed out; 0 means the next frame is numbered 1.
        /// </summary>
        private int FrameNo = 0;
        private char ETX = (char)3;
        private char STX = (char)2;
        private char LF = (char)10;
        private char CR = (char)13;

        public MyASTM()
        {

        }

        #region 机构排架结果发送-LIS->BS-CHEM
        /// <summary>
        /// ASTM从头开始,复位FrameNo序号
        /// 这里只做协议转化,具体处理包装什么的看下面
        /// <param name="SampleInfo">主要是给架子上那个管子编号和样本优先级,Barcode与SampleId可能不一样,优先级取相同Barcode的第一个就行了</param>
        /// <param name="TestOrder">样本需要测试项目</param>
        /// </summary>
        public void GetMessageOrder(List<string> TestOrder, Dictionary<string, string> SampleInfo, ref List<string> Ret)
        {
            string Barcode = string.Empty;
            string SampleId = string.Empty;
            string RackNo = string.Empty;
            string Position = string.Empty;
            string Priority = string.Empty;
            string SampleType = string.Empty;
            string PatientName = string.Empty;
            string PatientNO = string.Empty;
            string DocID = string.Empty;
            string PatientSex = string.Empty;
            string PatientAge = string.Empty;
            string SampleTime = string.Empty;
            string PatientDept = string.Empty;

            // Every key read here must be present, or the indexer throws KeyNotFoundException; the
            // sample type is read under the key SampleTye. DocID is never read from the dictionary
            // and stays empty.
            Barcode = SampleInfo["Barcode"];
            SampleId = SampleInfo["SampleNO"];
            RackNo = SampleInfo["RackNO"];
            Position = SampleInfo["RackPos"];
            Priority = SampleInfo["Priority"];
            SampleType = SampleInfo["SampleTye"];
            PatientNO = SampleInfo["PatientNO"];
            PatientName = SampleInfo["PatientName"];
            PatientSex = SampleInfo["PatientSex"];
            PatientAge = SampleInfo["PatientAge"];
            SampleTime = SampleInfo["SampleTime"];
            PatientDept = SampleInfo["PatientDept"];
            string ReConvertData = string.Empty;

            // Resetting first makes the five frames 1 to 5. Results are appended to Ret, which is
            // not cleared.
            ResetFrameNo();

            ReConvertData = GetHeader();
            Ret.Add(ReConvertData);
            ReConvertData = GetPatientInfo(Barcode, SampleId, Priority, PatientNO, SampleTime, SampleType, PatientName, DocID, PatientDept, PatientAge, PatientSex);
            Ret.Add(ReConvertData);
            ReConvertData = GetTestOrder(TestOrder, Barcode, Priority, SampleTime, SampleType);
            Ret.Add(ReConvertData);
            ReConvertData = GetControl();
            Ret.Add(ReConvertData);
            ReConvertData = GetTerminator();
            Ret.Add(ReConvertData);
        }

        private void ResetFrameNo()
        {
            FrameNo = 0;
        }
        /// <summary>
        /// 1-7 FrameNo,自动增加,再变1
        /// </summary>
        private int GetFrameNo()
        {
            // Counts 1 through 7 and then wraps: the call after 7 reaches 8 and returns 1.
            FrameNo++;
            if (FrameNo == 8)
            {
                FrameNo = 1;
            }
            return FrameNo;
        }

        /// <summary>
        /// Sums the ASCII byte values, keeps the low byte and writes it as two uppercase hex
        /// digits; non-ASCII characters are encoded as '?' (63). Example: the terminator in frame
        /// 5, text 5L|1|N plus CR and ETX, sums to 520. 520 mod 256 is 8, which gives 08.
        /// </summary>
        private string GetCheckSum(string Data)
        {
            string ret = string.Empty;
            int checkSum = 0;
            byte[] bytes = new System.Text.ASCIIEncoding().GetBytes(Data);
            foreach (byte c in bytes)
            {
                checkSum += c;
            }
            int checkSum2 = checkSum % 256;
            ret = Convert.ToString(checkSum2, 16).ToUpper().PadLeft(2, '0');
            return ret;
        }
        /// <summary>
        /// 添加帧号与帧尾和校验符
        /// </summary>
        /// <param name="Data"></param>
        /// <returns></returns>
        private string AddFrame(string Data)
        {
            string ret = string.Empty;
            // The checksum covers the frame number, the record text and ETX but not STX, which is
            // added afterwards along with the trailing CR LF.
            Data = GetFrameNo().ToString() + Data + ETX.ToString();
            ret = Data + GetCheckSum(Data);
            ret = STX.ToString() + ret + CR.ToString() + LF.ToString();
            return ret;
        }

        private string GetHeader()
        {
            string ret = string.Empty;
            ret = @"H|\^&||||||||||P|1";
            ret += CR.ToString();
            ret = AddFrame(ret);
            return ret;
        }

        private string GetPatientInfo(string Barcode, string SampleID, string Priority, string PatientNO, string SampleTime,
            string SampleType, string PatientName, string DocID, string PatientDept, string PatientAge, string PatientSex)
        {
            string ret = string.Empty;

            string Birthday = string.Empty;
            System.DateTime now = DLLFunction.LISDB.GetSystemDateTime();
            // An empty or null patient number is sent as the fixed value 1234567890.
            if (string.IsNullOrEmpty(PatientNO) || PatientNO == "")
            {
                PatientNO = "1234567890";
            }
            // An age containing 岁 becomes a birth date made of the current year minus that number,
            // followed by today's MMdd from dn. For 30岁, that is the year 30 back with today's
            // month and day. The text left after removing 岁 must parse as an integer, or int.Parse
            // throws. Any other age text yields today's date.
            if (PatientAge.IndexOf("岁") >= 0)
            {
                Birthday = PatientAge.Replace("岁", "");
                string dn = System.DateTime.ParseExact(now.ToString("yyyyMMdd"), "yyyyMMdd", format).ToString("yyyyMMdd");
                DateTime dt = System.DateTime.ParseExact(now.ToString("yyyyMMdd"), "yyyyMMdd", format);
                Birthday = (dt.Year - int.Parse(Birthday)) + dn.Substring(4, 4);//新的生日
            }
            else
            {
                Birthday = System.DateTime.ParseExact(now.ToString("yyyyMMdd"), "yyyyMMdd", format).ToString("yyyyMMdd");
            }

            // Only the exact strings 男 and 女 map to M and F; anything else, including empty, is
            // sent as B.
            if (PatientSex == "男")
            {
                PatientSex = "M";
            }
            else if (PatientSex == "女")
            {
                PatientSex = "F";
            }
            else
            {
                PatientSex = "B";
            }

            // Name and department pass through Hz2Py.Convert, and the result is summed as ASCII by
            // the checksum, so any non-ASCII character left counts as '?'.
            ret = @"P|1|" + PatientNO + @"||001-50-1234|"
                + Hz2Py.Convert(PatientName) + @"||" + Birthday + @"|"
                + PatientSex + @"|C|||||||||||||||F|Fac 1^" + Hz2Py.Convert(PatientDept) + @"^Rm 1^Bed 1^NS2";
            ret += CR.ToString();
            ret = AddFrame(ret);
            return ret;
        }

        private string GetTestOrder(List<string> TestOrder, string Barcode, string Priority, string SampleTime, string SampleTye)
        {
            string ret = string.Empty;
            string TestItems = string.Empty;
            // Each code becomes ^^^code^\ and the last backslash is trimmed, so ALT and AST give
            // ^^^ALT^\^^^AST^. An empty list leaves the test field empty.
            foreach (string OneItem in TestOrder)
            {
                TestItems += @"^^^" + OneItem + @"^\";
            }
            if (TestItems.Length > 0)
            {
                TestItems = TestItems.Substring(0, TestItems.Length - 1);
            }
            // The barcode fills both the specimen field and the first component of the following
            // field.
            ret = @"O|1|" + Barcode + @"|" + Barcode + @"^^^^S1^SC|" + TestItems + @"|" + Priority + @"||" + SampleTime + @"||||A||||" + SampleTye + @"||||||||||O" + CR.ToString();
            ret = AddFrame(ret);
            return ret;
        }

        private string GetControl()
        {
            string ret = string.Empty;
            ret = @"C|1|L|^^^^|G" + CR.ToString();
            ret = AddFrame(ret);
            return ret;
        }

        private string GetTerminator()
        {
            string ret = string.Empty;
            ret = @"L|1|N" + CR.ToString();
            ret = AddFrame(ret);
            return ret;
        }

        #endregion
    }
}
