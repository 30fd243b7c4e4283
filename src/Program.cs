/*
 * Starts the Windows Forms app: copies twelve positional command-line arguments onto a new frm_Ana
 * and runs it as the main window.
 */
using System;
using System.Windows.Forms;

namespace JalmeLia
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            frm_Ana ana = new frm_Ana();
            // Arguments are read by position, so at least twelve are needed; args[1] must parse as
            // a bool and args[2] as an int, or Parse throws before any window opens.
            ana.RaporAdi = args[0];
            ana.raporyazdir = bool.Parse(args[1]);
            ana.Barkod = int.Parse(args[2]);
            ana.Kimlik = args[3];
            ana.AdSoyad = args[4];
            ana.Tup = args[5];
            ana.Lab = args[6];
            ana.Servis = args[7];
            ana.IslemTarihi = args[8];
            ana.KayitTarihi = args[9];
            ana.NumuneNumarasi = args[10];
            ana.Aciklama = args[11];
            Application.Run(ana);
        }
    }
}
