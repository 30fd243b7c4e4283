/*
 * Hosts a DevExpress XtraReport that is filled from caller-set properties and then printed,
 * previewed or exported. The caller sets the properties and data set before the form loads. The
 * Load handler then loads a layout file, binds RaporDSisa, copies the properties into report
 * parameters and hides the form. It next takes one of three outputs: a PDF that is uploaded by FTP
 * and deleted locally, a direct print, or a preview. It closes the form afterwards. While a print
 * runs, the PrintProgress handler marks every row of the bound data as printed in lab.SONUC
 * through the shared Db connection.
 */
using System;
using System.IO;
using System.Net;
using System.Data;
using System.Windows.Forms;
using ZenvozoDB;
using ZenvozoDB.ServerDao;
using System.Drawing.Printing;
using System.Net.NetworkInformation;
using DevExpress.XtraReports.UI;
using DevExpress.XtraPrinting;

namespace JalmeLia
{
    public class frm_HastaPatRapor : Form
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Backing fields for the public properties below; the Load handler reads them, so they
        /// must be set before the form is shown.
        /// </summary>
        public string
        mloginid = "",
        mraporadi = "",
        mraporyolu = "",
        mcinsiyet = "",
        mbaslik = "",
        mNumuneNumarasi = "";
        /// <summary>
        /// FTP folder and login that the Load handler passes to uploadFile when the PDF branch is
        /// taken.
        /// </summary>
        public string
            FTPAdres = "ftp://203.0.113.10/lab/",
            FTPUserName = "<FTP_USERNAME>",
            FTPPassword = "<FTP_PASSWORD>";
        /// <summary>
        /// These -1 defaults end up in the PDF file name if the caller never sets HBYSPK or CaseID.
        /// </summary>
        public decimal
        mhbyspk = -1,
        mcaseid = -1;

        public bool
        mraporyaz = false,
        mpdf = false;

        public string
        mbirim = "",
        madsoyad = "",
        mdoktor = "",
        mdosyano = "";
        public int myas = 0;

        public DataTable
        mdsRapor = null;

        public DataSet
        mdsRaporisa = null;

        public string
        mdsRaporAdi = "";

        public DataTable
        mdsMikroRapor = null;

        public string
        mdsMikroRaporAdi = "";

        public bool yazdir = false;

        /// <summary>
        /// Static, so every instance of this form shares one database object; only the
        /// print-progress handler uses it.
        /// </summary>
        public static ZenvozoDBServerDao Db = new ZenvozoDBServerDao();
        /// <summary>
        /// Replaced with a fresh report in the Load handler, so this initial instance is never
        /// shown.
        /// </summary>
        public XtraReport xr = new XtraReport();
        

