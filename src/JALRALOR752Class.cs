/*
 * Reads data from and writes settings to one Modbus slave through ModbusClass. Each public method
 * builds one request frame for the shared addressSl, sends it up to attempt times
 * (numberOfRequests times in ReadDeviceInfo), and then decodes the reply or checks it. Read
 * methods unpack holding registers into the static structs or into out parameters. Write methods
 * treat a reply as success only when bytes 2 to 5 echo the request. In every method, an exception
 * reply, a port write error or a timeout ends the call at once with false, while a short reply, a
 * CRC error, no answer or a null buffer leads to another try.
 */
using System.Globalization;

namespace RALNEZA
{
    /// <summary>
    /// Класс для работы с JALRALOR-752
    /// </summary>
    public static class JALRALOR752Class
    {
        /// <summary>
        /// Количество попыток запроса к устройству
        /// </summary>
        public const int attempt = 3;

        /// <summary>
        /// Адрес устройства
        /// </summary>
        public static byte addressSl;

        /// <summary>
        /// Структура содержащая информацию об устройстве
        /// </summary>
        public static DeviceInfoStruct deviceInfoStruct = new DeviceInfoStruct();

        /// <summary>
        /// Структура содержащая состояние устройства
        /// </summary>
        public static StateDeviceStruct stateDeviceStruct = new StateDeviceStruct();

        /// <summary>
        /// Firmware details as display strings built from five holding registers starting at
        /// register 94.
        /// </summary>
        public struct DeviceInfoStruct
        {
            /// <summary>
            /// Formatted as "A.BB.CCCC". A is register 95's high byte, BB is its low byte padded to
            /// two digits, and CCCC is register 94 as a four-digit decimal number.
            /// </summary>
            public string FirmwareVersion;
            /// <summary>
            /// Formatted as "XX.YY.ZZZZ". XX and YY are the last two digits and the hundreds of
            /// register 96, and ZZZZ is register 97 padded to four digits.
            /// </summary>
            public string FirmwareDate;
            /// <summary>
            /// Register 98 written as a plain decimal number with no padding.
            /// </summary>
            public string Revision;
        }

        /// <summary>
        /// Flag values are stored as bytes that are always 0 or 1 when set by this class. They are
        /// not stored as the raw register bits.
        /// </summary>
        public struct StateDeviceStruct
        { 
            /// <summary>
            /// Demo comes from the top bit of the low byte of register 24. The other four flags
            /// come from bits 3 down to 0 of its high byte.
            /// </summary>
            public byte Demo; 
            public byte Display; 
            public byte Led; 
            public byte MarkerInsert;  
            public byte MarkerUnderline;
        }

        /// <summary>
        ///Чтение информации об устройстве
        /// </summary>
        /// <param name="numberOfRequests">Количество запросов</param>
        /// <returns>True: выполнено успешно; 
        ///          False: ошибка
        ///</returns>
        public static bool ReadDeviceInfo(int numberOfRequests)
        {
            #region BuildPacket

            // Reads registers 94 to 98, which is five registers and ten data bytes. On a full
            // reply it fills deviceInfoStruct and returns true. It returns false after
            // numberOfRequests failed tries, or at once on an exception reply, a port write error
            // or a timeout.
            byte FIRMWARE_INFO_STARTING_ADDRESS = 94;
            byte NUMBER_OF_POINT = 5;

            // The frame is built once and resent unchanged on every retry, so all tries ask for
            // the same register range at the same address.
            byte[] requestBuffer = ModbusClass.READ_HOLDING_REGISTERS(JALRALOR752Class.addressSl, FIRMWARE_INFO_STARTING_ADDRESS,
                NUMBER_OF_POINT);

            #endregion

            byte[] responseBuffer;
            // If numberOfRequests is zero or negative, the loop never runs, nothing is sent, and
            // the method returns false.
            for (int i = 0; i < numberOfRequests; i++)
            {
                // responseBuffer is reassigned on every try, so a failed try's reply never leaks
                // into the next one. The return code, not the buffer, decides which branch runs.
                int errorPort = ModbusClass.DataSendPortWithLog(requestBuffer, out responseBuffer);

                if (errorPort == ModbusClass.SUCCESSFULYCOMPLETED)
                {
                    // A success code can still arrive with fewer than three bytes. Indexing bytes
                    // 1 and 2 below would then throw, so such a reply is logged as incorrect and
                    // the loop tries again.
                    if (responseBuffer.Length >= 3) //Защита выхода за границу
                    {
                        // Under Modbus, a slave marks an exception reply by setting the top bit of
                        // the function code. For example, function 0x03 comes back as 0x83, and
                        // byte 2 then carries the exception code.
                        if ((responseBuffer[1] & 0x80) == 0x80) //Если ошибка
                        {
                            // Only codes 1 to 4 produce a log line. Any other exception code is
                            // not logged, but it still falls through to return false.
                            switch (responseBuffer[2]) //Код ошибки
                            {
                                case 0x01: //Функция не поддерживается устройством
                                    Form1.SelfRefForm1.OutInLog(" Чтение информации об устройстве: функция не поддерживается устройством");
                                    break;
                                case 0x02: //Недопустимое значение адреса
                                    Form1.SelfRefForm1.OutInLog(" Чтение информации об устройстве: недопустимое значение адреса");
                                    break;
                                case 0x03: //Недопустимое значение данных
                                    Form1.SelfRefForm1.OutInLog(" Чтение информации об устройстве: недопустимое значение данных");
                                    break;
                                case 0x04: //Ошибка выполнения операции
                                    Form1.SelfRefForm1.OutInLog(" Чтение информации об устройстве: ошибка выполнения операции");
                                    break;
                            }
                            // An exception reply is the device's own refusal, and resending the
                            // same frame would get the same answer, so the method gives up without
                            // using the remaining tries.
                            return false;
                        }
                        else
                        {
                            // A full reply has 3 header bytes (address, function, byte count),
                            // then 10 data bytes in positions 3 to 12, then a 2-byte CRC, for 15
                            // bytes in all. A shorter reply is logged and retried.
                            if (responseBuffer.Length >= 15) //+CRC
                            {
                                // Each register arrives high byte first. For example, bytes 3 to 6
                                // = 00 2A 01 07 give 1 + "." + "07" + "." + "0042", which is
                                // "1.07.0042". Shifting the high byte left by 8 and adding the low
                                // byte rebuilds the 16-bit register value.
                                deviceInfoStruct.FirmwareVersion = responseBuffer[5].ToString(CultureInfo.InvariantCulture) + '.' + responseBuffer[6].ToString("00", CultureInfo.InvariantCulture) + '.'
                                + ((responseBuffer[3] << 8) + responseBuffer[4]).ToString("0000", CultureInfo.InvariantCulture);

                                // The register in bytes 7 and 8 is split in decimal. For example,
                                // 1203 gives 1203 % 100 = 3, written "03", and 1203 / 100 = 12,
                                // written "12". With 42 in bytes 9 and 10, the string is
                                // "03.12.0042". Values of 10000 or more give a quotient of three
                                // or more digits, because "00" only sets a minimum width.
                                deviceInfoStruct.FirmwareDate = (((responseBuffer[7] << 8) + responseBuffer[8]) % 100).ToString("00", CultureInfo.InvariantCulture) + '.'
                                    + (((responseBuffer[7] << 8) + responseBuffer[8]) / 100).ToString("00", CultureInfo.InvariantCulture) + '.' + ((responseBuffer[9] << 8) + responseBuffer[10]).ToString("0000", CultureInfo.InvariantCulture);

                                // Revision uses the register in bytes 11 and 12 without padding.
                                // For example, 0x01 0x05 gives 261.
                                deviceInfoStruct.Revision = ((responseBuffer[11] << 8) + responseBuffer[12]).ToString(CultureInfo.InvariantCulture);

                                Form1.SelfRefForm1.OutInLog(" Чтение информации об устройстве: успешное выполнение операции");
                                return true;
                            }
                            else
                            {
                                // A non-exception reply that is too short is treated like a lost
                                // reply: it is logged and then retried.
                                Form1.SelfRefForm1.OutInLog(" Чтение информации об устройстве: некорректный ответ");
                            }
                        }
                    }
                    else //Ответ не пришел
                    {
                        // Reached when the send succeeded but fewer than 3 bytes came back.
                        Form1.SelfRefForm1.OutInLog(" Чтение информации об устройстве: некорректный ответ");
                    }
                }
                else
                {
                    // Return codes not listed in this switch log nothing and simply lead to the
                    // next try.
                    switch (errorPort)
                    {
                        // A failed write to the port will fail again on retry, so the method stops
                        // at once.
                        case ModbusClass.ERRORWRITE: //Ошибка записи в порт
                            Form1.SelfRefForm1.OutInLog(" Чтение информации об устройстве: ошибка записи данных в порт");
                            // This early return also skips the remaining tries.
                            return false;
                        case ModbusClass.ERRORCRC: //Ошибка CRC
                            // A corrupt reply may be a one-off line error, so after logging it the
                            // loop sends the same frame again.
                            Form1.SelfRefForm1.OutInLog(" Чтение информации об устройстве: ошибка CRC от устройства");
                            break;
                        // This case writes no log line of its own before returning.
                        case ModbusClass.TIMEOUT: //Ошибка таймаута
                            // A timeout ends the call with false at once, like a write error, and
                            // does not retry.
                            return false; //Порт закрыт
                        case ModbusClass.NORESPONSE: //Нет ответа
                            // No answer and a null buffer are both logged, and the loop then tries
                            // again.
                            Form1.SelfRefForm1.OutInLog(" Чтение информации об устройстве: устройство не отвечает");
                            break;
                        case ModbusClass.ERRORBUFFERNULL: //Буферный массив пуст
                            Form1.SelfRefForm1.OutInLog(" Чтение информации об устройстве: bufferRead = null");
                            break;
                    }
                }
            }
            // Reached only when every try ended in a retryable failure. deviceInfoStruct is left
            // as it was.
            return false;
        }

