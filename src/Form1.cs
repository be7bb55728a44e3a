/*
 * This is the main window of a serial-port device tool. It lists COM ports, checks the port, baud
 * rate and address the user enters, and starts a background thread from Main for each action:
 * connect, search, read, write or clear the two-line display, change address or baud rate, and
 * save the log. The workers report back through the public *Interface methods. OutInLog and
 * MessageBoxFunc move themselves onto the UI thread, but the others change controls directly, so a
 * worker must reach them with Invoke or BeginInvoke and the matching delegate. connectFlag and
 * findFlag decide whether button1 and button2 start or stop work, and StopAllThreadInterface puts
 * every flag, control and panel back into the idle state.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;

namespace RALNEZA
{
    public partial class Form1 : Form
    {
        #region Объявление переменных

        //ссылка на главное окно для потоков
        public static Form1 SelfRefForm1;

        //время ожидания выполнения делегата
        public TimeSpan AsyncTimeSpan = TimeSpan.FromSeconds(1);

        //цвета элементов: фон поля ввода, успешное выполнение или нажатая кнопка, ошибка, кнопка клавиатуры не нажата
        public Color WhiteColor = Color.FromArgb(255, 255, 255);
        public Color BlueColor = Color.FromArgb(135, 206, 250);
        public Color RedColor = Color.FromArgb(255, 128, 128);
        public Color GrayColor = Color.FromArgb(192, 192, 192);

        //форма параметров открыта
        public bool parametrFormShowFlag = false;

        //очищать индикатор перед записью
        public bool clearDisplayBeforeWriteFlag = false;

        //событие закрытия потока подсветки элементов
        public ManualResetEvent ControlBackColorThreadClose = new ManualResetEvent(true);

        //устройство подключено, идет поиск устройства
        private bool connectFlag = false;
        /// <summary>
        /// Set while a search thread runs, so that button2 acts as a stop button. Both flags are
        /// cleared in StopAllThreadInterface.
        /// </summary>
        private bool findFlag = false;

        //форма параметров
        private Form3 form3;

        //cтруктура данных для функции подсветки элементов
        public struct ControlBackColorStruct
        {
            /// <summary>
            /// All of these controls take NewColor together. They return to DefaultColor after
            /// TimeSpan has passed, or sooner if Main.ThreadExit is signalled.
            /// </summary>
            public Control[] Control;
            public Color DefaultColor;
            public Color NewColor;
            public TimeSpan TimeSpan;
        }

        #endregion

        #region Делегаты

        /// <summary>
        /// The state codes match the switch in InitDeviceInterface: 0 means connecting, 1 means
        /// connected, 2 means reset.
        /// </summary>
        public delegate void InitDeviceDelegate(int state);
        public delegate void FindDeviceDelegate(int state);
        public delegate void ComboBoxItemsDelegate(ComboBox comboBox, string[] items);
        public delegate void ComboBoxSelectIndexDelegate(ComboBox comboBox, int index);
        public delegate void TextBoxTextDelegate(TextBox textBox, string text);
        /// <summary>
        /// stringNumber uses the same encoding as DisplayOutInterface.
        /// </summary>
        public delegate void DisplayOutDelegate(string[] lines, int stringNumber);
        public delegate void EnabledInterfaceDelegate(Control control, int state);
        public delegate void PanelBackColorDelegate(Panel panel, Color color);
        public delegate void ControlBackColorDelegate(Control[] controls, Color color);
        public delegate void DisplayControlsEnabledDelegate();
        public delegate void StopAllThreadDelegate();
        public delegate void Form3CloseDelegate();
        public delegate void OutInLogDelegate(string text);
        public delegate DialogResult MessageBoxDelegate(string text, string caption, MessageBoxButtons buttons);

        #endregion

        public Form1()
        {
            InitializeComponent();

            // This is assigned after InitializeComponent, so threads that use SelfRefForm1 see
            // controls that already exist. If more than one Form1 is created, the last one
            // replaces the earlier reference.
            SelfRefForm1 = this;

            string[] portNames;
            GetPortName(out portNames);
            ComboBoxItemsInterface(comboBox1, portNames);

            // Selects the third entry of each baud list. Both lists are expected to hold the same
            // items, because InitDeviceInterface copies the index from one to the other.
            comboBox2.SelectedIndex = 2;
            comboBox3.SelectedIndex = 2;

            // Applies the idle state at startup. form3 is still null here, so the
            // Form3CloseInterface step does nothing.
            StopAllThreadInterface();
        }

        #region Функции интерфейса, вызываемые из потоков

        /// <summary>
        /// Список COM-портов системы
        /// </summary>
        public void GetPortName(out string[] portNames)
        {
            portNames = SerialPort.GetPortNames();
            // Ordinal sorting compares character codes, so "COM10" comes before "COM2", because
            // '1' is lower than '2' at the fourth character.
            Array.Sort(portNames, StringComparer.Ordinal);
        }

        /// <summary>
        /// Сообщение пользователю (из любого потока)
        /// </summary>
        public DialogResult MessageBoxFunc(string text, string caption, MessageBoxButtons buttons)
        {
            // On a worker thread the method calls itself through Invoke. The worker then blocks
            // until the user closes the box on the UI thread, and the boxed DialogResult is cast
            // back.
            if (InvokeRequired)
            {
                return (DialogResult)Invoke(new MessageBoxDelegate(MessageBoxFunc), new object[] { text, caption, buttons });
            }

            return MessageBox.Show(this, text, caption, buttons);
        }

        /// <summary>
        /// Запись строки в лог (из любого потока)
        /// </summary>
        public void OutInLog(string text)
        {
            // The timestamp is taken on the calling thread when the call is made, not when the UI
            // runs it. BeginInvoke does not wait, so the caller keeps going. Because text follows
            // the milliseconds directly, callers have to supply their own separator.
            BeginInvoke(new OutInLogDelegate(OutInLogInterface), new object[] { DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss.fff", CultureInfo.InvariantCulture) + text });
        }

        private void OutInLogInterface(string text)
        {
            // Each entry ends with a newline, so richTextBox1.Lines gives one entry per line when
            // button7 saves the log.
            richTextBox1.AppendText(text + Environment.NewLine);
        }

        /// <summary>
        /// Подсветка элементов на заданное время
        /// </summary>
        public void ControlBackColorThread(object obj)
        {
            // The handle stays unsignalled from here until the default colors are restored, so
            // anything waiting on ControlBackColorThreadClose blocks until the highlight has
            // ended.
            ControlBackColorThreadClose.Reset();

            ControlBackColorStruct parameters = (ControlBackColorStruct)obj;

            IAsyncResult asyncControlBackColor = BeginInvoke(new ControlBackColorDelegate(ControlBackColorInterface), new object[] { parameters.Control, parameters.NewColor });
            // Waits at most AsyncTimeSpan (one second) for the UI to apply the color. If the UI is
            // busy, the thread moves on anyway.
            asyncControlBackColor.AsyncWaitHandle.WaitOne(AsyncTimeSpan);

            // A WaitOne with a timeout works as a sleep that can be interrupted. It returns after
            // parameters.TimeSpan, or at once if Main.ThreadExit is signalled, so a shutdown does
            // not have to wait out the highlight.
            Main.ThreadExit.WaitOne(parameters.TimeSpan);

            // The default color is restored in both cases, whether the wait timed out or was cut
            // short by the exit signal.
            asyncControlBackColor = BeginInvoke(new ControlBackColorDelegate(ControlBackColorInterface), new object[] { parameters.Control, parameters.DefaultColor });
            asyncControlBackColor.AsyncWaitHandle.WaitOne(AsyncTimeSpan);

            ControlBackColorThreadClose.Set();
        }

        private void ControlBackColorInterface(Control[] controls, Color color)
        {
            foreach (Control control in controls)
            {
                control.BackColor = color;
            }
        }

        /// <summary>
        /// Состояние интерфейса при подключении: 0 - подключение, 1 - подключено, 2 - не подключено
        /// </summary>
        public void InitDeviceInterface(int state)
        {
            // Any state other than 0, 1 or 2 changes nothing.
            switch (state)
            {
                case 0:
                    button1.Text = "Подключение...";
                    ConnectionControlsEnabled(false);
                    break;
                case 1:
                    // With connectFlag set, the next click on button1 takes the close path.
                    connectFlag = true;
                    button1.Text = "Закрыть порт";
                    ConnectionControlsEnabled(false);
                    // button1 is enabled again after ConnectionControlsEnabled(false) because it
                    // now serves as the close-port button.
                    button1.Enabled = true;
                    groupBox2.Enabled = true;
                    groupBox3.Enabled = true;
                    // The fields are read from JALRALOR752Class.deviceInfoStruct at the moment
                    // state 1 is applied.
                    textBox5.Text = JALRALOR752Class.deviceInfoStruct.FirmwareVersion;
                    textBox6.Text = JALRALOR752Class.deviceInfoStruct.FirmwareDate;
                    textBox7.Text = JALRALOR752Class.deviceInfoStruct.Revision;
                    // The address and baud rate used to connect are copied into the change-address
                    // and change-baud fields. Copying by index only works if comboBox2 and
                    // comboBox3 list the same rates in the same order.
                    textBox2.Text = textBox1.Text;
                    comboBox3.SelectedIndex = comboBox2.SelectedIndex;
                    break;
                case 2:
                    StopAllThreadInterface();
                    break;
            }
        }

        /// <summary>
        /// Состояние интерфейса при поиске: 0 - поиск, 1 - устройство найдено, 2 - не найдено или поиск остановлен
        /// </summary>
        public void FindDeviceInterface(int state)
        {
            switch (state)
            {
                case 0:
                    // button2 stays enabled after the connection controls are disabled, so the
                    // search can be stopped.
                    findFlag = true;
                    ConnectionControlsEnabled(false);
                    button2.Text = "Стоп";
                    button2.Enabled = true;
                    break;
                case 1:
                    findFlag = false;
                    button2.Text = "Поиск";
                    // A found device gets the same connected state as a direct connection.
                    InitDeviceInterface(1);
                    break;
                case 2:
                    StopAllThreadInterface();
                    break;
            }
        }

        public void ComboBoxItemsInterface(ComboBox comboBox, string[] items)
        {
            // Clearing first means a refresh does not add duplicates. An empty array leaves
            // nothing selected, and button1_Click catches that through SelectedItem being null.
            comboBox.Items.Clear();
            comboBox.Items.AddRange(items);
            if (items.Length > 0)
            {
                comboBox.SelectedIndex = 0;
            }
        }

        public void ComboBoxSelectIndexInterface(ComboBox comboBox, int index)
        {
            comboBox.SelectedIndex = index;
        }

        public void TextBoxTextInterface(TextBox textBox, string text)
        {
            textBox.Text = text;
        }

        /// <summary>
        /// Вывод содержимого индикатора: 0, 1 - одна строка, 2 - обе строки
        /// </summary>
        public void DisplayOutInterface(string[] lines, int stringNumber)
        {
            // 0 writes only textBox3, 1 writes only textBox4, and 2 writes both. Any other value
            // changes nothing. For 1 or 2, lines must hold at least two elements.
            if (stringNumber == 0 || stringNumber == 2)
            {
                textBox3.Text = lines[0];
            }
            if (stringNumber == 1 || stringNumber == 2)
            {
                textBox4.Text = lines[1];
            }
        }

        public void EnabledInterface(Control control, int state)
        {
            // Only state 1 enables the control. Every other value, including 2, disables it.
            control.Enabled = state == 1;
        }

        public void PanelBackColorInterface(Panel panel, Color color)
        {
            panel.BackColor = color;
        }

        public void DisplayControlsEnabledInterface()
        {
            // This undoes what button3_Click disabled before starting the read thread.
            button3.Enabled = true;
            textBox3.Enabled = true;
            textBox4.Enabled = true;
        }

        /// <summary>
        /// Возврат интерфейса в исходное состояние
        /// </summary>
        public void StopAllThreadInterface()
        {
            connectFlag = false;
            findFlag = false;
            button1.Text = "Открыть порт";
            button2.Text = "Поиск";
            ConnectionControlsEnabled(true);
            groupBox2.Enabled = false;
            groupBox3.Enabled = false;

            // These are the controls the action handlers disable while their threads run. Enabling
            // them here keeps a reset from leaving any of them locked.
            foreach (Control control in new Control[] { textBox2, comboBox3, button6, textBox3, textBox4, button3, button4, button5 })
            {
                control.Enabled = true;
            }

            // All indicator panels return to GrayColor, the "not pressed" color.
            foreach (Panel panel in new Panel[] { panel7, panel8, panel9, panel10, panel11 })
            {
                panel.BackColor = GrayColor;
            }

            // The parameter window is closed as part of the reset. Its FormClosed handler then
            // clears form3 and parametrFormShowFlag.
            Form3CloseInterface();
        }

        public void Form3CloseInterface()
        {
            if (form3 != null)
            {
                form3.Close();
            }
        }

        private void ConnectionControlsEnabled(bool enabled)
        {
            comboBox1.Enabled = enabled;
            comboBox2.Enabled = enabled;
            textBox1.Enabled = enabled;
            button1.Enabled = enabled;
            button2.Enabled = enabled;
        }

        #endregion

        #region Обработчики событий формы

        //проверка введенного адреса устройства
        private bool AddressParse(string text, out byte address)
        {
            // byte.TryParse already rejects values outside 0–255, and the extra check rejects 0.
            // For example, "0" and "256" both fail, while "1" and "255" pass.
            if (byte.TryParse(text, out address) && address >= 1)
            {
                return true;
            }

            MessageBoxFunc("Адрес устройства должен быть числом от 1 до 255", "Внимание", MessageBoxButtons.OK);
            return false;
        }

        //открытие/закрытие COM-порта
        private void button1_Click(object sender, EventArgs e)
        {
            if (connectFlag)
            {
                // This blocks repeated clicks while the stop thread runs.
                // ConnectionControlsEnabled(true) in StopAllThreadInterface enables the button
                // again.
                button1.Enabled = false;

                Thread threadButtonStop = new Thread(Main.StopAllThread)
                {
                    Name = "StopAllThread",
                    IsBackground = true
                };

                // false is passed here, while Form1_FormClosing passes true. This lets
                // Main.StopAllThread tell a port close apart from application exit.
                threadButtonStop.Start(false);

                return;
            }

            byte address;
            // SelectedItem is null when no COM port was found, since ComboBoxItemsInterface only
            // selects an item when the list is not empty.
            if (comboBox1.SelectedItem == null)
            {
                MessageBoxFunc("Выберите COM-порт", "Внимание", MessageBoxButtons.OK);
                return;
            }
            if (!AddressParse(textBox1.Text, out address))
            {
                return;
            }

            Thread threadInitDevice = new Thread(Main.InitDeviceThread)
            {
                Name = "InitDeviceThread",
                IsBackground = true
            };

            // The baud rate is parsed from comboBox2.Text with the invariant culture. The text
            // must be a plain integer, or int.Parse throws on the UI thread.
            threadInitDevice.Start(new Main.InitDeviceStruct()
            {
                PortName = comboBox1.SelectedItem.ToString(),
                BaudRate = int.Parse(comboBox2.Text, CultureInfo.InvariantCulture),
                AddressSl = address
            });
        }

        //поиск устройства / остановка поиска
        private void button2_Click(object sender, EventArgs e)
        {
            // While a search runs, this signals Main.FindDeviceThreadExit instead of starting a
            // second search. button2 keeps acting as stop until findFlag is cleared.
            if (findFlag)
            {
                Main.FindDeviceThreadExit.Set();

                return;
            }

            // The handle is reset before each search. Otherwise a signal left over from the last
            // stop would appear set straight away.
            Main.FindDeviceThreadExit.Reset();

            Thread threadFindDevice = new Thread(Main.FindDeviceThread)
            {
                Name = "FindDeviceThread",
                IsBackground = true
            };

            threadFindDevice.Start(int.Parse(comboBox2.Text, CultureInfo.InvariantCulture));
        }

        //чтение индикатора
        private void button3_Click(object sender, EventArgs e)
        {
            // These stay disabled until a worker calls DisplayControlsEnabledInterface, which
            // enables all three again.
            button3.Enabled = false;
            textBox3.Enabled = false;
            textBox4.Enabled = false;

            Thread threadReadDisplayBuffer = new Thread(Main.ReadDisplayBufferThread)
            {
                Name = "ReadDisplayBufferThread",
                IsBackground = true
            };

            threadReadDisplayBuffer.Start();
        }

        //очистка индикатора
        private void button4_Click(object sender, EventArgs e)
        {
            button4.Enabled = false;

            Thread threadClearDisplayBuffer = new Thread(Main.ClearDisplayBufferThread)
            {
                Name = "ClearDisplayBufferThread",
                IsBackground = true
            };

            // button4 is passed as the Control of the struct and Value is fixed at 1. button4 is
            // enabled again by StopAllThreadInterface.
            threadClearDisplayBuffer.Start(new Main.ControlAndValueStruct() { Value = 1, Control = button4 });
        }

        //запись строки индикатора по нажатию Enter
        private void textBoxLine_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Enter)
            {
                return;
            }

            // Suppressing the key press keeps the Enter key from reaching the text box.
            e.SuppressKeyPress = true;

            TextBox textBox = (TextBox)sender;
            textBox.Enabled = false;

            Thread threadWriteDisplayBuffer1 = new Thread(Main.WriteDisplayBuffer1Thread)
            {
                Name = "WriteDisplayBuffer1Thread",
                IsBackground = true
            };

            threadWriteDisplayBuffer1.Start(new Main.WriteDisplayBuffer1Struct()
            {
                Data = textBox.Text,
                StringNumber = (byte)(textBox == textBox3 ? 0 : 1),
                Control = textBox
            });
        }

        //запись участка индикатора
        private void button5_Click(object sender, EventArgs e)
        {
            byte position, count, parametr;
            // Position and count are decimal numbers from 0 to 255. The parameter is read as hex,
            // so "1F" gives 31 and "100" fails because it overflows a byte.
            if (!byte.TryParse(textBox9.Text, out position) || !byte.TryParse(textBox10.Text, out count)
                || !byte.TryParse(textBox11.Text, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out parametr))
            {
                MessageBoxFunc("Некорректные позиция, количество символов или параметр вывода", "Внимание", MessageBoxButtons.OK);
                return;
            }

            // The parameter goes to the worker through a static field instead of the struct. It is
            // set before the thread starts so the thread sees the new value.
            Main.parametrForWriteDisplay = parametr;
            button5.Enabled = false;

            Thread threadWriteDisplayBuffer2 = new Thread(Main.WriteDisplayBuffer2Thread)
            {
                Name = "WriteDisplayBuffer2Thread",
                IsBackground = true
            };

            threadWriteDisplayBuffer2.Start(new Main.WriteDisplayBuffer2Struct()
            {
                Position = position,
                Count = count,
                Data = textBox8.Text,
                Control = button5
            });
        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            // The flag is only stored here and is read elsewhere.
            clearDisplayBeforeWriteFlag = checkBox1.Checked;
        }

        //смена адреса устройства по нажатию Enter
        private void textBox2_KeyDown(object sender, KeyEventArgs e)
        {
            byte address;
            if (e.KeyCode != Keys.Enter)
            {
                return;
            }

            e.SuppressKeyPress = true;

            if (!AddressParse(textBox2.Text, out address))
            {
                return;
            }

            // The field is disabled only after the address has passed validation, so an invalid
            // entry leaves it editable to be corrected.
            textBox2.Enabled = false;

            Thread threadSetAddressSl = new Thread(Main.SetAddressSlThread)
            {
                Name = "SetAddressSlThread",
                IsBackground = true
            };

            threadSetAddressSl.Start(new Main.ControlAndValueStruct() { Value = address, Control = textBox2 });
        }

        //смена скорости устройства
        private void comboBox3_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // SelectionChangeCommitted fires only on a user selection. The index that
            // InitDeviceInterface copies into comboBox3 therefore does not start this handler.
            comboBox3.Enabled = false;

            Thread threadSetBaudRate = new Thread(Main.SetBaudRateThread)
            {
                Name = "SetBaudRateThread",
                IsBackground = true
            };

            threadSetBaudRate.Start(new Main.ControlAndValueStruct()
            {
                Value = int.Parse(comboBox3.SelectedItem.ToString(), CultureInfo.InvariantCulture),
                Control = comboBox3
            });
        }

        //форма параметров
        private void button6_Click(object sender, EventArgs e)
        {
            // While the window is open, clicking again just brings the existing Form3 to the
            // front.
            if (parametrFormShowFlag)
            {
                form3.Activate();
                return;
            }

            form3 = new Form3();
            // Clearing both the flag and the reference lets the next click create a fresh window,
            // and makes Form3CloseInterface skip a window that is already closed.
            form3.FormClosed += (s, a) => { parametrFormShowFlag = false; form3 = null; };
            parametrFormShowFlag = true;
            // The window is shown modeless and owned by this form, so it stays above the main
            // window.
            form3.Show(this);
        }

        //сохранение лога
        private void button7_Click(object sender, EventArgs e)
        {
            if (saveFileDialog1.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }

            Thread threadSaveLog = new Thread(Main.SaveLogThread)
            {
                Name = "SaveLogThread",
                IsBackground = true
            };

            // Lines returns a new array, taken on the UI thread before the worker starts, so later
            // log entries do not affect the file being written.
            threadSaveLog.Start(new Main.SaveLogStruct() { Data = richTextBox1.Lines, FilePath = saveFileDialog1.FileName });
        }

        //закрытие программы: потоки завершаются, пока окно обрабатывает их вызовы
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            Thread threadStopAll = new Thread(Main.StopAllThread)
            {
                Name = "StopAllThread",
                IsBackground = true
            };

            threadStopAll.Start(true);

            // Join(10) polls in short steps, and DoEvents keeps the message loop running between
            // them. A plain Join would block this UI thread while the stopping threads may still
            // be waiting on an Invoke to it.
            while (!threadStopAll.Join(10))
            {
                Application.DoEvents();
            }
        }

        #endregion
    }
}
