/*
 * Drives the whole program through real Windows Forms windows. Each test builds a MathInputDumper,
 * takes the last open form as its panel, and runs a message loop on the dumper so that timers can
 * act on windows that open later. Saved files go under a temp path that is unique per run, and the
 * clipboard is seeded first so a test can tell whether anything was copied.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace MathInputPanel
{
    public class ProgramTests
    {
        const string Matrix = "<math xmlns=\"http://www.w3.org/1998/Math/MathML\"><mfenced><mtable><mtr><mtd><mn>1</mn></mtd><mtd><mn>2</mn></mtd></mtr></mtable></mfenced></math>";
        const string Square = "<math xmlns=\"http://www.w3.org/1998/Math/MathML\"><msup><mi>x</mi><mn>2</mn></msup></math>";
        /// <summary>
        /// A fresh GUID means files from earlier runs cannot satisfy the File.Exists or content
        /// checks; each test appends its own suffix.
        /// </summary>
        static string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        // Runs the program: types mathml into the panel, presses Insert and hands the save dialog, once it opens, to answer.
        static Form Insert(string mathml, Action<Form> answer)
        {
            Clipboard.SetText("untouched");
            MathInputDumper md = new MathInputDumper();
            Form panel = Application.OpenForms.Cast<Form>().Last();
            panel.Controls.OfType<TextBox>().Single().Text = mathml;
            // Queues the click so it runs inside the loop started by Application.Run, where the
            // timer keeps ticking while a modal dialog is open.
            panel.BeginInvoke((Action)panel.Controls.OfType<Button>().Single().PerformClick);
            using (Timer timer = new Timer { Interval = 200, Enabled = true })
            {
                timer.Tick += (s, e) =>
                {
                    Form dialog = Application.OpenForms.Cast<Form>().Last();
                    // Any last form other than the panel counts as the dialog; stopping first
                    // keeps answer from running on later ticks.
                    if (dialog != panel) { timer.Stop(); answer(dialog); }
                };
                Application.Run(md);
            }
            return panel;
        }

        // Types file into the save dialog's file-name box and presses button.
        static Action<Form> Answer(string file, string button)
        {
            return dialog =>
            {
                // Takes the file-name box to be the one empty combo box; Single throws if there
                // are none or several.
                dialog.Controls.OfType<ComboBox>().Single(c => c.Text == "").Text = file;
                dialog.Controls.OfType<Button>().Single(b => b.Text == button).PerformClick();
            };
        }

        [Fact]
        public void ClosingThePanelEndsTheProgram()
        {
            MathInputDumper md = new MathInputDumper();
            Form panel = Application.OpenForms.Cast<Form>().Last();
            Timer timer = new Timer { Interval = 200, Enabled = true };
            timer.Tick += (s, e) => { timer.Stop(); panel.Close(); };
            // Run returns only once md closes, so reaching the assert shows that closing the panel
            // ended the program.
            Application.Run(md);
            Assert.False(panel.Visible);
        }

        /// <summary>
        /// The file column is a format string whose {0} is the MathML: .htm expects it wrapped in
        /// HTML, while .inkml expects it bare.
        /// </summary>
        [Theory]
        [InlineData(Matrix, ".htm", "$ \\left(\\begin{array}{cc}1& \t2\\end{array}\\right)$", "<HTML><HEAD></HEAD><BODY><P>{0}</P></BODY></HTML>")]
        [InlineData(Square, ".inkml", "$ {x}^{2}$", "{0}")]
        public void InsertPutsLatexOnClipboardAndSavesTheMathml(string mathml, string extension, string latex, string file)
        {
            Insert(mathml, Answer(path + extension, "Save"));
            Assert.Equal(latex, Clipboard.GetText());
            Assert.Equal(string.Format(file, mathml), File.ReadAllText(path + extension));
        }

        [Fact]
        public void CancellingTheDialogKeepsTheLatexAndWritesNoFile()
        {
            Insert(Square, Answer(path + "-cancelled.htm", "Cancel"));
            Assert.Equal("$ {x}^{2}$", Clipboard.GetText());
            Assert.False(File.Exists(path + "-cancelled.htm"));
        }

        [Fact]
        public void InsertingNothingShowsTheErrorAndHidesThePanel()
        {
            string buttons = null;
            // For empty input the form that appears is a message box; its button captions are
            // joined, so a lone OK gives "OK".
            Form panel = Insert("", dialog => { buttons = string.Join(",", dialog.Controls.OfType<Button>().Select(b => b.Text)); dialog.Close(); });
            Assert.Equal("OK", buttons);
            Assert.Equal("untouched", Clipboard.GetText());
            Assert.False(panel.Visible);
        }
    }
}