        /// <summary>
        /// Определение состояния устройства
        /// </summary>
        /// <returns>True: выполнено успешно; 
        ///          False: ошибка
        ///</returns>
        public static bool ReadStateDevice()
        {
            #region BuildPacket

            // Reads the single holding register 24, whose two bytes carry the five flags. It uses
            // the fixed attempt count and otherwise follows ReadDeviceInfo's retry and logging
            // rules.
            byte STATE_DEVICE_STARTING_ADDRESS = 24;
            byte NUMBER_OF_POINT = 1;

            // NUMBER_OF_POINT is 1, so the reply carries exactly two data bytes.
            byte[] requestBuffer = ModbusClass.READ_HOLDING_REGISTERS(JALRALOR752Class.addressSl, STATE_DEVICE_STARTING_ADDRESS,
                NUMBER_OF_POINT);

            #endregion

            byte[] responseBuffer;
            // Up to attempt (3) sends, and the loop ends early on success or on a non-retryable
            // failure.
            for (int i = 0; i < attempt; i++)
            {
                int errorPort = ModbusClass.DataSendPortWithLog(requestBuffer, out responseBuffer);

                if (errorPort == ModbusClass.SUCCESSFULYCOMPLETED)
                {
                    if (responseBuffer.Length >= 3) //Защита выхода за границу
                    {
                        // An exception reply gives up at once, after logging codes 1 to 4.
                        if ((responseBuffer[1] & 0x80) == 0x80) //Если ошибка
                        {
                            switch (responseBuffer[2]) //Код ошибки
                            {
                                case 0x01: //Функция не поддерживается устройством
                                    Form1.SelfRefForm1.OutInLog(" Определение состояния устройства: функция не поддерживается устройством");
                                    break;
                                case 0x02: //Недопустимое значение адреса
                                    Form1.SelfRefForm1.OutInLog(" Определение состояния устройства: недопустимое значение адреса");
                                    break;
                                case 0x03: //Недопустимое значение данных
                                    Form1.SelfRefForm1.OutInLog(" Определение состояния устройства: недопустимое значение данных");
                                    break;
                                case 0x04: //Ошибка выполнения операции
                                    Form1.SelfRefForm1.OutInLog(" Определение состояния устройства: ошибка выполнения операции");
                                    break;
                            }
                            return false;
                        }
                        else
                        {
                            // 3 header bytes, then register 24 as bytes 3 (high) and 4 (low), then
                            // 2 CRC bytes, for 7 bytes in all.
                            if (responseBuffer.Length >= 7) //+CRC
                            {
                                // Demo is taken from bit 7 of the low byte, not the high byte. For
                                // example, byte 4 = 0x80 gives Demo = 1, and byte 4 = 0x7F gives
                                // Demo = 0.
                                if ((responseBuffer[4] & 0x80) == 0x80)
                                {
                                    stateDeviceStruct.Demo = 1;
                                }
                                else
                                {
                                    stateDeviceStruct.Demo = 0;
                                }

                                // The remaining four flags are bits 3 to 0 of the high byte. For
                                // example, byte 3 = 0x0A (binary 1010) gives Display = 1, Led = 0,
                                // MarkerInsert = 1 and MarkerUnderline = 0. Bits 4 to 7 of byte 3
                                // are ignored.
                                if ((responseBuffer[3] & 0x08) == 0x08)
                                {
                                    stateDeviceStruct.Display = 1;
                                }
                                else
                                {
                                    stateDeviceStruct.Display = 0;
                                }

                                // Bit 2 of the high byte gives Led.
                                if ((responseBuffer[3] & 0x04) == 0x04)
                                {
                                    stateDeviceStruct.Led = 1;
                                }
                                else
                                {
                                    stateDeviceStruct.Led = 0;
                                }

                                // Bit 1 of the high byte gives MarkerInsert.
                                if ((responseBuffer[3] & 0x02) == 0x02)
                                {
                                    stateDeviceStruct.MarkerInsert = 1;
                                }
                                else
                                {
                                    stateDeviceStruct.MarkerInsert = 0;
                                }

                                // Bit 0 of the high byte gives MarkerUnderline.
                                if ((responseBuffer[3] & 0x01) == 0x01)
                                {
                                    stateDeviceStruct.MarkerUnderline = 1;
                                }
                                else
                                {
                                    stateDeviceStruct.MarkerUnderline = 0;
                                }

                                // All five fields are written before true is returned, so the
                                // struct never holds a mix of old and new flags from one
                                // successful read.
                                Form1.SelfRefForm1.OutInLog(" Определение состояния устройства: успешное выполнение операции");
                                return true;
                            }
                            else
                            {
                                // A short but non-exception reply leaves stateDeviceStruct
                                // unchanged, and the loop tries again.
                                Form1.SelfRefForm1.OutInLog(" Определение состояния устройства: некорректный ответ");
                            }
                        }
                    }
                    else //Ответ не пришел
                    {
                        Form1.SelfRefForm1.OutInLog(" Определение состояния устройства: некорректный ответ");
                    }
                }
                else
                {
                    // Same split as in ReadDeviceInfo: write errors and timeouts stop the call,
                    // while CRC errors, no answer and a null buffer lead to another try.
                    switch (errorPort)
                    {
                        case ModbusClass.ERRORWRITE: //Ошибка записи в порт
                            Form1.SelfRefForm1.OutInLog(" Определение состояния устройства: ошибка записи данных в порт");
                            return false;
                        case ModbusClass.ERRORCRC: //Ошибка CRC
                            Form1.SelfRefForm1.OutInLog(" Определение состояния устройства: ошибка CRC от устройства");
                            break;
                        case ModbusClass.TIMEOUT: //Ошибка таймаута
                            return false; //Порт закрыт
                        case ModbusClass.NORESPONSE: //Нет ответа
                            Form1.SelfRefForm1.OutInLog(" Определение состояния устройства: устройство не отвечает");
                            break;
                        case ModbusClass.ERRORBUFFERNULL: //Буферный массив пуст
                            Form1.SelfRefForm1.OutInLog(" Определение состояния устройства: bufferRead = null");
                            break;
                    }
                }
            }
            // All tries failed, and the cached flags still hold their previous values.
            return false;
        }

