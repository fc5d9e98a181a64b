using System.IO;
using System.Linq;
using System.Xml.Linq;
using LvWS;
using SyriLix;
using Xunit;

namespace Tests
{
    public class FeatureTests : BackEndTest
    {
        private readonly SyriLixMethods _methods = new SyriLixMethods();

        public FeatureTests(LvFixture fixture) : base(fixture)
        {
            // Meter 1 and installation 1 are tied by automat id 1. Install builds the PANR as "10"
            // + id, so "101", and stores D as status row 10 (id * 10 + 0).
            Meter(1, 2, 2, 0, 0, 1, "1,2,5");
            Install(1, 6579870.25, 152790.5, 1, "D");
        }

        private static object logRows()
        {
            return Exec("SELECT COUNT(*) FROM PMONTAGE_LV");
        }

        /// <summary>
        /// Moves the feature to 153315, 6579790 with the address Götgatan 20 and the given status;
        /// the tests expect link 1003 at that point.
        /// </summary>
        private void update(string sObjectId, string status)
        {
            _methods.updateFeature(sObjectId, "153315", "6579790", "202405020000", "101", status, "Götgatan 20", false, "1", "1", "0", "0", "1", "1,2,5");
        }

        [Fact]
        public void CreateFeatureThreadPutsTheMeterIntoLvAndItsObjectIdIntoPmontage()
        {
            _methods.createFeatureThread("152790.5", "6579870.25", "202405020000", "101", "D", "Hornsgatan 12", true, "1", "1", "0", "0", "1", "1,2,5");
            // createFeatureThread returns before its worker has finished, so the test polls for at
            // most 300 × 100 ms = 30 s. It stops once PMONTAGE holds a non-zero ObjectId and
            // PMONTAGE_LV is empty; if the time runs out first, the asserts below fail.
            WaitFor(() => (long)ObjectId("101") != 0 && (long)logRows() == 0);

            XElement feature = Lv.Features.Values.Single();
            Assert.Equal((long)ObjectId("101"), Lv.Features.Keys.Single());
            Assert.Equal(0L, logRows());
            Assert.Equal(new[] { "101", "I Drift", "Hornsgatan 12", "1001" },
                         new[] { LvServer.attribute(feature, "Montagenummer"), LvServer.attribute(feature, "Status"), LvServer.attribute(feature, "Adressbeskrivning"), LinkOf(feature) });
        }

        [Fact]
        public void UpdateFeatureGivesTheFeatureNewAttributesAndLink()
        {
            Create("101");
            int id = Lv.Features.Keys.Single();
            update(id.ToString(), "F");

            XElement feature = Lv.Features[id];
            Assert.Equal(new[] { "Felanmäld", "Götgatan 20", "1003" }, new[] { LvServer.attribute(feature, "Status"), LvServer.attribute(feature, "Adressbeskrivning"), LinkOf(feature) });
            Assert.Equal((long)id, ObjectId("101"));
            Assert.Equal(0L, logRows());
        }

        [Fact]
        public void DataUpdateFeatureUpdatesFromTheDatabase()
        {
            Create("101");
            // Status row 19 is added after row 10, so K becomes the installation's latest status.
            // The UPDATE has no WHERE, but PMONTAGE holds only one row here.
            Exec("INSERT INTO PMSTATUS VALUES (19, 1, :p0)", "K");
            Exec("UPDATE PMONTAGE SET PMONTAGE_ADRESS1 = :p0", "Hornsgatan 14");
            _methods.dataUpdateFeature("101");

            XElement feature = Lv.Features.Values.Single();
            Assert.Equal(new[] { "KortAvst", "Hornsgatan 14", "1" }, new[] { LvServer.attribute(feature, "Status"), LvServer.attribute(feature, "Adressbeskrivning"), LvServer.attribute(feature, "Boendeknapp") });
            Assert.Equal(0L, logRows());
        }

        [Fact]
        public void DeleteFeatureRemovesTheFeatureOfARemovedMeterOnly()
        {
            Create("101");
            // While D is still the latest status, the delete aborts with a logged error and the
            // feature stays. Only after B is added does the second call remove the feature.
            _methods.deleteFeature("101");
            Assert.Single(Lv.Features);
            Assert.Contains("*** FEL - AVBRYTER *** Oracle:Kan ej läsa PMONTAGE för deleted feature:101", Log);

            Exec("INSERT INTO PMSTATUS VALUES (19, 1, :p0)", "B");
            _methods.deleteFeature("101");
            Assert.Empty(Lv.Features);
            Assert.Equal(0L, logRows());
        }

