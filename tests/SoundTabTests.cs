/*
 * Paints one noisy audio frame into the sound tab's Red channel graph and measures how much of the
 * plot area comes out in the graph's fore colour. A trace drawn as a line covers only part of the
 * area, while a filled band covers nearly all of it, so the share of coloured pixels tells the two
 * apart.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Valmebex.Correlators.Controls;
using Valmebex.EurekaDigital.Host;
using Xunit;

namespace EurekaDigital.Tests
{
    [Collection( "Program" )]
    public class SoundTabTests
    {
        private ProgramFixture m_Program;

        public SoundTabTests( ProgramFixture program )
        {
            m_Program = program;
        }

        [Fact]
        public void SoundGraphDrawsANoiseFrameAsALineNotABand()
        {
            // A fixed seed gives the same 644 samples, from -15000 up to 15000, on every run.
            Random random = new Random( 1 );
            float[] frame = new float[644];
            for ( int i = 0; i < frame.Length; i++ )
                frame[i] = random.Next( -15000, 15000 );

            double share = m_Program.OnUi( () => {
                m_Program.Field<TabControl>( "tabControlDetails" ).SelectedTab = m_Program.Field<TabPage>( "tabPageSound" );
                LineGraphControl graph = RecordedTest.Field<LineGraphControl>( m_Program.Field<AudioSignalsForm>( "audioSignalsForm1" ), "m_objRedChannelGraph" );
                graph.DataSeries1 = frame;
                graph.Refresh();
                // The graph paints into this back buffer and copies it to the screen.
                Bitmap bitmap = RecordedTest.Field<Bitmap>( graph, "m_objBmp" );
                RectangleF plot = RecordedTest.Field<RectangleF>( graph, "m_rcGraph" );
                int inColour = 0;
                for ( int x = (int)plot.Left; x < (int)plot.Right; x++ )
                    for ( int y = (int)plot.Top; y < (int)plot.Bottom; y++ )
                        if ( bitmap.GetPixel( x, y ).ToArgb() == graph.ForeColor.ToArgb() )
                            inColour++;
                // Clears the series so the graph does not keep the test frame for later tests.
                graph.DataSeries1 = null;
                return (double)inColour / ( (int)plot.Width * (int)plot.Height );
            } );

            // A band in the channel's colour covers nearly all of it.
            Assert.InRange( share, 0.01, 2.0 / 3 );
        }
    }
}
