/*
 * Checks Range.BandpassRangesFrom on unsorted bands: 300–600 and 500–900 overlap and merge into
 * 300–900, while 100–200 and 200–250 only touch and stay two bands, all returned in order of Low.
 */
using System.Collections.Generic;
using Valmebex.Correlators.Entities;
using Xunit;

namespace EurekaDigital.Tests
{
    public class FilterSettingsTests
    {
        [Fact]
        public void BandpassRangesMergeOverlappingAndKeepTouchingApart()
        {
            List<Range> merged = Range.BandpassRangesFrom( new List<Range> {
                new Range( 300, 600 ), new Range( 100, 200 ), new Range( 500, 900 ), new Range( 200, 250 ) } );

            Assert.Equal( 3, merged.Count );
            Assert.Equal( new[] { 100.0, 200.0, 300.0 }, merged.ConvertAll( r => r.Low ) );
            Assert.Equal( new[] { 200.0, 250.0, 900.0 }, merged.ConvertAll( r => r.High ) );
        }
    }
}