        /// <summary>
        /// Чтение экранного буфера
        /// </summary>
        /// <param name="displayBuffer">Данные дисплея</param>
        /// <returns>True: выполнено успешно; 
        ///          False: ошибка
        ///</returns>
        public static bool ReadDisplayBuffer(out byte[][] displayBuffer)
        {
            #region BuildPacket

            // Reads holding registers 0 to 19, which is 40 bytes. Registers 0 to 9 fill the first
            // row and registers 10 to 19 the second.
            byte DISPLAY_BUFFER_STARTING_ADDRESS = 0;
            byte NUMBER_OF_POINT = 20;

            // The 20-register request is built once and reused on every try.
            byte[] requestBuffer = ModbusClass.READ_HOLDING_REGISTERS(JALRALOR752Class.addressSl, DISPLAY_BUFFER_STARTING_ADDRESS,
                NUMBER_OF_POINT);

            #endregion

            // Both 20-byte rows are allocated before any send. On every failure path the caller
            // therefore gets two zero-filled rows rather than null.
            displayBuffer = new byte[2][] { new byte[20], new byte[20] };
            byte[] responseBuffer;
            // The retry and exit rules are the same as in ReadStateDevice.
            for (int i = 0; i < attempt; i++)
            {
                int errorPort = ModbusClass.DataSendPortWithLog(requestBuffer, out responseBuffer);

                if (errorPort == ModbusClass.SUCCESSFULYCOMPLETED)
                {
                    if (responseBuffer.Length >= 3) //Защита выхода за границу
                    {
                        // An exception reply returns false with the zero-filled rows still in
                        // displayBuffer.
                        if ((responseBuffer[1] & 0x80) == 0x80) //Если ошибка
                        {
                            switch (responseBuffer[2]) //Код ошибки
                            {
                                case 0x01: //Функция не поддерживается устройством
                                    Form1.SelfRefForm1.OutInLog(" Чтение экранного буфера: функция не поддерживается устройством");
                                    break;
                                case 0x02: //Недопустимое значение адреса
                                    Form1.SelfRefForm1.OutInLog(" Чтение экранного буфера: недопустимое значение адреса");
                                    break;
                                case 0x03: //Недопустимое значение данных
                                    Form1.SelfRefForm1.OutInLog(" Чтение экранного буфера: недопустимое значение данных");
                                    break;
                                case 0x04: //Ошибка выполнения операции
                                    Form1.SelfRefForm1.OutInLog(" Чтение экранного буфера: ошибка выполнения операции");
                                    break;
                            }
                            return false;
                        }
                        else
                        {
                            // 3 header bytes, 40 data bytes in positions 3 to 42, and a 2-byte CRC
                            // make 45 bytes.
                            if (responseBuffer.Length >= 45) //+CRC
                            {
                                // Each pass copies one register per row, so ten passes cover the
                                // 20 bytes of a row.
                                for (int j = 0; j < 10; j++)
                                {
                                    // Each register's two bytes are swapped, low byte first. For j
                                    // = 0, row 0 gets byte 4 then byte 3; for j = 9, it gets byte
                                    // 22 then byte 21. WriteDisplayBuffer swaps in the opposite
                                    // direction before sending.
                                    displayBuffer[0][2 * j] = responseBuffer[3 + 2 * j + 1]; displayBuffer[0][2 * j + 1] = responseBuffer[3 + 2 * j]; //Первая строка
                                    // The second row starts at byte 23, which is 20 bytes after
                                    // the first, and is swapped in the same way. For j = 0 it gets
                                    // byte 24 then byte 23.
                                    displayBuffer[1][2 * j] = responseBuffer[23 + 2 * j + 1]; displayBuffer[1][2 * j + 1] = responseBuffer[23 + 2 * j];  //Вторая строка
                                }

                                // Both rows are fully written before success is reported.
                                Form1.SelfRefForm1.OutInLog(" Чтение экранного буфера: успешное выполнение операции");
                                return true;
                            }
                            else
                            {
                                // A reply shorter than 45 bytes is logged and retried. Rows
                                // already allocated stay zero-filled unless a later try succeeds.
                                Form1.SelfRefForm1.OutInLog(" Чтение экранного буфера: некорректный ответ");
                            }
                        }
                    }
                    else //Ответ не пришел
                    {
                        Form1.SelfRefForm1.OutInLog(" Чтение экранного буфера: некорректный ответ");
                    }
                }
                else
                {
                    // Same return-code handling as the other read methods.
                    switch (errorPort)
                    {
                        case ModbusClass.ERRORWRITE: //Ошибка записи в порт
                            Form1.SelfRefForm1.OutInLog(" Чтение экранного буфера: ошибка записи данных в порт");
                            return false;
                        case ModbusClass.ERRORCRC: //Ошибка CRC
                            Form1.SelfRefForm1.OutInLog(" Чтение экранного буфера: ошибка CRC от устройства");
                            break;
                        case ModbusClass.TIMEOUT: //Ошибка таймаута
                            return false; //Порт закрыт
                        case ModbusClass.NORESPONSE: //Нет ответа
                            Form1.SelfRefForm1.OutInLog(" Чтение экранного буфера: устройство не отвечает");
                            break;
                        case ModbusClass.ERRORBUFFERNULL: //Буферный массив пуст
                            Form1.SelfRefForm1.OutInLog(" Чтение экранного буфера: bufferRead = null");
                            break;
                    }
                }
            }
            // All tries failed, and displayBuffer still holds the zero-filled rows.
            return false;
        }

