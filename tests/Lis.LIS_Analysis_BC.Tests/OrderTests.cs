/*
 * Checks Machine's order-sending handshake. StartSendInfo looks up an order in
 * LisOperateDB.Orders, marks it and sends ENQ. After that, each ACK fed through InceptChar sends
 * the next frame, a NAK repeats the current one, and EOT closes the exchange. LisOperateDB records
 * what was sent, marked and enabled so the tests can assert on it.
 */
using System;
using System.Linq;
using LisDLL;
using LisMonitor;
using Xunit;

namespace Lis.LIS_Analysis_BC.Tests
{
    public class OrderTests
    {
        private const string ENQ = "\u0005", ACK = "\u0006", NAK = "\u0015", EOT = "\u0004";

        [Fact]
        public void StartSendInfo_SendsTheOrderInFramesAfterEnq()
        {
            Host.Reset();
            LisOperateDB.Orders["B001"] = new[] { "B001", "7", "P9", "张三", "男", "30岁", "内科",
                DateTime.Today.ToString("yyyyMMdd") + "083000", "", "急诊", "WBC,RBC" };
            Machine machine = new Machine();

            // Even with an empty barcode argument, the stored order B001 is marked True.
            machine.StartSendInfo("", true);
            Assert.Equal(new[] { ENQ }, LisOperateDB.Sent);
            Assert.Equal(new[] { "B001 True" }, LisOperateDB.Marked);
            // The ACKs send H and then P; the NAK repeats P; the four ACKs after it send O, C, L
            // and finally EOT.
            machine.InceptChar(ACK);
            machine.InceptChar(ACK);
            machine.InceptChar(NAK);
            foreach (int i in Enumerable.Range(0, 4))
            {
                machine.InceptChar(ACK);
            }

            // The ENQ is skipped, frames are reduced to their number and type, and single control
            // characters are kept as they are.
            string[] frames = LisOperateDB.Sent.Skip(1).Select(f => f.Length > 3 ? f.Substring(1, 2) : f).ToArray();
            Assert.Equal(new[] { "1H", "2P", "2P", "3O", "4C", "5L", EOT }, frames);
            // Sent[4] is the order frame. It carries Serum even though the stored field is empty,
            // and 急诊 gives priority S.
            Assert.Contains("|Serum|", LisOperateDB.Sent[4]);
            Assert.Contains("^^^RBC^|S||", LisOperateDB.Sent[4]);
            // Sending is disabled at the start and enabled again when the exchange ends.
            Assert.Equal(new[] { false, true }, LisOperateDB.SendEnabled);
            Assert.Equal("", machine.m_ReadOriginalData);
            Assert.False(machine.m_bSend);
        }

        [Fact]
        public void StartSendInfo_NakToEnqWaitsAndNoOrderSendsNothing()
        {
            Host.Reset();
            LisOperateDB.Orders["B001"] = new[] { "B001", "7", "", "", "", "", "", "20261210083000", "", "", "WBC" };
            Machine machine = new Machine();

            machine.StartSendInfo("B001", true);
            // A NAK in reply to ENQ arms Tim2 instead of sending a frame.
            machine.InceptChar(NAK);
            Assert.True(machine.Tim2.Enabled);
            Assert.Equal(new[] { ENQ }, LisOperateDB.Sent);
            machine.Tim2.Enabled = false;

            Host.Reset();
            machine = new Machine();
            // An unknown barcode is marked False, nothing is sent, and sending is still toggled
            // off and back on.
            machine.StartSendInfo("B404", true);
            Assert.Equal(new[] { "B404 False" }, LisOperateDB.Marked);
            Assert.Empty(LisOperateDB.Sent);
            Assert.Equal(new[] { false, true }, LisOperateDB.SendEnabled);
        }
    }
}
