using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace Tests
{
    /// <summary>
    /// Answers the real modal dialogs (Mono's MessageBox, file, folder and colour dialogs, any form
    /// shown with ShowDialog) that open while a test drives a form, in the order they open.
    /// </summary>
    public static class DialogDriver
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        static object Field(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, Any | BindingFlags.DeclaredOnly);
                if (f != null) return f.GetValue(o);
            }
            return null;
        }

        /// <summary>
        /// Runs action on this (UI) thread; each modal dialog that opens meanwhile gets the next
        /// answer: "OK", "Yes", "No", "Cancel", a path (file and folder dialogs), "#RRGGBB" (colour
        /// dialog) or an Action&lt;Form&gt; that handles the form itself. Past the answers, dialogs are
        /// accepted. Returns the message texts (titles for other dialogs) in order.
        /// </summary>
        public static List<string> Run(Action action, params object[] answers)
        {
            // Mono's file dialogs fall back to the Desktop folder, and say so in a message first
            // when it is missing.
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
            List<string> seen = new List<string>();
            HashSet<Form> handled = new HashSet<Form>();
            Queue<object> queue = new Queue<object>(answers);
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                handled.RemoveWhere(f => !f.Visible);
                foreach (Form form in new List<Form>(OpenForms()))
                {
                    if (!form.Modal || !form.Visible || handled.Contains(form)) continue;
                    handled.Add(form);
                    object answer = queue.Count > 0 ? queue.Dequeue() : "OK";
                    seen.Add(Answer(form, answer));
                }
            };
            timer.Start();
            try
            {
                action();
                Application.DoEvents();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
            return seen;
        }

        static IEnumerable<Form> OpenForms()
        {
            foreach (Form f in Application.OpenForms) yield return f;
        }

        static string Answer(Form form, object answer)
        {
            Action<Form> handler = answer as Action<Form>;
            string text = answer as string;
            object dialog = Field(form, "owner");
            if (form.GetType().Name == "MessageBoxForm")
            {
                string message = (string)Field(form, "msgbox_text");
                Button[] buttons = Array.FindAll((Button[])Field(form, "buttons"), b => b != null);
                Button button = Array.Find(buttons, b => b.Text == text) ?? (text == "No" || text == "Cancel" ? buttons[buttons.Length - 1] : buttons[0]);
                button.PerformClick();
                return message;
            }
            if (handler != null)
            {
                handler(form);
                return form.Text;
            }
            if (text == "Cancel")
            {
                form.DialogResult = DialogResult.Cancel;
                return form.Text;
            }
            if (dialog is FileDialog)
            {
                ((ComboBox)Field(dialog, "fileNameComboBox")).Text = text == "OK" ? "" : text;
                ((Button)Field(dialog, "openSaveButton")).PerformClick();
            }
            else if (dialog is FolderBrowserDialog)
            {
                ((FolderBrowserDialog)dialog).SelectedPath = text;
                form.DialogResult = DialogResult.OK;
            }
            else if (dialog is ColorDialog)
            {
                ((ColorDialog)dialog).Color = ColorTranslator.FromHtml(text);
                form.DialogResult = DialogResult.OK;
            }
            else
            {
                form.DialogResult = DialogResult.OK;
            }
            return form.Text;
        }

        /// <summary>
        /// Creates and shows the form, so its Load runs with its dialogs answered as in Run. The
        /// test host is the program here, so the icons a program ships beside it are put beside it.
        /// </summary>
        public static T StartForm<T>(out List<string> texts, params object[] answers) where T : Form, new()
        {
            string icons = Path.Combine(Application.StartupPath, "图标", "pushpin");
            Directory.CreateDirectory(icons);
            foreach (string png in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "图标", "pushpin")))
            {
                if (!File.Exists(Path.Combine(icons, Path.GetFileName(png)))) File.Copy(png, Path.Combine(icons, Path.GetFileName(png)));
            }
            T form = null;
            texts = Run(() => { form = new T(); form.Show(); }, answers);
            return form;
        }
    }
}
