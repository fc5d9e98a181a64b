/*
 * Checks LibOra's reads and writes of installation, meter and sync-log rows against a database
 * seeded by the BackEndTest helpers. The constructor runs before each test: it seeds one meter and
 * six installations (101 to 106) in different states, gives 106 an object id, subscribes to
 * SelectParam and opens the connection, so each test starts with an open LibOra. Bulk selects
 * report rows only through that event, collected in _raised, while single selects return a
 * RefParam directly.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SyriLix;
using Xunit;

namespace Tests
{
    public class LibOraTests : BackEndTest
    {
        /// <summary>
        /// The third argument names the database, and AMissingDatabaseFailsToOpen expects
        /// selravex.db in the error once that file is gone.
        /// </summary>
        private readonly LibOra _ora = new LibOra("SELRAVEX", "SELRAVEX", "selravex");
        /// <summary>
        /// Filled by the SelectParam handler in the order LibOra raises rows, which the last-row
        /// check in SelectAll relies on.
        /// </summary>
        private readonly List<RefParam> _raised = new List<RefParam>();

        public LibOraTests(LvFixture fixture) : base(fixture)
        {
            Meter(1, 2, 2, 1, 0, 0, "1,2,5");
            Install(1, 6579870.25, 152790.5, 1, "D");          // 101: no ObjectId yet, meter
            Install(2, 6579800, 153310, null, "B", "D");       // 102: no ObjectId yet, no meter, back in service
            Install(3, 6579875, 152820, 1, "D", "B");          // 103: removed
            Install(4, 6579875, 152820, 1, "P");               // 104: planned
            Install(5, 0, 0, 1, "D");                          // 105: no coordinates
            Install(6, 6579900, 152775, 1, "D");               // 106: in LV already
            // Only installation 106 (PMONTAGE_ID 6) gets an object id, 55, which keeps it out of
            // selectNoObjectIdPMONTAGE and makes selectAllPMONTAGE report "55" for it.
            Exec("UPDATE PMONTAGE SET PMONTAGE_OBJECTID = :p0 WHERE PMONTAGE_ID = :p1", 55, 6);
            // The handler fails the test on any error status sent with a row, so bulk selects must
            // report rows without errors.
            _ora.SelectParam += (sender, status, param) => { Assert.False(status.isError()); _raised.Add(param); };
            Assert.True(_ora.open());
        }

        /// <summary>
        /// Sorting the montage numbers keeps the assertions independent of the order rows are
        /// raised in.
        /// </summary>
        private string[] raisedPanr()
        {
            return _raised.Select(p => p.getsMontPaNr()).OrderBy(panr => panr).ToArray();
        }

        [Fact]
        public void SelectNoObjectIdRaisesTheInstallationsToBringIntoLv()
        {
            // Only 101 and 102 qualify: 103 is removed, 104 is only planned, 105 lacks coordinates
            // and 106 already has an object id.
            Assert.True(_ora.selectNoObjectIdPMONTAGE());
            Assert.Equal(new[] { "101", "102" }, raisedPanr());
        }

        [Fact]
        public void SelectAllRaisesEveryInstallationNotRemoved()
        {
            Assert.True(_ora.selectAllPMONTAGE());
            // Only 103, whose latest status is B, is left out; planned and coordinate-less
            // installations are still raised, and 106 comes last with its object id.
            Assert.Equal(new[] { "101", "102", "104", "105", "106" }, raisedPanr());
            Assert.Equal("55", _raised.Last().getsObjectId());
        }

        [Fact]
        public void SelectAndSelectDeletePartOnTheLatestStatus()
        {
            // The last status passed to Install is the current one: 102 went B then D, so
            // selectPMONTAGE finds it, while selectDeletePMONTAGE, which wants a current B, fails.
            Assert.Equal("D", _ora.selectPMONTAGE("102").getsStatus());
            Assert.Null(_ora.selectDeletePMONTAGE("102"));
            Assert.True(_ora.isError());

            // 103 ended on B, so the roles swap, and a failed lookup puts the montage number into
            // Error.
            Assert.Null(_ora.selectPMONTAGE("103"));
            Assert.Equal("Error no record found for sMontPaNr=103", _ora.Error);
            Assert.Equal("B", _ora.selectDeletePMONTAGE("103").getsStatus());
            Assert.False(_ora.isError());

            // An unknown montage number fails the same way and sets the error flag.
            Assert.Null(_ora.selectPMONTAGE("999"));
            Assert.True(_ora.isError());
        }

        [Fact]
        public void TheSyncLogIsWrittenReadAndEmptied()
        {
            // Flags for one montage number merge into one log row; the second raderad call for 103
            // overwrites both the flag and the object id, so that row ends as false with "78".
            Assert.True(_ora.modifyPMONTAGE_LV_skapad("101", true));
            Assert.True(_ora.modifyPMONTAGE_LV_uppdaterad("101", true));
            Assert.True(_ora.modifyPMONTAGE_LV_raderad("103", true, "77"));
            Assert.True(_ora.modifyPMONTAGE_LV_raderad("103", false, "78"));

            List<RefLog> log = _ora.selectAllPMONTAGE_LV();
            Assert.Equal(2, log.Count);
            Assert.Equal(new object[] { "101", true, true, false, "" },
                new object[] { log[0].getsMontPaNr(), log[0].getlvSkapad(), log[0].getlvUppdaterad(), log[0].getlvRaderad(), log[0].getlvRaderadObjectId() });
            Assert.Equal(new object[] { "103", false, false, false, "78" },
                new object[] { log[1].getsMontPaNr(), log[1].getlvSkapad(), log[1].getlvUppdaterad(), log[1].getlvRaderad(), log[1].getlvRaderadObjectId() });

            // Closing and reopening shows the log lives in the database, not in the LibOra
            // instance.
            Assert.True(_ora.close());
            Assert.True(_ora.open());
            Assert.True(_ora.deleteAllPMONTAGE_LV());
            Assert.Empty(_ora.selectAllPMONTAGE_LV());
            // Deleting from an empty log, or a number without a row, returns false.
            Assert.False(_ora.deleteAllPMONTAGE_LV());
            Assert.False(_ora.deletePMONTAGE_LV("101"));
        }

        [Theory]
        // MYNT and KORT count above 1, MULTI exactly at 1, the two "without button" columns below 1.
        [InlineData(2, 2, 1, 0, 0, "1", "1", "1", "1", "1")]
        [InlineData(1, 1, 2, 1, 1, "0", "0", "0", "0", "0")]
        public void TheMeterFlagsFollowRefOrasRules(int mynt, int kort, int multi, int utanBoknapp, int utanAngknapp,
                                                    string sMynt, string sKort, string sMulti, string sBoende, string sAngra)
        {
            // In the second row MYNT and KORT at 1 are not above 1, MULTI at 2 is not exactly 1
            // and both button columns at 1 are not below 1, so every flag is "0".
            Meter(9, mynt, kort, multi, utanBoknapp, utanAngknapp, "5,10");
            Install(9, 6579870.25, 152790.5, 9, "K");
            RefParam p = _ora.selectPMONTAGE("109");
            Assert.Equal(new[] { sMynt, sKort, sMulti, sBoende, sAngra, "5,10" },
                         new[] { p.getsMynt(), p.getsKort(), p.getsMulti(), p.getsBoende(), p.getsAngra(), p.getsMyntslag() });
            // getbAutomatNr is true because 109 names meter 9; the strings below use a decimal
            // comma and give "0" as the object id of an unsynced installation.
            Assert.True(p.getbAutomatNr());
            // PMONTAGE_Y is the easting, PMONTAGE_X the northing; REG becomes YYYYMMDD0000.
            Assert.Equal(new[] { "152790,5", "6579870,25", "202405020000", "K", "Gata 9", "0", "Parkeringsautomat" },
                         new[] { p.getsEasting(), p.getsNorthing(), p.getsReg(), p.getsStatus(), p.getsAdress(), p.getsObjectId(), p.getsFeatureTypeName() });
        }

        [Fact]
        public void AnInstallationWithoutAMeterHasNoMeterValues()
        {
            // 102 has no meter number and 108 points at meter 404, which has no row; both read as
            // all-"0" flags and an empty coin list.
            Install(8, 6579870, 152790, 404, "D");              // its PAUTOMAT row is missing
            foreach (RefParam p in new[] { _ora.selectPMONTAGE("102"), _ora.selectPMONTAGE("108") })
            {
                Assert.Equal(new[] { "0", "0", "0", "0", "0", "" },
                             new[] { p.getsMynt(), p.getsKort(), p.getsMulti(), p.getsBoende(), p.getsAngra(), p.getsMyntslag() });
            }
            // getbAutomatNr follows the installation's meter reference, not whether that meter row
            // exists: false for 102, true for 108.
            Assert.False(_ora.selectPMONTAGE("102").getbAutomatNr());
            Assert.True(_ora.selectPMONTAGE("108").getbAutomatNr());
        }

        [Fact]
        public void AMissingDatabaseFailsToOpen()
        {
            // Removing the seeded database file makes a fresh LibOra fail to open, and its error
            // must name the file.
            File.Delete(DbFile);
            LibOra ora = new LibOra("SELRAVEX", "SELRAVEX", "selravex");
            Assert.False(ora.open());
            Assert.Contains("selravex.db", ora.Error);
        }
    }
}
