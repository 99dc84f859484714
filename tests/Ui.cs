using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Tests
{
    /// <summary>
    /// Drives WinForms as a user would: answers a modal dialog once it is open, and reaches a
    /// control's parts by their names.
    /// </summary>
    public static class Ui
    {
        /// <summary>
        /// Once a dialog of type T is open, hands it to answer, which records what it shows and
        /// closes it (an assertion there would be raised on the timer); disposing the timer at the
        /// test's end keeps it from answering a later test's dialog.
        /// </summary>
        public static Timer AnswerDialog<T>(Action<T> answer) where T : Form
        {
            return AnswerDialog(typeof(T).Name, dlg => answer((T)dlg));
        }

        /// <summary>
        /// The same for a dialog known by its type's name, from an assembly loaded at run time.
        /// </summary>
        public static Timer AnswerDialog(string typeName, Action<Form> answer)
        {
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                Form dlg = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == typeName);
                if (dlg != null)
                {
                    timer.Stop();
                    answer(dlg);
                }
            };
            timer.Start();
            return timer;
        }

        public static T Part<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }

        /// <summary>
        /// A click on a tool strip's item as the strip reports it to ItemClicked handlers.
        /// </summary>
        public static void ItemClicked(ToolStrip strip, ToolStripItem item)
        {
            typeof(ToolStrip).GetMethod("OnItemClicked", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(strip, new object[] { new ToolStripItemClickedEventArgs(item) });
        }

        /// <summary>
        /// A mouse event at (x, y) with the left button, as the control's handler gets it.
        /// </summary>
        public static void Mouse(Control control, string handler, int x, int y)
        {
            typeof(Control).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// The control on a shown form, so that it loads as in a program.
        /// </summary>
        public static T Show<T>(T control) where T : Control
        {
            Form form = new Form { ClientSize = new System.Drawing.Size(800, 600) };
            control.Dock = DockStyle.Fill;
            form.Controls.Add(control);
            form.Show();
            Application.DoEvents();
            return control;
        }
    }
}
