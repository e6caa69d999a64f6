/*
 * A single BaseStation instance, obtained through GetBaseStation, drives the base station hardware
 * through HBaseStation and fans its traffic out to three Outstation objects: two radios and the
 * base itself. Callers issue commands that first select a channel and then send a command, usually
 * waiting for the reply. Two background threads pull responses and audio; the response thread
 * hands command replies to the waiting caller through m_CommandResponseMessage, m_SendLock and
 * m_AutoResetEvent. The audio thread feeds live audio into left, right and non-correlating
 * outstations to build correlator data, and replays flash recordings radio 1 first, then radio 2.
 * Start must run before any waiting command can get a reply, OnLoaded before transducer changes or
 * audio arrive, and OnActivate before EnterRealtime or audio correlation.
 */
namespace Valmebex.EurekaDigital.Entities
{
	using System;
	using System.Threading;
	using System.Collections.Generic;

	using Valmebex.Correlators.Entities;
    using Valmebex.BaseStationComms;
	// Base station type used for EKA DIG, Version 24.3.2005

	public	class	BaseStation
	{
		#region Private fields
		/// <summary>
		/// When true, OnAudioMessage feeds each base station audio message to both the left and
		/// right outstations, not to its own outstation, and raises OnNewSound only for base
		/// station audio.
		/// </summary>
		private static	bool	M_bBaseStationNoiseFloorTest			= false;

		/// <summary>
		/// SendCommand uses this try count unless FilterSettings.M_bNoiseFloorTest is set (10
		/// tries) or the command is BITTEST (4 tries).
		/// </summary>
		private	static int		M_MaxRetry								= 3;	// for normal commands
		/// <summary>
		/// Read once per outstation in the constructor, so a later SetLogging call changes only
		/// SendCommand and OnFlashAudioReadback logging, not the outstations already built.
		/// </summary>
		private static bool		M_bDiagnosticLog						= false;
		/// <summary>
		/// Gates the summary line SendCommand logs after every waiting send, giving the try count,
		/// elapsed ms and the reply.
		/// </summary>
		private	static bool		M_OperationalLog						= true;
		public static int		M_MaxDiffBetweenProgramAndRecordHours	= 1;
		/// <summary>
		/// ReadbackCheck aborts when radio 1's sync time and desync time are more than this many
		/// hours apart, in either direction.
		/// </summary>
		private static int		M_MaxDiffBetweenProgramAndReadbackHours	= 72;
		/// <summary>
		/// Clock drift between the two radios' desync times above this many ms only adds a warning;
		/// the readback still goes on.
		/// </summary>
		private static int		M_MaxDesynchDiffMilliseconds			= 350;

		/// <summary>
		/// Set by OnLoaded; OnTransducerTypeChange dereferences it, so it must be set before any
		/// transducer type change is reported.
		/// </summary>
		private	LeakTest m_LeakTest;
		private	HBaseStation m_HBaseStation;
		private	RealTimeCorrelation m_ActiveCorrelation;
		/// <summary>
		/// Signalled by OnReceiveCommandResponse; SendCommand resets it before sending and then
		/// waits on it for up to 1000 ms per try.
		/// </summary>
		private System.Threading.AutoResetEvent m_AutoResetEvent = new AutoResetEvent(false);
        /// <summary>
        /// Guards m_CommandResponseMessage, which the response thread writes and SendCommand reads.
        /// </summary>
        private object m_SendLock = new object();
        /// <summary>
        /// Set by Dispose; both receive loops test it again after each blocking read, so a message
        /// that arrives after disposal is dropped.
        /// </summary>
        private bool m_Disposed = false;
		// an outstation is the generic name for a particular piece of hardware which is communicated with.
		// an outstation could be a test head, base station transmitter or base station receiver
		private	Outstation	m_NonCorrelating;
		/// <summary>
		/// m_Left, m_Right and m_NonCorrelating stay null until OnActivate; OnAudioMessage and
		/// GetEarliestStartTime dereference all three.
		/// </summary>
		private	Outstation	m_Left;
		private	Outstation	m_Right;
        /// <summary>
        /// Taken from the LeakTest in OnLoaded; receives every correlator data set and the replayed
        /// flash blocks.
        /// </summary>
        AudioSignalsCollection m_AudioSignals;
		private	Outstation	m_OutstationRadio1;
		private	Outstation	m_OutstationRadio2;
		private	Outstation	m_OutstationBase;
        private Thread m_ReceiveAudioThread;
        private Thread m_ReceiveResponseThread;
		/// <summary>
		/// Holds the latest command reply; each SendCommand clears it to null before sending, so an
		/// older reply can't pass for the new one.
		/// </summary>
		private	BSResponseMessage	m_CommandResponseMessage;
		/// <summary>
		/// Changed only by OnConnection, from connected, disconnected or failed messages.
		/// </summary>
		private bool m_bIsConnected = false;
		/// <summary>
		/// Becomes true only when ENTER_REALTIME gets a non-error reply; ExitRealtime clears it
		/// whatever the reply.
		/// </summary>
		private bool m_bIsRealTime = false;
		private	bool m_bNotifyTransducerType = true;
		public delegate void OnHeartbeatDelegate(int redRSSI, int blueRSSI, Transducer.TransducerTypeEnum baseStationTransducerType);
		public	delegate void OnConnectionEventDelegate(bool	bIsConnected, bool bIsRealtime);
		public	delegate void	NewDeviceStatusDelegate(Transducer transducer, SlowChannelMessage slowChannelMessage);
        public delegate void OnNewSoundDelegate(SoundData soundData);
		public delegate void OnBaseStationInitialisedDelegate();
		/// <summary>
		/// Set by CancelFlashAudio and cleared by ReadFlashAudio; flash audio messages that arrive
		/// while it is set are dropped.
		/// </summary>
		private	bool	m_bCancelledFlashAudio = false;
		/// <summary>
		/// Stays false until OnStartupWaitComplete; live audio that arrives before then is ignored
		/// by OnAudioMessage.
		/// </summary>
		private bool	m_bCommsInitialised = false;
		#endregion

