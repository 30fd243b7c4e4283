/*
 * Renders a patient result report from a layout file and a caller-supplied DataSet. It either
 * prints it, previews it, or exports it to a PDF that is uploaded by FTP and then deleted locally.
 * Everything runs in the Load handler, so the properties must be set first, and the form stays
 * hidden until it closes itself. During printing, the PrintProgress handler flags every row of the
 * data set's first table as printed through the shared Db object, stamped with LoginID.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Net;
using System.IO;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
namespace JalmeLia
{
    public partial class frm_HastaMikroRapor : Form
    {

        /// <summary>
        /// Static, so one database object is shared by every instance of this form.
        /// </summary>
        public static ZenvozoDB.ServerDao.ZenvozoDBServerDao Db = new ZenvozoDB.ServerDao.ZenvozoDBServerDao();
        public DevExpress.XtraReports.UI.XtraReport xr = new DevExpress.XtraReports.UI.XtraReport();
        /// <summary>
        /// Target folder and login for uploadFile, used only when pdfyazdir is true.
        /// </summary>
        public string FTPAdres = "ftp://203.0.113.10/lab/";
        public string FTPUserName = "labftpuser";
        public string FTPPassword = "FTP_PASSWORD";
        public string mloginid = "";
        public string mraporadi = "";
        public string RaporAdi
        {
            get { return mraporadi; }
            set { mraporadi = value; }
        }
        public string mraporyolu = "";
        public string RaporYolu
        {
            get { return mraporyolu; }
            set { mraporyolu = value; }
        }
        /// <summary>
        /// HBYSPK and CaseID start the PDF file name; left unset, each contributes -1.
        /// </summary>
        public decimal mhbyspk = -1;
        public decimal HBYSPK
        {
            get { return mhbyspk; }
            set { mhbyspk = value; }
        }
        public decimal mcaseid = -1;
        public decimal CaseID
        {
            get { return mcaseid; }
            set { mcaseid = value; }
        }
        public int myas = 0;
        public int Yas
        {
            get { return myas; }
            set { myas = value; }
        }
        public string mdsRaporAdi = "";
        public string RaporTableAdi
        {
            get { return mdsRaporAdi; }
            set { mdsRaporAdi = value; }
        }
        
        public string mdsMikroRaporAdi = "";
        public string RaporMikroTableAdi
        {
            get { return mdsMikroRaporAdi; }
            set { mdsMikroRaporAdi = value; }
        }
        public DataTable mdsRapor = null;
        public DataTable RaporDS
        {
            get { return mdsRapor; }
            set { mdsRapor = value; }
        }
        /// <summary>
        /// Bound to the report as its data source; its first table needs a PK_SONUC column, which
        /// the print handler reads for each row.
        /// </summary>
        public DataSet mdsRaporisa = null;
        public DataSet RaporDSisa
        {
            get { return mdsRaporisa; }
            set { mdsRaporisa = value; }
        }
        public DataTable mdsMikroRapor = null;
        public DataTable RaporMikroDS
        {
            get { return mdsMikroRapor; }
            set { mdsMikroRapor = value; }
        }
        public string mcinsiyet = "";
        public string Cinsiyet
        {
            get { return mcinsiyet; }
            set { mcinsiyet = value; }
        }
        public string mbaslik = "";
        public string Baslik
        {
            get { return mbaslik; }
            set { mbaslik = value; }
        }


        public bool mraporyaz = false;
        public bool raporyazdir
        {
            get { return mraporyaz; }
            set { mraporyaz = value; }
        }
        public bool mpdf = false;
        public bool pdfyazdir
        {
            get { return mpdf; }
            set { mpdf = value; }
        }
        public string mdosyano = "";
        public string DosyaNo
        {
            get { return mdosyano; }
            set { mdosyano = value; }
        }

        public string madsoyad = "";
        public string AdSoyad
        {
            get { return madsoyad; }
            set { madsoyad = value; }
        }

        public string mdoktor = "";
        public string Doktor
        {
            get { return mdoktor; }
            set { mdoktor = value; }
        }
        public string mbirim = "";
        public string Birim
        {
            get { return mbirim; }
            set { mbirim = value; }
        }
        public string mNumuneNumarasi = "";
        public string NumuneNumarasi
        {
            get { return mNumuneNumarasi; }
            set { mNumuneNumarasi = value; }
        }
        public string LoginID
        {
            get { return mloginid; }
            set { mloginid = value; }
        }
       

        public bool yazdir = false;
        public frm_HastaMikroRapor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Flags results as printed. Any failure, such as a non-numeric LoginID or a null
        /// RaporDSisa, ends the loop silently, so rows already updated stay updated and the rest
        /// are not.
        /// </summary>
        private void rapHastaSonuc_PrintProgress(object sender, PrintProgressEventArgs e)
        {
            try
            {
                string strSorgu = "";
                for (int i = 0; i <= RaporDSisa.Tables[0].Rows.Count - 1; i++)
                {
                    // One UPDATE per row: LoginID and PK_SONUC are parsed as decimals before being
                    // inserted, and PRINTTIME takes the current culture's short time text.
                    strSorgu = "UPDATE lab.SONUC SET PRINTED=1,PRINTDATE=GETDATE(),PRINTKUL=" + decimal.Parse(LoginID) + ",PRINTTIME='" + System.DateTime.Now.ToShortTimeString() + "' WHERE PK_SONUC=" + decimal.Parse(RaporDSisa.Tables[0].Rows[i]["PK_SONUC"].ToString());
                    Db.Execute(strSorgu);
                }
            }
            catch { }

        }
        private void frm_Sonuc_Load(object sender, EventArgs e)
        {
            xr = new DevExpress.XtraReports.UI.XtraReport();
            // Suppresses the warning about margins outside the printable area, which would
            // otherwise interrupt printing.
            xr.PrintingSystem.ShowMarginsWarning = false;
            // Subscribed before any print call so that the printed flags are written when the
            // report prints.
            xr.PrintProgress += new DevExpress.XtraPrinting.PrintProgressEventHandler(rapHastaSonuc_PrintProgress);
            xr.LoadLayout(RaporAdi);
            xr.DataSource = RaporDSisa;
            
            // Exact string comparison against the path under the application folder; any other
            // spelling of the same file skips every parameter assignment below.
            if (RaporAdi == Application.StartupPath + "\\Raporlar\\HastaSonucRaporuMikro.repx")
            {
                xr.Parameters["prmBaslik"].Value = Baslik;
                xr.Parameters["prmBirim"].Value = Birim;
                xr.Parameters["prmDoktor"].Value = Doktor;
                xr.Parameters["prmCinsiyet"].Value = Cinsiyet;
                xr.Parameters["prmAdSoyad"].Value = AdSoyad;
                xr.Parameters["prmNumuneNo"].Value = NumuneNumarasi;
                // This is outside any try, so an empty or non-numeric DosyaNo throws out of the
                // Load handler before anything is printed.
                xr.Parameters["prmDosyaNo"].Value = decimal.Parse(DosyaNo);
                xr.Parameters["prmYAS"].Value = Yas;
            }
            xr.RequestParameters = false;
            this.Hide();
            if (!pdfyazdir)
            {
                if (mraporyaz)
                    xr.Print();
                else
                    xr.ShowPreview();
            }
            else
            {
                try
                {
                    // Processes pending window messages, such as the hide above, before the export
                    // runs on this thread.
                    Application.DoEvents();                
                    // The name is HBYSPK, CaseID, then day, month and year of now, with day and
                    // month padded to two digits. For example, HBYSPK 1234, CaseID 56, day 5 and
                    // month 3 give a name starting 1234_56_0503, followed by the year and .pdf.
                    string dosyaKodu = HBYSPK.ToString() + "_" + CaseID + "_" + System.DateTime.Now.Day.ToString().PadLeft(2, '0') + System.DateTime.Now.Month.ToString().PadLeft(2,'0') + System.DateTime.Now.Year.ToString()+".pdf";
                    // Written into the application folder, where uploadFile reads it back by the
                    // same name.
                    xr.ExportToPdf(Application.StartupPath + "\\" + dosyaKodu);
                    // An export or upload error is shown in a message box, and the local PDF
                    // remains because the delete at the end of uploadFile is never reached.
                    uploadFile(FTPAdres, dosyaKodu, FTPUserName, FTPPassword);
                }
                catch (Exception ex) { MessageBox.Show(ex.Message); }

            }
            this.Close();            
        }
        /// <summary>
        /// Uploads a file from the application folder to FTPAddress under its bare file name,
        /// reading it fully into memory first. The local copy is deleted only after the request
        /// stream closes without throwing.
        /// </summary>
        private void uploadFile(string FTPAddress, string filePath, string username, string password)
        {
            // Create FtpWebRequest object 
            FtpWebRequest clsRequest = (FtpWebRequest)WebRequest.Create(FTPAddress + "/" + Path.GetFileName(filePath));
            // Set the Method property to UPLOAD to upload a file to the server
            clsRequest.Method = WebRequestMethods.Ftp.UploadFile;
            // Create network credentials to access FTP server
            NetworkCredential cre = new NetworkCredential(username, password);
            // passes the user information to the FTP server
            clsRequest.Credentials = cre;
            // always true
            clsRequest.UsePassive = true;
            // inform the server about the type of transfer, in this case, as a binary file
            clsRequest.UseBinary = true;
            // The connection closes when this request finishes instead of being kept for reuse.
            clsRequest.KeepAlive = false;
            //read file into memory
            FileStream fsReadFile = File.OpenRead(Application.StartupPath + "\\" + filePath);
            //create a buffer, make is as big as the file
            byte[] buffer = new byte[fsReadFile.Length];
            // Reads bytes from a file and writes to the buffer
            fsReadFile.Read(buffer, 0, buffer.Length);
            // Close file reading
            fsReadFile.Close();
            //Create a new stream to store data
            Stream writer = clsRequest.GetRequestStream();
            // Send bytes to the FTP server
            writer.Write(buffer, 0, buffer.Length);
            // Close the FTP connection.
            writer.Close();
                        
            //Now that the file has been uploaded, we delete it from the app path
            File.Delete(Application.StartupPath + "\\" + filePath);

        }

        
    }
}
