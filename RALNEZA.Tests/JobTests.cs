using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace RALNEZA.Tests
{
    /// <summary>
    /// One test a job: Form1 as Program starts it, its controls used as a user would, against the stand-in panel.
    /// </summary>
    public class JobTests
    {
        const string Blank = "                    ";

        [Fact]
        public void StartListsPortsAndRatesWithDeviceControlsOff()
        {
            // connect: false leaves the window as Program starts it, so the device controls must
            // stay disabled until a port opens.
            using (Bench b = new Bench(connect: false))
            {
                Assert.Contains(Bench.Port, b.Ui(() => b.Form.comboBox1.Items.Cast<string>().ToArray()));
                Assert.Equal(new[] { "2400", "4800", "9600", "19200", "38400", "57600", "115200" }, b.Ui(() => b.Form.comboBox2.Items.Cast<string>().ToArray()));
                Assert.False(b.Ui(() => b.Form.button3.Enabled || b.Form.textBox2.Enabled || b.Form.button6.Enabled));
                Assert.Equal("Открыть порт", b.Ui(() => b.Form.button1.Text));
            }
        }

        [Fact]
        public void ConnectShowsFirmwareAndScreen()
        {
            using (Bench b = new Bench())
            {
                Assert.Equal(new[] { "1.02.1234", "11.12.2026", "3" }, b.Ui(() => new[] { b.Form.textBox5.Text, b.Form.textBox6.Text, b.Form.textBox7.Text }));
                Assert.Equal(new[] { Blank, Blank }, b.Ui(() => new[] { b.Form.textBox3.Text, b.Form.textBox4.Text }));
                Assert.False(b.Ui(() => b.Form.comboBox1.Enabled));
            }
        }

        [Fact]
        public void ConnectRefusesAnEmptyOrZeroAddressAndShowsAPortThatWillNotOpenInRed()
        {
            using (Bench b = new Bench(connect: false))
            {
                // The empty and zero addresses must each be refused the same way: button1 keeps
                // its open text and Main.InitDeviceThreadClose is already signalled (WaitOne(0)
                // checks without waiting).
                foreach (string address in new[] { "", "0" })
                {
                    b.Ui(() => { b.Form.comboBox1.SelectedItem = Bench.Port; b.Form.textBox1.Text = address; });
                    // BeginInvoke instead of Ui, because the click shows a modal message box; a
                    // blocking Ui call would not return until that box closed, and CloseMessageBox
                    // is what closes it.
                    b.Form.BeginInvoke(new Action(() => b.Form.button1.PerformClick()));
                    Assert.Contains("от 1 до 255", b.CloseMessageBox());
                    Assert.Equal("Открыть порт", b.Ui(() => b.Form.button1.Text));
                    Assert.True(Main.InitDeviceThreadClose.WaitOne(0));
                }

                //the listed port is gone (the device unplugged after the start)
                File.Delete(Bench.Port);
                // With the link deleted, the port stays listed in comboBox1 but cannot open. The
                // failure turns comboBox1 red and shows the open error. The close event is set
                // later than the box, so the test waits for it.
                b.Ui(() => b.Form.textBox1.Text = "1");
                b.Form.BeginInvoke(new Action(() => b.Form.button1.PerformClick()));
                Bench.Until(() => b.Ui(() => b.Form.comboBox1.BackColor == b.Form.RedColor));
                Assert.Equal("Ошибка открытия COM-порта", b.CloseMessageBox());
                Bench.Until(() => Main.InitDeviceThreadClose.WaitOne(0));
                Assert.Equal("Открыть порт", b.Ui(() => b.Form.button1.Text));
            }
        }

        [Fact]
        public void SearchFindsThePanelAtItsAddress()
        {
            using (Bench b = new Bench("3", connect: false))
            {
                b.Ui(() => b.Form.textBox1.Text = "1");
                b.Ui(() => b.Form.button2.PerformClick());
                Bench.Until(() => b.Ui(() => b.Form.button1.Text == "Закрыть порт"));
                Assert.Equal("3", b.Ui(() => b.Form.textBox1.Text));
                Assert.Equal(Bench.Port, b.Ui(() => b.Form.comboBox1.SelectedItem));
                Assert.Equal("1.02.1234", b.Ui(() => b.Form.textBox5.Text));
            }
        }

        [Fact]
        public void SearchStopsWhenPressedAgain()
        {
            // Address 200 keeps the search busy long enough for the button to read Стоп and be
            // pressed again.
            using (Bench b = new Bench("200", connect: false))
            {
                b.Ui(() => b.Form.button2.PerformClick());
                Bench.Until(() => b.Ui(() => b.Form.button2.Text == "Стоп"));
                b.Ui(() => b.Form.button2.PerformClick());
                Bench.Until(() => b.Ui(() => b.Form.button2.Text == "Поиск" && b.Form.button1.Enabled));
                // The exchange gives TIMEOUT when no port is open (see
                // RuleTests.ExchangeReturnCodes). Getting it here shows that stopping the search
                // closed the port.
                Assert.Equal(ModbusClass.TIMEOUT, ModbusClass.DataSendPortWithoutLog(ModbusClass.READ_HOLDING_REGISTERS(1, 94, 5), out _));
            }
        }

        [Fact]
        public void DisconnectClosesThePort()
        {
            using (Bench b = new Bench())
            {
                // Pressing button1 while connected must reopen the port choice and disable the
                // device controls. The read below then shows that the port really closed.
                b.Ui(() => b.Form.button1.PerformClick());
                Bench.Until(() => b.Ui(() => b.Form.button1.Text == "Открыть порт" && b.Form.comboBox1.Enabled));
                Assert.False(b.Ui(() => b.Form.button3.Enabled));
                Assert.Equal(ModbusClass.TIMEOUT, ModbusClass.DataSendPortWithoutLog(ModbusClass.READ_HOLDING_REGISTERS(1, 94, 5), out _));
            }
        }

        [Fact]
        public void ReadShowsWhatThePanelHolds()
        {
            using (Bench b = new Bench())
            {
                // Writes straight to the panel from the test thread while the port is open.
                // Position 20 is the first cell of the second line, so a read must then show
                // "Hello" padded to twenty characters in textBox4.
                Assert.True(JALRALOR752Class.WriteDisplayBuffer(20, 5, 0, Main.EncodingCharRalneza("Hello")));
                b.Ui(() => b.Form.button3.PerformClick());
                Bench.Until(() => b.Ui(() => b.Form.textBox4.Text == "Hello" + Blank.Substring(5) && b.Form.button3.Enabled));
            }
        }

        [Fact]
        public void WriteLineSendsTheTextOnEnter()
        {
            using (Bench b = new Bench())
            {
                b.Ui(() => b.Form.textBox4.Text = "Строка два Ёё");
                b.Enter(b.Form.textBox4);
                Bench.Until(() => b.Panel[1] == "2|Строка два Ее       |");
                Bench.Until(() => b.Ui(() => b.Form.textBox4.Text == "Строка два Ее       " && b.Form.textBox4.Enabled));
                Assert.Equal("1|" + Blank + "|", b.Panel[0]);
            }
        }

        [Fact]
        public void WriteFragmentPlacesTextAfterClearing()
        {
            using (Bench b = new Bench())
            {
                Assert.True(JALRALOR752Class.WriteDisplayBuffer(0, 3, 0, Main.EncodingCharRalneza("old")));
                b.Ui(() =>
                {
                    b.Form.textBox8.Text = "Да";
                    b.Form.textBox9.Text = "22";
                    b.Form.textBox10.Text = "4";
                    b.Form.textBox11.Text = "1A";
                    b.Form.checkBox1.Checked = true;
                    b.Form.button5.PerformClick();
                });
                Bench.Until(() => b.Ui(() => b.Form.textBox4.Text == "  Да" + Blank.Substring(4) && b.Form.button5.Enabled));
                Assert.Equal("1|" + Blank + "|", b.Panel[0]);
                // The hex text "1A" in textBox11 reaches the panel as the number 26.
                Assert.EndsWith("parametr=26", b.Panel[2]);
            }
        }

        [Fact]
        public void ClearEmptiesTheScreen()
        {
            using (Bench b = new Bench())
            {
                Assert.True(JALRALOR752Class.WriteDisplayBuffer(0, 3, 0, Main.EncodingCharRalneza("abc")));
                b.Ui(() => b.Form.button3.PerformClick());
                Bench.Until(() => b.Ui(() => b.Form.textBox3.Text.StartsWith("abc")));
                b.Ui(() => b.Form.button4.PerformClick());
                Bench.Until(() => b.Ui(() => b.Form.textBox3.Text == Blank && b.Form.button4.Enabled));
                Assert.Equal("1|" + Blank + "|", b.Panel[0]);
            }
        }

        [Fact]
        public void NewAddressIsSetAndUsed()
        {
            using (Bench b = new Bench())
            {
                b.Ui(() => b.Form.textBox2.Text = "7");
                b.Enter(b.Form.textBox2);
                Bench.Until(() => b.Ui(() => b.Form.textBox1.Text == "7" && b.Form.textBox2.Enabled));
                Assert.StartsWith("address=7 ", b.Panel[2]);
                b.Key("o1");
                Bench.Until(() => b.Ui(() => b.Form.panel10.BackColor == b.Form.BlueColor));
            }
        }

        [Fact]
        public void NewBaudRateIsSetOnBothEnds()
        {
            using (Bench b = new Bench())
            {
                b.Ui(() => b.Form.comboBox3.SelectedItem = "19200");
                b.Raise(b.Form.comboBox3, "OnSelectionChangeCommitted", EventArgs.Empty);
                Bench.Until(() => b.Ui(() => (string)b.Form.comboBox2.SelectedItem == "19200" && b.Form.comboBox3.Enabled));
                Assert.Contains(" baud=19200 ", b.Panel[2]);
                Assert.Equal(19200, ModbusClass.BaudRate);
            }
        }

        [Fact]
        public void ParametersFormSetsOptionsAndMarker()
        {
            using (Bench b = new Bench())
            {
                // parametrFormShowFlag is set only while Form3 is open. Form3 must open with
                // checkBox1 checked and checkBox3 unchecked.
                b.Ui(() => b.Form.button6.PerformClick());
                Form3 form3 = (Form3)b.Window("Form3");
                Assert.True(b.Ui(() => b.Form.parametrFormShowFlag && form3.checkBox1.Checked && !form3.checkBox3.Checked));

                b.Raise(form3.checkBox3, "OnClick", EventArgs.Empty);
                Bench.Until(() => b.Panel[2].Contains(" led=1 "));
                Bench.Until(() => b.Ui(() => form3.checkBox3.Enabled && form3.checkBox3.Checked));
                Assert.Equal(1, JALRALOR752Class.stateDeviceStruct.Led);

                // Enter in Form3's textBox1 sends the marker.
                b.Ui(() => form3.textBox1.Text = "12");
                b.Enter(form3.textBox1);
                Bench.Until(() => b.Panel[2].Contains(" marker=12 "));

                // Closing Form3 must clear parametrFormShowFlag again.
                b.Ui(() => form3.Close());
                Assert.False(b.Ui(() => b.Form.parametrFormShowFlag));
            }
        }

        [Fact]
        public void KeyPanelsFollowThePanelKeyboard()
        {
            using (Bench b = new Bench())
            {
                // A "ctrl" press must light panel9 alone, with the others such as panel7 left
                // gray. panel9 must then go back to gray.
                b.Key("ctrl");
                Bench.Until(() => b.Ui(() => b.Form.panel9.BackColor == b.Form.BlueColor));
                Assert.Equal(b.Form.GrayColor, b.Ui(() => b.Form.panel7.BackColor));
                Bench.Until(() => b.Ui(() => b.Form.panel9.BackColor == b.Form.GrayColor));
            }
        }

        [Fact]
        public void LogShowsExchangesAndIsSaved()
        {
            using (Bench b = new Bench())
            {
                // Connecting logs the device info read and its request in hex. The bytes 00 5E and
                // 00 05 are register 94 and count 5, the same frame the close checks send.
                b.LogHas(" Чтение информации об устройстве: успешное выполнение операции");
                Assert.Contains(b.Log, l => l.EndsWith(" Запрос: 01 03 00 5E 00 05 E4 1B"));

                string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
                b.Ui(() => b.Form.saveFileDialog1.FileName = path);
                // Started with BeginInvoke because the save dialog is modal. Pressing its
                // AcceptButton saves the log to the name set above, and the saved file must match
                // the log line for line.
                b.Form.BeginInvoke(new Action(() => b.Form.button7.PerformClick()));
                Form dialog = b.Window("DialogForm");
                b.Ui(() => ((Button)dialog.AcceptButton).PerformClick());
                Assert.Equal("Файл лога успешно сохранен", b.CloseMessageBox());
                Assert.Equal(b.Log, File.ReadAllLines(path));
                File.Delete(path);
            }
        }

        [Fact]
        public void ClosingTheWindowClosesThePort()
        {
            using (Bench b = new Bench())
            {
                // Closing the window with the port open must close the port. Bench.Dispose then
                // finds the window already disposed and only waits out any message boxes.
                b.Ui(() => b.Form.Close());
                Assert.Equal(ModbusClass.TIMEOUT, ModbusClass.DataSendPortWithoutLog(ModbusClass.READ_HOLDING_REGISTERS(1, 94, 5), out _));
            }
        }
    }
}
