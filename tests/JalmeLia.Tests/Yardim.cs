/*
 * Holds the helpers the tests share. Klasor is the folder of the test assembly. Calistir runs a
 * program from there under mono and returns its standard output with line ends made "\n". Sorgu
 * runs one SQL statement with parameters @p0, @p1 and so on against the ZenvozoDB connection
 * string. Sablon writes a temporary layout with each named parameter set to "stored". Parallel
 * test runs are turned off because several tests rewrite the same lab.SONUC rows.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Npgsql;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace JalmeLia.Tests
{
    /// <summary>What the tests share: the database of the forms, a layout file written for a test,
    /// and a program of this folder run as its users run it.</summary>
    static class Yardim
    {
        public static readonly string Klasor = Path.GetDirectoryName(new Uri(typeof(Yardim).Assembly.CodeBase).LocalPath);

        public static string Calistir(string program, params string[] argumanlar)
        {
            // Each argument is wrapped in double quotes so a value with spaces, such as a name,
            // stays one argument, and an empty value still takes its place.
            ProcessStartInfo bilgi = new ProcessStartInfo("mono", "\"" + Path.Combine(Klasor, program) + "\" " + string.Join(" ", argumanlar.Select(a => "\"" + a + "\"")))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = Klasor
            };
            using (Process p = Process.Start(bilgi))
            {
                // Output is read to the end before waiting, so a full output pipe cannot stall the
                // child while the test waits for it to exit.
                string cikti = p.StandardOutput.ReadToEnd();
                Assert.True(p.WaitForExit(60000), program + " did not end");
                return cikti.Replace("\r\n", "\n");
            }
        }

        public static object Sorgu(string sql, params object[] degerler)
        {
            using (NpgsqlConnection baglanti = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["ZenvozoDB"].ConnectionString))
            using (NpgsqlCommand komut = new NpgsqlCommand(sql, baglanti))
            {
                baglanti.Open();
                for (int i = 0; i < degerler.Length; i++)
                    komut.Parameters.AddWithValue("p" + i, degerler[i]);
                return komut.ExecuteScalar();
            }
        }

        public static string Sablon(params string[] parametreler)
        {
            string yol = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".repx");
            File.WriteAllLines(yol, parametreler.Select(p => p + "=stored"));
            return yol;
        }
    }
}
