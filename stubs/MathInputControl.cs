// Stand-in for micautLib's MathInputControl, the Windows Math Input Control (a COM handwriting
// recognizer with its own window), which can't be had here: a plain window where the user types
// the MathML that the recognizer would have produced.
using System;
using System.Windows.Forms;

namespace micautLib
{
    public class MathInputControl
    {
        Form form = new Form { Text = "Math Input Panel" };
        TextBox box = new TextBox { Multiline = true, AcceptsReturn = true, Dock = DockStyle.Fill };

        public event Action<string> Insert;
        public event Action Close;

        public MathInputControl()
        {
            Button insert = new Button { Text = "Insert", Dock = DockStyle.Bottom };
            insert.Click += (s, e) => Insert?.Invoke(box.Text);
            form.Controls.Add(box);
            form.Controls.Add(insert);
            form.FormClosed += (s, e) => Close?.Invoke();
        }

        public void Show() { form.Show(); }

        public void Hide() { form.Hide(); }
    }
}
