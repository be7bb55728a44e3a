using System;
using System.IO.Ports;
using System.Linq;

namespace RALNEZA
{
    /// <summary>
    /// Класс для работы с устройствами по протоколу Modbus RTU
    /// </summary>
    public static class ModbusClass
    {
        //коды завершения обмена с устройством
        public const int SUCCESSFULYCOMPLETED = 0;
        public const int ERRORWRITE = 1;
        public const int ERRORCRC = 2;
        /// <summary>
        /// Also returned when the port is not open or a read fails with anything but a timeout, so
        /// no full exchange took place.
        /// </summary>
        public const int TIMEOUT = 3;
        public const int NORESPONSE = 4;
        public const int ERRORBUFFERNULL = 5;

        //время ожидания ответа устройства и паузы, завершающей ответ, мс
        private const int RESPONSE_TIMEOUT = 300;
        /// <summary>
        /// Once the first bytes of a reply have arrived, a gap this long ends the reply.
        /// </summary>
        private const int SILENCE_TIMEOUT = 30;

        /// <summary>
        /// Null while no port is open, including after a failed open.
        /// </summary>
        private static SerialPort serialPort;

        //один обмен с устройством в одно время
        private static readonly object portLock = new object();

        /// <summary>
        /// Скорость открытого порта
        /// </summary>
        public static int BaudRate
        {
            // Gives 0 with no open port, and a value set then is dropped.
            get { lock (portLock) { return serialPort != null ? serialPort.BaudRate : 0; } }
            set { lock (portLock) { if (serialPort != null) serialPort.BaudRate = value; } }
        }

        /// <summary>
        /// Открытие порта
        /// </summary>
        /// <param name="portName">Имя порта</param>
        /// <param name="baudRate">Скорость</param>
        /// <returns>True: выполнено успешно; 
        ///          False: ошибка
        ///</returns>
        public static bool OpenPort(string portName, int baudRate)
        {
            lock (portLock)
            {
                try
                {
                    if (serialPort != null && serialPort.IsOpen)
                    {
                        // The old instance is closed first so that it releases the port before the
                        // same name is opened again.
                        serialPort.Close();
                    }

                    serialPort = new SerialPort(portName, baudRate, Parity.None, 8, StopBits.One);
                    // Only the write timeout is set here; each exchange sets its own read
                    // timeouts.
                    serialPort.WriteTimeout = RESPONSE_TIMEOUT;
                    serialPort.Open();
                    return true;
                }
                catch (Exception)
                {
                    // The old port is already closed at this point, so a failed open leaves no
                    // port at all.
                    serialPort = null;
                    return false;
                }
            }
        }

