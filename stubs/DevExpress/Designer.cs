// Stand-in for the DevExpress XtraReports designer, which no registry here serves: the layout's
// text is shown for editing and written back to its file when the designer form closes.
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace DevExpress.XtraReports.UserDesigner
{
    public class XRDesignFormEx : Form
    {
        public XRDesignFormEx()
        {
            Text = "Report Designer";
            Width = 700;
            Height = 500;
            DesignPanel = new XRDesignPanel { Dock = DockStyle.Fill };
            Controls.Add(DesignPanel);
            FormClosed += (s, e) => DesignPanel.Save();
        }

        public XRDesignPanel DesignPanel { get; }
    }

    public class XRDesignPanel : Panel
    {
        private readonly TextBox editor = new TextBox { Multiline = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill };
        private string path;

        public XRDesignPanel()
        {
            Controls.Add(editor);
        }

        public void OpenReport(string fileName)
        {
            path = fileName;
            editor.Text = File.ReadAllText(fileName, Encoding.UTF8).Replace("\r\n", "\n").Replace("\n", "\r\n");
        }

        internal void Save()
        {
            if (path != null)
                File.WriteAllText(path, editor.Text.Replace("\r\n", "\n"), new UTF8Encoding(false));
        }
    }
}