        /// <summary>
        /// Определение состояния клавиатуры
        /// </summary>
        /// <param name="keyCode">Код состояния клавиатуры</param>
        /// <returns>True: выполнено успешно; 
        ///          False: ошибка
        ///</returns>
        public static bool GetStateKeyboard(out byte keyCode)
        {
            // keyCode is set before any early return, so the out parameter is assigned on every
            // path, including a failed send.
            keyCode = 0;

            #region BuildPacket

            // Reads the single holding register 20.
            byte KEYBOARD_STATUS = 20;
            byte NUMBER_OF_POINT = 1;

            // One register is requested, so a valid reply is 7 bytes long.
            byte[] requestBuffer = ModbusClass.READ_HOLDING_REGISTERS(JALRALOR752Class.addressSl, KEYBOARD_STATUS,
                NUMBER_OF_POINT);
            #endregion

            byte[] responseBuffer;
            // The retry pattern is the same as in the other methods, but this method writes no log
            // lines at all.
            for (int i = 0; i < attempt; i++)
            {
                // This is the only method here that uses DataSendPortWithoutLog, so neither the
                // frames nor the outcomes of this call appear in the log.
                int errorPort = ModbusClass.DataSendPortWithoutLog(requestBuffer, out responseBuffer);

                if (errorPort == ModbusClass.SUCCESSFULYCOMPLETED)
                {
                    if (responseBuffer.Length >= 3) //Защита выхода за границу
                    {
                        // An exception reply stops the call at once with keyCode still 0.
                        if ((responseBuffer[1] & 0x80) == 0x80) //Если ошибка
                        {
                            return false; //Если ошибка - ничего ни логгируется
                        }
                        else
                        {
                            // A reply shorter than 7 bytes falls through without a log line and is
                            // retried.
                            if (responseBuffer.Length >= 7) //+CRC
                            {
                                // The cast to byte keeps only the low 8 bits of the rebuilt 16-bit
                                // value, so keyCode equals byte 4. For example, bytes 0x01 0x23
                                // give 0x123 and then 0x23.
                                keyCode = (byte)((responseBuffer[3] << 8) + responseBuffer[4]);

                                return true;
                            }
                        }
                    }
                }
                else
                {
                    // The same codes end the call or retry as in the other methods, but no case
                    // logs anything.
                    switch (errorPort)
                    {
                        case ModbusClass.ERRORWRITE: //Ошибка записи в порт
                            return false; //Нет записи в лог
                        case ModbusClass.ERRORCRC: //Ошибка CRC
                            break;
                        case ModbusClass.TIMEOUT: //Ошибка таймаута
                            return false; //Порт закрыт
                        case ModbusClass.NORESPONSE: //Нет ответа
                            //Нет записи в лог
                            break;
                        case ModbusClass.ERRORBUFFERNULL: //Буферный массив пуст
                            break;
                    }
                }
            }
            // All tries failed, and keyCode is still 0.
            return false;
        }

        /// <summary>
        /// Установить параметр
        /// </summary>
        /// <param name="code">Параметры устанавливаемые в массив-регистрер ведомого при обращении Контроллера по Функции записи FF06(hex)</param>
        /// <returns>True: выполнено успешно; 
        ///          False: ошибка
        ///</returns>
        public static bool SetParametr(byte code)
        {
            #region BuildPacket

            // Writes one value to holding register 23. The high byte is always 0 and the low byte
            // is the option code.
            byte SET_PARAMETR_STARTING_ADDRESS = 23;

            byte[] responseBuffer;
            // For example, code 0x09 is sent as the register value 0x0009.
            byte[] dataToCode = new byte[] { 0x00, code };
            // The frame is built once and resent unchanged on every retry.
            byte[] requestBuffer = ModbusClass.FORCE_SINGLE_REGISTER(JALRALOR752Class.addressSl, SET_PARAMETR_STARTING_ADDRESS, dataToCode);
            #endregion

            // The try count and the early exits are the same as in the read methods.
            for (int i = 0; i < attempt; i++)
            {
                int errorPort = ModbusClass.DataSendPortWithLog(requestBuffer, out responseBuffer);

                if (errorPort == ModbusClass.SUCCESSFULYCOMPLETED)
                {
                    if (responseBuffer.Length >= 3) //Защита выхода за границу
                    {
                        // An exception reply ends the call with false and leaves stateDeviceStruct
                        // unchanged.
                        if ((responseBuffer[1] & 0x80) == 0x80) //Если ошибка
                        {
                            switch (responseBuffer[2]) //Код ошибки
                            {
                                case 0x01: //Функция не поддерживается устройством
                                    Form1.SelfRefForm1.OutInLog(" Вкл./откл. опций: функция не поддерживается устройством");
                                    break;
                                case 0x02: //Недопустимое значение адреса
                                    Form1.SelfRefForm1.OutInLog(" Вкл./откл. опций: недопустимое значение адреса");
                                    break;
                                case 0x03: //Недопустимое значение данных
                                    Form1.SelfRefForm1.OutInLog(" Вкл./откл. опций: недопустимое значение данных");
                                    break;
                                case 0x04: //Ошибка выполнения операции
                                    Form1.SelfRefForm1.OutInLog(" Вкл./откл. опций: ошибка выполнения операции");
                                    break;
                            }
                            return false;
                        }
                        else
                        {
                            // A single-register write is answered by an 8-byte echo: address,
                            // function, two register-address bytes, two value bytes and the CRC.
                            if (responseBuffer.Length >= 8) //+CRC
                            {
                                // Bytes 2 to 5 must match the request, which means the same
                                // register and the same value. A mismatched echo is logged, and
                                // the same frame is sent again.
                                if (responseBuffer[2] == requestBuffer[2] && responseBuffer[3] == requestBuffer[3]
                                    && responseBuffer[4] == requestBuffer[4] && responseBuffer[5] == requestBuffer[5])
                                {
                                    // The cache is updated only after a confirmed echo, so a
                                    // failed write never changes stateDeviceStruct. Codes not
                                    // listed here are still sent and still return true on a good
                                    // echo, but they change no field.
                                    switch(code)
                                    {
                                        // Codes 0x02 and 0x03 set Display to 1 and 0.
                                        case 0x02:
                                            stateDeviceStruct.Display = 1;
                                            break;
                                        case 0x03:
                                            stateDeviceStruct.Display = 0;
                                            break;
                                        // Codes 0x06 and 0x07 set Demo to 1 and 0.
                                        case 0x06:
                                            stateDeviceStruct.Demo = 1;
                                            break;
                                        case 0x07:
                                            stateDeviceStruct.Demo = 0;
                                            break;
                                        // The Led codes run the other way from Display and Demo:
                                        // the lower code 0x08 gives 0 and 0x09 gives 1.
                                        case 0x08:
                                            stateDeviceStruct.Led = 0;
                                            break;
                                        case 0x09:
                                            stateDeviceStruct.Led = 1;
                                            break;
                                        // These cases are hex, 16 to 19 in decimal. As with Led,
                                        // the even code clears the flag and the odd code sets it,
                                        // for both markers.
                                        case 0x10:
                                            stateDeviceStruct.MarkerInsert = 0;
                                            break;
                                        case 0x11:
                                            stateDeviceStruct.MarkerInsert = 1;
                                            break;
                                        case 0x12:
                                            stateDeviceStruct.MarkerUnderline = 0;
                                            break;
                                        case 0x13:
                                            stateDeviceStruct.MarkerUnderline = 1;
                                            break;
                                    }

                                    // Success is logged only after the cache update.
                                    Form1.SelfRefForm1.OutInLog(" Вкл./откл. опций: успешное выполнение операции");
                                    return true;
                                }
                                else
                                {
                                    // The echo does not match the request and is treated as a bad
                                    // reply, so the loop tries again.
                                    Form1.SelfRefForm1.OutInLog(" Вкл./откл. опций: некорректный ответ");
                                }
                            }
                            else
                            {
                                // The reply is shorter than the 8-byte echo and is logged and
                                // retried.
                                Form1.SelfRefForm1.OutInLog(" Вкл./откл. опций: некорректный ответ");
                            }
                        }
                    }
                    else //Ответ не пришел
                    {
                        Form1.SelfRefForm1.OutInLog(" Вкл./откл. опций: некорректный ответ");
                    }
                }
                else
                {
                    // Same return-code handling as the read methods.
                    switch (errorPort)
                    {
                        case ModbusClass.ERRORWRITE: //Ошибка записи в порт
                            Form1.SelfRefForm1.OutInLog(" Вкл./откл. опций: ошибка записи данных в порт");
                            return false;
                        case ModbusClass.ERRORCRC: //Ошибка CRC
                            Form1.SelfRefForm1.OutInLog(" Вкл./откл. опций: ошибка CRC от устройства");
                            break;
                        case ModbusClass.TIMEOUT: //Ошибка таймаута
                            return false; //Порт закрыт
                        case ModbusClass.NORESPONSE: //Нет ответа
                            Form1.SelfRefForm1.OutInLog(" Вкл./откл. опций: устройство не отвечает");
                            break;
                        case ModbusClass.ERRORBUFFERNULL: //Буферный массив пуст
                            Form1.SelfRefForm1.OutInLog(" Вкл./откл. опций: bufferRead = null");
                            break;
                    }
                }
            }
            // All tries failed, and the cached flags are unchanged.
            return false;
        }

