/*
 * Opens a report layout file in a modal report designer window from the Load handler and closes
 * itself once that window is dismissed, so raporadi must be set before the form is shown.
 */
using System;
using System.Windows.Forms;
namespace JalmeLia
{
    public partial class frm_Dizayn : Form
    {
        public string mraporadi = "";
        public string raporadi
        {
            get { return mraporadi; }
            set { mraporadi = value; }
        }
        public DevExpress.XtraReports.UserDesigner.XRDesignFormEx form = new DevExpress.XtraReports.UserDesigner.XRDesignFormEx();
        public DevExpress.XtraReports.UserDesigner.XRDesignPanel panel = new DevExpress.XtraReports.UserDesigner.XRDesignPanel();
        public frm_Dizayn()
        {
            InitializeComponent();
        }

        private void form_Load(object sender, EventArgs e)
        {
        }

        private void frm_Dizayn_Load(object sender, EventArgs e)
        {
            // The designer window's own panel replaces the one created at construction, so the
            // layout opens inside the window that is shown.
            panel = form.DesignPanel;
            form.Load += new EventHandler(form_Load);
            panel.Parent = form;
            panel.OpenReport(raporadi);
            form.ShowDialog();
            form.Dispose();
            this.Close();
        }
    }
}
