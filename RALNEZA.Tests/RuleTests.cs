/*
 * Checks the rules the jobs rest on, mostly without the window: fixed request frames against
 * expected bytes, the exchange's return codes against a raw pty end where the test plays the
 * device, the character coding in both directions, and two JALRALOR752Class failures seen through
 * a Bench. ExchangeReturnCodes opens ModbusClass's port itself and ends in a finally that closes
 * it and removes the pair, so the next Bench finds Port free.
 */
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace RALNEZA.Tests
{
    /// <summary>
    /// The rules that the jobs rest on: the Modbus frames, the exchange's return codes,
    /// the panel's character coding, and the error replies as JALRALOR752Class meets them.
    /// </summary>
    public class RuleTests
    {
        [Fact]
        public void FramesCarryTheirCrcLowByteFirst()
        {
            // In each frame the last two bytes are the CRC. The write-multiple frame also carries
            // a byte count, 4, before its two registers.
            Assert.Equal(new byte[] { 0x01, 0x03, 0x00, 0x00, 0x00, 0x0A, 0xC5, 0xCD }, ModbusClass.READ_HOLDING_REGISTERS(1, 0, 10));
            Assert.Equal(new byte[] { 0x01, 0x06, 0x00, 0x01, 0x00, 0x03, 0x98, 0x0B }, ModbusClass.FORCE_SINGLE_REGISTER(1, 1, new byte[] { 0x00, 0x03 }));
            Assert.Equal(new byte[] { 0x01, 0x10, 0x00, 0x01, 0x00, 0x02, 0x04, 0x00, 0x0A, 0x01, 0x02, 0x92, 0x30 },
                ModbusClass.PRESET_MULTIPLE_REGISTERS(1, 1, 2, new byte[] { 0x00, 0x0A, 0x01, 0x02 }));
        }

        [Fact]
        public async Task ExchangeReturnCodes()
        {
            byte[] request = ModbusClass.READ_HOLDING_REGISTERS(1, 24, 1);
            byte[] reply = { 0x01, 0x03, 0x02, 0x08, 0x00, 0xBF, 0x84 };
            byte[] response;

            ModbusClass.ClosePort();
            // With the port closed, the exchange gives TIMEOUT.
            Assert.Equal(ModbusClass.TIMEOUT, ModbusClass.DataSendPortWithoutLog(request, out response));

            string end = "/tmp/jalralor752-raw";
            Process socat = Bench.Pair(end);
            try
            {
                Assert.True(ModbusClass.OpenPort(Bench.Port, 9600));
                // A buffer size of 1 turns off FileStream's own buffering, so each Read and Write
                // goes straight to the device end of the pty.
                using (FileStream device = new FileStream(end, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1))
                {
                    Assert.Equal(ModbusClass.ERRORBUFFERNULL, ModbusClass.DataSendPortWithoutLog(null, out response));
                    // Nobody answers here, so the result is NORESPONSE. The 8-byte request still
                    // waits on the device end and is read off so the next exchange starts clean.
                    Assert.Equal(ModbusClass.NORESPONSE, ModbusClass.DataSendPortWithoutLog(request, out response));
                    Assert.Equal(8, device.Read(new byte[8], 0, 8));

                    //the reply comes in two parts with a short pause: gathered whole, CRC included
                    Thread answer = new Thread(() =>
                    {
                        // The request is read before answering so the reply follows it. The 10 ms
                        // pause splits the 7-byte reply into 3 and 4 bytes.
                        device.Read(new byte[8], 0, 8);
                        device.Write(reply, 0, 3); device.Flush();
                        Thread.Sleep(10);
                        device.Write(reply, 3, 4); device.Flush();
                    });
                    answer.Start();
                    Assert.Equal(ModbusClass.SUCCESSFULYCOMPLETED, ModbusClass.DataSendPortWithoutLog(request, out response));
                    Assert.Equal(reply, response);
                    answer.Join();

                    // Flipping the last byte spoils the CRC while the rest of the reply stays the
                    // same.
                    reply[6] ^= 0xFF;
                    answer = new Thread(() => { device.Read(new byte[8], 0, 8); device.Write(reply, 0, 7); device.Flush(); });
                    answer.Start();
                    Assert.Equal(ModbusClass.ERRORCRC, ModbusClass.DataSendPortWithoutLog(request, out response));
                    answer.Join();

                    //the line goes away during a reply (the device unplugged): the exchange still ends
                    answer = new Thread(() => { device.Read(new byte[8], 0, 8); device.Write(reply, 0, 3); device.Flush(); socat.Kill(); });
                    // socat is killed after three reply bytes. The exchange must still finish
                    // within 3 seconds, and either ERRORCRC or NORESPONSE is accepted.
                    answer.Start();
                    Task<int> exchange = Task.Run(() => ModbusClass.DataSendPortWithoutLog(request, out _));
                    Assert.Same(exchange, await Task.WhenAny(exchange, Task.Delay(3000)));
                    Assert.Contains(await exchange, new[] { ModbusClass.ERRORCRC, ModbusClass.NORESPONSE });
                }
            }
            finally
            {
                // ClosePort gets at most one second through WhenAny, so Unpair always runs even if
                // closing the vanished pty does not return.
                await Task.WhenAny(Task.Run(() => ModbusClass.ClosePort()), Task.Delay(1000));
                Bench.Unpair(socat, end);
            }
        }

        [Fact]
        public void EncodingMapsLatinCyrillicAndYo()
        {
            // The last three characters give 32, the same byte as the space in "Az ".
            Assert.Equal(new byte[] { 65, 122, 32, 192, 223, 224, 255, 197, 229, 32, 32, 32 }, Main.EncodingCharRalneza("Az АЯаяЁё\\~\t"));
        }

        [Fact]
        public void DecodingMapsBackAndBlanksWhatThePanelCannotShow()
        {
            byte[][] lines = { new byte[20], new byte[20] };
            // 65, 122, 192 and 255 come back as "AzАя". The next four bytes and the twelve zeros
            // after them all become blanks, sixteen in all. The line of x passes through
            // unchanged.
            byte[] first = { 65, 122, 192, 255, 92, 123, 191, 10 };
            first.CopyTo(lines[0], 0);
            for (int i = 0; i < 20; i++) lines[1][i] = (byte)'x';
            Assert.Equal(new[] { "AzАя" + new string(' ', 16), new string('x', 20) }, Main.DecodingCharRalneza(lines));
        }

        [Fact]
        public void ErrorRepliesAndSilenceGiveFalseAndTheirLogLine()
        {
            using (Bench b = new Bench())
            {
                Assert.False(JALRALOR752Class.SetAddressSl(0));
                b.LogHas(" Установка адреса устройства: недопустимое значение данных");

                JALRALOR752Class.addressSl = 99;
                Assert.False(JALRALOR752Class.ReadDeviceInfo(1));
                b.LogHas(" Чтение информации об устройстве: устройство не отвечает");
            }
        }
    }
}
