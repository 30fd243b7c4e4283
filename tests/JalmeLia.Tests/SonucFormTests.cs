using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Xunit;

namespace JalmeLia.Tests
{
    /// <summary>The result forms as the lab system runs them.</summary>
    public class SonucFormTests
    {
        static DataSet Sonuclar(params decimal[] pkler)
        {
            DataSet ds = new DataSet();
            DataTable t = ds.Tables.Add("SONUCRAPOR");
            t.Columns.Add("PK_SONUC", typeof(decimal));
            foreach (decimal pk in pkler)
            {
                // Deleting before inserting gives each key a fresh row, so marks left by an
                // earlier run cannot satisfy the assertions.
                Yardim.Sorgu("DELETE FROM lab.SONUC WHERE PK_SONUC=@p0", pk);
                Yardim.Sorgu("INSERT INTO lab.SONUC (PK_SONUC) VALUES (@p0)", pk);
                t.Rows.Add(pk);
            }
            return ds;
        }

        // A layout with the header parameters that the result forms fill.
        static string BaslikSablonu()
        {
            return Yardim.Sablon("prmBaslik", "prmBirim", "prmDoktor", "prmCinsiyet", "prmAdSoyad", "prmNumuneNo", "prmDosyaNo", "prmYAS");
        }

        static void Yazdir(string loginId)
        {
            using (frm_HastaRapor form = new frm_HastaRapor { RaporAdi = Yardim.Sablon("prmBaslik"), RaporDSisa = Sonuclar(701, 702), raporyazdir = true, LoginID = loginId })
                form.Show();
        }

        [Fact]
        public void PrintMarksExactlyTheReportsResults()
        {
            // 703 is put in the table but not in the report, so it must stay unmarked.
            Sonuclar(703);
            Yazdir("42");
            // count(*) comes back as a 64-bit value, hence 2L. PRINTKUL is expected to hold the
            // login id "42" as the number 42.
            Assert.Equal(2L, Yardim.Sorgu("SELECT count(*) FROM lab.SONUC WHERE PK_SONUC IN (@p0,@p1) AND PRINTED=1 AND PRINTKUL=@p2 AND PRINTDATE IS NOT NULL AND PRINTTIME <> ''", 701m, 702m, 42m));
            Assert.Equal(0, Yardim.Sorgu("SELECT PRINTED FROM lab.SONUC WHERE PK_SONUC=@p0", 703m));
        }

        [Fact]
        public void LoginIdThatIsNotANumberLeavesResultsUnmarked()
        {
            // A login id that does not parse as a number is expected to mark nothing.
            Yazdir("admin");
            Assert.Equal(0L, Yardim.Sorgu("SELECT count(*) FROM lab.SONUC WHERE PK_SONUC IN (@p0,@p1) AND PRINTED=1", 701m, 702m));
        }

        [Fact]
        public void PdfIsUploadedToFtpAndLocalCopyDeleted()
        {
            // Expected remote name: HBYSPK, CaseID and today's date as ddMMyyyy, for example
            // 123_45_ followed by the date and .pdf.
            string ad = "123_45_" + DateTime.Now.ToString("ddMMyyyy") + ".pdf";
            using (frm_HastaPatRapor form = new frm_HastaPatRapor
            {
                RaporAdi = BaslikSablonu(),
                RaporDSisa = Sonuclar(801), DosyaNo = "9", pdfyazdir = true, HBYSPK = 123, CaseID = 45,
                FTPAdres = "ftp://127.0.0.1:2121/lab", FTPUserName = "labftpuser", FTPPassword = "labftp"
            })
                form.Show();

            WebClient ftp = new WebClient { Credentials = new NetworkCredential("labftpuser", "labftp") };
            byte[] pdf = ftp.DownloadData("ftp://127.0.0.1:2121/lab/" + ad);
            Assert.Equal("%PDF", System.Text.Encoding.ASCII.GetString(pdf, 0, 4));
            // After a successful upload, no copy may remain in the program's folder.
            Assert.False(File.Exists(Path.Combine(Application.StartupPath, ad)));
        }

        [Fact]
        public void PdfThatCannotBeUploadedIsReported()
        {
            int hata = 0;
            // Every visible form the tick finds is counted and closed, so the expected count of 3
            // means each form below shows exactly one window when its upload fails.
            Timer zaman = new Timer { Interval = 200 };
            zaman.Tick += (s, e) =>
            {
                foreach (Form acik in Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList())
                {
                    hata++;
                    acik.Close();
                }
            };
            zaman.Start();
            string sablon = BaslikSablonu();
            string kapali = "ftp://127.0.0.1:2122/lab";
            foreach (Form form in new Form[] { new frm_HastaRapor { RaporAdi = sablon, pdfyazdir = true, FTPAdres = kapali },
                new frm_HastaMikroRapor { RaporAdi = sablon, pdfyazdir = true, FTPAdres = kapali },
                new frm_HastaPatRapor { RaporAdi = sablon, DosyaNo = "9", pdfyazdir = true, FTPAdres = kapali } })
                using (form)
                    form.Show();
            zaman.Stop();
            // Removes the local copy that a failed upload may leave. Forms given no HBYSPK or
            // CaseID are expected to name it with -1_-1_.
            File.Delete(Path.Combine(Application.StartupPath, "-1_-1_" + DateTime.Now.ToString("ddMMyyyy") + ".pdf"));
            Assert.Equal(3, hata);
        }
    }
}
