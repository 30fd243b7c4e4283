using System;
using System.Configuration;
using System.IO;
using System.Linq;
using Npgsql;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace JalmeLia.Tests
{
    /// <summary>What the tests share: the database of the forms and a layout file written for a test.</summary>
    static class Yardim
    {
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
