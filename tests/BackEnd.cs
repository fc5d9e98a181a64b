using System;
using System.Configuration;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using LvWS;
using Mono.Data.Sqlite;
using SyriLix;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The LV stand-in, started once on the configured address for every test.
    /// </summary>
    public class LvFixture : IDisposable
    {
        public readonly LvServer Lv = new LvServer(LvServer.DataFile);

        public LvFixture()
        {
            Lv.Start(BackEndTest.Address);
        }

        public void Dispose()
        {
            Lv.Dispose();
        }
    }

    [CollectionDefinition("Back end")]
    public class BackEndCollection : ICollectionFixture<LvFixture>
    {
    }

    /// <summary>
    /// Each test starts with an LV without features, no logs, and a database made from selravex.sql that
    /// holds the test's own rows, at the file that the configured connection string names.
    /// </summary>
    [Collection("Back end")]
    public abstract class BackEndTest
    {
        protected static readonly string Dir = AppDomain.CurrentDomain.BaseDirectory;
        protected static readonly string DbFile = Path.GetFullPath((string)new DbConnectionStringBuilder
        {
            ConnectionString = ConfigurationManager.ConnectionStrings[ConfigurationManager.AppSettings["OraSource"]].ConnectionString
        }["Data Source"]);

        public static readonly string Address = ConfigurationManager.AppSettings["LvRemoteAddress"];

        protected readonly LvServer Lv;

        protected BackEndTest(LvFixture fixture)
        {
            Lv = fixture.Lv;
            Lv.Features.Clear();
            File.Delete(Path.Combine(Dir, "SyriLix.log"));
            File.Delete(Path.Combine(Dir, "SyriLixDebug.log"));
            SysLog.Debug = true;
            File.Delete(DbFile);
            Exec(File.ReadAllText(Path.Combine(Dir, "selravex.sql")));
        }

        protected static string Log
        {
            get { return read("SyriLix.log"); }
        }

        protected static string DebugLog
        {
            get { return read("SyriLixDebug.log"); }
        }

        private static string read(string name)
        {
            string file = Path.Combine(Dir, name);
            return File.Exists(file) ? File.ReadAllText(file) : "";
        }

        /// <summary>
        /// Runs SQL on the database file, the values bound to :p0, :p1, ...; gives the first value back.
        /// </summary>
        protected static object Exec(string sql, params object[] values)
        {
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + DbFile))
            {
                connection.Open();
                SqliteCommand command = connection.CreateCommand();
                command.CommandText = sql;
                for (int i = 0; i < values.Length; i++)
                {
                    command.Parameters.AddWithValue("p" + i, values[i]);
                }
                return command.ExecuteScalar();
            }
        }

        /// <summary>
        /// An installation PANR "10&lt;id&gt;" at (northing x, easting y), registered 2024-05-02, with its
        /// statuses in order, the last one the latest.
        /// </summary>
        protected static string Install(int id, double x, double y, object automatId, params string[] statuses)
        {
            string panr = "10" + id;
            Exec("INSERT INTO PMONTAGE VALUES (:p0, :p1, :p2, 0, '2024-05-02', :p3, :p4, :p5)", id, panr, "Gata " + id, x, y, automatId);
            for (int i = 0; i < statuses.Length; i++)
            {
                Exec("INSERT INTO PMSTATUS VALUES (:p0, :p1, :p2)", id * 10 + i, id, statuses[i]);
            }
            return panr;
        }

        protected static void Meter(int id, int mynt, int kort, int multi, int utanBoknapp, int utanAngknapp, string myntslag)
        {
            Exec("INSERT INTO PAUTOMAT VALUES (:p0, :p1, :p2, :p3, :p4, :p5, :p6)", id, mynt, kort, multi, utanBoknapp, utanAngknapp, myntslag);
        }

        protected static AppLv AppLv(string lvPassword)
        {
            return new AppLv(Address, "selravex", lvPassword, 1, "SELRAVEX", "SELRAVEX", "selravex");
        }

        /// <summary>
        /// Creates the meter's feature in LV on the caller's thread, as createFeatureThread does on its worker.
        /// </summary>
        protected static void Create(string panr, string easting = "152790,5", string northing = "6579870,25", string lvPassword = "lv-hemligt")
        {
            AppLv(lvPassword).featureCreate(false, easting, northing, "Parkeringsautomat", "202405020000", panr, "D", "Hornsgatan 12", true, "1", "1", "0", "0", "1", "1,2,5");
        }

        protected static object ObjectId(string panr)
        {
            return Exec("SELECT PMONTAGE_OBJECTID FROM PMONTAGE WHERE PMONTAGE_PANR = :p0", panr);
        }

        protected static string LinkOf(XElement feature)
        {
            return feature.Descendants().First(e => e.Name.LocalName == "LinkId").Value;
        }

        protected static void WaitFor(Func<bool> done)
        {
            for (int i = 0; i < 300 && !done(); i++)
            {
                Thread.Sleep(100);
            }
        }
    }
}