        /// <summary>
        /// Установка скорости передачи
        /// </summary>
        /// <param name="baudRateCode">Код скорости</param>
        /// <returns>True: выполнено успешно; 
        ///          False: ошибка
        ///</returns>
        public static bool SetBaudRate(byte baudRateCode)
        {
            #region BuildPacket

            // Writes the speed code to holding register 22 as the value 0x00 followed by
            // baudRateCode. The method only sends the code and checks the echo. It changes nothing
            // in this class or in the port settings.
            byte SET_BAUDRATE_STARTING_ADDRESS = 22;

            byte[] responseBuffer;
            byte[] dataToCode = new byte[] { 0x00, baudRateCode };
            // The single-register write frame is built once and reused for every retry.
            byte[] requestBuffer = ModbusClass.FORCE_SINGLE_REGISTER(JALRALOR752Class.addressSl, SET_BAUDRATE_STARTING_ADDRESS, dataToCode);
            #endregion

            // The retry rules are the same as in SetParametr.
            for (int i = 0; i < attempt; i++)
            {
                int errorPort = ModbusClass.DataSendPortWithLog(requestBuffer, out responseBuffer);

                if (errorPort == ModbusClass.SUCCESSFULYCOMPLETED)
                {
                    if (responseBuffer.Length >= 3) //Защита выхода за границу
                    {
                        // An exception reply logs codes 1 to 4 and returns false without retrying.
                        if ((responseBuffer[1] & 0x80) == 0x80) //Если ошибка
                        {
                            switch (responseBuffer[2]) //Код ошибки
                            {
                                case 0x01: //Функция не поддерживается устройством
                                    Form1.SelfRefForm1.OutInLog(" Установка скорости передачи: функция не поддерживается устройством");
                                    break;
                                case 0x02: //Недопустимое значение адреса
                                    Form1.SelfRefForm1.OutInLog(" Установка скорости передачи: недопустимое значение адреса");
                                    break;
                                case 0x03: //Недопустимое значение данных
                                    Form1.SelfRefForm1.OutInLog(" Установка скорости передачи: недопустимое значение данных");
                                    break;
                                case 0x04: //Ошибка выполнения операции
                                    Form1.SelfRefForm1.OutInLog(" Установка скорости передачи: ошибка выполнения операции");
                                    break;
                            }
                            return false;
                        }
                        else
                        {
                            // As in SetParametr, an 8-byte echo is expected.
                            if (responseBuffer.Length >= 8) //+CRC
                            {
                                // Only the register address and value bytes are compared. The
                                // address and function bytes are not checked here.
                                if (responseBuffer[2] == requestBuffer[2] && responseBuffer[3] == requestBuffer[3]
                                    && responseBuffer[4] == requestBuffer[4] && responseBuffer[5] == requestBuffer[5])
                                {
                                    Form1.SelfRefForm1.OutInLog(" Установка скорости передачи: успешное выполнение операции");
                                    return true;
                                }
                                else
                                {
                                    // Echo mismatch: logged, then the same frame is sent again.
                                    Form1.SelfRefForm1.OutInLog(" Установка скорости передачи: некорректный ответ");
                                }
                            }
                            else
                            {
                                // Short reply: logged and retried.
                                Form1.SelfRefForm1.OutInLog(" Установка скорости передачи: некорректный ответ");
                            }
                        }
                    }
                    else //Ответ не пришел
                    {
                        Form1.SelfRefForm1.OutInLog(" Установка скорости передачи: некорректный ответ");
                    }
                }
                else
                {
                    // Same return-code split as in the other methods.
                    switch (errorPort)
                    {
                        case ModbusClass.ERRORWRITE: //Ошибка записи в порт
                            Form1.SelfRefForm1.OutInLog(" Установка скорости передачи: ошибка записи данных в порт");
                            return false;
                        case ModbusClass.ERRORCRC: //Ошибка CRC
                            Form1.SelfRefForm1.OutInLog(" Установка скорости передачи: ошибка CRC от устройства");
                            break;
                        case ModbusClass.TIMEOUT: //Ошибка таймаута
                            return false; //Порт закрыт
                        case ModbusClass.NORESPONSE: //Нет ответа
                            Form1.SelfRefForm1.OutInLog(" Установка скорости передачи: устройство не отвечает");
                            break;
                        case ModbusClass.ERRORBUFFERNULL: //Буферный массив пуст
                            Form1.SelfRefForm1.OutInLog(" Установка скорости передачи: bufferRead = null");
                            break;
                    }
                }
            }
            // All tries failed.
            return false;
        }