        /// <summary>
        /// Закрытие порта
        /// </summary>
        /// <returns>True: выполнено успешно; 
        ///          False: ошибка
        ///</returns>
        public static bool ClosePort()
        {
            lock (portLock)
            {
                try
                {
                    if (serialPort != null)
                    {
                        serialPort.Close();
                        serialPort = null;
                    }
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Расчет CRC-16 Modbus
        /// </summary>
        private static ushort CRC16(byte[] data, int length)
        {
            // CRC-16 Modbus: start 0xFFFF, reflected polynomial 0xA001; the nine bytes "123456789"
            // give 0x4B37.
            ushort crc = 0xFFFF;
            for (int i = 0; i < length; i++)
            {
                crc ^= data[i];
                for (int j = 0; j < 8; j++)
                {
                    crc = (crc & 0x0001) != 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
                }
            }
            return crc;
        }

        /// <summary>
        /// Добавление CRC к пакету (младший байт первым)
        /// </summary>
        private static byte[] AddCRC(byte[] packet)
        {
            ushort crc = CRC16(packet, packet.Length);
            // For 0x4B37 the frame gains the bytes 37 4B.
            return packet.Concat(new byte[] { (byte)(crc & 0xFF), (byte)(crc >> 8) }).ToArray();
        }

        /// <summary>
        /// Функция 0x03: чтение регистров
        /// </summary>
        public static byte[] READ_HOLDING_REGISTERS(byte address, byte startingAddress, byte numberOfPoints)
        {
            // The high bytes of the start and the count are always 0, so only registers 0-255 can
            // be reached; the frame is 8 bytes.
            return AddCRC(new byte[] { address, 0x03, 0x00, startingAddress, 0x00, numberOfPoints });
        }

        /// <summary>
        /// Функция 0x06: запись одного регистра
        /// </summary>
        public static byte[] FORCE_SINGLE_REGISTER(byte address, byte registerAddress, byte[] data)
        {
            // data needs at least two bytes; data[0] is sent first as the high byte.
            return AddCRC(new byte[] { address, 0x06, 0x00, registerAddress, data[0], data[1] });
        }

        /// <summary>
        /// Функция 0x10: запись нескольких регистров
        /// </summary>
        public static byte[] PRESET_MULTIPLE_REGISTERS(byte address, byte startingAddress, uint numberOfRegisters, byte[] data)
        {
            // The byte count is numberOfRegisters*2 taken modulo 256, and data is appended as
            // given; 3 registers give 00 03 06, six data bytes and a 15-byte frame.
            byte[] header = new byte[] { address, 0x10, 0x00, startingAddress, (byte)(numberOfRegisters >> 8), (byte)numberOfRegisters, (byte)(numberOfRegisters * 2) };
            return AddCRC(header.Concat(data).ToArray());
        }

        /// <summary>
        /// Отправка запроса и прием ответа с записью в лог
        /// </summary>
        public static int DataSendPortWithLog(byte[] request, out byte[] response)
        {
            int result = DataSendPortWithoutLog(request, out response);

            //при закрытом порте обмена не было
            if (result != TIMEOUT && result != ERRORBUFFERNULL)
            {
                Form1.SelfRefForm1.OutInLog(" Запрос: " + BitConverter.ToString(request).Replace('-', ' '));

                // The response is empty when nothing came back or the write failed.
                if (response.Length > 0)
                {
                    Form1.SelfRefForm1.OutInLog(" Ответ: " + BitConverter.ToString(response).Replace('-', ' '));
                }
            }

            return result;
        }

        /// <summary>
        /// Отправка запроса и прием ответа без записи в лог: ответ собирается до паузы в линии или до таймаута ответа
        /// </summary>
        public static int DataSendPortWithoutLog(byte[] request, out byte[] response)
        {
            // The response is never null; every early return leaves it empty.
            response = new byte[0];

            if (request == null || request.Length == 0)
            {
                return ERRORBUFFERNULL;
            }

            // The lock spans the write and the read, so concurrent callers cannot take each
            // other's replies.
            lock (portLock)
            {
                if (serialPort == null || !serialPort.IsOpen)
                {
                    return TIMEOUT; //Порт закрыт
                }

                try
                {
                    // Drops bytes left over from an earlier late reply, so they are not read as
                    // part of this one.
                    serialPort.DiscardInBuffer();
                    serialPort.Write(request, 0, request.Length);
                }
                catch (Exception)
                {
                    return ERRORWRITE;
                }

                // 256 bytes is the largest Modbus RTU frame; anything longer is cut off there.
                byte[] buffer = new byte[256];
                int count = 0;
                int received;
                try
                {
                    serialPort.ReadTimeout = RESPONSE_TIMEOUT;
                    // Read returns as soon as any bytes arrive, so only this first read waits for
                    // the full response timeout.
                    count = serialPort.Read(buffer, 0, buffer.Length);

                    //до паузы в линии; 0 - устройство отключено
                    serialPort.ReadTimeout = SILENCE_TIMEOUT;
                    // Ends on a silence gap (its timeout is caught below and the bytes read are
                    // kept), when the buffer is full, or when Read returns 0.
                    while (count > 0 && count < buffer.Length && (received = serialPort.Read(buffer, count, buffer.Length - count)) > 0)
                    {
                        count += received;
                    }
                }
                catch (TimeoutException)
                {
                }
                catch (Exception)
                {
                    // Bytes already read are discarded, and the response stays empty.
                    return TIMEOUT; //Порт закрыт
                }

                // A timeout on the first read leaves count at 0.
                if (count == 0)
                {
                    return NORESPONSE;
                }

                response = buffer.Take(count).ToArray();

                // At least three bytes are needed for a CRC over one or more bytes.
                if (count < 3)
                {
                    return ERRORCRC;
                }

                // The CRC covers everything but the last two bytes; for an 8-byte reply, that is
                // the first six.
                ushort crc = CRC16(response, count - 2);
                if (response[count - 2] != (byte)(crc & 0xFF) || response[count - 1] != (byte)(crc >> 8))
                {
                    return ERRORCRC;
                }

                // Only the CRC is checked, so a Modbus exception reply with a valid CRC also
                // counts as success; the address and function code are left to the caller.
                return SUCCESSFULYCOMPLETED;
            }
        }
    }
}