		#region Constructors
		/// <summary>
		/// Private so that GetBaseStation is the only way in. The threads are created here but only
		/// run after Start. The base outstation is bound to the _All channel.
		/// </summary>
		private	BaseStation()
		{
			m_HBaseStation = HBaseStation.GetInstance();
            m_ReceiveAudioThread = Configuration.NewThread(ReceiveAudioThread, GetType().Name + ".AudioIn");
            m_ReceiveResponseThread = Configuration.NewThread(ReceiveResponseThread, GetType().Name + ".ResponseIn");
			m_OutstationRadio1 = new Outstation(this, BSResponseMessage.eChannel._Radio1, M_bDiagnosticLog);
            m_OutstationRadio2 = new Outstation(this, BSResponseMessage.eChannel._Radio2, M_bDiagnosticLog);
            m_OutstationBase = new Outstation(this, BSResponseMessage.eChannel._All, M_bDiagnosticLog);
		}
		/// <summary>
		/// The finalizer runs Dispose, which still sends EXIT_REALTIME if the firmware was left in
		/// realtime mode.
		/// </summary>
		~BaseStation()
		{
			Dispose();
		}
		#endregion

		#region Event declarations
		public	event OnHeartbeatDelegate			OnHeartbeatEvent;
		public	event OnConnectionEventDelegate		OnConnectionEvent;
		public	event NewDeviceStatusDelegate		OnNewDeviceStatus;
        public event OnNewSoundDelegate				OnNewSound;
		public	event OnBaseStationInitialisedDelegate OnBaseStationInitialised;
		#endregion

		#region Static Methods
		private	static	BaseStation	M_Instance = null;
		/// <summary>
		/// Creates the instance on the first call and returns that same object on every later call.
		/// </summary>
		public	static BaseStation GetBaseStation()
		{
			if(M_Instance == null)
			{
				M_Instance = new BaseStation();
			}
			return M_Instance;
		}


		/// <summary>
		/// m_Disposed is set first, so the receive loops stop with their next message; the realtime
		/// exit then happens before HBaseStation is shut down.
		/// </summary>
		public	void Dispose()
		{
			m_Disposed = true;
			if(m_bIsRealTime)
			{
				ExitRealtime();
			}
			m_HBaseStation.Dispose1();
		}

