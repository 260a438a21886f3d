// Stand-in for the user at the host's screen during the form jobs (configuration identifier, technical key): while the package's forms are
// open (under Xvfb), a timer on the UI thread prints each form that appears (its title and the texts of its
// labels and boxes) and answers it as the script of the verb says: message boxes get the button asked for,
// the package's dialogs get their fields filled and a button clicked, by the control names of the dialog.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace HostExample
{
    public class FormDriver : IDisposable
    {
        private readonly Timer _timer = new Timer();
        private readonly HashSet<Form> _handled = new HashSet<Form>();
        private readonly Dictionary<string, Action<Form>> _dialogs = new Dictionary<string, Action<Form>>();
        private DateTime _lastAction = DateTime.Now;

        /// <summary>The button a message box gets (OK, Yes, ...); the first button when the box has no such one.</summary>
        public DialogResult MessageBoxAnswer { get; set; }

        /// <summary>The texts of the message boxes seen, in order.</summary>
        public readonly List<string> Messages = new List<string>();

        public FormDriver()
        {
            MessageBoxAnswer = DialogResult.OK;
            _timer.Interval = 250;
            _timer.Tick += (s, e) => Tick();
            _timer.Start();
        }

        /// <summary>What to do when a form of that class (short name) appears.</summary>
        public void On(string formClass, Action<Form> action) { _dialogs[formClass] = action; }

        private void Tick()
        {
            foreach (Form form in new List<Form>(Application.OpenForms.Cast()))
            {
                if (!form.Visible || _handled.Contains(form)) continue;
                string name = form.GetType().Name;
                if (name == "MessageBoxForm")
                {
                    _handled.Add(form);
                    string text = Field(form, "msgbox_text") as string;
                    Messages.Add(text);
                    Console.WriteLine("[message box] " + form.Text + ": " + text + " -> " + MessageBoxAnswer);
                    Button button = FindButton(form, MessageBoxAnswer);
                    form.BeginInvoke((Action)(() => Click(button)));
                    _lastAction = DateTime.Now;
                }
                else if (_dialogs.ContainsKey(name))
                {
                    _handled.Add(form);
                    Print(form);
                    // Answered after this tick returns: the answer may open a modal box whose loop must
                    // see the timer tick again.
                    Action<Form> action = _dialogs[name];
                    form.BeginInvoke((Action)(() => action(form)));
                    _lastAction = DateTime.Now;
                }
            }
            if ((DateTime.Now - _lastAction).TotalSeconds > 120)
            {
                Console.WriteLine("[driver] no form to answer for two minutes; closing the open forms");
                foreach (Form form in new List<Form>(Application.OpenForms.Cast())) form.Close();
                _lastAction = DateTime.Now;
            }
        }

        /// <summary>Prints the form's title and the text of each label, box and radio button on it.</summary>
        public static void Print(Form form)
        {
            Console.WriteLine("[form " + form.GetType().Name + "] " + form.Text);
            PrintControls(form.Controls, "  ");
        }

        private static void PrintControls(Control.ControlCollection controls, string indent)
        {
            foreach (Control control in controls)
            {
                if (control is Label || control is TextBox || control is RadioButton || control is GroupBox)
                    Console.WriteLine(indent + control.Name + ": " + control.Text + (control.Enabled ? "" : " (disabled)"));
                if (control.Controls.Count > 0) PrintControls(control.Controls, indent + "  ");
            }
        }

        /// <summary>The control of the form with that field name.</summary>
        public static T Get<T>(Form form, string field) where T : Control { return (T)Field(form, field); }

        /// <summary>Clicks the button as the user does (raises its Click, which also sets the form's result).</summary>
        public static void Click(Control button)
        {
            if (button == null) return;
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(button, new object[] { EventArgs.Empty });
        }

        private static Button FindButton(Control parent, DialogResult result)
        {
            Button first = null;
            foreach (Control control in parent.Controls)
            {
                Button button = control as Button;
                if (button == null) continue;
                if (first == null) first = button;
                if (button.DialogResult == result) return button;
            }
            return first;
        }

        private static object Field(object target, string name)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null) return field.GetValue(target);
            }
            return null;
        }

        public void Dispose() { _timer.Stop(); _timer.Dispose(); }
    }

    internal static class FormCollectionExtensions
    {
        public static IEnumerable<Form> Cast(this FormCollection forms)
        {
            foreach (Form form in forms) yield return form;
        }
    }
}
