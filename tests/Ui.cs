using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Reaches the forms' own controls and handlers, and answers the dialogs they open.
    /// </summary>
    static class Ui
    {
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        public static T Get<T>(object form, string field)
        {
            return (T)form.GetType().GetField(field, Private).GetValue(form);
        }

        public static void Call(object form, string method, params object[] args)
        {
            form.GetType().GetMethod(method, Private).Invoke(form, args);
        }

        /// <summary>
        /// Runs the action while a timer accepts every dialog or message box that opens over the
        /// main form. Returns the titles of the boxes accepted.
        /// </summary>
        public static List<string> Accepting(Form main, Action action)
        {
            List<string> titles = new List<string>();
            using (Timer timer = new Timer { Interval = 300 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms)
                        if (f != main && f.Visible && f.AcceptButton != null)
                        {
                            titles.Add(f.Text);
                            f.AcceptButton.PerformClick();
                            return;
                        }
                };
                timer.Start();
                action();
            }
            return titles;
        }

        public static string NewFolder()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
