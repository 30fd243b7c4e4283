// Stand-in for DevExpress XtraReports, which no registry here serves. A layout (*.repx) is plain
// UTF-8 text, one parameter a line, "name=stored value"; the report's text is each parameter as
// "name: value", then each row of each table of the DataSource as "TABLE: value | value | ...".
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraPrinting;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace DevExpress.XtraReports.UI
{
    public class Parameter
    {
        internal string Name;
        public object Value;
    }

    public class ParameterCollection
    {
        private readonly List<Parameter> items = new List<Parameter>();

        public Parameter this[string name]
        {
            get
            {
                Parameter p = items.FirstOrDefault(i => i.Name == name);
                if (p == null)
                    throw new ArgumentException("The layout declares no parameter " + name);
                return p;
            }
        }

        internal List<Parameter> Items { get { return items; } }
    }

    public class PrintingSystem
    {
        /// <summary>
        /// This stub never shows a margins warning, whatever this holds.
        /// </summary>
        public bool ShowMarginsWarning = true;
    }

    public class XtraReport
    {
        private ParameterCollection parameters = new ParameterCollection();
        public ParameterCollection Parameters { get { return parameters; } }
        public object DataSource { get; set; }
        /// <summary>
        /// Nothing in this stub reads this, unlike DevExpress, where true makes the report ask for
        /// parameter values before it is shown.
        /// </summary>
        public bool RequestParameters { get; set; }
        public PrintingSystem PrintingSystem { get; } = new PrintingSystem();
        public event PrintProgressEventHandler PrintProgress;

        public void LoadLayout(string path)
        {
            parameters = new ParameterCollection();
            foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
            {
                int eq = line.IndexOf('=');
                if (eq > 0)
                    parameters.Items.Add(new Parameter { Name = line.Substring(0, eq).Trim(), Value = line.Substring(eq + 1) });
            }
        }

        private string ReportText()
        {
            StringBuilder sb = new StringBuilder();
            foreach (Parameter p in parameters.Items)
                sb.AppendLine(p.Name + ": " + p.Value);
            IEnumerable<DataTable> tables = DataSource is DataSet ds ? ds.Tables.Cast<DataTable>()
                : DataSource is DataTable dt ? new[] { dt } : new DataTable[0];
            foreach (DataTable t in tables)
                foreach (DataRow r in t.Rows)
                    sb.AppendLine(t.TableName + ": " + string.Join(" | ", r.ItemArray));
            return sb.ToString();
        }

        public void Print()
        {
            // Writes the report's text to standard output, where DevExpress sends the report to a
            // printer.
            Console.Out.Write(ReportText());
            Console.Out.Flush();
            PrintProgress?.Invoke(this, new PrintProgressEventArgs());
        }

        public void ShowPreview()
        {
            using (Form preview = new Form { Text = "Preview", Width = 700, Height = 500 })
            {
                preview.Controls.Add(new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, Text = ReportText().Replace("\n", "\r\n") });
                // Blocks until the preview is closed. DevExpress's ShowPreview opens a non-modal
                // window and returns at once.
                preview.ShowDialog();
            }
        }

        public void ExportToPdf(string path)
        {
            if (GlobalFontSettings.FontResolver == null)
                GlobalFontSettings.FontResolver = new DejaVuFontResolver();
            XFont font = new XFont("DejaVu Sans", 10);
            using (PdfDocument doc = new PdfDocument())
            {
                XGraphics g = null;
                double y = 0;
                foreach (string line in ReportText().Split('\n'))
                {
                    if (g == null || y > 800)
                    {
                        g?.Dispose();
                        g = XGraphics.FromPdfPage(doc.AddPage());
                        y = 40;
                    }
                    g.DrawString(line.TrimEnd('\r'), font, XBrushes.Black, 40, y);
                    y += 14;
                }
                g.Dispose();
                doc.Save(path);
            }
        }
    }

    // PDFsharp finds no fonts on Linux by itself: every face is DejaVuSans from fonts-dejavu-core.
    internal class DejaVuFontResolver : IFontResolver
    {
        public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
        {
            return new FontResolverInfo("DejaVuSans");
        }

        public byte[] GetFont(string faceName)
        {
            return File.ReadAllBytes("/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf");
        }
    }
}

namespace DevExpress.XtraPrinting
{
    public delegate void PrintProgressEventHandler(object sender, PrintProgressEventArgs e);

    public class PrintProgressEventArgs : EventArgs
    {
    }
}