        /// <summary>
        /// Установка адреса устройсва
        /// </summary>
        /// <param name="newAddressSl">Новый адрес устройства</param>
        /// <returns>True: выполнено успешно; 
        ///          False: ошибка
        ///</returns>
        public static bool SetAddressSl(byte newAddressSl)
        {
            #region BuildPacket

            // Writes the new slave address into holding register 21 as the value 0x00 followed by
            // newAddressSl.
            byte SET_ADDRESS_SL_STARTING_ADDRESS = 21;

            byte[] responseBuffer;
            byte[] dataToCode = new byte[] { 0x00, newAddressSl };
            // The frame still goes to the current addressSl. This method never assigns addressSl,
            // so after a confirmed change the static field keeps the old address until other code
            // updates it.
            byte[] requestBuffer = ModbusClass.FORCE_SINGLE_REGISTER(JALRALOR752Class.addressSl, SET_ADDRESS_SL_STARTING_ADDRESS, dataToCode);
            #endregion

            // The retry rules are the same as in the other single-register writes.
            for (int i = 0; i < attempt; i++)
            {
                int errorPort = ModbusClass.DataSendPortWithLog(requestBuffer, out responseBuffer);

                if (errorPort == ModbusClass.SUCCESSFULYCOMPLETED)
                {
                    if (responseBuffer.Length >= 3) //Защита выхода за границу
                    {
                        // An exception reply logs codes 1 to 4 and returns false without retrying.
                        if ((responseBuffer[1] & 0x80) == 0x80) //Если ошибка
                        {
                            switch (responseBuffer[2]) //Код ошибки
                            {
                                case 0x01: //Функция не поддерживается устройством
                                    Form1.SelfRefForm1.OutInLog(" Установка адреса устройства: функция не поддерживается устройством");
                                    break;
                                case 0x02: //Недопустимое значение адреса
                                    Form1.SelfRefForm1.OutInLog(" Установка адреса устройства: недопустимое значение адреса");
                                    break;
                                case 0x03: //Недопустимое значение данных
                                    Form1.SelfRefForm1.OutInLog(" Установка адреса устройства: недопустимое значение данных");
                                    break;
                                case 0x04: //Ошибка выполнения операции
                                    Form1.SelfRefForm1.OutInLog(" Установка адреса устройства: ошибка выполнения операции");
                                    break;
                            }
                            return false;
                        }
                        else
                        {
                            // An 8-byte echo is required before the value bytes are compared.
                            if (responseBuffer.Length >= 8) //+CRC
                            {
                                // A matching echo from the old address is the only confirmation
                                // the method uses.
                                if (responseBuffer[2] == requestBuffer[2] && responseBuffer[3] == requestBuffer[3]
                                    && responseBuffer[4] == requestBuffer[4] && responseBuffer[5] == requestBuffer[5])
                                {
                                    Form1.SelfRefForm1.OutInLog(" Установка адреса устройства: успешное выполнение операции");
                                    return true;
                                }
                                else
                                {
                                    // Echo mismatch: logged and retried.
                                    Form1.SelfRefForm1.OutInLog(" Установка адреса устройства: некорректный ответ");
                                }
                            }
                            else
                            {
                                // Short reply: logged and retried.
                                Form1.SelfRefForm1.OutInLog(" Установка адреса устройства: некорректный ответ");
                            }
                        }
                    }
                    else //Ответ не пришел
                    {
                        Form1.SelfRefForm1.OutInLog(" Установка адреса устройства: некорректный ответ");
                    }
                }
                else
                {
                    // Same return-code handling as the other methods.
                    switch (errorPort)
                    {
                        case ModbusClass.ERRORWRITE: //Ошибка записи в порт
                            Form1.SelfRefForm1.OutInLog(" Установка адреса устройства: ошибка записи данных в порт");
                            return false;
                        case ModbusClass.ERRORCRC: //Ошибка CRC
                            Form1.SelfRefForm1.OutInLog(" Установка адреса устройства: ошибка CRC от устройства");
                            break;
                        case ModbusClass.TIMEOUT: //Ошибка таймаута
                            return false; //Порт закрыт
                        case ModbusClass.NORESPONSE: //Нет ответа
                            Form1.SelfRefForm1.OutInLog(" Установка адреса устройства: устройство не отвечает");
                            break;
                        case ModbusClass.ERRORBUFFERNULL: //Буферный массив пуст
                            Form1.SelfRefForm1.OutInLog(" Установка адреса устройства: bufferRead = null");
                            break;
                    }
                }
            }
            // All tries failed.
            return false;
        }

