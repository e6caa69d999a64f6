/*
 * Checks Units.Convert on three metric and imperial pairs to six places: 25.4 mm is 1 inch, 10 m
 * is 32.808399 ft, and 10 ft/s is 3.048 m/s.
 */
using Valmebex.Common;
using Xunit;

namespace EurekaDigital.Tests
{
    public class UnitsTests
    {
        [Fact]
        public void PipeEditorSpellingsConvertMetricToImperial()
        {
            Assert.Equal( 1.0, Units.Convert( 25.4, Units.eUnitsType.eMillimetres, Units.eUnitsType.eInch ), 6 );
            Assert.Equal( 32.808399, Units.Convert( 10, Units.eUnitsType.eMetres, Units.eUnitsType.eFeet ), 6 );
            Assert.Equal( 3.048, Units.Convert( 10, Units.eUnitsType.FootSecond, Units.eUnitsType.MetreSecond ), 6 );
        }
    }
}
