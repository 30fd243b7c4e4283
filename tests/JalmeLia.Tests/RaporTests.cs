/*
 * Runs the report forms in ReportHost.exe as a separate process and compares the report text its
 * Print writes to standard output. Rapor saves a two-table DataSet to a temporary XML file and
 * passes its path as RaporDSisa, with the header values every result form takes. The English test
 * first seeds lab.LANGUAGE, so it needs the database. The designer test instead runs frm_Dizayn in
 * this process and closes its designer from a timer.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace JalmeLia.Tests
{
    /// <summary>The report dialogs as the lab system runs them, through the example host.</summary>
    public class RaporTests
    {
        /// <summary>
        /// Expected header lines in the layout's own line order, which the report follows, not the
        /// order of the arguments.
        /// </summary>
        const string Baslik = "prmBaslik: Sonuc\nprmBirim: Dahiliye\nprmDoktor: Dr Veli\nprmCinsiyet: Kadin\nprmAdSoyad: Ayse Yilmaz\nprmNumuneNo: 9\nprmDosyaNo: 55\nprmYAS: 40\n";
        /// <summary>
        /// Rows print as their joined ItemArray, so the decimal key 711 appears as 711.
        /// </summary>
        const string Satirlar = "SONUCRAPOR: 711 | Biyokimya | Glukoz | 95\nSONUCRAPOR: 712 | Biyokimya | Olmayan | 32\nKULLANICI: Uzman | Diploma 1\n";

        static string Rapor(string form, string sablon, params string[] ayarlar)
        {
            string veri = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
            DataSet ds = new DataSet();
            DataTable t = ds.Tables.Add("SONUCRAPOR");
            t.Columns.Add("PK_SONUC", typeof(decimal));
            t.Columns.Add("RAPORGRUBU");
            t.Columns.Add("TETKIK");
            t.Columns.Add("SONUC");
            t.Rows.Add(711, "Biyokimya", "Glukoz", "95");
            t.Rows.Add(712, "Biyokimya", "Olmayan", "32");
            DataTable k = ds.Tables.Add("KULLANICI");
            k.Columns.Add("UNVAN");
            k.Columns.Add("DIPLOMANO");
            k.Rows.Add("Uzman", "Diploma 1");
            // WriteSchema keeps the column types in the file, so PK_SONUC reads back as decimal
            // when ReportHost calls ReadXml.
            ds.WriteXml(veri, XmlWriteMode.WriteSchema);
            // ReportHost sets members in argument order, so the extra settings in ayarlar come
            // last and override an earlier value of the same name, as "DosyaNo=" does below.
            return Yardim.Calistir("ReportHost.exe", new[] { form, sablon, "raporyazdir=true", "RaporDSisa=" + veri, "Baslik=Sonuc", "Birim=Dahiliye",
                "Doktor=Dr Veli", "Cinsiyet=Kadin", "AdSoyad=Ayse Yilmaz", "NumuneNumarasi=9", "DosyaNo=55", "Yas=40" }.Concat(ayarlar).ToArray());
        }

        [Fact]
        public void ResultReportFillsEveryHeaderParameter()
        {
            Assert.Equal(Baslik + "prmTestAciklama: Aclik\n" + Satirlar, Rapor("frm_HastaRapor", "HastaSonucRaporu.repx", "TestAciklama=Aclik"));
        }

        [Fact]
        public void EnglishReportTranslatesWhereLanguageHasAnEntry()
        {
            foreach (string[] kayit in new[] { new[] { "Biyokimya", "Biochemistry" }, new[] { "Glukoz", "Glucose" }, new[] { "Uzman", "Specialist" },
                new[] { "Diploma 1", "Diploma No 1" }, new[] { "Dahiliye", "Internal Medicine" }, new[] { "Kadin", "Female" }, new[] { "Sonuc", "Result" },
                new[] { "SonuçRaporuBaşlık", "Laboratory Result Report" } })
            {
                Yardim.Sorgu("DELETE FROM lab.LANGUAGE WHERE ADI=@p0", kayit[0]);
                Yardim.Sorgu("INSERT INTO lab.LANGUAGE (ADI, INGILIZCE) VALUES (@p0, @p1)", kayit[0], kayit[1]);
            }
            // Olmayan must have no entry, so the expected text keeps it untranslated in row 712.
            Yardim.Sorgu("DELETE FROM lab.LANGUAGE WHERE ADI=@p0", "Olmayan");
            Assert.Equal("prmBaslik: Laboratory Result Report\nprmBirim: Internal Medicine\nprmDoktor: Dr Veli\nprmCinsiyet: Female\nprmAdSoyad: Ayse Yilmaz\n" +
                "prmNumuneNo: 9\nprmDosyaNo: 55\nprmYAS: 40\nSONUCRAPOR: 711 | Biochemistry | Glucose | 95\nSONUCRAPOR: 712 | Biochemistry | Olmayan | 32\n" +
                "KULLANICI: Specialist | Diploma No 1\n", Rapor("frm_HastaRapor", "HastaSonucRaporuIngilizce.repx", "ingilizceyazdir=true"));
        }

        [Fact]
        public void ListReportGetsItsTitle()
        {
            Assert.Equal("prmBaslik: Hasta Listesi\n", Yardim.Calistir("ReportHost.exe", "frm_HastaRapor", "HastaListe.repx", "raporyazdir=true", "Baslik=Hasta Listesi"));
        }

        [Fact]
        public void MicroReportFillsItsParametersAndStopsWithoutDosyaNo()
        {
            Assert.Equal(Baslik + Satirlar, Rapor("frm_HastaMikroRapor", "HastaSonucRaporuMikro.repx"));
            // "DosyaNo=" sets an empty file number, and then no header line may appear at all.
            Assert.DoesNotContain("prmBaslik", Rapor("frm_HastaMikroRapor", "HastaSonucRaporuMikro.repx", "DosyaNo="));
        }

        [Fact]
        public void PathologyReportFillsEveryHeaderParameter()
        {
            Assert.Equal(Baslik + Satirlar, Rapor("frm_HastaPatRapor", "HastaSonucRaporuPatoloji.repx"));
        }

        [Fact]
        public void DesignerOpensTheLayoutModallyAndTheLauncherClosesAfter()
        {
            string acilan = null;
            frm_Dizayn dizayn = new frm_Dizayn { raporadi = Yardim.Sablon("prmBaslik") };
            Timer zaman = new Timer { Interval = 200 };
            // The tick runs while the designer is open, which shows whether Show opened it modally
            // and what text it loaded.
            zaman.Tick += (s, e) =>
            {
                zaman.Stop();
                acilan = dizayn.form.Modal ? dizayn.panel.Controls[0].Text : "not modal";
                dizayn.form.Close();
            };
            zaman.Start();
            dizayn.Show();
            // The stub editor turns line ends into CRLF, so the single line Sablon wrote comes
            // back with "\r\n".
            Assert.Equal("prmBaslik=stored\r\n", acilan);
            Assert.True(dizayn.IsDisposed);
        }
    }
}
