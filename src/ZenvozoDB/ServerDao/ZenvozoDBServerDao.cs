using System.Configuration;
using Npgsql;

namespace ZenvozoDB.ServerDao
{
    /// <summary>
    /// Runs the forms' SQL on PostgreSQL, a connection per call, from the connection string named
    /// ZenvozoDB in the running program's config file. Constructing it does not touch the database.
    /// </summary>
    public class ZenvozoDBServerDao
    {
        private NpgsqlConnection Baglanti()
        {
            NpgsqlConnection baglanti = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["ZenvozoDB"].ConnectionString);
            baglanti.Open();
            return baglanti;
        }

        public int Execute(string sql)
        {
            using (NpgsqlConnection baglanti = Baglanti())
            using (NpgsqlCommand komut = new NpgsqlCommand(sql, baglanti))
                return komut.ExecuteNonQuery();
        }

        /// <summary>The first column of the first row, or null when there is no row.</summary>
        public object GetScalar(string sql)
        {
            using (NpgsqlConnection baglanti = Baglanti())
            using (NpgsqlCommand komut = new NpgsqlCommand(sql, baglanti))
                return komut.ExecuteScalar();
        }
    }
}
