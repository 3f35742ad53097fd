using System;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Drawing.Imaging;
using Microsoft.Ink;
using MSINKAUTLib;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Xml;

using MathInputPanel;
using InkMLConverters;
using micautLib;

namespace MathInputPanel
{
    class MathInputDumper : ApplicationContext
    {
        MathInputControl ctrl;
        InkOverlay ioInkCollection;
        InkML2ISF convertToInk;
        ISF2InkML convertToInkML;

        public MathInputDumper()
        {
            ctrl = new MathInputControl();
            ctrl.Insert += ctrl_Insert;
            ctrl.Close += ctrl_Closed;
            ctrl.Show();
        }

		private void SaveHTML(Stream s, string RecoResult)
		{
			string html;
			// The dumb way...you know this is a savefileas thing so you know you have output and s!
			html = "<HTML><HEAD></HEAD><BODY><P>" + RecoResult + "</P></BODY></HTML>";
			byte[] b = new UTF8Encoding().GetBytes(html);
			s.Write(b, 0, b.Length);	
		}

		private void SaveINKML(Stream s, string RecoResult)
		{
			// The dumb way...you know this is a savefileas thing so you know you have output and s!
			byte[] b = new UTF8Encoding().GetBytes(RecoResult);
			s.Write(b, 0, b.Length);	
		}

        private void ctrl_Insert(string RecoResult)
        {
			try
			{
				// grab mathml from dialog and convert it to  latex
				StringReader reader = new StringReader(RecoResult);
				StringWriter writer = new StringWriter();
				XmlReaderSettings settings = new XmlReaderSettings();
				// Skipping the DTD and clearing the resolver keeps parsing from fetching external
				// entities or DTDs named in the recognizer output; a DOCTYPE is then ignored, not
				// an error.
				settings.DtdProcessing = DtdProcessing.Ignore;
				settings.XmlResolver = null;
				XmlReader doc = XmlReader.Create(reader, settings);
				XslCompiledTransform MyXslTransform = new XslCompiledTransform();
				// The stylesheet path is relative, so it resolves against the current working
				// directory; starting the tool elsewhere throws here and nothing reaches the
				// clipboard.
				MyXslTransform.Load("mmltex.xsl");
				XmlWriter tw = XmlWriter.Create(writer, MyXslTransform.OutputSettings);           // Create the XmlWriter.
				MyXslTransform.Transform(doc, null, tw);        // Do the transform.
				// Closing flushes the writer, so the converted notation is complete in the
				// StringWriter before it is read.
				tw.Close();

				string latex = writer.ToString();

				// The clipboard is filled before the save dialog opens, so cancelling the dialog
				// still leaves the converted text available.
				Clipboard.SetData(DataFormats.Text, latex);

				Stream s = null;
				SaveFileDialog SFD = new SaveFileDialog();
				SFD.Filter = "HTML files (*.htm)|*.htm|INKML files (*.inkml)|*.inkml";

				if (SFD.ShowDialog() == DialogResult.OK)
				{
					try
					{
						s = SFD.OpenFile();
						if (s != null)
						{
							string strfilename = SFD.FileName.ToLower();
							string ext = Path.GetExtension(strfilename);

							// Any other extension is saved in the format of the chosen file type.
							switch (ext)
							{
								case ".htm":
								case ".html":
									
									// Both savers write the recognized markup, not the converted
									// text.
									SaveHTML(s, RecoResult);
									break;

								case ".inkml":
									SaveINKML(s, RecoResult);
									break;

								default:
									if (SFD.FilterIndex == 2)
										SaveINKML(s, RecoResult);
									else
										SaveHTML(s, RecoResult);
									break;
							}
						}
						else
							throw new System.IO.IOException();
					}
					catch (System.IO.IOException)
					{
						MessageBox.Show("File error");
					}
					finally
					{
						if (null != s)
							s.Close();
					}
				}
			}
			catch (System.Exception e)
			{
				Console.WriteLine("Exception: {0}", e.ToString());
				MessageBox.Show(e.Message);
			}

			// The tool always closes after one insert, whether or not saving happened or
			// succeeded.
			ctrl.Hide();
			Application.Exit();
        }


        static void ctrl_Closed()
        {
            Application.ExitThread();
        }

    }

    static class Program
    {

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            MathInputDumper md = new MathInputDumper();
            Application.Run(md);
        }




    }

}
