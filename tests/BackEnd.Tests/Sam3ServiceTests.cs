/*
 * Calls the service through the Sam3ServiceImpl2 client at StandIn.Url plus "sam3" and checks the
 * scored results, once for a single record and once for a list of two.
 */
using System.Linq;
using BackEnd.Tests.Helpers;
using Sam3Service;
using Xunit;

namespace BackEnd.Tests
{
    public class Sam3ServiceTests
    {
        /// <summary>
        /// Every argument except tenant, name, address and country is fixed, so each test varies
        /// only those four. "E1" is expected back as the result's ErpNumber.
        /// </summary>
        private static SoapResult2 Check2(string tenant, string name, string address, string country)
        {
            var service = new Sam3ServiceImpl2 { Url = StandIn.Url + "sam3" };
            return service.Check2(tenant, "DG", true, true, "E1", name, address, country, 1, true,
                "x", null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
        }

        [Fact]
        public void Check2BewertetGelistetenNamenAlsTreffer()
        {
            var treffer = Check2("T1", "KIM Chol-Su", "Pyongyang", "KP");

            Assert.Equal(2, treffer.CheckState);
            Assert.Equal("E1", treffer.ErpNumber);
            Assert.True(treffer.NameScore >= 80);
            var match = Assert.Single(treffer.SlMatches);
            Assert.Equal("UN-Sanktionsliste", match.ListName);
            // The query spelling differs from the listed name in case and hyphen, so the test
            // requires the match to accept both.
            Assert.Equal("Kim Chol Su", match.Names.Single().Name);
        }

        [Fact]
        public void CheckList2BewertetJedenSatz()
        {
            var service = new Sam3ServiceImpl2 { Url = StandIn.Url + "sam3" };
            var antwort = service.CheckList2("T1", "DG", false, true, new[]
            {
                new SoapRecord2 { ErpNumber = "K1", Name = "Northern Star Trading", Addr = "Port Road 5", CountryCode = "IR" },
                new SoapRecord2 { ErpNumber = "K2", Name = "Muster GmbH", Addr = "Ringstr. 3", CountryCode = "AT" }
            });

            Assert.Equal(new[] { "K1", "K2" }, antwort.Results.Select(r => r.ErpNumber));
            // Results come back in request order: index 0 is K1 with state 2, and index 1 is K2
            // with state 0.
            Assert.Equal(new[] { 2, 0 }, antwort.Results.Select(r => r.CheckState));
            Assert.True(antwort.Results[0].Score > antwort.Results[1].Score);
            // This call passes false where Check2 passes true, and the hit comes back with no
            // SlMatches.
            Assert.Null(antwort.Results[0].SlMatches);
        }
    }
}
