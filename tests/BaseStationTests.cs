/*
 * Exercises the base-station link through the shared program fixture, and checks how
 * BSResponseMessage parses single text lines. The fixture-backed tests are in the "Program"
 * collection, so xUnit runs them one after another against one running BaseStation. Each of them
 * starts by waiting for that station to report a connection. The parsing tests build messages
 * straight from literal heartbeat, response and slow-channel lines and need no fixture.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Valmebex.BaseStationComms;
using Valmebex.Correlators.Entities;
using Valmebex.EurekaDigital.Entities;
using Xunit;

namespace EurekaDigital.Tests
{
    [Collection( "Program" )]
    public class BaseStationTests
    {
        private ProgramFixture m_Program;

        public BaseStationTests( ProgramFixture program )
        {
            m_Program = program;
            // Waits up to 5000 ms for IsConnected, since the fixture's station may still be
            // connecting when a test starts; if it never connects, the test fails here.
            Assert.True( m_Program.WaitFor( () => m_Program.BaseStation.IsConnected(), 5000 ) );
        }

        [Fact]
        public void ConnectsReadsRedTransmitterAndReceivesRealtimeAudioOnAllChannels()
        {
            BaseStation station = m_Program.BaseStation;
            Outstation red = station.GetOutstationRadio1();
            Assert.Null( red.Read() );
            Assert.Equal( Transducer.ColorId.Red, red.GetLoggerInfoMessage().m_eColor );
            Assert.True( red.IsSerialNoValid() );

            HashSet<Transducer.ColorId> heard = new HashSet<Transducer.ColorId>();
            ManualResetEvent allHeard = new ManualResetEvent( false );
            // OnNewSound may be raised on another thread, so heard is locked. Only blocks of
            // exactly SoundData.M_BlockSize count, and allHeard is set when the third distinct
            // colour is added.
            BaseStation.OnNewSoundDelegate onSound = soundData => {
                lock ( heard ) {
                    if ( soundData.m_Values.Length == SoundData.M_BlockSize && heard.Add( soundData.m_Transducer.colorId ) && heard.Count == 3 ) allHeard.Set();
                }
            };
            // Subscribing before EnterRealtime means no early block is missed. The handler is
            // removed and ExitRealtime is called even after a timed-out wait, so later tests find
            // the station out of realtime.
            station.OnNewSound += onSound;
            station.EnterRealtime();
            bool bAllHeard = allHeard.WaitOne( 5000 );
            station.OnNewSound -= onSound;
            station.ExitRealtime();

            // The message lists the colours that were heard, so a timeout shows which channel
            // stayed silent.
            Assert.True( bAllHeard, "heard only " + string.Join( ",", heard ) );
        }

        [Fact]
        public void ReadingAnAbsentTransmitterReportsNoReply()
        {
            // BaseStationDevice reads EUREKA_BS_TRANSMITTERS on every command, so "R" removes the
            // blue transmitter at once without restarting the fixture. The finally block clears
            // the variable, so later tests get the default of both transmitters.
            Environment.SetEnvironmentVariable( "EUREKA_BS_TRANSMITTERS", "R" );
            try {
                BSResponseMessage response = m_Program.BaseStation.ReadLoggerInfo( BSResponseMessage.eChannel.Radio2 );
                Assert.True( response.IsError() );
                Assert.Equal( "MSG_ERROR_NO_REPLY_FROM_TX", response.GetError() );
            }
            finally {
                Environment.SetEnvironmentVariable( "EUREKA_BS_TRANSMITTERS", null );
            }
        }
    }

    public class BSResponseMessageTests
    {
        [Fact]
        public void ParsesHeartbeatAndLoggerInfoLines()
        {
            // The expected time, signal strengths, battery and transducer type are what
            // GetHeartbeat must derive from this fixed line.
            Heartbeat heartbeat = new BSResponseMessage( "Heartbeat: c0 ac 23 60 54 00 40 07 00 09 00 d5 02 01\n" ).GetHeartbeat();
            Assert.Equal( new DateTime( 2025, 1, 1, 12, 0, 0, 500 ), heartbeat.m_BSTimeStamp.ToDateTime() );
            Assert.Equal( new[] { 7, 9, 725 }, new[] { heartbeat.m_TransmitterRSSIRed, heartbeat.m_TransmitterRSSIBlue, heartbeat.m_BaseStationBattery100thVolts } );
            Assert.Equal( Transducer.TransducerTypeEnum.Accelerometer, heartbeat.m_eBaseStationTransducerType );

            // This response comes on the Radio1 channel. The assertions check the channel, colour,
            // serial number, battery volts to three decimals and software version that are read
            // from its bytes.
            BSResponseMessage response = new BSResponseMessage( "Response:    41 00 02 01 52 31 32 33 34 35 36 37 38 00 00 00 00 00 00 00 00 da 02\n" );
            LoggerInfoMessage info = response.GetLoggerInfoMessage();
            Assert.False( response.IsError() );
            Assert.Equal( BSResponseMessage.eChannel.Radio1, response.GetChannel() );
            Assert.Equal( Transducer.ColorId.Red, info.m_eColor );
            Assert.Equal( "12345678", info.m_SerialNo );
            Assert.Equal( 7.3, info.GetBatteryVolts(), 3 );
            Assert.Equal( 258, info.GetSWVersion() );
        }

        [Fact]
        public void SlowChannelTransducerTypeChoosesTheMaterialsFilterForThatType()
        {
            SlowChannelMessage message = new BSResponseMessage( "Slow channel: Transducer type for channel 1 = 2\n" ).GetSlowChannel();
            Assert.Equal( Transducer.TransducerTypeEnum.Hydrophone, message.m_eTransducerType );

            // FilterSettings.Current is shared static state, and a fresh instance keeps settings
            // left by another test from changing what GetFilter returns.
            FilterSettings.Current = new FilterSettings();
            PipeModel pipe = new PipeModel();
            pipe.PipeSections.Add( new PipeSection( pipe, Material.GetDefaultMaterial(), 500, 100 ) );
            Transducer red = new Transducer( Transducer.ColorId.Red );
            red.TransducerType = message.m_eTransducerType;
            // OnTransducerTypeChange applies the red transducer's new type to the pipe's filter.
            // Only the low and high frequencies are compared with the default material's
            // hydrophone filter.
            pipe.OnTransducerTypeChange( red );

            Filter expected = Material.GetDefaultMaterial().GetFilter( Transducer.TransducerTypeEnum.Hydrophone );
            Filter filter = pipe.GetFilter();
            Assert.Equal( new[] { expected.LowFrequency, expected.HighFrequency }, new[] { filter.LowFrequency, filter.HighFrequency } );
        }
    }
}