        /// <summary>
        /// Перезапись строки экранного буфера
        /// </summary>
        /// <param name="stringNumber">Номер строки 0 или 1</param>
        /// <param name="data">Коды символов строки экранного буфера</param>
        /// <returns>True: выполнено успешно; 
        ///          False: ошибка
        ///</returns>
        public static bool WriteDisplayBuffer(byte stringNumber, byte[] data)
        {
            // Swaps each byte pair in place so that every register goes out high byte first, the
            // mirror of the swap in ReadDisplayBuffer. The caller's array is modified, so calling
            // again with the same array swaps its bytes back. The loop reads data[i + 1], so data
            // must hold an even number of bytes.
            for (int i = 0; i < data.Length; i += 2)
            {
                byte tmp = data[i];
                data[i] = data[i + 1];
                data[i+1] = tmp;
            }

            byte[] responseBuffer;
            // The start register is stringNumber × 10: row 0 writes registers 0 to 9 and row 1
            // writes registers 10 to 19, the same layout ReadDisplayBuffer reads. The register
            // count is fixed at 10, which is 20 bytes.
            byte[] requestBuffer = ModbusClass.PRESET_MULTIPLE_REGISTERS(JALRALOR752Class.addressSl, (byte)(stringNumber * 10), 10, data);

            // The retry rules are the same as in the single-register writes.
            for (int i = 0; i < attempt; i++)
            {
                int errorPort = ModbusClass.DataSendPortWithLog(requestBuffer, out responseBuffer);

                if (errorPort == ModbusClass.SUCCESSFULYCOMPLETED)
                {
                    if (responseBuffer.Length >= 3) //Защита выхода за границу
                    {
                        // An exception reply logs codes 1 to 4 and returns false without retrying.
                        if ((responseBuffer[1] & 0x80) == 0x80) //Если ошибка
                        {
                            switch (responseBuffer[2]) //Код ошибки
                            {
                                case 0x01: //Функция не поддерживается устройством
                                    Form1.SelfRefForm1.OutInLog(" Вывод на индикатор: функция не поддерживается устройством");
                                    break;
                                case 0x02: //Недопустимое значение адреса
                                    Form1.SelfRefForm1.OutInLog(" Вывод на индикатор: недопустимое значение адреса");
                                    break;
                                case 0x03: //Недопустимое значение данных
                                    Form1.SelfRefForm1.OutInLog(" Вывод на индикатор: недопустимое значение данных");
                                    break;
                                case 0x04: //Ошибка выполнения операции
                                    Form1.SelfRefForm1.OutInLog(" Вывод на индикатор: ошибка выполнения операции");
                                    break;
                            }
                            return false;
                        }
                        else
                        {
                            // A multiple-register write is answered with an 8-byte reply carrying
                            // the start address and register count.
                            if (responseBuffer.Length >= 8) //+CRC
                            {
                                // Bytes 2 to 5 hold the start register and the count, so this
                                // checks that the device confirms the same range that was sent.
                                if (responseBuffer[2] == requestBuffer[2] && responseBuffer[3] == requestBuffer[3]
                                    && responseBuffer[4] == requestBuffer[4] && responseBuffer[5] == requestBuffer[5])
                                {
                                    Form1.SelfRefForm1.OutInLog(" Вывод на индикатор: успешное выполнение операции");
                                    return true;
                                }
                                else
                                {
                                    // A mismatched reply is logged and the same frame is sent
                                    // again.
                                    Form1.SelfRefForm1.OutInLog(" Вывод на индикатор: некорректный ответ");
                                }
                            }
                            else
                            {
                                // Short reply: logged and retried.
                                Form1.SelfRefForm1.OutInLog(" Вывод на индикатор: некорректный ответ");
                            }
                        }
                    }
                    else //Ответ не пришел
                    {
                        Form1.SelfRefForm1.OutInLog(" Вывод на индикатор: некорректный ответ");
                    }
                }
                else
                {
                    // Same return-code handling as the other methods.
                    switch (errorPort)
                    {
                        case ModbusClass.ERRORWRITE: //Ошибка записи в порт
                            Form1.SelfRefForm1.OutInLog(" Вывод на индикатор: ошибка записи данных в порт");
                            return false;
                        case ModbusClass.ERRORCRC: //Ошибка CRC
                            Form1.SelfRefForm1.OutInLog(" Вывод на индикатор: ошибка CRC от устройства");
                            break;
                        case ModbusClass.TIMEOUT: //Ошибка таймаута
                            return false; //Порт закрыт
                        case ModbusClass.NORESPONSE: //Нет ответа
                            Form1.SelfRefForm1.OutInLog(" Вывод на индикатор: устройство не отвечает");
                            break;
                        case ModbusClass.ERRORBUFFERNULL: //Буферный массив пуст
                            Form1.SelfRefForm1.OutInLog(" Вывод на индикатор: bufferRead = null");
                            break;
                    }
                }
            }
            // All tries failed. The caller's data array stays byte-swapped.
            return false;
        }

        /// <summary>
        /// Изменение строки экранного буфера
        /// </summary>
        /// <param name="position">Начала участка строки экранного буфера для вывода начиная с 0</param>
        /// <param name="count">Количество символов</param>
        /// <param name="parametrs">Параметры вывода слова</param>
        /// <param name="text">Текст</param>
        /// <returns>True: выполнено успешно; 
        ///          False: ошибка
        ///</returns>
        public static bool WriteDisplayBuffer(byte position, byte count, byte parametrs, byte[] text)
        {
            #region BuildPacket

            // Writes a header and text starting at holding register 27. The header holds count and
            // position in register 27 and the value 0x00 followed by parametrs in register 28. The
            // text follows in the next registers.
            byte WRITE_DISPLAY_STARTING_ADDRESS = 27;

            // This is a new buffer, so unlike the other overload the caller's text array is not
            // modified.
            byte[] byteData;
            byte[] responseBuffer;
            byte[] requestBuffer;

            // A register holds two bytes, so odd-length text is padded to an even length.
            if (text.Length % 2 != 0)
            {
                // The 4 header bytes, the text, and one pad byte.
                byteData = new byte[5 + text.Length]; //В случае нечетности добавляем пробел
                // The header bytes are placed in the order they go on the wire and are excluded
                // from the swap below.
                byteData[0] = count;
                byteData[1] = position;
                byteData[2] = 0x00;
                byteData[3] = parametrs;
                for (int i = 0; i < text.Length; i++)
                {
                    byteData[4 + i] = text[i];
                }
                // The last slot is filled with 0x20, the space character.
                byteData[byteData.Length - 1] = 0x20;
                // Swaps the text's byte pairs from index 4 on, leaving the header as it is. For
                // "ABC" (41 42 43), the payload 41 42 43 20 becomes 42 41 20 43, and 8 bytes in
                // total make 4 registers.
                for (int i = 4; i < byteData.Length; i += 2)
                {
                    byte tmp = byteData[i];
                    byteData[i] = byteData[i + 1];
                    byteData[i + 1] = tmp;
                }
            }
            else
            {
                // With even-length text no padding is added. Empty text gives a 4-byte payload of
                // header only, written as 2 registers.
                byteData = new byte[4 + text.Length];
                byteData[0] = count;
                byteData[1] = position;
                byteData[2] = 0x00;
                byteData[3] = parametrs;
                for (int i = 0; i < text.Length; i++)
                {
                    byteData[4 + i] = text[i];
                }
                // The swap works as in the odd branch, pairing bytes from index 4.
                for (int i = 4; i < byteData.Length; i += 2)
                {
                    byte tmp = byteData[i];
                    byteData[i] = byteData[i + 1];
                    byteData[i + 1] = tmp;
                }
            }

            // The register count is half the payload length, for example (4 + 6) / 2 = 5 for six
            // text bytes.
            requestBuffer = ModbusClass.PRESET_MULTIPLE_REGISTERS(JALRALOR752Class.addressSl, WRITE_DISPLAY_STARTING_ADDRESS, (uint)byteData.Length / 2, byteData);
            #endregion

            // The retry rules are the same as in the other writes.
            for (int i = 0; i < attempt; i++)
            {
                int errorPort = ModbusClass.DataSendPortWithLog(requestBuffer, out responseBuffer);

                if (errorPort == ModbusClass.SUCCESSFULYCOMPLETED)
                {
                    if (responseBuffer.Length >= 3) //Защита выхода за границу
                    {
                        // An exception reply logs codes 1 to 4 and returns false without retrying.
                        if ((responseBuffer[1] & 0x80) == 0x80) //Если ошибка
                        {
                            switch (responseBuffer[2]) //Код ошибки
                            {
                                case 0x01: //Функция не поддерживается устройством
                                    Form1.SelfRefForm1.OutInLog(" Вывод на индикатор: функция не поддерживается устройством");
                                    break;
                                case 0x02: //Недопустимое значение адреса
                                    Form1.SelfRefForm1.OutInLog(" Вывод на индикатор: недопустимое значение адреса");
                                    break;
                                case 0x03: //Недопустимое значение данных
                                    Form1.SelfRefForm1.OutInLog(" Вывод на индикатор: недопустимое значение данных");
                                    break;
                                case 0x04: //Ошибка выполнения операции
                                    Form1.SelfRefForm1.OutInLog(" Вывод на индикатор: ошибка выполнения операции");
                                    break;
                            }
                            return false;
                        }
                        else
                        {
                            // An 8-byte confirmation carrying the start register and count is
                            // expected.
                            if (responseBuffer.Length >= 8) //+CRC
                            {
                                // Checks that the confirmed start register is 27 and the confirmed
                                // count equals the number of registers sent.
                                if (responseBuffer[2] == requestBuffer[2] && responseBuffer[3] == requestBuffer[3]
                                    && responseBuffer[4] == requestBuffer[4] && responseBuffer[5] == requestBuffer[5])
                                {
                                    Form1.SelfRefForm1.OutInLog(" Вывод на индикатор: успешное выполнение операции");
                                    return true;
                                }
                                else
                                {
                                    // Mismatch: logged and retried.
                                    Form1.SelfRefForm1.OutInLog(" Вывод на индикатор: некорректный ответ");
                                }
                            }
                            else
                            {
                                // Short reply: logged and retried.
                                Form1.SelfRefForm1.OutInLog(" Вывод на индикатор: некорректный ответ");
                            }
                        }
                    }
                    else //Ответ не пришел
                    {
                        Form1.SelfRefForm1.OutInLog(" Вывод на индикатор: некорректный ответ");
                    }
                }
                else
                {
                    // Same return-code handling as the other methods.
                    switch (errorPort)
                    {
                        case ModbusClass.ERRORWRITE: //Ошибка записи в порт
                            Form1.SelfRefForm1.OutInLog(" Вывод на индикатор: ошибка записи данных в порт");
                            return false;
                        case ModbusClass.ERRORCRC: //Ошибка CRC
                            Form1.SelfRefForm1.OutInLog(" Вывод на индикатор: ошибка CRC от устройства");
                            break;
                        case ModbusClass.TIMEOUT: //Ошибка таймаута
                            return false; //Порт закрыт
                        case ModbusClass.NORESPONSE: //Нет ответа
                            Form1.SelfRefForm1.OutInLog(" Вывод на индикатор: устройство не отвечает");
                            break;
                        case ModbusClass.ERRORBUFFERNULL: //Буферный массив пуст
                            Form1.SelfRefForm1.OutInLog(" Вывод на индикатор: bufferRead = null");
                            break;
                    }
                }
            }
            // All tries failed.
            return false;
        }

