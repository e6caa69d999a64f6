using Valmebex.EurekaDigital.Host;
using Xunit;

namespace EurekaDigital.Tests
{
    public class TwoChannelVelocityTests
    {
        // 100 m between the transducers. Outside the pair: 100 m / 0.1 s. Between them, 20 m from
        // the left: |2 * 20 - 100| / 0.05 s, whichever side the delay falls.
        [Theory]
        [InlineData( false, 0.0, 0.1, 1000.0 )]
        [InlineData( true, 20.0, -0.05, 1200.0 )]
        public void VelocityIsThePathDifferenceOverTheDelay( bool bBetween, double distanceFromLeft, double delaySeconds, double expected )
        {
            Assert.Equal( expected, TwoChannelVelocity.CalculateVelocity( 100.0, delaySeconds, bBetween, distanceFromLeft ), 6 );
        }
    }
}
