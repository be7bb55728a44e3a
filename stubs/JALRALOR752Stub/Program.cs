// Stand-in for the JALRALOR-752 panel, a device that is not here: a Modbus RTU slave on a serial
// port (the far end of a socat pseudo-terminal pair) serving the register map that
// JALRALOR752Class.cs uses. Keys are typed on standard input (k1, o1, enter, shift, ctrl);
// the screen and the state are printed after every change.
// Usage: mono JALRALOR752Stub.exe PORT [ADDRESS [BUILD VERSION DATE YEAR REVISION]]
//   VERSION = major*256+minor, DATE = month*100+day (registers 94-98).
using System;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Threading;

namespace JALRALOR752Stub
{
    static class Program
    {
        static readonly int[] BaudRates = { 2400, 4800, 9600, 19200, 38400, 57600, 115200 };
        static readonly object Sync = new object();

        static byte[] screen = Enumerable.Repeat((byte)' ', 40).ToArray();
        static byte address = 1, baudCode = 2, markerPosition, parametr;
        static bool display = true, demo, led, markerInsert, markerUnderline;
        static int keyboard;
        static ushort[] firmware = { 1234, 0x0102, 1211, 2026, 3 };
        static SerialPort port;

        static void Main(string[] args)
        {
            Console.OutputEncoding = new UTF8Encoding(false);
            if (args.Length > 1) address = byte.Parse(args[1]);
            for (int i = 0; i < 5 && i + 2 < args.Length; i++) firmware[i] = ushort.Parse(args[i + 2]);

            port = new SerialPort(args[0], BaudRates[baudCode]) { ReadTimeout = 15 };
            port.Open();
            Print();

            new Thread(ReadKeys) { IsBackground = true }.Start();

            byte[] frame = new byte[512];
            int count = 0;
            while (true)
            {
                try
                {
                    count += port.Read(frame, count, frame.Length - count);
                    if (count < frame.Length) continue;
                }
                catch (TimeoutException)
                {
                    if (count == 0) continue;
                }
                byte[] reply;
                lock (Sync) reply = Answer(frame.Take(count).ToArray());
                count = 0;
                if (reply != null) port.Write(reply, 0, reply.Length);
                lock (Sync) port.BaudRate = BaudRates[baudCode];
            }
        }

        // Keys typed on standard input set the keyboard register until it is read
        static void ReadKeys()
        {
            string[] keys = { "k1", "o1", "enter", "shift", "ctrl" };
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                int key = Array.IndexOf(keys, line.Trim().ToLowerInvariant());
                if (key >= 0) lock (Sync) keyboard = 1 << key;
            }
        }

        static ushort CRC16(byte[] data, int length)
        {
            ushort crc = 0xFFFF;
            for (int i = 0; i < length; i++)
            {
                crc ^= data[i];
                for (int j = 0; j < 8; j++) crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
            }
            return crc;
        }

        static byte[] WithCRC(params byte[] data)
        {
            ushort crc = CRC16(data, data.Length);
            return data.Concat(new[] { (byte)crc, (byte)(crc >> 8) }).ToArray();
        }

        // The reply to a request, or null when the panel stays silent
        static byte[] Answer(byte[] request)
        {
            int n = request.Length;
            if (n < 4) return null;
            ushort crc = CRC16(request, n - 2);
            if (request[n - 2] != (byte)crc || request[n - 1] != (byte)(crc >> 8) || request[0] != address) return null;

            byte function = request[1];
            int error = function == 0x03 || function == 0x06 || function == 0x10 ? (n < 8 ? 3 : 0) : 1;
            int start = n >= 8 ? (request[2] << 8) | request[3] : 0, value = n >= 8 ? (request[4] << 8) | request[5] : 0;
            byte[] reply = null;
            if (error == 0)
            {
                switch (function)
                {
                    case 0x03: error = Read(start, value, out reply); break;
                    case 0x06: error = WriteRegister(start, value); reply = request.Take(6).ToArray(); break;
                    case 0x10: error = WriteRegisters(start, value, request); reply = request.Take(6).ToArray(); break;
                }
            }
            if (error != 0) return WithCRC(request[0], (byte)(function | 0x80), (byte)error);
            if (function != 0x03) Print();
            return WithCRC(reply);
        }

