/*
 * Runs each operation on the serial-connected display device on its own worker thread and reports
 * the outcome back to the main form. Each thread body resets its own ManualResetEvent on entry and
 * sets it again before each return, so a set event means the thread is not running; StopAllThread
 * raises ThreadExit, waits for all those events and then closes the port. Device requests go
 * through JALRALOR752Class over the port opened by ModbusClass, and form updates other than
 * messages are posted with BeginInvoke on Form1.SelfRefForm1 and awaited for at most
 * AsyncTimeSpan. Text travels between strings and the device's one-byte character codes through
 * EncodingCharRalneza and DecodingCharRalneza. InitDeviceThread and FindDeviceThread open the port
 * and, once the device answers, start KeyboardStateThread, which polls until shutdown or three
 * failed replies in a row.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using System.Threading;
using System.Text;
using System.IO;

namespace RALNEZA
{
    /// <summary>
    /// All members are static, so the events and parametrForWriteDisplay are shared by every thread
    /// started from here; no lock is taken anywhere in the class, and coordination rests only on
    /// the ManualResetEvent fields.
    /// </summary>
    public static class Main
    {
        #region Объявление переменных

        //cтруктура данных для функции записи содержимого индикатора
        public struct WriteDisplayBuffer1Struct
        {
            /// <summary>
            /// Text for one display row; WriteDisplayBuffer1Thread cuts it to 20 characters or pads
            /// it with spaces to 20 before encoding, so any length is accepted.
            /// </summary>
            public string Data;
            /// <summary>
            /// Row number handed both to WriteDisplayBuffer and to DisplayOutInterface, so one
            /// value picks the device row written and the form row refreshed.
            /// </summary>
            public byte StringNumber;
            /// <summary>
            /// Control that is re-enabled and flashed blue or red when the write ends, unless
            /// ThreadExit is set by then.
            /// </summary>
            public Control Control;
        }

        //cтруктура данных для функций: InitDeviceThread
        public struct InitDeviceStruct
        {
            /// <summary>
            /// Port name passed unchanged to ModbusClass.OpenPort.
            /// </summary>
            public string PortName;
            /// <summary>
            /// Baud rate passed with PortName to ModbusClass.OpenPort; no check against the
            /// device's own rate is made before opening.
            /// </summary>
            public int BaudRate;
            /// <summary>
            /// Copied into JALRALOR752Class.addressSl after the port opens and before the first
            /// ReadDeviceInfo, so every later request goes to this address.
            /// </summary>
            public byte AddressSl;
        }

        //cтруктура данных для функций: ClearDisplayBufferThread, SetParametrThread, SetMarkerInPositionThread
        public struct ControlAndValueStruct
        {
            /// <summary>
            /// Meaning depends on the thread: SetParametrThread, ClearDisplayBufferThread,
            /// SetAddressSlThread and SetMarkerInPositionThread cast it to byte, while
            /// SetBaudRateThread reads it as bits per second, such as 9600.
            /// </summary>
            public int Value;
            /// <summary>
            /// Control re-enabled through EnabledInterface when the operation ends, unless
            /// ThreadExit is set; the address, baud-rate and marker threads also flash it blue on
            /// success or red on failure.
            /// </summary>
            public Control Control;
        }

        //cтруктура данных для функции записи содержимого индикатора
        public struct WriteDisplayBuffer2Struct
        {
            /// <summary>
            /// Passed unchanged to WriteDisplayBuffer together with Count and the shared
            /// parametrForWriteDisplay.
            /// </summary>
            public byte Position;
            /// <summary>
            /// Sent as given; the thread never compares it with the length of the encoded Data.
            /// </summary>
            public byte Count;
            /// <summary>
            /// Text to write; over 40 characters it is cut to the first 40, and shorter text is
            /// sent at its own length without padding.
            /// </summary>
            public string Data;
            /// <summary>
            /// Control re-enabled when the write ends; the colour flash goes to textBox8 and
            /// textBox11, not to this control.
            /// </summary>
            public Control Control;
        }

        //cтруктура данных для функции сохранения лога
        public struct SaveLogStruct
        {
            /// <summary>
            /// Lines written one per WriteLine, in array order.
            /// </summary>
            public string[] Data;
            /// <summary>
            /// Target path; FileMode.Create replaces any file already there.
            /// </summary>
            public string FilePath;
        }

        //параметр для записи данных в индикатор
        public static byte parametrForWriteDisplay = 0x00;

        //события выхода из потоков
        public static ManualResetEvent ThreadExit = new ManualResetEvent(false);

        //события закрытия различных потоков
        public static ManualResetEvent InitDeviceThreadClose = new ManualResetEvent(true);
        /// <summary>
        /// Like every *Close event here it starts set, meaning the thread is not running, so
        /// StopAllThread passes it at once for a thread that was never started.
        /// </summary>
        public static ManualResetEvent FindDeviceThreadClose = new ManualResetEvent(true);
        /// <summary>
        /// Starts unset; FindDeviceThread polls it together with ThreadExit and, when only this one
        /// is set, closes the port and ends the search without stopping other threads.
        /// FindDeviceThread only reads it and never resets it.
        /// </summary>
        public static ManualResetEvent FindDeviceThreadExit = new ManualResetEvent(false);
        /// <summary>
        /// KeyboardStateThread sets this itself before starting StopAllThread after a lost link,
        /// because StopAllThread waits on it.
        /// </summary>
        public static ManualResetEvent KeyboardStateThreadClose = new ManualResetEvent(true);
        public static ManualResetEvent ClearDisplayBufferThreadClose = new ManualResetEvent(true);
        public static ManualResetEvent ReadDisplayBufferThreadClose = new ManualResetEvent(true);
        public static ManualResetEvent WriteDisplayBuffer1ThreadClose = new ManualResetEvent(true);
        public static ManualResetEvent WriteDisplayBuffer2ThreadClose = new ManualResetEvent(true);
        public static ManualResetEvent SetParametrThreadClose = new ManualResetEvent(true);
        /// <summary>
        /// While this or SetBaudRateThreadClose is reset, KeyboardStateThread skips its keyboard
        /// query, so no poll runs while the address or rate is being changed.
        /// </summary>
        public static ManualResetEvent SetAddressSlThreadClose = new ManualResetEvent(true);
        public static ManualResetEvent SetBaudRateThreadClose = new ManualResetEvent(true);
        public static ManualResetEvent SetMarkerInPositionThreadClose = new ManualResetEvent(true);
        /// <summary>
        /// Waited on by StopAllThread as well, so the port is not closed and the form not reset
        /// while a log file is still being written.
        /// </summary>
        public static ManualResetEvent SaveLogThreadClose = new ManualResetEvent(true);

        #endregion

        #region Фукция проверки символов с дисплея на кодировку

        /// <summary>
        /// Фукция кодировки строки
        /// </summary>
        /// <param name="data">кодируемая строка</param>
        /// <returns>массив байт, закодированных в 1-байтной кодировке</returns>
        public static byte[] EncodingCharRalneza(string data)
        {
            // One output byte per UTF-16 code unit, so the result is always data.Length bytes
            // long; an empty string gives an empty array.
            byte[] buffer = new byte[data.Length];

            for (int i = 0; i < data.Length; i++)
            {
                // && binds tighter than ||, so this branch takes codes below 32, 123..1039, above
                // 1103, and the backslash (92); Ё (1025) and ё (1105) fall in it too and are
                // handled first.
                if (data[i] < 32 || (data[i] > 122 && data[i] < 1040 || data[i] > 1103 || data[i] == 92))
                {
                    if (data[i] == 1025)
                    {
                        // Ё (1025) becomes 197, the same byte that Е (1045) maps to, so
                        // DecodingCharRalneza gives it back as Е.
                        buffer[i] = 197;
                        continue;
                    }
                    if (data[i] == 1105)
                    {
                        // ё (1105) becomes 229, the byte of е (1077), so it decodes back as е.
                        buffer[i] = 229;
                        continue;
                    }

                    // Every other code in this branch, the backslash included, is sent as a space
                    // (32).
                    buffer[i] = 32;
                }
                else
                {
                    // Printable ASCII 32..122 keeps its value; 92 never gets here because the
                    // first branch already caught it.
                    if (data[i] >= 32 && data[i] <= 122)
                    {
                        buffer[i] = (byte)(data[i]);
                        continue;
                    }

                    // What remains is 1040..1103, the Cyrillic А..я block of Unicode; subtracting
                    // 848 places it at 192..255, e.g. А (1040) becomes 192 and я (1103) becomes
                    // 255.
                    buffer[i] = (byte)(data[i] - 848);
                }
            }

            return buffer;
        }

        /// <summary>
        /// Фукция декодировки строки
        /// </summary>
        /// <param name="data">декодируемая строка</param>
        /// <returns>массив байт, декодируемых из 1-байтной кодировки</returns>
        public static string[] DecodingCharRalneza(byte[][] data)
        {
            // Holds one row at a time and is shared by all rows; a row longer than 20 bytes throws
            // IndexOutOfRangeException here.
            char[] buffer = new char[20];
            // Room for two rows only: a third row in data throws, and when data has fewer rows the
            // unused entries stay null.
            string[] result = new string[2];

            for (int j = 0; j < data.Length; j++)
            {
                for (int i = 0; i < data[j].Length; i++)
                {
                    // Bytes below 32, 123..191 and 92 have no character here and become spaces,
                    // mirroring the encoder's fallback.
                    if (data[j][i] < 32 || (data[j][i] > 122 && data[j][i] < 192 || data[j][i] == 92))
                    {
                        buffer[i] = ' ';
                    }
                    else
                    {
                        if (data[j][i] >= 32 && data[j][i] <= 122)
                        {
                            // 32..122 map back to the same ASCII character.
                            buffer[i] = (char)(data[j][i]);
                            continue;
                        }

                        // 192..255 map to 1040..1103 by adding 848, e.g. 200 becomes 1048 (И); 197
                        // and 229 therefore come back as Е and е.
                        buffer[i] = (char)(data[j][i] + 848);
                    }
                }

                // Each row becomes a string of all 20 buffer slots.
                result[j] = new string(buffer);
            }

            return result;
        }

        #endregion

        #region Функция выполнения операций с устройством в отдельном потоке

        /// <summary>
        /// Функция открытия порта и определения конфигурации устройства
        /// </summary>
        public static void InitDeviceThread(object obj)
        {
            //сбрасываем событие потока
            InitDeviceThreadClose.Reset();

            // Red flash on comboBox1 lasting 800 ms, prepared up front but used only when the port
            // fails to open.
            Form1.ControlBackColorStruct controlStruct = new Form1.ControlBackColorStruct()
            {
                Control = new Control[] { Form1.SelfRefForm1.comboBox1 },
                DefaultColor = Form1.SelfRefForm1.WhiteColor,
                NewColor = Form1.SelfRefForm1.RedColor,
                TimeSpan = TimeSpan.FromMilliseconds(800),
            };

            // Created unstarted; a Thread can run only once, and only the open-failure path below
            // starts it.
            Thread threadControlBackColor = new Thread(Form1.SelfRefForm1.ControlBackColorThread)
            {
                Name = "ControlBackColorThread",
                IsBackground = true
            };

            //переименовываем "COM-порт"
            IAsyncResult asyncControlEnabled = Form1.SelfRefForm1.BeginInvoke(new Form1.InitDeviceDelegate(Form1.SelfRefForm1.InitDeviceInterface), new object[] { 0 });
            //ждем завершения делегата
            asyncControlEnabled.AsyncWaitHandle.WaitOne(Form1.SelfRefForm1.AsyncTimeSpan);

            //приводим структуру к типу структуры
            InitDeviceStruct parameters = (InitDeviceStruct)obj;

            //открываем порт
            if (!ModbusClass.OpenPort(parameters.PortName, parameters.BaudRate))
            {
                //переименовываем "COM-порт"
                asyncControlEnabled = Form1.SelfRefForm1.BeginInvoke(new Form1.InitDeviceDelegate(Form1.SelfRefForm1.InitDeviceInterface), new object[] { 2 });
                //ждем завершения делегата
                asyncControlEnabled.AsyncWaitHandle.WaitOne(Form1.SelfRefForm1.AsyncTimeSpan);

                // The flash runs on its own background thread, in parallel with the message shown
                // next.
                threadControlBackColor.Start(controlStruct);

                // The port never opened, so this path has nothing to close.
                Form1.SelfRefForm1.MessageBoxFunc("Ошибка открытия COM-порта", "Внимание", MessageBoxButtons.OK);

                //закрываем событие потока
                InitDeviceThreadClose.Set();

                return;
            }

            //записываем адрес устройства в класс
            JALRALOR752Class.addressSl = parameters.AddressSl;

            //получаем информацию об устройстве
            if (!JALRALOR752Class.ReadDeviceInfo(JALRALOR752Class.attempt))
            {
                // When ThreadExit is set, shutdown is already underway: the message and the port
                // close are skipped, and StopAllThread closes the port once this thread sets
                // InitDeviceThreadClose.
                if (!ThreadExit.WaitOne(TimeSpan.Zero))
                {
                    Form1.SelfRefForm1.MessageBoxFunc("Ошибка считывания данных об устройстве", "Внимание", MessageBoxButtons.OK);

                    // The port did open, so it is closed again before the form is given state 2,
                    // the same state as an open failure.
                    if (!ModbusClass.ClosePort())
                    {
                        Form1.SelfRefForm1.MessageBoxFunc("Ошибка закрытия COM-порта, перезапустите программу", "Внимание", MessageBoxButtons.OK);
                    }

                    //переименовываем "COM-порт"
                    asyncControlEnabled = Form1.SelfRefForm1.BeginInvoke(new Form1.InitDeviceDelegate(Form1.SelfRefForm1.InitDeviceInterface), new object[] { 2 });
                    //ждем завершения делегата
                    asyncControlEnabled.AsyncWaitHandle.WaitOne(Form1.SelfRefForm1.AsyncTimeSpan);
                }

                //закрываем событие потока
                InitDeviceThreadClose.Set();

                // Each early return sets InitDeviceThreadClose first; otherwise StopAllThread
                // would wait its full 2 seconds on it and report a shutdown error.
                return;
            }

            //считываем содержимое индикатора
            byte[][] rezultBytes;
            // Reads both display rows; rezultBytes is used only when this returns true.
            if (!JALRALOR752Class.ReadDisplayBuffer(out rezultBytes))
            {
                if (!ThreadExit.WaitOne(TimeSpan.Zero))
                {
                    Form1.SelfRefForm1.MessageBoxFunc("Ошибка считывания данных индикатора", "Внимание", MessageBoxButtons.OK);

                    if (!ModbusClass.ClosePort())
                    {
                        Form1.SelfRefForm1.MessageBoxFunc("Ошибка закрытия COM-порта, перезапустите программу", "Внимание", MessageBoxButtons.OK);
                    }

                    //переименовываем "COM-порт"
                    asyncControlEnabled = Form1.SelfRefForm1.BeginInvoke(new Form1.InitDeviceDelegate(Form1.SelfRefForm1.InitDeviceInterface), new object[] { 2 });
                    //ждем завершения делегата
                    asyncControlEnabled.AsyncWaitHandle.WaitOne(Form1.SelfRefForm1.AsyncTimeSpan);
                }

                //закрываем событие потока
                InitDeviceThreadClose.Set();

                return;
            }

            // Assigned only on the success path below.
            string[] resultStrings;

            //считываем режим работы клавиатуры
            if (JALRALOR752Class.ReadStateDevice())
            {
                //декодируем содержимое индикатора
                resultStrings = DecodingCharRalneza(rezultBytes);

                //записываем информацию из индикатора в окно приложения
                asyncControlEnabled = Form1.SelfRefForm1.BeginInvoke(new Form1.DisplayOutDelegate(Form1.SelfRefForm1.DisplayOutInterface), new object[] { resultStrings, 2 });
                // Each wait is bounded by AsyncTimeSpan; if the UI thread is busy for longer, this
                // thread goes on whether or not the update has run.
                asyncControlEnabled.AsyncWaitHandle.WaitOne(Form1.SelfRefForm1.AsyncTimeSpan);

                //переименовываем "COM-порт"
                asyncControlEnabled = Form1.SelfRefForm1.BeginInvoke(new Form1.InitDeviceDelegate(Form1.SelfRefForm1.InitDeviceInterface), new object[] { 1 });
                // State 1 marks a successful connection, after state 0 at the start and in
                // contrast to state 2 on every failure path.
                asyncControlEnabled.AsyncWaitHandle.WaitOne(Form1.SelfRefForm1.AsyncTimeSpan);

                //запускаем поток чтения режим клавиатуры
                Thread threadKeyboardState = new Thread(KeyboardStateThread)
                {
                    Name = "KeyboardStateThread",
                    IsBackground = true
                };

                // KeyboardStateThread keeps running with the port open after this thread ends; its
                // own close event is what StopAllThread waits for then.
                threadKeyboardState.Start();
            }
            else
            {
                if (!ThreadExit.WaitOne(TimeSpan.Zero))
                {
                    // The device answered twice, yet the state read failed, so the port is closed
                    // again and the form set back to state 2.
                    Form1.SelfRefForm1.MessageBoxFunc("Ошибка считывания информации о состоянии устройства", "Внимание", MessageBoxButtons.OK);

                    if (!ModbusClass.ClosePort())
                    {
                        Form1.SelfRefForm1.MessageBoxFunc("Ошибка закрытия COM-порта, перезапустите программу", "Внимание", MessageBoxButtons.OK);
                    }

                    //переименовываем "COM-порт"
                    asyncControlEnabled = Form1.SelfRefForm1.BeginInvoke(new Form1.InitDeviceDelegate(Form1.SelfRefForm1.InitDeviceInterface), new object[] { 2 });
                    //ждем завершения делегата
                    asyncControlEnabled.AsyncWaitHandle.WaitOne(Form1.SelfRefForm1.AsyncTimeSpan);
                }
            }

            //закрываем событие потока
            InitDeviceThreadClose.Set();
        }

        /// <summary>
        /// Функция открытия порта и определения конфигурации устройства
        /// </summary>
        public static void FindDeviceThread(object obj)
        {
            //сбрасываем событие потока
            FindDeviceThreadClose.Reset();

            // Order matters for WaitAny: index 0 is the program-wide exit, index 1 cancels only
            // this search.
            ManualResetEvent[] threadEvents = { ThreadExit, FindDeviceThreadExit };
            // With a zero timeout WaitAny returns WaitHandle.WaitTimeout (258) when neither event
            // is set, which matches neither branch below and lets the sweep continue.
            int eventInd;

            // The form gets state 0 at the start, 1 when a device is found, and 2 on the other
            // endings that are not a program-wide exit.
            IAsyncResult asyncControlEnabled = Form1.SelfRefForm1.BeginInvoke(new Form1.FindDeviceDelegate(Form1.SelfRefForm1.FindDeviceInterface), new object[] { 0 });
            asyncControlEnabled.AsyncWaitHandle.WaitOne(Form1.SelfRefForm1.AsyncTimeSpan);

            //получаем список доступных COM-портов
            string[] portNames;
            // An empty list leads to the no-ports message at the end of this method.
            Form1.SelfRefForm1.GetPortName(out portNames);

            if (portNames.Length > 0)
            {
                //расставляем отклоняемые и ненужные порты в конец списка доступных
                var portOrder = new int[portNames.Length];

                // Starts as the identity order: portOrder[i] = i.
                for (int i = 0; i < portNames.Length; i++)
                {
                    portOrder[i] = i;
                }

                // Swaps COM1 with the last slot so it is tried last; e.g. [COM1, COM3, COM4] gives
                // portOrder [2, 1, 0], trying COM4, COM3, then COM1. If COM1 is already last,
                // nothing changes.
                for (int i = 0; i < portNames.Length; i++)
                {
                    if (portNames[i] == "COM1" && i != (portNames.Length - 1))
                    {
                        portOrder[i] = portNames.Length - 1;
                        portOrder[portNames.Length - 1] = i;
                        continue;
                    }
                }

                // comboBox1 receives the names in their original order, so portOrder[j], an index
                // into portNames, is also the combo index selected for each scanned port.
                asyncControlEnabled = Form1.SelfRefForm1.BeginInvoke(new Form1.ComboBoxItemsDelegate(Form1.SelfRefForm1.ComboBoxItemsInterface), new object[] { Form1.SelfRefForm1.comboBox1, portNames });
                asyncControlEnabled.AsyncWaitHandle.WaitOne(Form1.SelfRefForm1.AsyncTimeSpan);

                //приводим структуру к типу структуры
                int baudRate = (int)obj;

                //перебираем все доступные COM-порты
                for (int j = 0; j < portNames.Length; j++)
                {
                    //открываем порт
                    if (!ModbusClass.OpenPort(portNames[portOrder[j]], baudRate))
                    {
                        // A port that will not open only costs a message; the scan moves on to the
                        // next port.
                        Form1.SelfRefForm1.MessageBoxFunc("Ошибка открытия COM-порта: " + portNames[portOrder[j]], "Внимание", MessageBoxButtons.OK);

                        continue;
                    }

                    //переключаемся на следующий доступный порт
                    asyncControlEnabled = Form1.SelfRefForm1.BeginInvoke(new Form1.ComboBoxSelectIndexDelegate(Form1.SelfRefForm1.ComboBoxSelectIndexInterface), new object[] { Form1.SelfRefForm1.comboBox1, portOrder[j] });
                    // The combo shows the port being scanned before its address sweep starts.
                    asyncControlEnabled.AsyncWaitHandle.WaitOne(Form1.SelfRefForm1.AsyncTimeSpan);

                    //перебираем все возможные адреса устройств
                    for (int i = 1; i <= 255; i++)
                    {
                        // Checked before each address, so a cancel or exit takes effect within one
                        // request.
                        eventInd = ManualResetEvent.WaitAny(threadEvents, TimeSpan.Zero);

                        //если это событие выхода из всех потоков - выходим
                        if (eventInd == 0)
                        {
                            //закрываем событие потока
                            FindDeviceThreadClose.Set();

                            // Returns with the port still open; StopAllThread closes it once
                            // FindDeviceThreadClose is set.
                            return;
                        }

                        //если это событие выхода из этого потока - закрываем порт, переименовываем "Поиск"
                        if (eventInd == 1)
                        {
                            // On a search-only cancel this thread closes the port itself and sets
                            // the form to state 2.
                            if (!ModbusClass.ClosePort())
                            {
                                Form1.SelfRefForm1.MessageBoxFunc("Ошибка закрытия COM-порта: " + portNames[portOrder[j]] + ". Перезапустите программу", "Внимание", MessageBoxButtons.OK);
                            }

                            //переименовываем "COM-порт"
                            asyncControlEnabled = Form1.SelfRefForm1.BeginInvoke(new Form1.FindDeviceDelegate(Form1.SelfRefForm1.FindDeviceInterface), new object[] { 2 });
                            asyncControlEnabled.AsyncWaitHandle.WaitOne(Form1.SelfRefForm1.AsyncTimeSpan);

                            //закрываем событие потока
                            FindDeviceThreadClose.Set();

                            return;
                        }

                        //записываем адрес устройства в класс
                        JALRALOR752Class.addressSl = (byte)i;

                        // The address under test is shown in textBox1 as the sweep advances;
                        // InvariantCulture keeps it as plain digits, 1 to 255.
                        asyncControlEnabled = Form1.SelfRefForm1.BeginInvoke(new Form1.TextBoxTextDelegate(Form1.SelfRefForm1.TextBoxTextInterface), new object[] { Form1.SelfRefForm1.textBox1, i.ToString(CultureInfo.InvariantCulture) });
                        asyncControlEnabled.AsyncWaitHandle.WaitOne(Form1.SelfRefForm1.AsyncTimeSpan);

                        //если нашлось устройство с таким адресом
                        if (JALRALOR752Class.ReadDeviceInfo(1))
                        {
                            //считываем содержимое индикатора
                            byte[][] rezultBytes;
                            // ReadDeviceInfo above is given a single attempt, not
                            // JALRALOR752Class.attempt, so each silent address costs one request.
                            // Once a device answers, any failure from here on ends the whole
                            // search instead of trying more addresses.
                            if (!JALRALOR752Class.ReadDisplayBuffer(out rezultBytes))
                            {
                                if (!ThreadExit.WaitOne(TimeSpan.Zero))
                                {
                                    Form1.SelfRefForm1.MessageBoxFunc("Ошибка считывания данных индикатора", "Внимание", MessageBoxButtons.OK);

                                    if (!ModbusClass.ClosePort())
                                    {
                                        Form1.SelfRefForm1.MessageBoxFunc("Ошибка закрытия COM-порта: " + portNames[portOrder[j]] + ". Перезапустите программу", "Внимание", MessageBoxButtons.OK);
                                    }

                                    //переименовываем "COM-порт"
                                    asyncControlEnabled = Form1.SelfRefForm1.BeginInvoke(new Form1.FindDeviceDelegate(Form1.SelfRefForm1.FindDeviceInterface), new object[] { 2 });
                                    asyncControlEnabled.AsyncWaitHandle.WaitOne(Form1.SelfRefForm1.AsyncTimeSpan);
                                }

                                //закрываем событие потока
                                FindDeviceThreadClose.Set();

                                return;
                            }

                            //считываем режим работы клавиатуры
                            if (JALRALOR752Class.ReadStateDevice())
                            {
                                //декодируем содержимое индикатора
                                string[] resultStrings = DecodingCharRalneza(rezultBytes);

                                //записываем информацию из индикатора в окно приложения
                                asyncControlEnabled = Form1.SelfRefForm1.BeginInvoke(new Form1.DisplayOutDelegate(Form1.SelfRefForm1.DisplayOutInterface), new object[] { resultStrings, 2 });
                                // Both display rows are shown before the form switches to state 1.
                                asyncControlEnabled.AsyncWaitHandle.WaitOne(Form1.SelfRefForm1.AsyncTimeSpan);

                                //переименовываем "Поиск"
                                asyncControlEnabled = Form1.SelfRefForm1.BeginInvoke(new Form1.FindDeviceDelegate(Form1.SelfRefForm1.FindDeviceInterface), new object[] { 1 });
                                asyncControlEnabled.AsyncWaitHandle.WaitOne(Form1.SelfRefForm1.AsyncTimeSpan);

                                //запускаем поток чтения режима клавиатуры
                                Thread threadKeyboardState = new Thread(KeyboardStateThread)
                                {
                                    Name = "KeyboardStateThread",
                                    IsBackground = true
                                };

                                // The port and addressSl stay set to the device just found, for
                                // the keyboard thread and later operations.
                                threadKeyboardState.Start();

                                //закрываем событие потока
                                FindDeviceThreadClose.Set();

                                return;
                            }
                            else
                            {
                                if (!ThreadExit.WaitOne(TimeSpan.Zero))
                                {
                                    Form1.SelfRefForm1.MessageBoxFunc("Ошибка считывания информации о состоянии устройства", "Внимание", MessageBoxButtons.OK);

                                    if (!ModbusClass.ClosePort())
                                    {
                                        Form1.SelfRefForm1.MessageBoxFunc("Ошибка закрытия COM-порта: " + portNames[portOrder[j]] + ". Перезапустите программу", "Внимание", MessageBoxButtons.OK);
                                    }

                                    //переименовываем "COM-порт"
                                    asyncControlEnabled = Form1.SelfRefForm1.BeginInvoke(new Form1.FindDeviceDelegate(Form1.SelfRefForm1.FindDeviceInterface), new object[] { 2 });
                                    asyncControlEnabled.AsyncWaitHandle.WaitOne(Form1.SelfRefForm1.AsyncTimeSpan);
                                }

                                //закрываем событие потока
                                FindDeviceThreadClose.Set();

                                return;
                            }
                        }
                        else
                        {
                            // No answer at this address: only a program-wide exit stops the sweep
                            // here; otherwise the next address is tried.
                            if (ThreadExit.WaitOne(TimeSpan.Zero))
                            {
                                //закрываем событие потока
                                FindDeviceThreadClose.Set();

                                return;
                            }
                        }
                    }

                    // All 255 addresses were silent on this port, so it is closed before the next
                    // port is opened.
                    if (!ModbusClass.ClosePort())
                    {
                        Form1.SelfRefForm1.MessageBoxFunc("Ошибка закрытия COM-порта: " + portNames[portOrder[j]] + ". Перезапустите программу", "Внимание", MessageBoxButtons.OK);
                    }
                }
            }
            else
            {
                // No ports at all; comboBox1 is left as it was and the form gets state 2.
                Form1.SelfRefForm1.MessageBoxFunc("В системе отсутствуют доступные COM-порты", "Внимание", MessageBoxButtons.OK);

                asyncControlEnabled = Form1.SelfRefForm1.BeginInvoke(new Form1.FindDeviceDelegate(Form1.SelfRefForm1.FindDeviceInterface), new object[] { 2 });
                asyncControlEnabled.AsyncWaitHandle.WaitOne(Form1.SelfRefForm1.AsyncTimeSpan);

                //закрываем событие потока
                FindDeviceThreadClose.Set();

                return;
            }

            // Reached only after every port was tried without a hit, and each opened port has been
            // closed again by then.
            Form1.SelfRefForm1.MessageBoxFunc("Устройство не найдено", "Внимание", MessageBoxButtons.OK);

            //переименовываем "Поиск"
            asyncControlEnabled = Form1.SelfRefForm1.BeginInvoke(new Form1.FindDeviceDelegate(Form1.SelfRefForm1.FindDeviceInterface), new object[] { 2 });
            asyncControlEnabled.AsyncWaitHandle.WaitOne(Form1.SelfRefForm1.AsyncTimeSpan);

            //закрываем событие потока
            FindDeviceThreadClose.Set();
        }

        /// <summary>
        /// Фунция чтения режима клавиатуры
        /// </summary>
        public static void KeyboardStateThread()
        {
            // Runs until ThreadExit or three failed queries in a row; it takes no parameter and
            // works with the address and port already set up.
            KeyboardStateThreadClose.Reset();

            // Counts consecutive failed keyboard queries; any success puts it back to 0.
            int nAnswer = 0;

            // Per-key tick counters: a key's panel stays blue until its counter reaches 6.
            byte k1KeyboardState = 0;
            byte o1KeyboardState = 0;
            byte enterKeyboardState = 0;
            byte shiftKeyboardState = 0;
            byte ctrlKeyboardState = 0;

            // Set while a key's panel is blue; only then does its counter advance.
            bool flagk1 = false;
            bool flago1 = false;
            bool flagEnter = false;
            bool flagShift = false;
            bool flagCtrl = false;

            while (true)
            {
                // The 100 ms wait on ThreadExit is both the polling interval and the exit check.
                if (ThreadExit.WaitOne(TimeSpan.FromMilliseconds(100)))
                {
                    break;
                }

                // No query while SetBaudRateThread or SetAddressSlThread is running, since they
                // change the rate and address this query relies on; the tick counters below still
                // advance during that time.
                if (SetBaudRateThreadClose.WaitOne(TimeSpan.Zero) && SetAddressSlThreadClose.WaitOne(TimeSpan.Zero))
                {
                    //запрашиваем состояние кнопок клавиатуры
                    byte keyboardState;
                    if (JALRALOR752Class.GetStateKeyboard(out keyboardState))
                    {
                        nAnswer = 0;

                        // Only an exact single-bit value matches a case; 0 or a value with two
                        // bits set, e.g. 0x03, leaves every panel as it is.
                        switch (keyboardState)
                        {
                            //кнопка k1
                            case 0x01:
                                {
                                    IAsyncResult asyncControlEnabled = Form1.SelfRefForm1.BeginInvoke(new Form1.PanelBackColorDelegate(Form1.SelfRefForm1.PanelBackColorInterface), new object[] { Form1.SelfRefForm1.panel7, Form1.SelfRefForm1.BlueColor });
                                    asyncControlEnabled.AsyncWaitHandle.WaitOne(Form1.SelfRefForm1.AsyncTimeSpan);

                                    // A repeat press restarts the count, so the panel stays blue
                                    // for 6 ticks after the last press seen.
                                    k1KeyboardState = 0;

                                    flagk1 = true;

                                    break;
                                }

                            //кнопка o1
                            case 0x02:
                                {
                                    IAsyncResult asyncControlEnabled = Form1.SelfRefForm1.BeginInvoke(new Form1.PanelBackColorDelegate(Form1.SelfRefForm1.PanelBackColorInterface), new object[] { Form1.SelfRefForm1.panel10, Form1.SelfRefForm1.BlueColor });
                                    asyncControlEnabled.AsyncWaitHandle.WaitOne(Form1.SelfRefForm1.AsyncTimeSpan);

                                    o1KeyboardState = 0;

                                    flago1 = true;

                                    break;
                                }

                            //кнопка Enter
                            case 0x04:
                                {
                                    IAsyncResult asyncControlEnabled = Form1.SelfRefForm1.BeginInvoke(new Form1.PanelBackColorDelegate(Form1.SelfRefForm1.PanelBackColorInterface), new object[] { Form1.SelfRefForm1.panel11, Form1.SelfRefForm1.BlueColor });
                                    asyncControlEnabled.AsyncWaitHandle.WaitOne(Form1.SelfRefForm1.AsyncTimeSpan);

                                    enterKeyboardState = 0;

                                    flagEnter = true;

                                    break;
                                }

                            //кнопка Shift
                            case 0x08:
                                {
                                    IAsyncResult asyncControlEnabled = Form1.SelfRefForm1.BeginInvoke(new Form1.PanelBackColorDelegate(Form1.SelfRefForm1.PanelBackColorInterface), new object[] { Form1.SelfRefForm1.panel8, Form1.SelfRefForm1.BlueColor });
                                    asyncControlEnabled.AsyncWaitHandle.WaitOne(Form1.SelfRefForm1.AsyncTimeSpan);

                                    shiftKeyboardState = 0;

                                    flagShift = true;

                                    break;
                                }

                            //кнопка Ctrl
                            case 0x10:
                                {
                                    IAsyncResult asyncControlEnabled = Form1.SelfRefForm1.BeginInvoke(new Form1.PanelBackColorDelegate(Form1.SelfRefForm1.PanelBackColorInterface), new object[] { Form1.SelfRefForm1.panel9, Form1.SelfRefForm1.BlueColor });
                                    asyncControlEnabled.AsyncWaitHandle.WaitOne(Form1.SelfRefForm1.AsyncTimeSpan);

                                    ctrlKeyboardState = 0;

                                    flagCtrl = true;

                                    break;
                                }
                        }
                    }
                    else
                    {
                        // A failed query during shutdown ends the loop quietly instead of counting
                        // toward the lost-link limit.
                        if (ThreadExit.WaitOne(TimeSpan.Zero))
                        {
                            break;
                        }

                        nAnswer++;

                        //если пришло 3 отрицательных ответа
                        if (nAnswer == 3)
                        {
                            // If the parameter form is marked as shown, it is closed on the UI
                            // thread and the flag cleared before the lost-link message appears.
                            if (Form1.SelfRefForm1.parametrFormShowFlag)
                            {
                                IAsyncResult asyncForm3Close = Form1.SelfRefForm1.BeginInvoke(new Form1.Form3CloseDelegate(Form1.SelfRefForm1.Form3CloseInterface), new object[] { });
                                asyncForm3Close.AsyncWaitHandle.WaitOne(Form1.SelfRefForm1.AsyncTimeSpan);

                                Form1.SelfRefForm1.parametrFormShowFlag = false;
                            }

                            Form1.SelfRefForm1.MessageBoxFunc("Потеряна связь с устройством", "Внимание", MessageBoxButtons.OK);

                            // Signalled before StopAllThread starts, because StopAllThread waits
                            // on this event; left reset, it would time out after 2 seconds and
                            // report a failed shutdown.
                            KeyboardStateThreadClose.Set();

                            Thread threadStopAll = new Thread(StopAllThread)
                            {
                                Name = "StopAllThread",
                                IsBackground = true
                            };

                            // false makes StopAllThread restore the form and clear ThreadExit
                            // afterwards, so the program can connect again.
                            threadStopAll.Start(false);

                            return;
                        }
                    }
                }

                // Each loop adds one tick to every active key, the tick in which the key was seen
                // included. Example: k1 seen on a poll sets its counter to 0 and then 1; five more
                // polls bring it to 6 and turn panel7 gray, about 600 ms plus query time.
                if (flagk1)
                {
                    k1KeyboardState++;
                }

                if (flago1)
                {
                    o1KeyboardState++;
                }

                if (flagEnter)
                {
                    enterKeyboardState++;
                }

                if (flagShift)
                {
                    shiftKeyboardState++;
                }

                if (flagCtrl)
                {
                    ctrlKeyboardState++;
                }

                // Counters never pass 6, since they move only while the flag is set and return to
                // 0 when it clears, so the byte cannot overflow.
                if (k1KeyboardState >= 6)
                {
                    if (flagk1)
                    {
                        IAsyncResult asyncControlEnabled = Form1.SelfRefForm1.BeginInvoke(new Form1.PanelBackColorDelegate(Form1.SelfRefForm1.PanelBackColorInterface), new object[] { Form1.SelfRefForm1.panel7, Form1.SelfRefForm1.GrayColor });
                        asyncControlEnabled.AsyncWaitHandle.WaitOne(Form1.SelfRefForm1.AsyncTimeSpan);

                        flagk1 = false;

                        k1KeyboardState = 0;
                    }
                }

                if (o1KeyboardState >= 6)
                {
                    if (flago1)
                    {
                        IAsyncResult asyncControlEnabled = Form1.SelfRefForm1.BeginInvoke(new Form1.PanelBackColorDelegate(Form1.SelfRefForm1.PanelBackColorInterface), new object[] { Form1.SelfRefForm1.panel10, Form1.SelfRefForm1.GrayColor });
                        asyncControlEnabled.AsyncWaitHandle.WaitOne(Form1.SelfRefForm1.AsyncTimeSpan);

                        flago1 = false;

                        o1KeyboardState = 0;
                    }
                }

                if (enterKeyboardState >= 6)
                {
                    if (flagEnter)
                    {
                        IAsyncResult asyncControlEnabled = Form1.SelfRefForm1.BeginInvoke(new Form1.PanelBackColorDelegate(Form1.SelfRefForm1.PanelBackColorInterface), new object[] { Form1.SelfRefForm1.panel11, Form1.SelfRefForm1.GrayColor });
                        asyncControlEnabled.AsyncWaitHandle.WaitOne(Form1.SelfRefForm1.AsyncTimeSpan);

                        flagEnter = false;

                        enterKeyboardState = 0;
                    }
                }

                if (shiftKeyboardState >= 6)
                {
                    if (flagShift)
                    {
                        IAsyncResult asyncControlEnabled = Form1.SelfRefForm1.BeginInvoke(new Form1.PanelBackColorDelegate(Form1.SelfRefForm1.PanelBackColorInterface), new object[] { Form1.SelfRefForm1.panel8, Form1.SelfRefForm1.GrayColor });
                        asyncControlEnabled.AsyncWaitHandle.WaitOne(Form1.SelfRefForm1.AsyncTimeSpan);

                        flagShift = false;

                        shiftKeyboardState = 0;
                    }
                }

                if (ctrlKeyboardState >= 6)
                {
                    if (flagCtrl)
                    {
                        IAsyncResult asyncControlEnabled = Form1.SelfRefForm1.BeginInvoke(new Form1.PanelBackColorDelegate(Form1.SelfRefForm1.PanelBackColorInterface), new object[] { Form1.SelfRefForm1.panel9, Form1.SelfRefForm1.GrayColor });
                        asyncControlEnabled.AsyncWaitHandle.WaitOne(Form1.SelfRefForm1.AsyncTimeSpan);

                        flagCtrl = false;

                        ctrlKeyboardState = 0;
                    }
                }
            }

            // Reached only through break, on ThreadExit.
            KeyboardStateThreadClose.Set();
        }

        /// <summary>
        /// Функция установки параметров вывода информации в индикатор
        /// </summary>
        public static void SetParametrThread(object obj)
        {
            SetParametrThreadClose.Reset();

            //приводим структуру к типу структуры
            ControlAndValueStruct parameters = (ControlAndValueStruct)obj;

            // Value is cast to byte, keeping its low 8 bits; a successful SetParametr is confirmed
            // by ReadStateDevice before the control is enabled again.
            if (JALRALOR752Class.SetParametr((byte)parameters.Value))
            {
                //проверяем состояние клавиатуры
                if (JALRALOR752Class.ReadStateDevice())
                {
                    //включение кнопки
                    IAsyncResult asyncControlEnabled = Form1.SelfRefForm1.BeginInvoke(new Form1.EnabledInterfaceDelegate(Form1.SelfRefForm1.EnabledInterface), new object[] { parameters.Control, 1 });
                    asyncControlEnabled.AsyncWaitHandle.WaitOne(Form1.SelfRefForm1.AsyncTimeSpan);

                    SetParametrThreadClose.Set();

                    return;
                }
                else
                {
                    // Every failure path re-enables the control too, unless ThreadExit is set, in
                    // which case nothing touches the form.
                    if (!ThreadExit.WaitOne(TimeSpan.Zero))
                    {
                        IAsyncResult asyncControlEnabled = Form1.SelfRefForm1.BeginInvoke(new Form1.EnabledInterfaceDelegate(Form1.SelfRefForm1.EnabledInterface), new object[] { parameters.Control, 1 });
                        asyncControlEnabled.AsyncWaitHandle.WaitOne(Form1.SelfRefForm1.AsyncTimeSpan);

                        Form1.SelfRefForm1.MessageBoxFunc("Ошибка выполнения операции", "Внимание", MessageBoxButtons.OK);
                    }
                }
            }
            else
            {
                if (!ThreadExit.WaitOne(TimeSpan.Zero))
                {
                    IAsyncResult asyncControlEnabled = Form1.SelfRefForm1.BeginInvoke(new Form1.EnabledInterfaceDelegate(Form1.SelfRefForm1.EnabledInterface), new object[] { parameters.Control, 1 });
                    asyncControlEnabled.AsyncWaitHandle.WaitOne(Form1.SelfRefForm1.AsyncTimeSpan);

                    Form1.SelfRefForm1.MessageBoxFunc("Ошибка выполнения операции", "Внимание", MessageBoxButtons.OK);
                }
            }

            SetParametrThreadClose.Set();
        }

        /// <summary>
        /// Функция очистки индикатора
        /// </summary>
        public static void ClearDisplayBufferThread(object obj)
        {
            ClearDisplayBufferThreadClose.Reset();

            //приводим структуру к типу структуры
            ControlAndValueStruct parameters = (ControlAndValueStruct)obj;

            // The clear is sent as SetParametr with Value; the display is then read back, so the
            // form shows what the device now holds rather than assuming it is blank.
            if (JALRALOR752Class.SetParametr((byte)parameters.Value))
            {
                //считываем информацию из индикатора
                byte[][] rezultBytes;
                if (JALRALOR752Class.ReadDisplayBuffer(out rezultBytes))
                {
                    //декодируем содержимое индикатора
                    string[] resultStrings = DecodingCharRalneza(rezultBytes);

                    //обновляем информацию из индикатора в окне приложения
                    IAsyncResult asyncControlEnabled = Form1.SelfRefForm1.BeginInvoke(new Form1.DisplayOutDelegate(Form1.SelfRefForm1.DisplayOutInterface), new object[] { resultStrings, 2 });
                    // Both rows are refreshed (argument 2) before the control is enabled again.
                    asyncControlEnabled.AsyncWaitHandle.WaitOne(Form1.SelfRefForm1.AsyncTimeSpan);

                    //включение кнопки
                    asyncControlEnabled = Form1.SelfRefForm1.BeginInvoke(new Form1.EnabledInterfaceDelegate(Form1.SelfRefForm1.EnabledInterface), new object[] { parameters.Control, 1 });
                    asyncControlEnabled.AsyncWaitHandle.WaitOne(Form1.SelfRefForm1.AsyncTimeSpan);

                    ClearDisplayBufferThreadClose.Set();

                    return;
                }
                else
                {
                    // Read-back failed after the clear was accepted; the control is still
                    // re-enabled so the user can retry.
                    if (!ThreadExit.WaitOne(TimeSpan.Zero))
                    {
                        IAsyncResult asyncControlEnabled = Form1.SelfRefForm1.BeginInvoke(new Form1.EnabledInterfaceDelegate(Form1.SelfRefForm1.EnabledInterface), new object[] { parameters.Control, 1 });
                        asyncControlEnabled.AsyncWaitHandle.WaitOne(Form1.SelfRefForm1.AsyncTimeSpan);

                        Form1.SelfRefForm1.MessageBoxFunc("Ошибка выполнения операции", "Внимание", MessageBoxButtons.OK);
                    }
                }
            }
            else
            {
                if (!ThreadExit.WaitOne(TimeSpan.Zero))
                {
                    IAsyncResult asyncControlEnabled = Form1.SelfRefForm1.BeginInvoke(new Form1.EnabledInterfaceDelegate(Form1.SelfRefForm1.EnabledInterface), new object[] { parameters.Control, 1 });
                    asyncControlEnabled.AsyncWaitHandle.WaitOne(Form1.SelfRefForm1.AsyncTimeSpan);

                    Form1.SelfRefForm1.MessageBoxFunc("Ошибка выполнения операции", "Внимание", MessageBoxButtons.OK);
                }
            }

            ClearDisplayBufferThreadClose.Set();
        }

        /// <summary>
        /// Функция чтения содержимого индикатора
        /// </summary>
        public static void ReadDisplayBufferThread()
        {
            ReadDisplayBufferThreadClose.Reset();

            //считываем информацию из индикатора
            byte[][] rezultBytes;
            // Takes no parameter and always reads both rows.
            if (JALRALOR752Class.ReadDisplayBuffer(out rezultBytes))
            {
                //декодируем содержимое индикатора
                string[] resultStrings = DecodingCharRalneza(rezultBytes);

                //обновляем информацию из индикатора в окне приложения
                IAsyncResult asyncControlEnabled = Form1.SelfRefForm1.BeginInvoke(new Form1.DisplayOutDelegate(Form1.SelfRefForm1.DisplayOutInterface), new object[] { resultStrings, 2 });
                asyncControlEnabled.AsyncWaitHandle.WaitOne(Form1.SelfRefForm1.AsyncTimeSpan);

                // DisplayControlsEnabledInterface is called on both outcomes; on failure textBox3
                // and textBox4 also flash red for 800 ms.
                asyncControlEnabled = Form1.SelfRefForm1.BeginInvoke(new Form1.DisplayControlsEnabledDelegate(Form1.SelfRefForm1.DisplayControlsEnabledInterface), new object[] { });
                asyncControlEnabled.AsyncWaitHandle.WaitOne(Form1.SelfRefForm1.AsyncTimeSpan);

                ReadDisplayBufferThreadClose.Set();

                return;
            }
            else
            {
                if (!ThreadExit.WaitOne(TimeSpan.Zero))
                {
                    IAsyncResult asyncControlEnabled = Form1.SelfRefForm1.BeginInvoke(new Form1.DisplayControlsEnabledDelegate(Form1.SelfRefForm1.DisplayControlsEnabledInterface), new object[] { });
                    asyncControlEnabled.AsyncWaitHandle.WaitOne(Form1.SelfRefForm1.AsyncTimeSpan);

                    Form1.ControlBackColorStruct controlStruct = new Form1.ControlBackColorStruct()
                    {
                        Control = new Control[] { Form1.SelfRefForm1.textBox3, Form1.SelfRefForm1.textBox4 },
                        DefaultColor = Form1.SelfRefForm1.WhiteColor,
                        NewColor = Form1.SelfRefForm1.RedColor,
                        TimeSpan = TimeSpan.FromMilliseconds(800),
                    };

                    Thread threadControlBackColor = new Thread(Form1.SelfRefForm1.ControlBackColorThread)
                    {
                        Name = "ControlBackColorThread",
                        IsBackground = true
                    };

                    threadControlBackColor.Start(controlStruct);

                    Form1.SelfRefForm1.MessageBoxFunc("Ошибка считывания содержимого индикатора", "Внимание", MessageBoxButtons.OK);
                }
            }

            ReadDisplayBufferThreadClose.Set();
        }

        /// <summary>
        /// Функция записи в содержимого индикатора - параметр 1
        /// </summary>
        public static void WriteDisplayBuffer1Thread(object obj)
        {
            WriteDisplayBuffer1ThreadClose.Reset();

            byte[] Data_byte;
            // Always 20 characters, one display row, whatever the input length.
            char[] Data_char = new char[20];

            //приводим структуру к типу структуры
            Main.WriteDisplayBuffer1Struct parameters = (Main.WriteDisplayBuffer1Struct)obj;

            // NewColor is left out here and set just before Start: blue on success, red on
            // failure.
            Form1.ControlBackColorStruct controlStruct = new Form1.ControlBackColorStruct
            {
                Control = new Control[] { parameters.Control },
                DefaultColor = Form1.SelfRefForm1.WhiteColor,
                TimeSpan = TimeSpan.FromMilliseconds(800),
            };

            Thread threadControlBackColor = new Thread(Form1.SelfRefForm1.ControlBackColorThread)
            {
                Name = "ControlBackColorThread",
                IsBackground = true
            };


            // Longer text is cut: a 25-character string keeps its first 20.
            if (parameters.Data.Length > 20)
            {
                for (int i = 0; i < 20; i++)
                {
                    Data_char[i] = parameters.Data[i];
                }
            }
            else
            {
                for (int i = 0; i < parameters.Data.Length; i++)
                {
                    Data_char[i] = parameters.Data[i];
                }

                // Shorter text is padded: "ABC" becomes ABC followed by 17 spaces, so the whole
                // device row is overwritten.
                for (int i = parameters.Data.Length; i < 20; i++)
                {
                    Data_char[i] = ' ';
                }
            }

            // Yields exactly 20 bytes, one per padded character.
            Data_byte = EncodingCharRalneza(new string(Data_char));

            //записываем информацию из информационного поля
            if (JALRALOR752Class.WriteDisplayBuffer(parameters.StringNumber, Data_byte))
            {
                //считываем информацию из индикатора
                byte[][] rezultBytes;
                // Reads back what the device holds and shows that, so the form reflects the device
                // rather than the typed text; characters with no code appear as spaces.
                if (JALRALOR752Class.ReadDisplayBuffer(out rezultBytes))
                {
                    //декодируем содержимое индикатора
                    string[] resultStrings = DecodingCharRalneza(rezultBytes);

                    //обновляем информацию из индикатора в окне приложения
                    IAsyncResult asyncControlEnabled = Form1.SelfRefForm1.BeginInvoke(new Form1.DisplayOutDelegate(Form1.SelfRefForm1.DisplayOutInterface), new object[] { resultStrings, parameters.StringNumber });
                    asyncControlEnabled.AsyncWaitHandle.WaitOne(Form1.SelfRefForm1.AsyncTimeSpan);

                    //включение кнопки
                    asyncControlEnabled = Form1.SelfRefForm1.BeginInvoke(new Form1.EnabledInterfaceDelegate(Form1.SelfRefForm1.EnabledInterface), new object[] { parameters.Control, 1 });
                    asyncControlEnabled.AsyncWaitHandle.WaitOne(Form1.SelfRefForm1.AsyncTimeSpan);

                    controlStruct.NewColor = Form1.SelfRefForm1.BlueColor;
                    // The flash thread is started in at most one branch, since a Thread object can
                    // run only once.
                    threadControlBackColor.Start(controlStruct);

                    WriteDisplayBuffer1ThreadClose.Set();

                    return;
                }
                else
                {
                    if (!ThreadExit.WaitOne(TimeSpan.Zero))
                    {
                        IAsyncResult asyncControlEnabled = Form1.SelfRefForm1.BeginInvoke(new Form1.EnabledInterfaceDelegate(Form1.SelfRefForm1.EnabledInterface), new object[] { parameters.Control, 1 });
                        asyncControlEnabled.AsyncWaitHandle.WaitOne(Form1.SelfRefForm1.AsyncTimeSpan);

                        controlStruct.NewColor = Form1.SelfRefForm1.RedColor;
                        threadControlBackColor.Start(controlStruct);

                        Form1.SelfRefForm1.MessageBoxFunc("Ошибка выполнения операции", "Внимание", MessageBoxButtons.OK);
                    }
                }
            }
            else
            {
                if (!ThreadExit.WaitOne(TimeSpan.Zero))
                {
                    IAsyncResult asyncControlEnabled = Form1.SelfRefForm1.BeginInvoke(new Form1.EnabledInterfaceDelegate(Form1.SelfRefForm1.EnabledInterface), new object[] { parameters.Control, 1 });
                    asyncControlEnabled.AsyncWaitHandle.WaitOne(Form1.SelfRefForm1.AsyncTimeSpan);

                    controlStruct.NewColor = Form1.SelfRefForm1.RedColor;
                    threadControlBackColor.Start(controlStruct);

                    Form1.SelfRefForm1.MessageBoxFunc("Ошибка выполнения операции", "Внимание", MessageBoxButtons.OK);
                }
            }

            WriteDisplayBuffer1ThreadClose.Set();
        }

        /// <summary>
        /// Функция записи в содержимого индикатора - параметр 2
        /// </summary>
        public static void WriteDisplayBuffer2Thread(object obj)
        {
            WriteDisplayBuffer2ThreadClose.Reset();

            byte[] Data_byte;
            byte[][] rezultBytes;
            string[] resultStrings;

            //приводим структуру к типу структуры
            Main.WriteDisplayBuffer2Struct parameters = (Main.WriteDisplayBuffer2Struct)obj;

            // The flash goes to textBox8 and textBox11 whatever parameters.Control is.
            Form1.ControlBackColorStruct controlStruct = new Form1.ControlBackColorStruct()
            {
                Control = new Control[] { Form1.SelfRefForm1.textBox8, Form1.SelfRefForm1.textBox11 },
                DefaultColor = Form1.SelfRefForm1.WhiteColor,
                TimeSpan = TimeSpan.FromMilliseconds(800),
            };

            Thread threadControlBackColor = new Thread(Form1.SelfRefForm1.ControlBackColorThread)
            {
                Name = "ControlBackColorThread",
                IsBackground = true
            };

            // && short-circuits: SetParametr(1) is sent only when clearDisplayBeforeWriteFlag is
            // set, and its failure aborts before any data is written.
            if (Form1.SelfRefForm1.clearDisplayBeforeWriteFlag && !JALRALOR752Class.SetParametr(1))
            {
                if (!ThreadExit.WaitOne(TimeSpan.Zero))
                {
                    IAsyncResult asyncControlEnabled = Form1.SelfRefForm1.BeginInvoke(new Form1.EnabledInterfaceDelegate(Form1.SelfRefForm1.EnabledInterface), new object[] { parameters.Control, 1 });
                    asyncControlEnabled.AsyncWaitHandle.WaitOne(Form1.SelfRefForm1.AsyncTimeSpan);

                    controlStruct.NewColor = Form1.SelfRefForm1.RedColor;
                    threadControlBackColor.Start(controlStruct);

                    Form1.SelfRefForm1.MessageBoxFunc("Ошибка выполнения операции", "Внимание", MessageBoxButtons.OK);
                }

                WriteDisplayBuffer2ThreadClose.Set();

                return;
            }

            //теги записи для информационного поля
            if (parameters.Data.Length <= 40)
            {
                // Up to 40 characters are encoded as they are, without padding.
                Data_byte = EncodingCharRalneza(parameters.Data);
            }
            else
            {
                // Longer text keeps only its first 40 characters.
                char[] Data_char = new char[40];

                for (int i = 0; i < 40; i++)
                {
                    Data_char[i] = parameters.Data[i];
                }

                // Either branch leaves Data_byte for the write below, which also sends the static
                // parametrForWriteDisplay as it stands at that moment.
                Data_byte = EncodingCharRalneza(new string(Data_char));
            }

            //записываем информацию из информационного поля
            if (JALRALOR752Class.WriteDisplayBuffer(parameters.Position, parameters.Count, parametrForWriteDisplay, Data_byte))
            {
                //считываем информацию из индикатора
                if (JALRALOR752Class.ReadDisplayBuffer(out rezultBytes))
                {
                    //считываем режим работы клавиатуры
                    if (JALRALOR752Class.ReadStateDevice())
                    {
                        //декодируем содержимое индикатора
                        resultStrings = DecodingCharRalneza(rezultBytes);

                        //обновляем содержимое индикатора
                        IAsyncResult asyncControlEnabled = Form1.SelfRefForm1.BeginInvoke(new Form1.DisplayOutDelegate(Form1.SelfRefForm1.DisplayOutInterface), new object[] { resultStrings, 2 });
                        // Success needs the write, the read-back and ReadStateDevice all to pass;
                        // only then are both rows refreshed and the flash turned blue.
                        asyncControlEnabled.AsyncWaitHandle.WaitOne(Form1.SelfRefForm1.AsyncTimeSpan);

                        //включение кнопки
                        asyncControlEnabled = Form1.SelfRefForm1.BeginInvoke(new Form1.EnabledInterfaceDelegate(Form1.SelfRefForm1.EnabledInterface), new object[] { parameters.Control, 1 });
                        asyncControlEnabled.AsyncWaitHandle.WaitOne(Form1.SelfRefForm1.AsyncTimeSpan);

                        controlStruct.NewColor = Form1.SelfRefForm1.BlueColor;
                        threadControlBackColor.Start(controlStruct);

                        WriteDisplayBuffer2ThreadClose.Set();

                        return;
                    }
                    else
                    {
                        if (!ThreadExit.WaitOne(TimeSpan.Zero))
                        {
                            //включение кнопки
                            IAsyncResult asyncControlEnabled = Form1.SelfRefForm1.BeginInvoke(new Form1.EnabledInterfaceDelegate(Form1.SelfRefForm1.EnabledInterface), new object[] { parameters.Control, 1 });
                            asyncControlEnabled.AsyncWaitHandle.WaitOne(Form1.SelfRefForm1.AsyncTimeSpan);

                            controlStruct.NewColor = Form1.SelfRefForm1.RedColor;
                            threadControlBackColor.Start(controlStruct);

                            Form1.SelfRefForm1.MessageBoxFunc("Ошибка выполнения операции", "Внимание", MessageBoxButtons.OK);
                        }
                    }
                }
                else
                {
                    if (!ThreadExit.WaitOne(TimeSpan.Zero))
                    {
                        IAsyncResult asyncControlEnabled = Form1.SelfRefForm1.BeginInvoke(new Form1.EnabledInterfaceDelegate(Form1.SelfRefForm1.EnabledInterface), new object[] { parameters.Control, 1 });
                        asyncControlEnabled.AsyncWaitHandle.WaitOne(Form1.SelfRefForm1.AsyncTimeSpan);

                        controlStruct.NewColor = Form1.SelfRefForm1.RedColor;
                        threadControlBackColor.Start(controlStruct);

                        Form1.SelfRefForm1.MessageBoxFunc("Ошибка выполнения операции", "Внимание", MessageBoxButtons.OK);
                    }
                }
            }
            else
            {
                if (!ThreadExit.WaitOne(TimeSpan.Zero))
                {
                    IAsyncResult asyncControlEnabled = Form1.SelfRefForm1.BeginInvoke(new Form1.EnabledInterfaceDelegate(Form1.SelfRefForm1.EnabledInterface), new object[] { parameters.Control, 1 });
                    asyncControlEnabled.AsyncWaitHandle.WaitOne(Form1.SelfRefForm1.AsyncTimeSpan);

                    controlStruct.NewColor = Form1.SelfRefForm1.RedColor;
                    threadControlBackColor.Start(controlStruct);

                    Form1.SelfRefForm1.MessageBoxFunc("Ошибка выполнения операции", "Внимание", MessageBoxButtons.OK);
                }
            }

            WriteDisplayBuffer2ThreadClose.Set();
        }

        /// <summary>
        /// Функция смены адреса устройства
        /// </summary>
        public static void SetAddressSlThread(object obj)
        {
            SetAddressSlThreadClose.Reset();

            //приводим структуру к типу структуры
            Main.ControlAndValueStruct parameters = (Main.ControlAndValueStruct)obj;

            // Flash on the control that started the change, blue or red depending on the outcome.
            Form1.ControlBackColorStruct controlStruct = new Form1.ControlBackColorStruct()
            {
                Control = new Control[] { parameters.Control },
                DefaultColor = Form1.SelfRefForm1.WhiteColor,
                TimeSpan = TimeSpan.FromMilliseconds(800),
            };

            Thread threadControlBackColor = new Thread(Form1.SelfRefForm1.ControlBackColorThread)
            {
                Name = "ControlBackColorThread",
                IsBackground = true
            };

            // The (byte) cast keeps the low 8 bits in the default unchecked context, so 300 would
            // become 44.
            if (JALRALOR752Class.SetAddressSl((byte)parameters.Value))
            {
                // Updated only after the device accepts the new address, so later requests, the
                // keyboard poll included, go to it; on failure the old address stays in use.
                JALRALOR752Class.addressSl = (byte)parameters.Value;

                //записываем информацию в текстовые поля
                IAsyncResult asyncControlEnabled = Form1.SelfRefForm1.BeginInvoke(new Form1.TextBoxTextDelegate(Form1.SelfRefForm1.TextBoxTextInterface), new object[] { Form1.SelfRefForm1.textBox1, ((byte)parameters.Value).ToString(CultureInfo.InvariantCulture) });
                asyncControlEnabled.AsyncWaitHandle.WaitOne(Form1.SelfRefForm1.AsyncTimeSpan);

                // Both textBox1 and textBox2 show the new address.
                asyncControlEnabled = Form1.SelfRefForm1.BeginInvoke(new Form1.TextBoxTextDelegate(Form1.SelfRefForm1.TextBoxTextInterface), new object[] { Form1.SelfRefForm1.textBox2, ((byte)parameters.Value).ToString(CultureInfo.InvariantCulture) });
                asyncControlEnabled.AsyncWaitHandle.WaitOne(Form1.SelfRefForm1.AsyncTimeSpan);

                //включение кнопки
                asyncControlEnabled = Form1.SelfRefForm1.BeginInvoke(new Form1.EnabledInterfaceDelegate(Form1.SelfRefForm1.EnabledInterface), new object[] { parameters.Control, 1 });
                asyncControlEnabled.AsyncWaitHandle.WaitOne(Form1.SelfRefForm1.AsyncTimeSpan);

                controlStruct.NewColor = Form1.SelfRefForm1.BlueColor;
                threadControlBackColor.Start(controlStruct);

                SetAddressSlThreadClose.Set();

                return;
            }
            else
            {
                if (!ThreadExit.WaitOne(TimeSpan.Zero))
                {
                    IAsyncResult asyncControlEnabled = Form1.SelfRefForm1.BeginInvoke(new Form1.EnabledInterfaceDelegate(Form1.SelfRefForm1.EnabledInterface), new object[] { parameters.Control, 1 });
                    asyncControlEnabled.AsyncWaitHandle.WaitOne(Form1.SelfRefForm1.AsyncTimeSpan);

                    controlStruct.NewColor = Form1.SelfRefForm1.RedColor;
                    threadControlBackColor.Start(controlStruct);

                    Form1.SelfRefForm1.MessageBoxFunc("Ошибка выполнения операции", "Внимание", MessageBoxButtons.OK);
                }
            }

            SetAddressSlThreadClose.Set();
        }

        /// <summary>
        /// Функция смены скорости работы устройства
        /// </summary>
        public static void SetBaudRateThread(object obj)
        {
            SetBaudRateThreadClose.Reset();

            // Stays 0, the code for 2400, when Value matches no case below.
            byte baudRateCode = 0;

            // Saved so it can be put back if the device stops answering at the new rate.
            int currentBaudRate = ModbusClass.BaudRate;

            //приводим структуру к типу структуры
            Main.ControlAndValueStruct parameters = (Main.ControlAndValueStruct)obj;

            Form1.ControlBackColorStruct controlStruct = new Form1.ControlBackColorStruct()
            {
                Control = new Control[] { parameters.Control },
                DefaultColor = Form1.SelfRefForm1.WhiteColor,
                TimeSpan = TimeSpan.FromMilliseconds(800),
            };

            Thread threadControlBackColor = new Thread(Form1.SelfRefForm1.ControlBackColorThread)
            {
                Name = "ControlBackColorThread",
                IsBackground = true
            };

            // Maps bits per second to the device code: 2400 is 0, 4800 is 1, 9600 is 2, 19200 is
            // 3, 38400 is 4, 57600 is 5, 115200 is 6; e.g. 19200 sends 3.
            switch (parameters.Value)
            {
                case 2400:
                    {
                        baudRateCode = 0;

                        break;
                    }

                case 4800:
                    {
                        baudRateCode = 1;

                        break;
                    }

                case 9600:
                    {
                        baudRateCode = 2;

                        break;
                    }

                case 19200:
                    {
                        baudRateCode = 3;

                        break;
                    }

                case 38400:
                    {
                        baudRateCode = 4;

                        break;
                    }

                case 57600:
                    {
                        baudRateCode = 5;

                        break;
                    }

                case 115200:
                    {
                        baudRateCode = 6;

                        break;
                    }
            }

            if (JALRALOR752Class.SetBaudRate(baudRateCode))
            {
                // The host side moves to the new rate before checking that the device still
                // answers.
                ModbusClass.BaudRate = parameters.Value;

                //получаем информацию об устройстве
                if (JALRALOR752Class.ReadDeviceInfo(JALRALOR752Class.attempt))
                {
                    //записываем информацию в выпадающий список
                    IAsyncResult asyncControlEnabled = Form1.SelfRefForm1.BeginInvoke(new Form1.ComboBoxSelectIndexDelegate(Form1.SelfRefForm1.ComboBoxSelectIndexInterface), new object[] { Form1.SelfRefForm1.comboBox2, baudRateCode });
                    // baudRateCode is used directly as comboBox2's index.
                    asyncControlEnabled.AsyncWaitHandle.WaitOne(Form1.SelfRefForm1.AsyncTimeSpan);

                    //включение кнопки
                    asyncControlEnabled = Form1.SelfRefForm1.BeginInvoke(new Form1.EnabledInterfaceDelegate(Form1.SelfRefForm1.EnabledInterface), new object[] { parameters.Control, 1 });
                    asyncControlEnabled.AsyncWaitHandle.WaitOne(Form1.SelfRefForm1.AsyncTimeSpan);

                    controlStruct.NewColor = Form1.SelfRefForm1.BlueColor;
                    threadControlBackColor.Start(controlStruct);

                    SetBaudRateThreadClose.Set();

                    return;
                }
                else
                {
                    // No answer at the new rate: the old rate is restored and control falls
                    // through to the shared failure handling below.
                    ModbusClass.BaudRate = currentBaudRate;
                }
            }

            // Shared by both failures: SetBaudRate refused, or no answer after the change.
            if (!ThreadExit.WaitOne(TimeSpan.Zero))
            {
                IAsyncResult asyncControlEnabled = Form1.SelfRefForm1.BeginInvoke(new Form1.EnabledInterfaceDelegate(Form1.SelfRefForm1.EnabledInterface), new object[] { parameters.Control, 1 });
                asyncControlEnabled.AsyncWaitHandle.WaitOne(Form1.SelfRefForm1.AsyncTimeSpan);

                controlStruct.NewColor = Form1.SelfRefForm1.RedColor;
                threadControlBackColor.Start(controlStruct);

                Form1.SelfRefForm1.MessageBoxFunc("Ошибка выполнения операции", "Внимание", MessageBoxButtons.OK);
            }

            SetBaudRateThreadClose.Set();
        }

        /// <summary>
        /// Функция установки маркера в позицию
        /// </summary>
        public static void SetMarkerInPositionThread(object obj)
        {
            SetMarkerInPositionThreadClose.Reset();

            //приводим структуру к типу структуры
            Main.ControlAndValueStruct parameters = (Main.ControlAndValueStruct)obj;

            Form1.ControlBackColorStruct controlStruct = new Form1.ControlBackColorStruct()
            {
                Control = new Control[] { parameters.Control },
                DefaultColor = Form1.SelfRefForm1.WhiteColor,
                TimeSpan = TimeSpan.FromMilliseconds(800),
            };

            Thread threadControlBackColor = new Thread(Form1.SelfRefForm1.ControlBackColorThread)
            {
                Name = "ControlBackColorThread",
                IsBackground = true
            };

            // Value cast to byte is the position sent; unlike the display threads, nothing is read
            // back afterwards.
            if (JALRALOR752Class.MarkerInPosition((byte)parameters.Value))
            {
                //включение кнопки
                IAsyncResult asyncControlEnabled = Form1.SelfRefForm1.BeginInvoke(new Form1.EnabledInterfaceDelegate(Form1.SelfRefForm1.EnabledInterface), new object[] { parameters.Control, 1 });
                asyncControlEnabled.AsyncWaitHandle.WaitOne(Form1.SelfRefForm1.AsyncTimeSpan);

                controlStruct.NewColor = Form1.SelfRefForm1.BlueColor;
                threadControlBackColor.Start(controlStruct);

                SetMarkerInPositionThreadClose.Set();

                return;
            }
            else
            {
                if (!ThreadExit.WaitOne(TimeSpan.Zero))
                {
                    IAsyncResult asyncControlEnabled = Form1.SelfRefForm1.BeginInvoke(new Form1.EnabledInterfaceDelegate(Form1.SelfRefForm1.EnabledInterface), new object[] { parameters.Control, 1 });
                    asyncControlEnabled.AsyncWaitHandle.WaitOne(Form1.SelfRefForm1.AsyncTimeSpan);

                    controlStruct.NewColor = Form1.SelfRefForm1.RedColor;
                    threadControlBackColor.Start(controlStruct);

                    Form1.SelfRefForm1.MessageBoxFunc("Ошибка выполнения операции", "Внимание", MessageBoxButtons.OK);
                }
            }

            SetMarkerInPositionThreadClose.Set();
        }

        /// <summary>
        /// Функция завершения всех потоков и закрытия порта
        /// </summary>
        public static void StopAllThread(object obj)
        {
            // true keeps ThreadExit set and skips restoring the form; false restores the form and
            // clears ThreadExit afterwards.
            bool answerYes = (bool)obj;

            //устанавливаем событие выхода из всех потоков
            ThreadExit.Set();

            //ждем закрытия всех потоков и закрываем порт
            if (InitDeviceThreadClose.WaitOne(TimeSpan.FromSeconds(2)) &&
                FindDeviceThreadClose.WaitOne(TimeSpan.FromSeconds(2)) &&
                KeyboardStateThreadClose.WaitOne(TimeSpan.FromSeconds(2)) &&
                ClearDisplayBufferThreadClose.WaitOne(TimeSpan.FromSeconds(2)) &&
                ReadDisplayBufferThreadClose.WaitOne(TimeSpan.FromSeconds(2)) &&
                WriteDisplayBuffer1ThreadClose.WaitOne(TimeSpan.FromSeconds(2)) &&
                WriteDisplayBuffer2ThreadClose.WaitOne(TimeSpan.FromSeconds(2)) &&
                SetParametrThreadClose.WaitOne(TimeSpan.FromSeconds(2)) &&
                SetAddressSlThreadClose.WaitOne(TimeSpan.FromSeconds(2)) &&
                SetBaudRateThreadClose.WaitOne(TimeSpan.FromSeconds(2)) &&
                SetMarkerInPositionThreadClose.WaitOne(TimeSpan.FromSeconds(2)) &&
                Form1.SelfRefForm1.ControlBackColorThreadClose.WaitOne(TimeSpan.FromSeconds(2)) &&
                SaveLogThreadClose.WaitOne(TimeSpan.FromSeconds(2)))
            {
                // Reached only after every event was seen set; the waits run one after another,
                // each up to 2 seconds, so with 13 events the check can take about 26 seconds, and
                // the first timeout skips the rest.
                if (!ModbusClass.ClosePort())
                {
                    Form1.SelfRefForm1.MessageBoxFunc("Ошибка закрытия COM-порта, перезапустите программу", "Внимание", MessageBoxButtons.OK);
                }

                if (!answerYes)
                {
                    //возвращаем интерфейс в исходное состояние
                    IAsyncResult asyncStopThread = Form1.SelfRefForm1.BeginInvoke(new Form1.StopAllThreadDelegate(Form1.SelfRefForm1.StopAllThreadInterface), new object[] { });
                    asyncStopThread.AsyncWaitHandle.WaitOne(Form1.SelfRefForm1.AsyncTimeSpan);

                    // Cleared only after the form is restored, so threads started afterwards are
                    // not stopped at once by a leftover exit signal.
                    ThreadExit.Reset();
                }
            }
            else
            {
                // Some thread did not finish within 2 seconds; the port is left open on both
                // branches.
                if (answerYes)
                {
                    Form1.SelfRefForm1.MessageBoxFunc("Ошибка при завершении операций, возможно некорректное завершение работы программы", "Внимание", MessageBoxButtons.OK);
                }
                else
                {
                    Form1.SelfRefForm1.MessageBoxFunc("Ошибка при завершении всех операций, перезапустите программу", "Внимание", MessageBoxButtons.OK);

                    // Cleared even after a timeout, so new operations are not stopped at once,
                    // while the message asks for a restart.
                    ThreadExit.Reset();
                }
            }
        }

        /// <summary> 
        /// Функция сохранения лога
        /// </summary>
        public static void SaveLogThread(object obj)
        {
            SaveLogThreadClose.Reset();

            SaveLogStruct parameters = (SaveLogStruct)obj;

            try
            {
                // FileMode.Create creates the file or truncates an existing one.
                FileStream fs = new FileStream(parameters.FilePath, FileMode.Create, FileAccess.Write);
                // With Encoding.UTF8 the writer emits a byte-order mark at the start of the file.
                StreamWriter sw = new StreamWriter(fs, Encoding.UTF8);

                // n caches the length; a null Data throws here and ends in the catch.
                for (int i = 0, n = parameters.Data.Length; i < n; i++)
                {
                    sw.WriteLine(parameters.Data[i]);
                }

                // Closing the writer flushes buffered text to the file before the success message.
                sw.Close();
                fs.Close();

                Form1.SelfRefForm1.MessageBoxFunc("Файл лога успешно сохранен", "Внимание", MessageBoxButtons.OK);
            }
            catch
            {
                // Any exception, such as a bad path or denied access, leads here;
                // SaveLogThreadClose is still set afterwards, so StopAllThread is not held up.
                Form1.SelfRefForm1.MessageBoxFunc("Ошибка сохранения файла лога", "Внимание", MessageBoxButtons.OK);
            }

            SaveLogThreadClose.Set();
        }

        #endregion
    }
}
