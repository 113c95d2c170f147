using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ParkConfig.Tests
{
    /// <summary>
    /// Runs the program's windows on one STA thread with a message loop, as Program.Main does, starts
    /// the cloud stand-in the tests talk to, and answers the message boxes a handler shows.
    /// </summary>
    public static class Ui
    {
        static Thread thread;
        static Form anchor;
        static System.Net.HttpListener cloud;

        static readonly StringWriter output = new StringWriter();

        static readonly TextWriter console = TextWriter.Synchronized(output);

        static Ui()
        {
            // What the simulated cameras and the cloud stand-in print: what they received.
            Console.SetOut(console);
        }

        /// <summary>
        /// A form on the UI thread, started afresh when FrmMaster_FormClosed has ended the last one.
        /// </summary>
        static Form Anchor
        {
            get
            {
                if (cloud == null)
                {
                    cloud = CloudServer.CloudServerHost.Start("http://127.0.0.1:18081/", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cloud.json"));
                }
                if (thread == null || !thread.IsAlive)
                {
                    ManualResetEvent ready = new ManualResetEvent(false);
                    thread = new Thread(() =>
                    {
                        anchor = new Form();
                        anchor.CreateControl();
                        IntPtr handle = anchor.Handle;
                        ready.Set();
                        Application.Run();
                    });
                    thread.SetApartmentState(ApartmentState.STA);
                    thread.IsBackground = true;
                    thread.Start();
                    ready.WaitOne();
                }
                return anchor;
            }
        }

        public static T Do<T>(Func<T> func)
        {
            return (T)Anchor.Invoke(func);
        }

        public static void Do(Action action)
        {
            Anchor.Invoke(action);
        }

        /// <summary>
        /// Runs a handler of the form, as a click does, and closes each message box it shows;
        /// returns their texts.
        /// </summary>
        public static List<string> Click(Form form, string handler, object e = null)
        {
            MethodInfo method = form.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance);
            List<string> texts = new List<string>();
            IAsyncResult run = Anchor.BeginInvoke(new Action(() => method.Invoke(form, new[] { form, e ?? EventArgs.Empty })));
            while (!run.AsyncWaitHandle.WaitOne(50))
            {
                Do(() =>
                {
                    foreach (XtraMessageBoxForm box in Application.OpenForms.OfType<XtraMessageBoxForm>().ToList())
                    {
                        texts.Add(box.MessageText);
                        box.Close();
                    }
                });
            }
            Anchor.EndInvoke(run);
            return texts;
        }

        /// <summary>
        /// What was printed since the last call.
        /// </summary>
        public static string Output()
        {
            lock (console)
            {
                string text = output.ToString();
                output.GetStringBuilder().Clear();
                return text;
            }
        }

        /// <summary>
        /// Signs in through the login window as the installer and enters park 1 (阳光花园停车场);
        /// returns the main window that opens.
        /// </summary>
        public static FrmMaster SignIn(string user = "installer", string password = "123456")
        {
            FrmLogin login = Do(() => { FrmLogin f = new FrmLogin(); f.Show(); return f; });
            Do(() =>
            {
                Field<TextEdit>(login, "txtUser").Text = user;
                Field<TextEdit>(login, "txtPass").Text = password;
            });
            Assert.Empty(Click(login, "btnLogin_Click"));
            Do(() => Field<ComboBoxEdit>(login, "ddlPark").SelectedIndex = 0);
            Assert.Empty(Click(login, "btnEnter_Click"));
            return Do(() => Application.OpenForms.OfType<FrmMaster>().Last());
        }

        public static T Field<T>(Form form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(form);
        }

        /// <summary>
        /// Waits until the condition, read on the UI thread, holds; fails after the timeout.
        /// </summary>
        public static void WaitFor(Func<bool> condition, int timeoutMs = 15000)
        {
            int start = Environment.TickCount;
            while (!Do(condition))
            {
                Assert.True(Environment.TickCount - start < timeoutMs, "timed out");
                Thread.Sleep(100);
            }
        }
    }
}
