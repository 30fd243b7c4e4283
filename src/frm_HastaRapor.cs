/*
 * Renders a patient result report or a list report from a layout file and a caller-supplied
 * DataSet. It then prints it, previews it, or exports it to a PDF that is uploaded by FTP and
 * deleted locally. The Load handler does everything, so properties must be set before the form is
 * shown. When ingilizceyazdir is set, texts in the data rows are first swapped for their
 * lab.LANGUAGE translations, and the layout path then decides which parameters are filled.
 * Printing flags every row of the first table as printed under LoginID.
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
    public partial class frm_HastaRapor : Form
    {

        /// <summary>
        /// Static and shared by every instance; used both for the translation lookups and for the
        /// printed flags.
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
        /// HBYSPK and CaseID lead the PDF file name; left unset, each shows as -1.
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
        /// Bound to the report. Translation needs SONUCRAPOR and KULLANICI tables, and the print
        /// flags need a PK_SONUC column in the first table.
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
        /// <summary>
        /// Turns on in-place translation of the data rows before the layout loads, whichever layout
        /// file is chosen.
        /// </summary>
        public bool mingilizce = false;
        public bool ingilizceyazdir
        {
            get { return mingilizce; }
            set { mingilizce = value; }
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

        /// <summary>
        /// Passed to the report only when the HastaSonucRaporu layout is used.
        /// </summary>
        public string mtestaciklama = "";
        public string TestAciklama
        {
            get { return mtestaciklama; }
            set { mtestaciklama = value; }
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
        public frm_HastaRapor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Flags each row of the first table as printed; the first failure, such as a non-numeric
        /// LoginID, silently stops the remaining updates.
        /// </summary>
        private void rapHastaSonuc_PrintProgress(object sender, PrintProgressEventArgs e)
        {
            try
            {
                string strSorgu = "";
                for (int i = 0; i <= RaporDSisa.Tables[0].Rows.Count - 1; i++)
                {
                    // PRINTTIME is the current culture's short time text, while PRINTDATE comes
                    // from the database server's clock.
                    strSorgu = "UPDATE lab.SONUC SET PRINTED=1,PRINTDATE=GETDATE(),PRINTKUL=" + decimal.Parse(LoginID) + ",PRINTTIME='" + System.DateTime.Now.ToShortTimeString() + "' WHERE PK_SONUC=" + decimal.Parse(RaporDSisa.Tables[0].Rows[i]["PK_SONUC"].ToString());
                    Db.Execute(strSorgu);
                }
            }
            catch { }

        }
        private void frm_Sonuc_Load(object sender, EventArgs e)
        {
            xr = new DevExpress.XtraReports.UI.XtraReport();
            // Keeps the margins warning from interrupting printing.
            xr.PrintingSystem.ShowMarginsWarning = false;
            xr.PrintProgress += new DevExpress.XtraPrinting.PrintProgressEventHandler(rapHastaSonuc_PrintProgress);

            // Translation edits the rows of the caller's DataSet in place, so the caller sees the
            // English values afterwards. A missing SONUCRAPOR or KULLANICI table throws outside
            // the inner try blocks and ends the Load handler.
            if (ingilizceyazdir == true)
            {
                object ob = null;
                foreach (DataRow dr in RaporDSisa.Tables["SONUCRAPOR"].Rows)
                {
                    try
                    {
                        ob = null;
                        // Looks up the cell text by exact match on ADI, with single quotes doubled
                        // for the SQL literal; a null or empty result keeps the original text.
                        // Each column has its own try, so a failed lookup skips only that cell.
                        ob = Db.GetScalar("SELECT RTRIM(INGILIZCE) AS INGILIZCE FROM lab.LANGUAGE WHERE ADI='" + dr["RAPORGRUBU"].ToString().Replace("'", "''") + "'");
                        if (ob != null && ob.ToString() != "")
                        {
                            dr["RAPORGRUBU"] = ob;
                        }
                    }
                    catch { }
                    try
                    {
                        ob = null;
                        ob = Db.GetScalar("SELECT RTRIM(INGILIZCE) AS INGILIZCE FROM lab.LANGUAGE WHERE ADI='" + dr["TETKIK"].ToString().Replace("'", "''") + "'");
                        if (ob != null && ob.ToString() != "")
                        {
                            dr["TETKIK"] = ob; 
                        }
                    }
                    catch { }
                }
                foreach (DataRow dr in RaporDSisa.Tables["KULLANICI"].Rows)
                {
                    try
                    {
                        ob = null;
                        // Unlike RAPORGRUBU and TETKIK, UNVAN and DIPLOMANO are trimmed before the
                        // lookup, so trailing spaces in these cells still match.
                        ob = Db.GetScalar("SELECT RTRIM(INGILIZCE) AS INGILIZCE FROM lab.LANGUAGE WHERE ADI='" + dr["UNVAN"].ToString().Trim().Replace("'", "''") + "'");
                        if (ob != null && ob.ToString() != "")
                        {
                            dr["UNVAN"] = ob;
                        }
                    }
                    catch { }
                    try
                    {
                        ob = null;
                        ob = Db.GetScalar("SELECT RTRIM(INGILIZCE) AS INGILIZCE FROM lab.LANGUAGE WHERE ADI='" + dr["DIPLOMANO"].ToString().Trim().Replace("'", "''") + "'");
                        if (ob != null && ob.ToString() != "")
                        {
                            dr["DIPLOMANO"] = ob;
                        }
                    }
                    catch { }
                }
            }
            // Loaded after translation, and the data source is assigned afterwards, so RaporDSisa
            // replaces any binding stored in the layout.
            xr.LoadLayout(RaporAdi);
            xr.DataSource = RaporDSisa;
            // Parameters depend on exact path matches under the application folder; a layout at
            // any other path gets no parameter values.
            if (RaporAdi == Application.StartupPath + "\\Raporlar\\HastaSonucRaporu.repx")
            {
                xr.Parameters["prmBaslik"].Value = Baslik;
                xr.Parameters["prmBirim"].Value = Birim;
                xr.Parameters["prmDoktor"].Value = Doktor;
                xr.Parameters["prmCinsiyet"].Value = Cinsiyet;
                xr.Parameters["prmAdSoyad"].Value = AdSoyad;
                xr.Parameters["prmNumuneNo"].Value = NumuneNumarasi;
                // DosyaNo goes in as text here, whereas the English branch parses it to decimal.
                xr.Parameters["prmDosyaNo"].Value = DosyaNo;
                xr.Parameters["prmYAS"].Value = Yas;
                xr.Parameters["prmTestAciklama"].Value = TestAciklama;
            }
            else if (RaporAdi == Application.StartupPath + "\\Raporlar\\HastaSonucRaporuIngilizce.repx")
            {
                object ob = null;
                // A null value is looked up as empty text. Doktor and AdSoyad are passed on
                // untranslated.
                ob = Db.GetScalar("SELECT RTRIM(INGILIZCE) AS INGILIZCE FROM lab.LANGUAGE WHERE ADI='" + (Baslik ?? "").Replace("'", "''") + "'");
                if (ob != null && ob.ToString() != "")
                {
                    Baslik = ob.ToString();
                }
                ob = Db.GetScalar("SELECT RTRIM(INGILIZCE) AS INGILIZCE FROM lab.LANGUAGE WHERE ADI='" + (Birim ?? "").Replace("'", "''") + "'");
                if (ob != null && ob.ToString() != "")
                {
                    Birim = ob.ToString();
                }
                ob = Db.GetScalar("SELECT RTRIM(INGILIZCE) AS INGILIZCE FROM lab.LANGUAGE WHERE ADI='" + (Cinsiyet ?? "").Replace("'", "''") + "'");
                if (ob != null && ob.ToString() != "")
                {
                    Cinsiyet = ob.ToString();
                }
                // When this fixed key has a translation it replaces the Baslik translated above;
                // otherwise that value stays.
                ob = Db.GetScalar("SELECT RTRIM(INGILIZCE) AS INGILIZCE FROM lab.LANGUAGE WHERE ADI='SonuçRaporuBaşlık'");
                if (ob != null && ob.ToString() != "")
                {
                    Baslik = ob.ToString();
                }
                xr.Parameters["prmBaslik"].Value = Baslik;
                xr.Parameters["prmBirim"].Value = Birim;
                xr.Parameters["prmDoktor"].Value = Doktor;
                xr.Parameters["prmCinsiyet"].Value = Cinsiyet;
                xr.Parameters["prmAdSoyad"].Value = AdSoyad;
                xr.Parameters["prmNumuneNo"].Value = NumuneNumarasi;
                // This is outside any try, so an empty or non-numeric DosyaNo throws out of the
                // Load handler.
                xr.Parameters["prmDosyaNo"].Value = decimal.Parse(DosyaNo);
                xr.Parameters["prmYAS"].Value = Yas;
            }
            else if (RaporAdi == Application.StartupPath + "\\Raporlar\\HastaListe.repx" ||
                RaporAdi == Application.StartupPath + "\\Raporlar\\TariheGoreNumuneSayi.repx" ||
                RaporAdi == Application.StartupPath + "\\Raporlar\\BolumlereGoreNumuneSayi.repx" ||
                RaporAdi == Application.StartupPath + "\\Raporlar\\DoktorlaraGoreNumuneSayi.repx" ||
                RaporAdi == Application.StartupPath + "\\Raporlar\\GruplaraGoreNumuneSayi.repx" ||
                RaporAdi == Application.StartupPath + "\\Raporlar\\CalismaListe.repx")
            {
                // List and count reports take only the title.
                xr.Parameters["prmBaslik"].Value = Baslik;
            }
            // Stops the report from prompting for parameters, including any that no branch above
            // filled.
            xr.RequestParameters = false;
            // Hidden so the empty form never shows while output runs.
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
                    // Lets pending window messages, including the hide, be processed before the
                    // export runs on this thread.
                    Application.DoEvents();                
                    // Day and month are padded to two digits. For example, HBYSPK 1234, CaseID 56,
                    // day 5 and month 3 give 1234_56_0503, followed by the year and .pdf, so two
                    // exports for one case on the same day share a name.
                    string dosyaKodu = HBYSPK.ToString() + "_" + CaseID + "_" + System.DateTime.Now.Day.ToString().PadLeft(2, '0') + System.DateTime.Now.Month.ToString().PadLeft(2,'0') + System.DateTime.Now.Year.ToString()+".pdf";
                    xr.ExportToPdf(Application.StartupPath + "\\" + dosyaKodu);
                    // On any export or upload error the message is shown and the local PDF stays
                    // in place, since the delete in uploadFile is never reached.
                    uploadFile(FTPAdres, dosyaKodu, FTPUserName, FTPPassword);
                }
                catch (Exception ex) { MessageBox.Show(ex.Message); }

            }
            // Runs after the print or preview call returns, or after the PDF branch including its
            // error message.
            this.Close();            
        }
        /// <summary>
        /// Uploads the file named by filePath from the application folder to FTPAddress under its
        /// bare file name, holding the whole file in memory. The local copy is deleted only after
        /// the upload stream closes without throwing.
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
            // The connection is closed when the request completes rather than kept open for reuse.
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
