using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace MathInputPanel
{
    public class ProgramTests
    {
        [Fact]
        public void ClosingThePanelEndsTheProgram()
        {
            MathInputDumper md = new MathInputDumper();
            Form panel = Application.OpenForms.Cast<Form>().Last();
            Timer timer = new Timer { Interval = 200, Enabled = true };
            timer.Tick += (s, e) => { timer.Stop(); panel.Close(); };
            Application.Run(md);
            Assert.False(panel.Visible);
        }
    }
}