		/// <summary>
		/// Lets code outside this class raise OnNewSound; nothing happens when there are no
		/// subscribers.
		/// </summary>
		public	void	CallOnNewSound(SoundData soundData)
		{
			if(OnNewSound != null)
			{
				OnNewSound(soundData);
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Only code that reads M_bDiagnosticLog later sees the change; outstations built earlier
		/// keep the value they were given.
		/// </summary>
		public static void SetLogging(bool bLog)
		{
			M_bDiagnosticLog = bLog;
		}

		/// <summary>
		/// Passes the same change to the base outstation, then radio 1, then radio 2.
		/// </summary>
		public	void OnPipeModelChanged(PipeModel pipeModel, PipeModel.ePipeChange pipeChange)
		{
			m_OutstationBase.OnPipeModelChanged(pipeModel, pipeChange);
			m_OutstationRadio1.OnPipeModelChanged(pipeModel, pipeChange);
			m_OutstationRadio2.OnPipeModelChanged(pipeModel, pipeChange);
		}
		/// <summary>
		/// Stash the transducers used for the specified realtime (RT) correlation 
		/// to all their outstations.
		/// </summary>
		/// <param name="rtc">The RT Correlation being activated</param>
		public void OnActivate(RealTimeCorrelation rtc)
		{
			// All three outstations go in a list, so the one that serves neither transducer is
			// left over. For example, left on radio 1 and right on radio 2 removes both, leaving
			// the base as non-correlating. A transducer not held by either radio maps to the base
			// outstation.
			List<Outstation> lstStations = new List<Outstation>();
			lstStations.Add(m_OutstationBase);
			lstStations.Add(m_OutstationRadio1);
			lstStations.Add(m_OutstationRadio2);
			m_ActiveCorrelation = rtc;
			m_Left = GetOutstationFor(rtc.LeftTransducer);
			m_Left.ActivateFor(rtc);
			lstStations.Remove(m_Left);
			m_Right = GetOutstationFor(rtc.RightTransducer);
			m_Right.ActivateFor(rtc);
			lstStations.Remove(m_Right);
			m_NonCorrelating = lstStations[0];
			m_NonCorrelating.ActivateFor(rtc);
		}

		/// <summary>
		/// Steps run in order: clear flash audio, desynch, check that both radios were programmed
		/// at the same time and that readback is within the hour limit, pass the drift to one
		/// radio, then match the recorded start times and durations. A result with a null m_Error
		/// means success, and m_Warning may still be set.
		/// </summary>
		public RecordingProgrameResult ReadbackCheck()
		{
			m_OutstationRadio1.ClearFlashAudio();
			m_OutstationRadio2.ClearFlashAudio();
			RecordingProgrameResult rpr = new RecordingProgrameResult();
			string	error;
			if((error = Desynch()) != null)
			{
				rpr.m_Error = error;
				return	rpr;
			}
			// Both radios must report the same sync time, which ProgramDelayedRecording sets from
			// a single PC timestamp.
			if(m_OutstationRadio1.GetSyncTime() != m_OutstationRadio2.GetSyncTime())
			{
				rpr.m_Error = Language.BaseStation_Error_red_transmitter_was_programmed_on + " " +
					m_OutstationRadio1.GetSyncTime().ToUserString() + 
					Language.BaseStation_but_blue_transmitter_was_programmed_on + " " +
					m_OutstationRadio2.GetSyncTime().ToUserString() +
					Language.BaseStation_Readback_aborted;
				return	rpr;
			}
			// Time from programming (sync) to this readback (desync), using radio 1 only. For
			// example, 48 hours passes and 80 hours aborts, because only the absolute value is
			// compared against 72.
			BSTimeStamp bsDiffTime = m_OutstationRadio1.GetSyncTime() - m_OutstationRadio1.GetDesyncTime();
			if(Math.Abs(bsDiffTime.ToHours()) > M_MaxDiffBetweenProgramAndReadbackHours)
			{
				rpr.m_Error = Language.BaseStation_Error_excessive_delay_between_programming_and_readback_of_transmitters +
                    "\n" +
                    Language.BaseStation_Please_read_back_within_72_hours_of_programming +
                    " " +
                    Language.BaseStation_Readback_aborted;
				return	rpr;
			}

			// we only need to do this for one transmitter.
			// desynch the transmitter that was programmed first
			BSTimeStamp desynch = m_OutstationRadio2.GetDesyncTime() - m_OutstationRadio1.GetDesyncTime();
			bool	bSecondDesynchIsGreater  = m_OutstationRadio2.GetDesyncTime() > m_OutstationRadio1.GetDesyncTime();
			if(bSecondDesynchIsGreater)
			{
				m_OutstationRadio2.SetDiscardSamplesFrom(desynch);
			}
			else
			{
				m_OutstationRadio1.SetDiscardSamplesFrom(desynch);
			}
			if(Math.Abs(desynch.ToMilliseconds()) > M_MaxDesynchDiffMilliseconds)
			{
				rpr.m_Warning =
					Language.BaseStation_Warning_transmitters_have_excessive_clock_drift + "\n" +
					Language.BaseStation_Contact_Valmebex_support_on;
			}
			// now check that start time and duration are the same
			if(m_OutstationRadio1.GetRecordedAudioStartTime() != m_OutstationRadio2.GetRecordedAudioStartTime() ||
				m_OutstationRadio1.GetRecordedAudioDurationSeconds() != m_OutstationRadio2.GetRecordedAudioDurationSeconds()
				)
			{
				rpr.m_Error = Language.BaseStation_Error_Red_transmitter_recorded_on + " " +
					m_OutstationRadio1.GetRecordedAudioStartTime() + " " +
					Language.BaseStation_for + " " + m_OutstationRadio1.GetRecordedAudioDurationMinutes() + " " + Language.BaseStation_minutes + 
					"\n" +
					Language.BaseStation_Blue_transmitter_recorded_on + " " +
					m_OutstationRadio2.GetRecordedAudioStartTime().ToUserString() + " " +
					Language.BaseStation_for + " " + m_OutstationRadio2.GetRecordedAudioDurationMinutes() + " " + Language.BaseStation_minutes +
					Language.BaseStation_Readback_aborted;
				return	rpr;
			}
			return	rpr;	// no error
		}







        /// <summary>
        /// The duration counts 2-second units, so 1800 is one hour. The PC time is written through
        /// the base clock channel, and both radios are read back and must equal that exact
        /// timestamp. Radio 1 is then programmed before radio 2, and the first failure returns at
        /// once, so radio 1 can stay programmed when radio 2 fails.
        /// </summary>
        public RecordingProgrameResult ProgramDelayedRecording(DateTime a_dtStartTime, int durationInUnitsOf2Seconds)
		{
			RecordingProgrameResult	rpr = new RecordingProgrameResult();
			// first set both transmitters to have the same clock time
			// to do this we use the current PC clock time
			BSTimeStamp bsTimeStamp = new BSTimeStamp(DateTime.Now);
			// The reply from SetClock is not checked; the ReadClock comparison below is what
			// confirms the clock was set.
			SetClock(bsTimeStamp);
			rpr.m_Error = m_OutstationRadio1.ReadClock();
			if(rpr.m_Error != null)
			{
				return	rpr;
			}
			rpr.m_Error = m_OutstationRadio2.ReadClock();
			if(rpr.m_Error != null)
			{
				return	rpr;
			}
			if(m_OutstationRadio1.GetSyncTime() != bsTimeStamp || 
				m_OutstationRadio2.GetSyncTime() != bsTimeStamp)
			{
				rpr.m_Error = 
					Language.BaseStation_Could_not_set_both_transmitters_to_have_the_same_time_Programming_aborted + "\n" +
					Language.BaseStation_If_the_transmitters_have_already_been_programmed_you_must_cancel_them_by_holding_the_button_in_for_2_seconds;
				return	rpr;
			}
			BSResponseMessage message = Program(m_OutstationRadio1.GetChannel(), a_dtStartTime, durationInUnitsOf2Seconds);
			if(message.IsError())
			{
				rpr.m_Error = Language.BaseStation_Could_not_program_transmiter + " " + m_OutstationRadio1.GetTransducer().ColorString() + ".";
				return	rpr;
			}
			message = Program(m_OutstationRadio2.GetChannel(), a_dtStartTime, durationInUnitsOf2Seconds);
			if(message.IsError())
			{
				rpr.m_Error = Language.BaseStation_Could_not_program_transmiter + " " + m_OutstationRadio2.GetTransducer().ColorString() + ".";
				return	rpr;
			}
			return	rpr;
		}


		public string ReadBaseStation()
		{
			// Reading the base outstation also sets the base station clock time; a null return
			// means no error.
			string	error = m_OutstationBase.Read();	// sets clock time on Base station
			return	error;
		}


		public	void	OnTransducerTypeChange(Outstation outstation)
		{
			// When notification is turned off, type changes are not passed on to the pipe model.
			if(m_bNotifyTransducerType)
			{
				m_LeakTest.PipeModel.OnTransducerTypeChange(outstation.GetTransducer());
			}
		}


		public	void	SetNotifyTransducerType(bool bNotifyTransducerType)
		{
			m_bNotifyTransducerType = bNotifyTransducerType;
		}

		#endregion Public Methods
		#region Private Methods

		/// <summary>
		/// Re-initialises all three outstations; EnterRealtime calls it before switching modes.
		/// </summary>
		private	void Reset()
		{
			m_OutstationRadio1.Initialise();
			m_OutstationRadio2.Initialise();
			m_OutstationBase.Initialise();
		}

		/// <summary>
		/// All outstations are read first, and the combined error is not used. The self test is
		/// then sent on the channel of the outstation that holds the transducer, which is the base
		/// for an unknown transducer.
		/// </summary>
		public	BSResponseMessage	StartSelfTest(Transducer transducer)
		{
			string error = ReadAllOutstations();
			Outstation	outstation = GetOutstationFor(transducer);
			SetChannel(outstation.GetChannel());
			BSCommandMessage	commandMessage = new BSCommandMessage(BSCommandMessage.eTestHostCommands.SELFTEST);
			BSResponseMessage response = SendCommand(commandMessage, true);
			return	response;
		}
		/// <summary>
		/// BITTEST gets 4 tries in SendCommand, rather than the usual 3.
		/// </summary>
		public	BSResponseMessage	GetSelfTestResults(Transducer transducer)
		{
			Outstation	outstation = GetOutstationFor(transducer);
			SetChannel(outstation.GetChannel());
			BSCommandMessage	commandMessage = new BSCommandMessage(BSCommandMessage.eTestHostCommands.BITTEST);
			BSResponseMessage	result = SendCommand(commandMessage, true);
			return	result;
		}


		/// <summary>
		/// If an RT test is enter, changes modes in firmware from base station to realtime.
		/// </summary>
		public	void EnterRealtime()
		{
			{
				Reset();
				m_HBaseStation.EnterRealtime();
				m_ActiveCorrelation.OnStart();
				SetChannel(BSResponseMessage.eChannel._All);	// just make sure we don't have competing "set channel"
				BSCommandMessage realtimeMessage = new BSCommandMessage(BSCommandMessage.eTestHostCommands.ENTER_REALTIME);
				BSResponseMessage	response = SendCommand(realtimeMessage, true);
				m_bIsRealTime = (response != null && !response.IsError());
			}
		}

		/// <summary>
		/// If an RT test is over, changes modes in firmware from realtime to base station.
		/// </summary>
		public void ExitRealtime()
		{
			{
				// Selecting all channels first leaves no single channel selected when
				// EXIT_REALTIME is sent.
				SetChannel(BSResponseMessage.eChannel._All);
				m_HBaseStation.ExitRealtime();
				BSCommandMessage exitMessage = new BSCommandMessage(BSCommandMessage.eTestHostCommands.EXIT_REALTIME);
				BSResponseMessage	response = SendCommand(exitMessage, true);
				m_bIsRealTime = false;
			}
		}

		/// <summary>
		/// Reads the logger info block from base station. 
		/// </summary>
		public	BSResponseMessage	ReadLoggerInfo(BSResponseMessage.eChannel channel)
		{
			// ReadLoggerInfo, ReadClock and ReadDelayedRecordingInfo follow the same pattern:
			// select the given channel, send one command, and return the reply, which may be null
			// or an error once the tries run out.
			SetChannel(channel);
			BSCommandMessage commandMsg = new BSCommandMessage(BSCommandMessage.eTestHostCommands.READ_LOG_INFO);
			BSResponseMessage response = SendCommand(commandMsg, true);
			return	response;
		}

		public	BSResponseMessage	ReadClock(BSResponseMessage.eChannel channel)
		{
			SetChannel(channel);
			BSCommandMessage commandMsg = new BSCommandMessage(BSCommandMessage.eTestHostCommands.GETCLK);
			BSResponseMessage response = SendCommand(commandMsg, true);
			return	response;
		}


		public BSResponseMessage ReadDelayedRecordingInfo(BSResponseMessage.eChannel channel)
		{
			SetChannel(channel);
			BSCommandMessage commandMsg = new BSCommandMessage(BSCommandMessage.eTestHostCommands.READ_FALSH_INFO);
			BSResponseMessage response = SendCommand(commandMsg, true);
			return	response;
		}


		/// <summary>
		/// Starts both receive threads and then HBaseStation; each Thread can be started only once,
		/// so this must be called exactly once.
		/// </summary>
		public	void Start()
		{
			m_ReceiveAudioThread.Start();
			m_ReceiveResponseThread.Start();
			m_HBaseStation.Start();
		}


		/// <summary>
		/// Tells outstation 1 to read the specified flash audio.
		/// Next in line will be outstation 2
		/// </summary>
		public	void	ReadFlashAudio()
		{
			// Clearing the cancel flag lets flash blocks through again; if either radio is not
			// connected, nothing is requested and no event is raised.
			m_bCancelledFlashAudio = false;
			if(m_OutstationRadio1.IsConnected() && m_OutstationRadio2.IsConnected())
			{
				BeginReadFlashAudio(m_OutstationRadio1);
			}
		}


		/// <summary>
		/// Static switch that OnAudioMessage reads on every audio message.
		/// </summary>
		public static void	SetBaseStationNoiseFloorTest(bool bBaseStationNoiseFloorTest)
		{
			M_bBaseStationNoiseFloorTest = bBaseStationNoiseFloorTest;
		}


		public	void	OnStartupWaitComplete()
		{
			// The firmware is forced out of realtime before audio processing is enabled and
			// OnBaseStationInitialised is raised.
			ExitRealtime();
			m_bCommsInitialised = true;
			if(OnBaseStationInitialised != null)
			{
				OnBaseStationInitialised();
			}
		}

		public	void	CancelFlashAudio()
		{
			// EXIT_READBACK is sent without waiting, and the cancel flag is set after the send;
			// flash blocks that arrive later are dropped by ReceiveAudioThread.
			SetChannel(BSResponseMessage.eChannel._All);
			BSCommandMessage commandMsg = new BSCommandMessage(BSCommandMessage.eTestHostCommands.EXIT_READBACK);
			BSResponseMessage response = SendCommand(commandMsg, false);
			m_bCancelledFlashAudio = true;
		}


		public	void	OnLoaded(LeakTest leakTest)
		{
			// Must come before audio or transducer type changes arrive, since OnAudioMessage and
			// OnTransducerTypeChange use these fields.
			m_LeakTest = leakTest;
			m_AudioSignals = leakTest.AudioSignals;
		}





        public	List<Outstation>	FindTransmitters(out string error)
        {
            // The list holds connected radios in the order radio 1, radio 2, and may be empty;
            // error carries the first read error, or null.
            error = ReadAllOutstations();
            List<Outstation>	transmitters = new List<Outstation>();
            if(m_OutstationRadio1.IsConnected())
            {
                transmitters.Add(m_OutstationRadio1);
            }
            if(m_OutstationRadio2.IsConnected())
            {
                transmitters.Add(m_OutstationRadio2);
            }
            return	transmitters;
        }

		public	bool	IsSerialNoValid()
		{
			return m_OutstationBase.IsSerialNoValid();
		}



		public	string	GetSerialNumber()
		{
			return	m_OutstationBase.GetSerialNo();
		}

		public	ushort	GetSofwareVesion()
		{
			return m_OutstationBase.GetSWVerson();
		}

		public	bool	IsConnected()
		{
			return	m_bIsConnected;
		}

		public	bool	IsRealtime()
		{
			return m_bIsRealTime;
		}

		private	string	ReadAllOutstations()
		{
			// All three outstations are read even after a failure, and only the first error is
			// kept. For example, radio 1 returning null, radio 2 returning "X" and the base
			// returning "Y" gives "X".
			string	error = null;
			string err = m_OutstationRadio1.Read();
			if(error == null)
			{
				error = err;
			}
			err = m_OutstationRadio2.Read();
			if(error == null)
			{
				error = err;
			}
			err = m_OutstationBase.Read();	// sets clock time on Base station
			if(error == null)
			{
				error = err;
			}
			return error;
		}

		private	BSResponseMessage	Program(BSResponseMessage.eChannel channel, DateTime dateTime, int durationInUnitsOf2Seconds)
		{
			// Selects the radio's channel and sends a program message built from the start time
			// and the count of 2-second units.
			SetChannel(channel);
			BSCommandMessage programMsg = BSCommandMessage.ProgramMessage(dateTime, durationInUnitsOf2Seconds);
			BSResponseMessage response = SendCommand(programMsg, true);
			return	response;
		}

		private	BSResponseMessage	SetClock(BSTimeStamp bsTimeStamp)
		{
			// The _Base channel maps to SELECT_CLOCK_CHANNEL in SetChannel, so the clock is set
			// through the base station.
			SetChannel(BSResponseMessage.eChannel._Base);
			BSCommandMessage commandMsg = BSCommandMessage.SetClockMessage(bsTimeStamp);
			BSResponseMessage response = SendCommand(commandMsg, true);
			return	response;
		}

		private	void SetChannel(BSResponseMessage.eChannel channel)
		{
            // Maps the channel to its select command, which is sent without waiting. That send
            // also clears m_CommandResponseMessage and resets the event before the real command
            // follows.
            BSCommandMessage msg = null;
			switch(channel)
			{
                case BSResponseMessage.eChannel._All:
                    msg = new BSCommandMessage(BSCommandMessage.eTestHostCommands.SELECT_CHANNEL_ALL);
                    break;
                case BSResponseMessage.eChannel._Radio1:
                    msg = new BSCommandMessage(BSCommandMessage.eTestHostCommands.SELECT_CHANNEL1);
                    break;
                case BSResponseMessage.eChannel._Radio2:
                    msg = new BSCommandMessage(BSCommandMessage.eTestHostCommands.SELECT_CHANNEL2);
                    break;
                case BSResponseMessage.eChannel._Base:
                    msg = new BSCommandMessage(BSCommandMessage.eTestHostCommands.SELECT_CLOCK_CHANNEL);
                    break;
			}
			SendCommand(msg, false);
		}

        private BSResponseMessage ReadFlashBlocks(BSResponseMessage.eChannel channel)
		{
			// Only the command reply comes back here; the flash audio itself is handled by
			// OnFlashAudioReadback on the audio thread.
			SetChannel(channel);
            BSCommandMessage	flashReadMessage = new BSCommandMessage(BSCommandMessage.eTestHostCommands.READ_FLASH);
			BSResponseMessage	response = SendCommand(flashReadMessage, true);
			return	response;
		}
		private	BSResponseMessage	Loopback()
		{
			SetChannel(BSResponseMessage.eChannel._Base);
			BSCommandMessage commandMsg = new BSCommandMessage(BSCommandMessage.eTestHostCommands.LOOPBACK);
			BSResponseMessage response = SendCommand(commandMsg, true);
			return	response;
		}

		/// <summary>
		/// Sends the specified command to the base station assembly.
		/// If bWaitForResponse is set, waits until the response is received by ReceiveCommandResponse.
		/// </summary>
		/// <param name="message">command message to send</param>
		/// <param name="bWaitforResponse">if true, the process will not end until the assembly receives a response</param>
		/// <returns>The response to the command or null if no response and bWaitforResponse is false.</returns>
		private	BSResponseMessage SendCommand(BSCommandMessage message, bool bWaitforResponse)
		{
			// Without waiting, the reply is read straight after clearing it, so it is usually
			// null. When waiting, each try sends, waits up to 1000 ms, and reads the reply under
			// the lock. A null or error reply sleeps out the rest of that try's 1000 ms: a bad
			// reply after 300 ms sleeps 700 ms, and a full timeout sleeps 0. With 3 tries that is
			// about 3 s, and the last reply, possibly null or an error, is returned.
			BSResponseMessage response = null;
			DateTime tStart = DateTime.Now;
			DateTime tNow;
			int iRetryCount = 0;
            // The noise floor test setting takes priority over the BITTEST case.
            int iMaxRetry = FilterSettings.M_bNoiseFloorTest ? 10 : message.GetCommand() == BSCommandMessage.eTestHostCommands.BITTEST ? 4 : M_MaxRetry;
            const int M_MillisecondsWaitBetweenRetries = 1000;
			m_CommandResponseMessage = null;
			// Resetting drops any earlier Set, so the wait can't end at once on a stale signal.
			m_AutoResetEvent.Reset();
			if(bWaitforResponse == false)
			{
				m_HBaseStation.SendCommand(message);
				response = m_CommandResponseMessage;
				if(M_bDiagnosticLog)
				{
					ApplicationLog.Log(this, "SendCommand() ", "Sent " + message.GetCommand() + " without waiting.");
				}
				return	response;
			}
			while((response == null || response.IsError()) && iRetryCount < iMaxRetry)
			{
				tNow = DateTime.Now;
				m_HBaseStation.SendCommand(message);
				// wait for response event to come in from base station
				m_AutoResetEvent.WaitOne(M_MillisecondsWaitBetweenRetries, false);	
                lock(m_SendLock)
				{
					response = m_CommandResponseMessage;
				}
                if (response == null || response.IsError())
                {
                    int msElapsed = (int)(DateTime.Now - tNow).TotalMilliseconds;
                    int msToSleep = M_MillisecondsWaitBetweenRetries - msElapsed > 0 ? M_MillisecondsWaitBetweenRetries - msElapsed : 0;
                    Thread.Sleep(msToSleep);
                }
				iRetryCount ++;
			}
			if(M_OperationalLog)
			{
				string	sMsg;
				sMsg = "Sent " + message.GetCommand() + " " + iRetryCount + " times ; waited " + ((DateTime.Now - tStart).TotalMilliseconds) + " ms and got ";
				sMsg += response == null ? "nothing":     response.GetPrintf() +  (response.IsError() ? " (error: " + response.GetError() + ")" : "");
				ApplicationLog.Log(this, "SendCommand() ", sMsg);
			}
			return	response;
		}
        
		#endregion Private Methods

		#region Thread Method

		private	void ReceiveResponseThread()
		{
            // Each message is routed by kind, checking in this order: connection status, internal,
            // command reply, heartbeat, slow channel. Other messages are dropped. An exception is
            // logged and the loop goes on.
            ApplicationLog.Log(this, "ReceiveResponseThread()", "Thread started (id =" + WindowsUtilityFns.GetCurrentThreadId() + ")");
			while(! m_Disposed)
			{
				try
				{
					BSResponseMessage	message = m_HBaseStation.GetResponse();
					if(m_Disposed)
					{
						ApplicationLog.Log(this, "ReceiveResponseThread()", "Thread exited (disposed)");
						return;
					}
					if(message.IsConnectedMessage() || message.IsDisconnectedMessage() ||  message.IsFailedMessage() )
					{
						OnConnection(message);
					}
                    else if (message.IsInternal())
                    {
                        OnReceiveInternal(message);
                    }
                    else if (message.IsCommandResponse())
					{
						OnReceiveCommandResponse(message);
					}
					else	if(message.IsHeartbeat())
					{
						OnHeartbeat(message);
					}
					else	if(message.IsSlowChannel())
					{
						OnSlowChannel(message);
					}
				}
				catch(Exception	e)
				{
					ApplicationLog.Log(this, "ReceiveResponseThread", "Exception " + e.ToString());
					ApplicationLog.Log(this, "ReceiveResponseThread", "Stack: " + e.StackTrace);
				}
			}
			ApplicationLog.Log(this, "ReceiveResponseThread()", "Thread exited");
		}




        private void ReceiveAudioThread()
		{
            // Null means the audio timer fired; looping back re-checks m_Disposed. Flash audio is
            // kept apart from live audio, and exceptions are logged without stopping the loop.
            ApplicationLog.Log(this, "ReceiveAudioThread()", "Thread started (id =" + WindowsUtilityFns.GetCurrentThreadId() + ")");
            while (!m_Disposed)
			{
                try
                {
                    BSResponseMessage audioMessage = m_HBaseStation.GetAudio();
					if(m_Disposed)
					{
						ApplicationLog.Log(this, "ReceiveAudioThread()", "Thread exited (disposed)");
						return;
					}
					if(audioMessage == null)	// audio timer fired
					{
                        continue;
					}
					if(audioMessage.IsFlashAudio())
					{	
						if(! m_bCancelledFlashAudio)
						{
							OnFlashAudioReadback(audioMessage);
						}
					}
					else
					{
						OnAudioMessage(audioMessage);
					}
				}
				catch(Exception	e)
				{
					ApplicationLog.Log(this, "ReceiveAudioThread", "Exception " + e.ToString());
					ApplicationLog.Log(this, "ReceiveAudioThread", "Stack: " + e.StackTrace);
				}
			}
			ApplicationLog.Log(this, "ReceiveAudioThread()", "Thread exited");
		}



        private void OnFlashAudioReadback(BSResponseMessage message)
		{
            // A block goes to radio 1 until radio 1 reports its download complete, and to radio 2
            // after that. On the last block, completion is reported, radio 2's download is started
            // if it is not complete, and once radio 2 is complete every stored block is replayed
            // into m_AudioSignals, radio 1 first.
            if(M_bDiagnosticLog)
			{
				ApplicationLog.Log(this, "OnFlashAudioReadback()", message.IsLast() ? "last" : "");
			}
            Outstation os = m_OutstationRadio1.IsFlashDownloadComplete() ? m_OutstationRadio2 : m_OutstationRadio1;
			OutStationEventArgs	osea = new OutStationEventArgs(os, OutStationEventArgs.eState.DelayedRecordingNewBlockRead);
			os.CallOnDelayedRecording(osea);
            os.OnFlashAudioBlock(message);

			if(message.IsLast())
			{
				CompleteReadFlashAudio(message);
				if(m_OutstationRadio2.IsFlashDownloadComplete() == false) // do this first so that we can process both and create graphs.
				{
					BeginReadFlashAudio(m_OutstationRadio2);
				}
				if(m_OutstationRadio2.IsFlashDownloadComplete())
				{
					foreach(BSResponseMessage responseMessage in m_OutstationRadio1.GetFlashAudioBlocks())
					{
						m_AudioSignals.OnFlashBlock(m_OutstationRadio1, responseMessage);
					}
					foreach(BSResponseMessage responseMessage in m_OutstationRadio2.GetFlashAudioBlocks())
					{
						m_AudioSignals.OnFlashBlock(m_OutstationRadio2, responseMessage);
					}
				}
			}
		}
		#endregion Thread Method

		#region Private Methods

		public	Outstation	GetOutstationFor(Transducer transducer)
		{
			// The transducer is compared with == against each radio's transducer; anything else,
			// including null, maps to the base outstation.
			return transducer == m_OutstationRadio1.GetTransducer() ? m_OutstationRadio1 : 
									transducer == m_OutstationRadio2.GetTransducer() ? m_OutstationRadio2 : m_OutstationBase;
		}

		private void BeginReadFlashAudio(Outstation outstation)
		{
            // The starting event carries the recording status, the block count, the start time and
            // the duration in seconds; for example, 900 two-second units gives 1800 s. The blocks
            // are requested only after the event is raised.
            DelayedrecordingInfo info = outstation.m_DelayedrecordingInfo;
            OutStationEventArgs osea = new OutStationEventArgs(outstation, OutStationEventArgs.eState.DelayedRecordingPlaybackStarting);
            osea.m_eRecordingStatus = info.m_eRecordingStatus;
            osea.blockCount = info.BlockCount();
            osea.m_StartTime = info.m_StartTimestamp;
            osea.m_DurationSeconds = info.m_DurationTwoSecondUnits*2;
            outstation.CallOnDelayedRecording(osea);
            ReadFlashBlocks(outstation.GetChannel());
		}


		/// <summary>
		/// Makes up to 12 tries. Each try notes both desync times, sends CLR_REPORTED_DESYNC on the
		/// base channel, and rereads both clocks. The loop stops once both times change or the
		/// command reply is an error. A clock read error returns at once; otherwise the result is
		/// null on success or a localized error.
		/// </summary>
		private string Desynch()
		{
			BSCommandMessage desynchCommand = new BSCommandMessage(BSCommandMessage.eTestHostCommands.CLR_REPORTED_DESYNC);

			BSResponseMessage responseMessage = null;

			String	sError = null;
			bool bGotADesync = false;
            BSTimeStamp previousDesynchTime;
            BSTimeStamp previousDesynchTime2;
			const int iRetryMax = 12;
			int iTryCount = 0;
			while(iTryCount < iRetryMax && bGotADesync == false && (responseMessage == null || responseMessage.IsError() == false))
			{
				previousDesynchTime = m_OutstationRadio1.GetDesyncTime();
				previousDesynchTime2 = m_OutstationRadio2.GetDesyncTime();
				SetChannel(BSResponseMessage.eChannel._Base);
				// executes a reset
				responseMessage = SendCommand(desynchCommand, true);

				sError = m_OutstationRadio1.ReadClock();
				if(sError != null)
				{
					return	sError;
				}
				sError = m_OutstationRadio2.ReadClock();
				if(sError != null)
				{
					return	sError;
				}
				// now check desynch occurred and reading was properly saved to base
				bGotADesync = previousDesynchTime != m_OutstationRadio1.GetDesyncTime() && previousDesynchTime2 != m_OutstationRadio2.GetDesyncTime();
				iTryCount ++;
			}
			sError = bGotADesync ? null : Language.BaseStation_Could_not_desynch_transmitters_Readback_aborted;
			return	sError;
		}

		private	void	CompleteReadFlashAudio(BSResponseMessage message)
		{
            // Reports against radio 2 when it is complete, otherwise against radio 1; an error on
            // the last message marks the playback as failed.
            Outstation os = m_OutstationRadio2.IsFlashDownloadComplete() ? m_OutstationRadio2 : m_OutstationRadio1;
            DelayedrecordingInfo info = os.m_DelayedrecordingInfo;
            bool bRecordingComplete = !message.IsError();
            OutStationEventArgs osea = new OutStationEventArgs(os,
                bRecordingComplete ? OutStationEventArgs.eState.DelayedRecordingPlaybackComplete : OutStationEventArgs.eState.DelayedRecordingPlaybackFailed);
            osea.m_DurationSeconds = info.m_DurationTwoSecondUnits*2;
            osea.m_StartTime = info.m_StartTimestamp;
            osea.m_eRecordingStatus = info.m_eRecordingStatus;
			os.CallOnDelayedRecording(osea);
		}

		private	void	OnHeartbeat(BSResponseMessage message)
		{
            // The base outstation gets the heartbeat before subscribers see the red and blue RSSI
            // and the base transducer type.
            Heartbeat heartbeat = message.GetHeartbeat();
            m_OutstationBase.OnHeartbeat(heartbeat);
			if(OnHeartbeatEvent != null)
			{
                OnHeartbeatEvent(
                    heartbeat.m_TransmitterRSSIRed,
                    heartbeat.m_TransmitterRSSIBlue,
                    heartbeat.m_eBaseStationTransducerType);
			}
		}



		private	void OnSlowChannel(BSResponseMessage message)
		{
            // The slow channel message's own channel chooses the outstation, which is updated
            // before OnNewDeviceStatus is raised.
            SlowChannelMessage slowChannelMessage = message.GetSlowChannel();
            Outstation	outstation = GetOutstationFor(slowChannelMessage.m_eChannel);
			outstation.OnSlowChannel(slowChannelMessage);
			if(OnNewDeviceStatus != null)
			{
                OnNewDeviceStatus(outstation.GetTransducer(), slowChannelMessage);
			}
		}

		private	void	OnConnection(BSResponseMessage message)
		{
			// Disconnected and failed messages both count as not connected, and the event fires
			// only when the state actually changes.
			bool	bPrevConnected = m_bIsConnected;
			m_bIsConnected = message.IsConnectedMessage();
			if(m_bIsConnected != bPrevConnected && OnConnectionEvent != null)
			{
				OnConnectionEvent(m_bIsConnected, m_bIsRealTime);
			}
		}


        private void OnReceiveInternal(BSResponseMessage message)
        {
            // The message itself carries the action and applies it to this instance.
            message.PerformOn(this);
        }
        private void OnReceiveCommandResponse(BSResponseMessage message)
		{
            // The reply is stored before Set, so the SendCommand woken by the event reads the new
            // value.
            lock(m_SendLock)
			{
				m_CommandResponseMessage = message;
			}
            m_AutoResetEvent.Set();
		}
		public	Outstation	GetOutstationBase()
		{
			return	m_OutstationBase;
		}

		public	Outstation	GetOutstationRadio1()
		{
			return	m_OutstationRadio1;
		}
		public	Outstation	GetOutstationRadio2()
		{
			return	m_OutstationRadio2;
		}
		private	Outstation	GetOutstationFor(BSResponseMessage.eChannel channel)
		{
			// Maps _Radio1, _Radio2 and _All to their outstations; any other channel, _Base
			// included, gives null.
			Outstation	outstation = null;
			switch(channel)
			{
                case BSResponseMessage.eChannel._Radio1:
					outstation = m_OutstationRadio1;
					break;
                case BSResponseMessage.eChannel._Radio2:
					outstation = m_OutstationRadio2;
					break;
                case BSResponseMessage.eChannel._All:
					outstation = m_OutstationBase;
					break;
			}
			return	outstation;
		}

		private	Outstation	GetOutstationFor(BSResponseMessage message)
		{
            // Uses the same mapping as the channel overload, taking the channel from the message.
            BSResponseMessage.eChannel eChannel = message.GetChannel();
			Outstation	outstation = null;
			switch(eChannel)
			{
                case BSResponseMessage.eChannel._Radio1:
					outstation = m_OutstationRadio1;
					break;
                case BSResponseMessage.eChannel._Radio2:
					outstation = m_OutstationRadio2;
					break;
                case BSResponseMessage.eChannel._All:
					outstation = m_OutstationBase;
					break;
			}
			return	outstation;
		}


		private	BSTimeStamp	GetEarliestStartTime()
		{
			// The first non-null start time among left, right and non-correlating is the seed,
			// then each later one lowers it. For example, with left null, right at 10:00:05 and
			// non-correlating at 10:00:02, the result is 10:00:02. It returns Clone() of the
			// result, or null when all three are null.
			BSTimeStamp earliestStartTime = null;
			earliestStartTime = m_Left.GetStartTime() != null ? m_Left.GetStartTime() :  (m_Right.GetStartTime() != null ? m_Right.GetStartTime() : m_NonCorrelating.GetStartTime());

			earliestStartTime = (m_Left.GetStartTime() != null && earliestStartTime != null && m_Left.GetStartTime() < earliestStartTime) ? m_Left.GetStartTime() : earliestStartTime;
			earliestStartTime = (m_Right.GetStartTime() != null && earliestStartTime != null && m_Right.GetStartTime() < earliestStartTime) ? m_Right.GetStartTime() : earliestStartTime;
			earliestStartTime = (m_NonCorrelating.GetStartTime() != null && earliestStartTime != null && m_NonCorrelating.GetStartTime() < earliestStartTime) ? m_NonCorrelating.GetStartTime() : earliestStartTime;
			earliestStartTime = earliestStartTime == null ? earliestStartTime : earliestStartTime.Clone();
			return	earliestStartTime;
		}

        private void OnAudioMessage(BSResponseMessage message)
		{
            // Messages are dropped until OnStartupWaitComplete. In normal mode, a message goes to
            // its own outstation. In base station noise floor mode, only base messages are fed, to
            // both left and right. Correlator data is built when both sides have enough, or when
            // any side is nearly full. It goes to the active correlation only in the first case,
            // and to m_AudioSignals in both.
            Outstation outstation = GetOutstationFor(message);
            BSTimeStamp timestamp = message.GetAudioTimestamp();

			if(m_bCommsInitialised == false)
			{
				return;
			}
			if(M_bBaseStationNoiseFloorTest == false)
			{
				outstation.OnAudioMessage(message, timestamp);
			}
			else if(outstation.IsBaseStation())
			{
				m_Left.OnAudioMessage(message, timestamp);
				m_Right.OnAudioMessage(message, timestamp);
			}
			SoundData	soundData = new SoundData(message.GetAudio(), outstation.GetTransducer(), timestamp);
			if(OnNewSound != null && (M_bBaseStationNoiseFloorTest == false || outstation.IsBaseStation()))
			{
				OnNewSound(soundData);
			}

			// Block size comes from the left outstation, and all three sounds are cut from the
			// earliest start time.
			bool	bHaveEnoughForCorrelation		= m_Left.IsEnoughForCorrelation() && m_Right.IsEnoughForCorrelation();
            bool bCorrelationDataFull = m_Left.IsNearlyFull() || m_Right.IsNearlyFull() || m_NonCorrelating.IsNearlyFull();
			if(bCorrelationDataFull || bHaveEnoughForCorrelation)
			{
				int iSizeForPool = m_Left.GetBlockSize();
                BSTimeStamp earliestStartTime = GetEarliestStartTime();
				CorrelatorData	correlatorData = new CorrelatorData(
                    m_Left.GetCorrelationSound(earliestStartTime, iSizeForPool, bCorrelationDataFull),
                    m_Right.GetCorrelationSound(earliestStartTime, iSizeForPool, bCorrelationDataFull),
                    m_NonCorrelating.GetCorrelationSound(earliestStartTime, iSizeForPool, bCorrelationDataFull),
                    timestamp,
                    m_Left.GetTransducer(),
                    m_Right.GetTransducer()
                );
				if(bHaveEnoughForCorrelation)
				{
					m_ActiveCorrelation.OnCorrelatorData(correlatorData);
				}
				m_AudioSignals.OnBaseStationSound(correlatorData);
			}
		}
		#endregion private methods
	}
}
