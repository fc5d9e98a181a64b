/*
 * Checks the LV lookups of SyriLixMethods, LibLv and AppLv against the LV service run by the test
 * fixture, whose features, streets and links the tests read or create. Failed lookups return empty
 * strings or null and write Swedish messages to Log, which the tests match by their text.
 */
using System.Collections.Generic;
using System.Linq;
using SyriLix;
using Xunit;

namespace Tests
{
    public class LookupTests : BackEndTest
    {
        private readonly SyriLixMethods _methods = new SyriLixMethods();

        public LookupTests(LvFixture fixture) : base(fixture) { }

        /// <summary>
        /// Creates a parking meter feature for the montage number and returns its LV id, cast
        /// through long before narrowing to int.
        /// </summary>
        private int createFeature(string panr)
        {
            Create(panr);
            return (int)(long)ObjectId(panr);
        }

        [Fact]
        public void GetFeatureObjectIdFindsTheMeterByItsMontagenummer()
        {
            Install(1, 6579870.25, 152790.5, null, "D");
            Install(2, 6579870.25, 152790.5, null, "D");
            createFeature("101");
            int id = createFeature("102");
            Assert.Equal(id.ToString(), _methods.getFeatureObjectId("102"));
            // An unknown montage number gives "" rather than null.
            Assert.Equal("", _methods.getFeatureObjectId("103"));
            // A feature whose number contains & must still be found as itself.
            Create("101&102");
            Assert.Equal(Lv.Features.Keys.Max().ToString(), _methods.getFeatureObjectId("101&102"));
            // The abort message is expected in Log after these lookups.
            Assert.Contains("*** FEL - AVBRYTER *** LV:Hämta feature id misslyckades", Log);
        }

        [Fact]
        public void GetAllStreetNamesListsTheStreetsOfLv()
        {
            // The street names are expected in alphabetical order.
            Assert.Equal(new[] { "Drottninggatan", "Götgatan", "Hornsgatan", "Västerlånggatan" }, _methods.getAllStreetNames());
        }

        [Fact]
        public void GetEastingNorthingFromAddressGivesThePointWithDecimalPoints()
        {
            // The result is "easting,northing" with a point as decimal separator; the wildcard
            // patterns G* and * pick the point at 153310,6579800.
            Assert.Equal("152790.5,6579870.25", _methods.getEastingNorthingFromAddress("Hornsgatan", "12"));
            Assert.Equal("153310,6579800", _methods.getEastingNorthingFromAddress("G*", "*"));
            Assert.Equal("", _methods.getEastingNorthingFromAddress("Hornsgatan", "99"));
            Assert.Contains("saknas adress för  streetNamePattern:Hornsgatan:streetNumPattern:99", Log);
        }

        [Fact]
        public void GetLinksForStreetNameJoinsTheLinksOfTheStreet()
        {
            // Each link is written as id,name, and the links are joined by semicolons.
            Assert.Equal("1001,Hornsgatan;1002,Hornsgatan", _methods.getLinksForStreetName("Hornsgatan"));
            // Västerlånggatan's only link is not of traffic type 1.
            Assert.Equal("", _methods.getLinksForStreetName("Västerlånggatan"));
            Assert.Contains("saknas länk för streetNamePattern:Västerlånggatan", Log);
        }

        [Fact]
        public void GetAllFeatureIdsGivesEveryParkingMeterInLv()
        {
            LibLv lv = new LibLv(Address, "selravex", "lv-hemligt", 1);
            Assert.True(lv.login());
            // Before any feature exists the list is null, not empty, and an error text is set.
            Assert.Null(lv.getAllFeatureIds());
            Assert.Equal("LV Hittar ej feature ids", lv.Error);

            Install(1, 6579870.25, 152790.5, null, "D");
            Install(2, 6579870.25, 152790.5, null, "D");
            // Arguments run left to right, so both features are created before getAllFeatureIds is
            // called, and the ids must come back in creation order.
            Assert.Equal(new List<int> { createFeature("101"), createFeature("102") }, lv.getAllFeatureIds());
        }

        [Fact]
        public void AWrongLvPasswordGivesNothingAndLogsTheFailedLogin()
        {
            // Each of the four calls below tries its own login, so the failure is logged once per
            // call.
            AppLv lv = AppLv("fel");
            Assert.Empty(lv.getAllStreetNames());
            Assert.Equal("", lv.getEastingNorthingFromAddress("Hornsgatan", "12"));
            Assert.Equal("", lv.getLinksForStreetName("Hornsgatan"));
            Assert.Equal("", lv.getFeatureObjectId("Parkeringsautomat", "101"));
            // Splitting the log on the message gives one more piece than there are occurrences:
            // four messages give five pieces; 0 is StringSplitOptions.None.
            Assert.Equal(4, Log.Split(new[] { "*** FEL - AVBRYTER *** LV:Inloggning misslyckades" }, 0).Length - 1);
            Assert.Contains("Login failed for user selravex", Log);
            Assert.False(new LibLv(Address, "selravex", "fel", 1).login());
        }
    }
}
