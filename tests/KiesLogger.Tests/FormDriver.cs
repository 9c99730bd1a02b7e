using System;
using System.Reflection;
using System.Windows.Forms;
using KiesLogger;

namespace KiesLogger.Tests
{
    /// <summary>
    /// Shows Form1 and clicks its buttons as a user does; a modal dialog that a click opens is
    /// closed (as Cancel) from a timer, and its message text is handed back.
    /// </summary>
    internal sealed class FormDriver : IDisposable
    {
        public Form1 Form { get; private set; }

        public FormDriver()
        {
            Form = new Form1();
            Form.Show();
            Application.DoEvents();
        }

        public Button Button(string name)
        {
            return (Button)typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
        }

        public void Click(string buttonName)
        {
            Button(buttonName).PerformClick();
            Application.DoEvents();
        }

        /// <summary>Clicks, closes the modal dialog that the click opens, and gives its text.</summary>
        public string ClickAndCloseDialog(string buttonName)
        {
            string dialogText = null;
            using (Timer timer = new Timer { Interval = 200 })
            {
                timer.Tick += (sender, e) =>
                {
                    Form dialog = null;
                    foreach (Form open in Application.OpenForms)
                        if (open.Modal)
                            dialog = open;
                    if (null == dialog)
                        return;
                    timer.Stop();
                    FieldInfo text = dialog.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    dialogText = null != text ? (string)text.GetValue(dialog) : dialog.Text;
                    dialog.Close();
                };
                timer.Start();
                Click(buttonName);
            }
            return dialogText;
        }

        public void Dispose()
        {
            Form.Close();
            Application.DoEvents();
        }
    }
}
