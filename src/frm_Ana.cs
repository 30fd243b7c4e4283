/*
 * Loads a report layout file and fills its parameters from values the caller sets on the form's
 * properties. It then either prints the report or opens its preview, and closes itself. All the
 * work runs in the Load handler, so every property must be set before the form is shown. The form
 * stays hidden and never displays content of its own.
 */
using System;
using System.Windows.Forms;
namespace JalmeLia
{
    public partial class frm_Ana : Form
    {

        /// <summary>
        /// Replaced with a fresh report in the Load handler, so anything set on this instance
        /// beforehand is discarded.
        /// </summary>
        public DevExpress.XtraReports.UI.XtraReport xr = new DevExpress.XtraReports.UI.XtraReport();
        public string mraporadi = "";
        public string RaporAdi
        {
            get { return mraporadi; }
            set { mraporadi = value; }
        }
        /// <summary>
        /// True sends the report straight to the printer in the Load handler; false opens the
        /// preview instead.
        /// </summary>
        public bool mraporyaz = false;
        public bool raporyazdir
        {
            get { return mraporyaz; }
            set { mraporyaz = value; }
        }

        /// <summary>
        /// -1 is what the report receives as prmBARKOD when the caller never sets a barcode.
        /// </summary>
        public int mbarkod = -1;
        public int Barkod
        {
            get { return mbarkod; }
            set { mbarkod = value; }
        }
        
        public string mkimlik = "";
        public string Kimlik
        {
            get { return mkimlik; }
            set { mkimlik = value; }
        }

        public string madsoyad = "";
        public string AdSoyad
        {
            get { return madsoyad; }
            set { madsoyad = value; }
        }

        public string mTup = "";
        public string Tup
        {
            get { return mTup; }
            set { mTup = value; }
        }

        public string mLab = "";
        public string Lab
        {
            get { return mLab; }
            set { mLab = value; }
        }

        public string mServis = "";
        public string Servis
        {
            get { return mServis; }
            set { mServis = value; }
        }
        public string mIslemTarihi = "";
        public string IslemTarihi
        {
            get { return mIslemTarihi; }
            set { mIslemTarihi = value; }
        }

        public string mKayitTarihi = "";
        public string KayitTarihi
        {
            get { return mKayitTarihi; }
            set { mKayitTarihi = value; }
        }

        public string mNumuneNumarasi = "";
        public string NumuneNumarasi
        {
            get { return mNumuneNumarasi; }
            set { mNumuneNumarasi = value; }
        }

        public string mAciklama = "";
        public string Aciklama
        {
            get { return mAciklama; }
            set { mAciklama = value; }
        }

        public bool yazdir = false;
        public frm_Ana()
        {
            InitializeComponent();
        }

        private void frm_Ana_Load(object sender, EventArgs e)
        {
            xr = new DevExpress.XtraReports.UI.XtraReport();
            // RaporAdi is the layout file path; it is loaded before the parameter lookups because
            // the parameters are defined by the layout.
            xr.LoadLayout(RaporAdi);
            // Each lookup by name throws if the layout lacks that parameter, and the empty catch
            // then skips every later assignment in this block, so a layout without prmKIMLIK also
            // gets no name, note, service or tube value.
            try
            {
                xr.Parameters["prmBARKOD"].Value = Barkod;
                xr.Parameters["prmKIMLIK"].Value = Kimlik;
                xr.Parameters["prmADI"].Value = AdSoyad;
                xr.Parameters["prmACIKLAMA"].Value = Aciklama;
                xr.Parameters["prmSERVIS"].Value = Servis;
                xr.Parameters["prmTUP"].Value = Tup;
            }
            catch { }
            try
            {
                // DateTime.Parse and decimal.Parse follow the current culture. An empty or
                // unparsable value throws, and the remaining parameters in this block are skipped.
                xr.Parameters["prmISLEMTARIH"].Value = DateTime.Parse(IslemTarihi);
                xr.Parameters["prmKAYITTARIH"].Value = DateTime.Parse(KayitTarihi);
                xr.Parameters["prmNUMUNENUMARASI"].Value = decimal.Parse(NumuneNumarasi);
            }
            catch { }
            // Without this the report would ask the user for parameter values instead of using the
            // ones set above.
            xr.RequestParameters = false;
            // Hidden first so the empty form never appears while the report prints or previews.
            this.Hide();
            if (mraporyaz)
            {
                try
                {
                    xr.Print();
                }
                catch (Exception ex) { MessageBox.Show(ex.Message); }
            }
            else
                xr.ShowPreview();
            this.Close();
        }
    }
}
