/*
 * Shows the device's option flags as check boxes and sends option changes and a marker position to
 * the device on background threads. The constructor fills the boxes from the shared
 * JALRALOR752Class.stateDeviceStruct. A click disables its box and passes an on or off code to
 * Main.SetParametrThread; once the box is enabled again, all boxes are re-read from the shared
 * state.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace RALNEZA
{
    /// <summary>
    /// Форма параметров устройства
    /// </summary>
    public partial class Form3 : Form
    {
        public Form3()
        {
            InitializeComponent();

            StateDeviceOut();
        }

        /// <summary>
        /// Вывод состояния устройства
        /// </summary>
        private void StateDeviceOut()
        {
            checkBox1.Checked = JALRALOR752Class.stateDeviceStruct.Display == 1;
            checkBox2.Checked = JALRALOR752Class.stateDeviceStruct.Demo == 1;
            checkBox3.Checked = JALRALOR752Class.stateDeviceStruct.Led == 1;
            checkBox4.Checked = JALRALOR752Class.stateDeviceStruct.MarkerInsert == 1;
            checkBox5.Checked = JALRALOR752Class.stateDeviceStruct.MarkerUnderline == 1;
        }

        /// <summary>
        /// Вкл./откл. опции: код включения или отключения по состоянию флажка
        /// </summary>
        private void SetParametr(CheckBox checkBox, byte codeOn, byte codeOff)
        {
            // Keeps the box from sending again while the request is in progress.
            checkBox.Enabled = false;

            Thread threadSetParametr = new Thread(Main.SetParametrThread)
            {
                Name = "SetParametrThread",
                IsBackground = true
            };

            // Click is raised after Checked has toggled, so the code matches the new state:
            // checking checkBox1 sends 0x02, unchecking it sends 0x03.
            threadSetParametr.Start(new Main.ControlAndValueStruct() { Value = checkBox.Checked ? codeOn : codeOff, Control = checkBox });
        }

        private void checkBox1_Click(object sender, EventArgs e)
        {
            SetParametr(checkBox1, 0x02, 0x03);
        }

        private void checkBox2_Click(object sender, EventArgs e)
        {
            SetParametr(checkBox2, 0x06, 0x07);
        }

        private void checkBox3_Click(object sender, EventArgs e)
        {
            // For this box the on code is 0x09, one above its off code, whereas boxes 1 and 2 have
            // the on code one below.
            SetParametr(checkBox3, 0x09, 0x08);
        }

        private void checkBox4_Click(object sender, EventArgs e)
        {
            SetParametr(checkBox4, 0x11, 0x10);
        }

        private void checkBox5_Click(object sender, EventArgs e)
        {
            SetParametr(checkBox5, 0x13, 0x12);
        }

        //по завершении операции выводим состояние, считанное из устройства
        private void checkBox_EnabledChanged(object sender, EventArgs e)
        {
            // Disabling in SetParametr also raises this event, but only the switch back to enabled
            // refreshes the boxes.
            if (((CheckBox)sender).Enabled)
            {
                StateDeviceOut();
            }
        }

        //установка позиции маркера по нажатию Enter
        private void textBox1_KeyDown(object sender, KeyEventArgs e)
        {
            byte position;
            if (e.KeyCode != Keys.Enter)
            {
                return;
            }

            // Stops the Enter key from also being handled by the text box.
            e.SuppressKeyPress = true;

            // Only 0–255 parses: "256", "-1" or empty text shows the warning and leaves the box
            // enabled.
            if (!byte.TryParse(textBox1.Text, out position))
            {
                MessageBox.Show(this, "Некорректная позиция маркера", "Внимание", MessageBoxButtons.OK);
                return;
            }

            textBox1.Enabled = false;

            Thread threadSetMarkerInPosition = new Thread(Main.SetMarkerInPositionThread)
            {
                Name = "SetMarkerInPositionThread",
                IsBackground = true
            };

            threadSetMarkerInPosition.Start(new Main.ControlAndValueStruct() { Value = position, Control = textBox1 });
        }
    }
}