        public frm_HastaPatRapor()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(534, 467);
            this.Name = "frm_Sonuc";
            this.Text = "frm_Sonuc";
            this.Load += new System.EventHandler(this.frm_Sonuc_Load);
            this.ResumeLayout(false);
        }

        public string RaporAdi
        {
            get
            {
                return mraporadi;
            }
            set
            {
                mraporadi = value;
            }
        }
        public string RaporYolu
        {
            get
            {
                return mraporyolu;
            }
            set
            {
                mraporyolu = value;
            }
        }
        public decimal HBYSPK
        {
            get
            {
                return mhbyspk;
            }
            set
            {
                mhbyspk = value;
            }
        }
        public decimal CaseID
        {
            get
            {
                return mcaseid;
            }
            set
            {
                mcaseid = value;
            }
        }
        public int Yas
        {
            get
            {
                return myas;
            }
            set
            {
                myas = value;
            }

        }
        public string RaporTableAdi
        {
            get
            {
                return mdsRaporAdi;
            }
            set
            {
                mdsRaporAdi = value;
            }
        }
        public string RaporMikroTableAdi
        {
            get
            {
                return mdsMikroRaporAdi;
            }
            set
            {
                mdsMikroRaporAdi = value;
            }
        }
        public DataTable RaporDS
        {
            get
            {
                return mdsRapor;
            }
            set
            {
                mdsRapor = value;
            }
        }
        public DataSet RaporDSisa
        {
            get
            {
                return mdsRaporisa;
            }
            set
            {
                mdsRaporisa = value;
            }
        }
        public DataTable RaporMikroDS
        {
            get
            {
                return mdsMikroRapor;
            }
            set
            {
                mdsMikroRapor = value;
            }
        }
        public string Cinsiyet
        {
            get
            {
                return mcinsiyet;
            }
            set
            {
                mcinsiyet = value;
            }
        }
        public string Baslik
        {
            get
            {
                return mbaslik;
            }
            set
            {
                mbaslik = value;
            }
        }
        public bool raporyazdir
        {
            get
            {
                return mraporyaz;
            }
            set
            {
                mraporyaz = value;
            }
        }
        public bool pdfyazdir
        {
            get
            {
                return mpdf;
            }
            set
            {
                mpdf = value;
            }
        }
        public string DosyaNo
        {
            get
            {
                return mdosyano;
            }
            set
            {
                mdosyano = value;
            }
        }

        public string AdSoyad
        {
            get
            {
                return madsoyad;
            }
            set
            {
                madsoyad = value;
            }
        }

        public string Doktor
        {
            get
            {
                return mdoktor;
            }
            set
            {
                mdoktor = value;
            }

        }
        public string Birim
        {
            get
            {
                return mbirim;
            }
            set
            {
                mbirim = value;
            }

        }

        public string NumuneNumarasi
        {
            get
            {
                return mNumuneNumarasi;
            }
            set
            {
                mNumuneNumarasi = value;
            }

        }
        public string LoginID
        {
            get
            {
                return mloginid;
            }
            set
            {
                mloginid = value;
            }
        }

        /// <summary>
        /// Runs on the report's PrintProgress event and issues one UPDATE per row of the first
        /// table in RaporDSisa. Each UPDATE stamps the print flag, the server date, the user from
        /// LoginID and the local short time. Any exception stops the loop silently, so rows after a
        /// failing one are left unmarked.
        /// </summary>
        private void rapHastaSonuc_PrintProgress(object sender, PrintProgressEventArgs e)
        {
            try
            {
                string SQL = "";
                // The inclusive bound Count - 1 covers every row; an empty table issues no
                // statements.
                for (int i = 0; i <= RaporDSisa.Tables[0].Rows.Count - 1; i++)
                {
                    // LoginID and each row's PK_SONUC must parse as decimals; a non-numeric value
                    // throws and ends the loop through the empty catch.
                    SQL = "UPDATE lab.SONUC SET PRINTED=1,PRINTDATE=GETDATE(),PRINTKUL=" + decimal.Parse(LoginID) + ",PRINTTIME='" + System.DateTime.Now.ToShortTimeString() + "' " +
                          "WHERE PK_SONUC=" + decimal.Parse(RaporDSisa.Tables[0].Rows[i]["PK_SONUC"].ToString());
                    Db.Execute(SQL);
                }
            }
            catch
            {
            }
        }
        private void frm_Sonuc_Load(object sender, EventArgs e)
        {
            // A new report per load, with the print handler attached before the layout and data
            // are set.
            xr = new XtraReport();
            xr.PrintingSystem.ShowMarginsWarning = false;
            xr.PrintProgress += new PrintProgressEventHandler(rapHastaSonuc_PrintProgress);

            // RaporAdi is used as the layout file path; the parameter lookups below rely on that
            // layout defining each named parameter.
            xr.LoadLayout(RaporAdi);
            xr.DataSource = RaporDSisa;
            xr.Parameters["prmBaslik"].Value = Baslik;
            xr.Parameters["prmBirim"].Value = Birim;
            xr.Parameters["prmDoktor"].Value = Doktor;
            xr.Parameters["prmCinsiyet"].Value = Cinsiyet;
            xr.Parameters["prmAdSoyad"].Value = AdSoyad;
            xr.Parameters["prmNumuneNo"].Value = NumuneNumarasi;
            // DosyaNo must hold a numeric string by now; this Parse sits outside any try, so a bad
            // value fails the whole Load handler.
            xr.Parameters["prmDosyaNo"].Value = decimal.Parse(DosyaNo);
            xr.Parameters["prmYAS"].Value = Yas;
            // All parameters are already filled, so the report shows no parameter prompt.
            xr.RequestParameters = false;

            // Hidden first so that only the preview, print output or error message is visible.
            this.Hide();
            if (pdfyazdir)
            {
                try
                {
                    // Pumps pending window messages, such as the hide, before the export starts.
                    Application.DoEvents();
                    // The name joins HBYSPK, CaseID, then the two-digit day, two-digit month and
                    // four-digit year; with the defaults it starts "-1_-1_".
                    string pdfpath = HBYSPK.ToString() + "_" + CaseID + "_" + System.DateTime.Now.Day.ToString().PadLeft(2, '0') + System.DateTime.Now.Month.ToString().PadLeft(2, '0') + System.DateTime.Now.Year.ToString() + ".pdf";
                    xr.ExportToPdf(Application.StartupPath + "\\" + pdfpath);
                    // uploadFile also deletes the local PDF; any failure in export or upload is
                    // shown in a message box, and the form still closes.
                    uploadFile(FTPAdres, pdfpath, FTPUserName, FTPPassword);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
            else
            {
                // raporyazdir chooses a direct print (which triggers the PrintProgress update)
                // over a preview.
                if (mraporyaz)
                    xr.Print();
                else
                    xr.ShowPreview();
            }
            // Reached on every branch, including after an export error.
            this.Close();
        }

        /// <summary>
        /// Reads the whole local file into memory and sends it as one passive, binary FTP upload
        /// named after the file. It then removes the local copy.
        /// </summary>
        void uploadFile(string FTPAddress, string filePath, string username, string password)
        {
            FtpWebRequest request = (FtpWebRequest)WebRequest.Create(FTPAddress + "/" + Path.GetFileName(filePath));
            request.Method = WebRequestMethods.Ftp.UploadFile;
            request.Credentials = new NetworkCredential(username, password);
            request.UsePassive = true;
            request.UseBinary = true;
            request.KeepAlive = false;
            // Same folder and name that ExportToPdf wrote to in the Load handler.
            FileStream fs = File.OpenRead(Application.StartupPath + "\\" + filePath);
            byte[] buffer = new byte[fs.Length];
            fs.Read(buffer, 0, buffer.Length);
            fs.Close();
            Stream requestStream = request.GetRequestStream();
            requestStream.Write(buffer, 0, buffer.Length);
            requestStream.Close();

            // Runs only after the request stream is written and closed; an exception earlier
            // leaves the PDF in the startup folder.
            File.Delete(Application.StartupPath + "\\" + filePath);

        }
    }
}
