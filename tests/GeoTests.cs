/*
 * Tests how Angle normalises and subtracts, and turns off parallel test runs for the whole
 * assembly, so tests that share static managers run one at a time.
 */
using Torrimex.Navsuite.Geo;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Torrimex.Navsuite.Applications.Chart.CMap.Tests
{
    public class GeoTests
    {
        [Fact]
        public void AngleNormalisesInPlaceAndGivesTheSignedTurn()
        {
            Angle a = new Angle(-90.0);
            a.To360();
            Assert.Equal(270.0, a.InDeg);
            // Subtraction gives the shortest signed turn: 350 minus 10 is -20, not 340.
            Assert.Equal(-20.0, (new Angle(350.0) - new Angle(10.0)).InDeg, 9);
            Assert.Equal(int.MinValue, new Angle(180.0).InNrm);
            Assert.Equal(-90.0, Angle.Nrm(new Angle(270.0).InNrm).InDeg, 9);
        }
    }
}