        [Fact]
        public void OutputAndDebugWriteTheLogsBesideTheAssembly()
        {
            _methods.output("Utdata till loggen");
            Assert.Contains(":Selravex:Utdata till loggen", Log);

            // The base constructor turns SysLog.Debug on, so debug is switched off first to show
            // that a create then writes nothing to the debug log.
            _methods.setDebug(false);
            Create("101");
            Assert.Equal("", DebugLog);
            _methods.setDebug(true);
            update(Lv.Features.Keys.Single().ToString(), "D");
            Assert.Contains(":LibLv::update:<?xml version=\"1.0\" encoding=\"UTF-8\"?><LvFeature", DebugLog);
        }

        [Theory]
        [InlineData("0", "0")]
        [InlineData("öst", "norr")]
        public void CreateFeatureThreadTakesTheFallbackPointForMissingCoordinates(string easting, string northing)
        {
            // A zero pair and coordinates that are not numbers both lead to the same fallback
            // point, which the test checks by the link the feature ends up on.
            _methods.createFeatureThread(easting, northing, "202405020000", "101", "D", "Hornsgatan 12", true, "1", "1", "0", "0", "1", "1,2,5");
            WaitFor(() => (long)ObjectId("101") != 0 && (long)logRows() == 0);

            // 152775, 6579900 lies beside Hornsgatan's first link.
            Assert.Equal("1001", LinkOf(Lv.Features.Values.Single()));
        }

        [Fact]
        public void ACreateThatFailsInLvLeavesItsLogRow()
        {
            // The point 160000, 6590000 lies more than 100 m from every link, and "fel" is not the
            // LV password. Neither call creates a feature or sets the ObjectId, and the log row
            // keeps LV_SKAPAD = 1.
            Create("101", "160000", "6590000");
            Assert.Contains("*** FEL - AVBRYTER *** LV:Skapa feature misslyckades feature:101:LV Hittar inte en länk (inom 100 m)", Log);
            Create("101", lvPassword: "fel");
            Assert.Contains("*** FEL - AVBRYTER *** LV:Inloggning misslyckades feature:101", Log);

            Assert.Empty(Lv.Features);
            Assert.Equal(0L, ObjectId("101"));
            Assert.Equal(1L, Exec("SELECT LV_SKAPAD FROM PMONTAGE_LV WHERE PMONTAGE_PANR = :p0", "101"));
        }

        [Fact]
        public void AMissingDatabaseAbortsBeforeLv()
        {
            File.Delete(DbFile);
            Create("101");
            _methods.dataUpdateFeature("101");
            _methods.deleteFeature("101");
            // Splitting on the message gives one part more than it has occurrences: three failed
            // logins, one per call, give four parts.
            Assert.Equal(3, Log.Split(new[] { "*** FEL - AVBRYTER *** Oracle:Inloggning misslyckades" }, 0).Length - 1);
            Assert.Empty(Lv.Features);
        }

        [Fact]
        public void UpdateFeatureWithAnEmptyOrUnknownObjectIdChangesNothing()
        {
            Create("101");
            int id = Lv.Features.Keys.Single();
            // An empty ObjectId and one that LV does not hold are each logged, and each leaves the
            // feature's status at I Drift.
            update("", "F");
            update((id + 1).ToString(), "F");

            Assert.Equal("I Drift", LvServer.attribute(Lv.Features[id], "Status"));
            Assert.Contains("LV Hittar ej feature, parameter sObjectId är tom för sMontPaNr: 101", Log);
            Assert.Contains("LV Hittar ej feature för sObjectId: " + (id + 1), Log);
            Assert.Equal(1L, Exec("SELECT LV_UPPDATERAD FROM PMONTAGE_LV WHERE PMONTAGE_PANR = :p0", "101"));
        }

        [Fact]
        public void WsXmlWritesBoendeknappOnlyForAMeterAndNamesTheStatus()
        {
            string[] letters = { "D", "A", "F", "L", "P", "B", "K", "M", "X" };
            // This array runs parallel to letters; the unknown letter X is expected to come
            // through unchanged as its own name.
            string[] names = { "I Drift", "Avstängd", "Felanmäld", "Långtidsavstängd", "Planerad", "Borttagen", "KortAvst", "MyntAvst", "X" };
            for (int i = 0; i < letters.Length; i++)
            {
                XElement feature = XElement.Parse(new WsXML().create("Parkeringsautomat", "202405020000", "101", letters[i], "Gata", i % 2 == 0,
                                                                     "1", "1", "0", "1", "0", "5", "1001", "0.5", "Left", "3"));
                Assert.Equal(names[i], LvServer.attribute(feature, "Status"));
                Assert.Equal(i % 2 == 0 ? "1" : "", LvServer.attribute(feature, "Boendeknapp"));
                Assert.Equal("-1", feature.Elements().First().Value);
            }
        }
    }
}