        static int Read(int start, int number, out byte[] reply)
        {
            reply = null;
            for (int r = start; r < start + number; r++)
                if (!(r <= 24 || (r >= 94 && r <= 98))) return 2;
            if (number == 0 || number > 125) return 3;

            reply = new byte[3 + 2 * number];
            reply[0] = address; reply[1] = 0x03; reply[2] = (byte)(2 * number);
            for (int i = 0; i < number; i++)
            {
                int value = Register(start + i);
                reply[3 + 2 * i] = (byte)(value >> 8); reply[4 + 2 * i] = (byte)value;
            }
            return 0;
        }

        static int Register(int r)
        {
            if (r < 20) return (screen[2 * r + 1] << 8) | screen[2 * r];
            if (r >= 94) return firmware[r - 94];
            switch (r)
            {
                case 20: int key = keyboard; keyboard = 0; return key;
                case 21: return address;
                case 22: return baudCode;
                case 24: return (((display ? 8 : 0) | (led ? 4 : 0) | (markerInsert ? 2 : 0) | (markerUnderline ? 1 : 0)) << 8) | (demo ? 0x80 : 0);
                default: return 0;
            }
        }

        static int WriteRegister(int r, int value)
        {
            if (r < 20) { screen[2 * r] = (byte)value; screen[2 * r + 1] = (byte)(value >> 8); return 0; }
            switch (r)
            {
                case 21: if (value < 1 || value > 255) return 3; address = (byte)value; return 0;
                case 22: if (value > 6) return 3; baudCode = (byte)value; return 0;
                case 23: return Command(value);
                default: return 2;
            }
        }

        static int Command(int value)
        {
            if ((value & 0xFF) == 0x14)
            {
                if ((value >> 8) > 39) return 3;
                markerPosition = (byte)(value >> 8);
                return 0;
            }
            switch (value)
            {
                case 0x01: screen = Enumerable.Repeat((byte)' ', 40).ToArray(); return 0;
                case 0x02: case 0x03: display = value == 0x02; return 0;
                case 0x06: case 0x07: demo = value == 0x06; return 0;
                case 0x08: case 0x09: led = value == 0x09; return 0;
                case 0x10: case 0x11: markerInsert = value == 0x11; return 0;
                case 0x12: case 0x13: markerUnderline = value == 0x13; return 0;
                default: return 3;
            }
        }

        static int WriteRegisters(int start, int number, byte[] request)
        {
            if (request.Length != 9 + 2 * number || request[6] != 2 * number) return 3;
            byte[] data = request.Skip(7).Take(2 * number).ToArray();
            if (start + number <= 20)
            {
                for (int i = 0; i < number; i++) { screen[2 * (start + i)] = data[2 * i + 1]; screen[2 * (start + i) + 1] = data[2 * i]; }
                return 0;
            }
            if (start != 27 || number < 2 || number > 22) return 2;

            int count = data[0], position = data[1];
            if (position > 39) return 3;
            parametr = data[3];
            for (int i = 0; i < count && position + i < 40; i++)
            {
                int k = 4 + (i ^ 1);
                screen[position + i] = k < data.Length ? data[k] : (byte)' ';
            }
            return 0;
        }

        static void Print()
        {
            Func<int, string> line = l => new string(screen.Skip(20 * l).Take(20).Select(b => b >= 32 && b < 127 ? (char)b : b >= 192 ? (char)(b + 848) : '?').ToArray());
            Console.WriteLine("1|" + line(0) + "|");
            Console.WriteLine("2|" + line(1) + "|");
            Console.WriteLine("address={0} baud={1} display={2} demo={3} led={4} insert={5} underline={6} marker={7} parametr={8}",
                address, BaudRates[baudCode], display ? 1 : 0, demo ? 1 : 0, led ? 1 : 0, markerInsert ? 1 : 0, markerUnderline ? 1 : 0, markerPosition, parametr);
        }
    }
}
