using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RALNEZA.Tests
{
    /// <summary>
    /// The stand-in panel on a socat pty pair and Form1 on its own UI thread, as Program starts it.
    /// </summary>
    public sealed class Bench : IDisposable
    {
        /// <summary>
        /// The pty paths are fixed, so two benches at once would clash on them. This is why the
        /// assembly turns off test parallelization.
        /// </summary>
        public const string Port = "/dev/ttyACM9";
        const string PanelEnd = "/tmp/jalralor752-test";

        readonly Process socat, panel;
        readonly List<string> output = new List<string>();
        /// <summary>
        /// This is built once, when Bench is first used, so every Form1 of the run lives on this
        /// one thread.
        /// </summary>
        static readonly SynchronizationContext ui = UiThread();
        public Form1 Form;

        public Bench(string address = "1", bool connect = true)
        {
            // Climbs up from the test binaries to the first folder holding "stubs". Reaching the
            // root without one ends in an exception from Path.Combine.
            string stubs = Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory);
            while (!Directory.Exists(Path.Combine(stubs, "stubs"))) stubs = Path.GetDirectoryName(stubs);
            stubs = Path.Combine(stubs, "stubs");

            socat = Pair(PanelEnd);

            panel = Process.Start(new ProcessStartInfo("mono", Path.Combine(stubs, "JALRALOR752Stub/bin/Debug/net48/JALRALOR752Stub.exe") + " " + PanelEnd + " " + address)
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            });
            // Output lines arrive on another thread, so every read and write of the list takes its
            // lock.
            panel.OutputDataReceived += (s, e) => { if (e.Data != null) lock (output) output.Add(e.Data); };
            panel.BeginOutputReadLine();
            Until(() => Panel.Length > 0, 20000);

            // Send blocks until the form is built and shown, so Form is set once the constructor
            // goes on.
            ui.Send(_ => { Form = new Form1(); Form.Show(); }, null);

            if (connect)
            {
                try
                {
                    Ui(() => { Form.comboBox1.SelectedItem = Port; Form.textBox1.Text = address; Form.button1.PerformClick(); });
                    // Connected only once the button has switched and reading is enabled, meaning
                    // the program has finished connecting.
                    Until(() => Ui(() => Form.button1.Text == "Закрыть порт" && Form.button3.Enabled));
                }
                catch
                {
                    Dispose();
                    throw;
                }
            }
        }

        /// <summary>One UI thread for every window of the tests, as Mono's Windows Forms wants it.</summary>
        static SynchronizationContext UiThread()
        {
            SynchronizationContext context = null;
            ManualResetEvent ready = new ManualResetEvent(false);
            Thread thread = new Thread(() =>
            {
                context = new WindowsFormsSynchronizationContext();
                SynchronizationContext.SetSynchronizationContext(context);
                // Set only after the context exists, so the waiting caller never gets null back.
                ready.Set();
                // A message loop without a main form stays up for every later window of the run.
                Application.Run();
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.WaitOne();
            return context;
        }

        /// <summary>Starts socat with a null-modem pair of ptys: the program's end at Port, the panel's at the path given.</summary>
        public static Process Pair(string panelEnd)
        {
            // Links left by an earlier run would let the wait below pass before socat made new
            // ones.
            File.Delete(Port);
            File.Delete(panelEnd);
            Process socat = Process.Start(new ProcessStartInfo("socat", "pty,raw,echo=0,link=" + Port + " pty,raw,echo=0,link=" + panelEnd) { UseShellExecute = false });
            // socat makes the links a moment after it starts; nothing may open the port before
            // both exist.
            Until(() => File.Exists(Port) && File.Exists(panelEnd));
            return socat;
        }

        /// <summary>Ends a pair started by Pair and removes its links: a killed socat leaves them behind.</summary>
        public static void Unpair(Process socat, string panelEnd)
        {
            // Kill on a process that has already ended throws, and a test may have killed socat
            // itself.
            if (!socat.HasExited) socat.Kill();
            // Waits so the links are deleted only once socat can no longer recreate or hold them.
            socat.WaitForExit();
            File.Delete(Port);
            File.Delete(panelEnd);
        }

        /// <summary>Waits for a condition, failing after the time given.</summary>
        public static void Until(Func<bool> condition, int milliseconds = 10000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                // Checked only after a failed try, so a condition met on the last try still
                // passes.
                Assert.True(watch.ElapsedMilliseconds < milliseconds, "timed out waiting");
                Thread.Sleep(50);
            }
        }

        /// <summary>Runs on the window's UI thread, failing when the window does not answer.</summary>
        public T Ui<T>(Func<T> f)
        {
            // Uses BeginInvoke with a bounded wait, not Invoke, so a hung window fails the test
            // instead of blocking it.
            IAsyncResult result = Form.BeginInvoke(f);
            Assert.True(result.AsyncWaitHandle.WaitOne(20000), "the window does not answer");
            return (T)Form.EndInvoke(result);
        }

        public void Ui(Action a) { Ui(() => { a(); return 0; }); }

        /// <summary>Presses a key of the panel's keyboard.</summary>
        public void Key(string name) { panel.StandardInput.WriteLine(name); }

        /// <summary>What the stand-in printed last: its two screen lines and its state line.</summary>
        public string[] Panel
        {
            get { lock (output) return output.Count >= 3 ? output.Skip(output.Count - 3).ToArray() : new string[0]; }
        }

        public string[] Log { get { return Ui(() => Form.richTextBox1.Lines); } }

        /// <summary>Waits until the log holds a line ending with the text.</summary>
        public void LogHas(string text) { Until(() => Log.Any(l => l.EndsWith(text))); }

        /// <summary>Waits for another window of the program (a dialog, a message box, Form3) and returns it.</summary>
        public Form Window(string typeName)
        {
            Form window = null;
            // Matched by type name, so windows whose types the tests cannot reference are found as
            // well.
            Until(() => (window = Ui(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == typeName))) != null);
            return window;
        }

        /// <summary>Closes a message box shown by the program, returning its text.</summary>
        public string CloseMessageBox()
        {
            // The box's text is still in its field after closing, so it is read last.
            Form box = Window("MessageBoxForm");
            Ui(() => box.Close());
            return MessageText(box);
        }

        static string MessageText(Form box)
        {
            return (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
        }

        /// <summary>Raises a control's event as a user's key or click would (Enter in a text box, a check box's click...).</summary>
        public void Raise(Control control, string method, EventArgs e)
        {
            // Calls the protected On... method, so the control's handlers run as they would for
            // real input. It is queued, not awaited, so a handler that opens a modal box does not
            // block the test.
            Form.BeginInvoke(new Action(() => control.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e })));
        }

        public void Enter(Control control) { Raise(control, "OnKeyDown", new KeyEventArgs(Keys.Enter)); }

        /// <summary>Closes the window as a user would, then the stand-in; fails on a message box left on closing.</summary>
        public void Dispose()
        {
            if (!Form.IsDisposed)
            {
                // Queued, not awaited: a message box opened while closing would block a waiting
                // call.
                Form.BeginInvoke(new Action(() => Form.Close()));
            }
            string boxes = "";
            // Up to 150 rounds of 100 ms, 15 s in all. Each round closes any message box so
            // closing can finish, and keeps the box's text.
            for (int i = 0; i < 150 && !Form.IsDisposed; i++)
            {
                Thread.Sleep(100);
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToArray())
                {
                    boxes += MessageText(box) + "; ";
                    box.BeginInvoke(new Action(() => box.Close()));
                }
            }
            // Resets the program's static signal so the next Bench starts with it cleared.
            Main.ThreadExit.Reset();
            panel.Kill();
            panel.WaitForExit();
            Unpair(socat, PanelEnd);
            // Asserted last so a leftover box cannot stop the cleanup above.
            Assert.True(boxes == "", "message boxes on closing: " + boxes);
        }
    }
}
