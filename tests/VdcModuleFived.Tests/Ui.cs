using System;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using VdcCommon;
using VdcHost;

namespace VdcModuleFived.Tests
{
    /// <summary>
    /// Runs test code on one thread with a WinForms message loop, as the program does, starts the
    /// host on a new project, and answers message boxes and file dialogs.
    /// </summary>
    public static class Ui
    {
        private static readonly Control Marshal = StartUiThread();
        private static Exception _loopError;

        private static Control StartUiThread()
        {
            Control control = null;
            var ready = new ManualResetEvent(false);
            var thread = new Thread(() =>
            {
                // An error in the message loop fails the test instead of opening a dialog.
                Application.ThreadException += (sender, e) => _loopError = e.Exception;
                control = new Control();
                control.CreateControl();
                ready.Set();
                Application.Run();
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.WaitOne();
            return control;
        }

        public static void Run(Action action)
        {
            Exception error = null;
            Marshal.Invoke((MethodInvoker)delegate
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    error = e;
                }
            });
            error = error ?? _loopError;
            _loopError = null;
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>
        /// A new project, and the host's main form shown on it.
        /// </summary>
        public static MainForm StartHost()
        {
            foreach (var form in Application.OpenForms.OfType<MainForm>().ToList())
                form.Dispose();
            VdcProject.Instance = new VdcProject();
            var host = new MainForm();
            host.Show();
            Application.DoEvents();
            return host;
        }

        /// <summary>
        /// Until disposed, answers each dialog that opens: types fileName into it when given, then
        /// clicks the button with that caption. Count says how many dialogs it answered.
        /// </summary>
        public sealed class Answers : IDisposable
        {
            private readonly System.Windows.Forms.Timer _timer = new System.Windows.Forms.Timer { Interval = 50 };

            public Answers(string button, string fileName)
            {
                var known = Application.OpenForms.Cast<Form>().ToList();
                var answered = new System.Collections.Generic.List<Form>();
                _timer.Tick += (sender, e) =>
                {
                    var dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !known.Contains(f) && f.Visible);
                    var target = dialog == null ? null : All(dialog).OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == button);
                    if (target == null)
                        return;
                    // A dialog still open at the next tick is clicked again.
                    if (!answered.Contains(dialog))
                    {
                        answered.Add(dialog);
                        Count++;
                        Texts.Add(dialog.Text);
                    }
                    if (fileName != null)
                        All(dialog).OfType<ComboBox>().First(c => c.DropDownStyle != ComboBoxStyle.DropDownList).Text = fileName;
                    target.PerformClick();
                };
                _timer.Start();
            }

            public int Count { get; private set; }

            public System.Collections.Generic.List<string> Texts { get; } = new System.Collections.Generic.List<string>();

            public void Dispose()
            {
                _timer.Dispose();
            }
        }

        public static Answers Answer(string button, string fileName = null)
        {
            return new Answers(button, fileName);
        }

        private static System.Collections.Generic.IEnumerable<Control> All(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        public static T Find<T>(Control parent) where T : Control
        {
            return All(parent).OfType<T>().First();
        }

        /// <summary>
        /// Gives the control a mouse event as Windows Forms does (OnMouseDown, OnMouseMove, ...).
        /// </summary>
        public static void Mouse(Control control, string what, MouseButtons button, int x, int y, int clicks = 1)
        {
            typeof(Control).GetMethod("On" + what, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(control, new object[] { new MouseEventArgs(button, clicks, x, y, 0) });
        }

        public static object Field(object owner, string name)
        {
            return owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }
    }
}