        /// <summary>
        /// Установка позиции маркера.
        /// </summary>
        /// <param name="position">Позиция маркера(5бит)</param>
        /// <returns>True: выполнено успешно; 
        ///          False: ошибка
        ///</returns>
        public static bool MarkerInPosition(byte position)
        {
            #region BuildPacket

            // Uses the same register 23 as SetParametr, but puts the position in the high byte and
            // the fixed value 0x14 in the low byte. For example, position 5 is sent as 0x0514.
            byte MARKER_POSITION_STARTING_ADDRESS = 23;

            byte[] responseBuffer;
            // The position byte is sent as given. This method neither masks nor range-checks it.
            byte[] dataToCode = new byte[] { position, 0x14 }; //Второй байт (20d)   -> Установка позиции маркера
            byte[] requestBuffer = ModbusClass.FORCE_SINGLE_REGISTER(JALRALOR752Class.addressSl, MARKER_POSITION_STARTING_ADDRESS, dataToCode);
            #endregion

            // The retry rules are the same as in the other single-register writes.
            for (int i = 0; i < attempt; i++)
            {
                int errorPort = ModbusClass.DataSendPortWithLog(requestBuffer, out responseBuffer);

                if (errorPort == ModbusClass.SUCCESSFULYCOMPLETED)
                {
                    if (responseBuffer.Length >= 3) //Защита выхода за границу
                    {
                        // An exception reply logs codes 1 to 4 and returns false without retrying.
                        if ((responseBuffer[1] & 0x80) == 0x80) //Если ошибка
                        {
                            switch (responseBuffer[2]) //Код ошибки
                            {
                                case 0x01: //Функция не поддерживается устройством
                                    Form1.SelfRefForm1.OutInLog(" Установка позиции маркера: функция не поддерживается устройством");
                                    break;
                                case 0x02: //Недопустимое значение адреса
                                    Form1.SelfRefForm1.OutInLog(" Установка позиции маркера: недопустимое значение адреса");
                                    break;
                                case 0x03: //Недопустимое значение данных
                                    Form1.SelfRefForm1.OutInLog(" Установка позиции маркера: недопустимое значение данных");
                                    break;
                                case 0x04: //Ошибка выполнения операции
                                    Form1.SelfRefForm1.OutInLog(" Установка позиции маркера: ошибка выполнения операции");
                                    break;
                            }
                            return false;
                        }
                        else
                        {
                            // An 8-byte echo is expected, as for any single-register write.
                            if (responseBuffer.Length >= 8) //+CRC
                            {
                                // The echo must carry register 23 and the same value, so both the
                                // position and the fixed 0x14 byte must come back unchanged.
                                if (responseBuffer[2] == requestBuffer[2] && responseBuffer[3] == requestBuffer[3]
                                    && responseBuffer[4] == requestBuffer[4] && responseBuffer[5] == requestBuffer[5])
                                {
                                    // Unlike SetParametr, a confirmed write here changes nothing
                                    // in stateDeviceStruct.
                                    Form1.SelfRefForm1.OutInLog(" Установка позиции маркера: успешное выполнение операции");
                                    return true;
                                }
                                else
                                {
                                    // Mismatch: logged and retried.
                                    Form1.SelfRefForm1.OutInLog(" Установка позиции маркера: некорректный ответ");
                                }
                            }
                            else
                            {
                                // Short reply: logged and retried.
                                Form1.SelfRefForm1.OutInLog(" Установка позиции маркера: некорректный ответ");
                            }
                        }
                    }
                    else //Ответ не пришел
                    {
                        Form1.SelfRefForm1.OutInLog(" Установка позиции маркера: некорректный ответ");
                    }
                }
                else
                {
                    // Same return-code handling as the other methods.
                    switch (errorPort)
                    {
                        case ModbusClass.ERRORWRITE: //Ошибка записи в порт
                            Form1.SelfRefForm1.OutInLog(" Установка позиции маркера: ошибка записи данных в порт");
                            return false;
                        case ModbusClass.ERRORCRC: //Ошибка CRC
                            Form1.SelfRefForm1.OutInLog(" Установка позиции маркера: ошибка CRC от устройства");
                            break;
                        case ModbusClass.TIMEOUT: //Ошибка таймаута
                            return false; //Порт закрыт
                        case ModbusClass.NORESPONSE: //Нет ответа
                            Form1.SelfRefForm1.OutInLog(" Установка позиции маркера: устройство не отвечает");
                            break;
                        case ModbusClass.ERRORBUFFERNULL: //Буферный массив пуст
                            Form1.SelfRefForm1.OutInLog(" Установка позиции маркера: bufferRead = null");
                            break;
                    }
                }
            }
            // All tries failed.
            return false;
        }
    }
}
