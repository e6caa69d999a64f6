/*
 * Models a leak test and its on-disk record. LeakTest holds a pipe model, three pairwise real-time
 * correlations and the recorded audio. It loads from and saves to an XML file in a test folder,
 * and reports whether anything changed since the last load or save. After a new test is built
 * (Initialise) or deserialised (Open), OnLoaded must run; it wires each correlation to its two
 * transducers and registers the test with the base station. Correlator data is routed per
 * transducer into NoiseFloorTest objects. Each one collects samples in a fixed time window,
 * computes DC offset, amplitude and noise-floor figures, and writes them as a pass/fail text
 * report when the test is saved.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;
using System.Threading;
using Valmebex.Correlators.Entities;

namespace Valmebex.EurekaDigital.Entities
{
	public class LeakTest
	{
		private PipeModel m_PipeModel;
		private DirectoryInfo m_DirectoryInfo;
		private RealTimeCorrelation m_RedBlueCorrelation;
		private RealTimeCorrelation m_RedYellowCorrelation;
		private RealTimeCorrelation m_YellowBlueCorrelation;
		private AudioSignalsCollection m_objAudioSignalsCollection;
		private FilterSettings m_FilterSettings;
		private string m_Version;

		public static void SetCulture(CultureInfo cultureInfo)
		{
			Language.Culture = cultureInfo;
		}

		public PipeModel PipeModel
		{
			get { return m_PipeModel; }
			set { m_PipeModel = value; }
		}

		public string Version
		{
			get { return m_Version; }
			set { m_Version = value; }
		}

		public NotesStructure Notes
		{
			get { return m_Notes; }
			set { m_Notes = value; }
		}

		/// <summary>
		/// Reads and writes the shared FilterSettings.Current, not m_FilterSettings, so
		/// deserialising a test replaces the current filter settings for every user of that static.
		/// </summary>
		public FilterSettings FilterSettings
		{
			get { return FilterSettings.Current; }
			set { FilterSettings.Current = value; }
		}

		public RealTimeCorrelation RedBlueCorrelation
		{
			get { return m_RedBlueCorrelation; }
			set { m_RedBlueCorrelation = value; }
		}

		public RealTimeCorrelation YellowBlueCorrelation
		{
			get { return m_YellowBlueCorrelation; }
			set { m_YellowBlueCorrelation = value; }
		}

		public RealTimeCorrelation RedYellowCorrelation
		{
			get { return m_RedYellowCorrelation; }
			set { m_RedYellowCorrelation = value; }
		}

		/// <summary>
		/// Not serialised; it stays null until Open or Save assigns the folder, and then it is that
		/// folder's name.
		/// </summary>
		[XmlIgnore]
		public String Name
		{
			get { return m_DirectoryInfo == null ? null : m_DirectoryInfo.Name; }
		}

		public AudioSignalsCollection AudioSignals
		{ 
			get { return m_objAudioSignalsCollection; }
			set { m_objAudioSignalsCollection = value; }
		}

		public delegate void OnAutoFilterSettingsFoundDelegate(FilterSettings filterSettings);
        /// <summary>
        /// Backing delegate for the event below. It is raised from the worker thread started by
        /// FindAutoFilterSettings, so handlers run off the caller's thread.
        /// </summary>
        private OnAutoFilterSettingsFoundDelegate OnAutoFilterSettingsFoundEvent;
		public event OnAutoFilterSettingsFoundDelegate OnAutoFilterSettingsFound
        {
            // Synchronized accessors lock on this instance, so subscribing and unsubscribing from
            // several threads cannot lose a handler.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				OnAutoFilterSettingsFoundEvent += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				OnAutoFilterSettingsFoundEvent -= value;
			}
		}

		/// <summary>
		/// Filled only by OnLoaded, always with the three correlation fields in red-blue,
		/// red-yellow, yellow-blue order; it is empty until OnLoaded runs.
		/// </summary>
		private List<RealTimeCorrelation> m_Corrrelations = new List<RealTimeCorrelation>();
		private bool m_bDisposed = false;
		static private string M_FileName = "LeakTest.xml";
		/// <summary>
		/// Static, so the base-station noise-floor mode set through any instance applies to every
		/// LeakTest.
		/// </summary>
		static private bool M_bSetBaseStationNoiseFloorTest = false;

		public LeakTest()
		{
		}

		public bool HasFilterChanges()
		{
			return FilterSettings.HasChanges();
		}

		public bool HasSoundChanges()
		{
			return m_objAudioSignalsCollection.HasChanges();
		}

		public bool IsSaved()
		{
			return m_PipeModel.Saved;
		}

		public bool IsVersionOk()
		{
			return m_Version == Configuration.M_ExpectedFileVersion;
		}

		/// <summary>
		/// Returns false whenever no sound is loaded, even if the pipe, filter, material or notes
		/// changed; with sound present, any single source of change makes it true.
		/// </summary>
		public bool HasChanges()
		{
			return HasSound() && 
				(Material.HasChanged() || m_PipeModel.GetHasChanged()
				 || HasFilterChanges() || HasSoundChanges() || HasCorrelationChanges() || HasNotesChanges());
		}

		public bool HasCorrelationChanges()
		{
			return m_RedBlueCorrelation.HasChanges() || 
				  m_RedYellowCorrelation.HasChanges() || 
				  m_YellowBlueCorrelation.HasChanges();
		}

		public bool HasSound()
		{
			return m_objAudioSignalsCollection == null ? false : m_objAudioSignalsCollection.HasSound();
		}

        private NotesStructure m_Notes = new NotesStructure();
		private NotesStructure m_OriginalNotes;

		/// <summary>
		/// Compares with the notes captured by OnLoaded or OnSaved, using NotesStructure's
		/// equality; assigning a new Notes value makes this true until the next save or load.
		/// </summary>
		public bool HasNotesChanges()
		{
			return m_Notes != m_OriginalNotes;
		}

		public bool HasCorrelation()
		{
			foreach (RealTimeCorrelation realTimeCorrelation in m_Corrrelations)
			{
				if (realTimeCorrelation.HasCorrelation())
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The settings are passed to the worker through m_FilterSettings. The method returns at
		/// once and the result arrives only through OnAutoFilterSettingsFound.
		/// </summary>
		public void FindAutoFilterSettings(FilterSettings filterSettings)
		{
			m_FilterSettings = filterSettings;
			Thread thread = Configuration.NewThread(new ThreadStart(InternalFindAutoFilterSettings), "");
			thread.Start();
		}

		private void InternalFindAutoFilterSettings()
		{
            FilterSettings filterSettings = m_objAudioSignalsCollection.FindAutoFilterSettings(m_FilterSettings);

			if (OnAutoFilterSettingsFoundEvent != null)
			{
				OnAutoFilterSettingsFoundEvent(filterSettings);
			}
		}

		/// <summary>
		/// Builds a fresh, unsaved test. The pre-load hooks get false here, while Open passes true.
		/// The correlations and audio collection must exist before OnLoaded, which reads them.
		/// </summary>
		public void Initialise()
		{
			Material.OnPreLeakTestLoad(false);
			FilterSettings.OnPreLeakTestLoad(false);

			m_PipeModel = new PipeModel();
			m_PipeModel.Initialise();
			m_Version = Configuration.M_ExpectedFileVersion;

			// Filters are not applied to the new pipe model while the noise-floor-test flag is
			// set.
			if (!FilterSettings.M_bNoiseFloorTest)
			{
				FilterSettings.Apply(m_PipeModel);
			}

			m_RedBlueCorrelation = new RealTimeCorrelation();
			m_RedYellowCorrelation = new RealTimeCorrelation();
			m_YellowBlueCorrelation = new RealTimeCorrelation();
			m_objAudioSignalsCollection = new AudioSignalsCollection();

			OnLoaded();
		}

		private List<Transducer> m_DelayedRecordingTransducers = new List<Transducer>();
		/// <summary>
		/// A transducer registered here becomes eligible for a NoiseFloorTest even if it is not a
		/// base station; see CanBeSaved.
		/// </summary>
		public void SetDelayedRecordingTransducer(Transducer transducer)
		{
			if (!m_DelayedRecordingTransducers.Contains(transducer))
			{
				m_DelayedRecordingTransducers.Add(transducer);
			}
		}

		/// <summary>
		/// Propagates one flag to LeakTest, BaseStation and NoiseFloorTest statics, so the routing
		/// filter and the test timing window switch together.
		/// </summary>
		public void SetBaseStationNoiseFloorTest(bool bSetBaseStationNoiseFloorTest)
		{
			M_bSetBaseStationNoiseFloorTest = bSetBaseStationNoiseFloorTest;
			BaseStation.SetBaseStationNoiseFloorTest(bSetBaseStationNoiseFloorTest);
			NoiseFloorTest.SetBaseStationNoiseFloorTest(bSetBaseStationNoiseFloorTest);
		}

		public void ClearSound()
		{
			m_objAudioSignalsCollection.ClearSound();
		}

		public DateTime GetDate()
		{
			// For a saved test the date comes from the folder's last write time, which depends on
			// m_DirectoryInfo having been set by Save or Open.
			return IsSaved() ? m_DirectoryInfo.LastWriteTime : DateTime.Now;
		}

		public String GetFolderName()
		{
			return m_DirectoryInfo == null ? "" : m_DirectoryInfo.FullName;
		}

		public List<RealTimeCorrelation> GetCorrelations()
		{   
			return m_Corrrelations;
		}

		/// <summary>
		/// Repeat calls do nothing because the flag is checked first. It clears sound, disposes
		/// each correlation listed by OnLoaded, then disposes the pipe model.
		/// </summary>
		public void Dispose()
		{   
			if (!m_bDisposed)
			{   
				m_objAudioSignalsCollection.ClearSound();
				foreach (RealTimeCorrelation realTimeCorrelation in m_Corrrelations)
				{
					realTimeCorrelation.Dispose();
				}
				m_PipeModel.Dispose();
			}
			m_bDisposed = true;
		}

		public void Save()
		{
			Save(m_DirectoryInfo);
		}

		/// <summary>
		/// Returns null and logs the exception if reading or deserialising LeakTest.xml fails. The
		/// pre-load hooks run before deserialisation, and the post-deserialisation steps after it.
		/// </summary>
		public static LeakTest Open(DirectoryInfo di)
		{
			LeakTest leakTest = null;
			try
			{
				Material.OnPreLeakTestLoad(true);
				FilterSettings.OnPreLeakTestLoad(true);

				XmlSerializer serializer = new XmlSerializer(typeof(LeakTest));
				StreamReader streamReader = new StreamReader(di.FullName + "\\" + M_FileName);
				string xmlStringInput = streamReader.ReadToEnd();
				TextReader textReader = new StringReader(xmlStringInput);
				// The file is read fully into a string and deserialised from a StringReader, so
				// the serializer never reads the file stream directly.
				leakTest = (LeakTest)serializer.Deserialize(textReader);
				streamReader.Close();
				Material.OnPostDeserialisation(true);
				leakTest.OnPostDeserialisation(di);
			}
			catch (Exception exception)
			{
				leakTest = null;
				ApplicationLog.Log(new Object(), "Open()", "Exception: " + exception.ToString() + " inner: " + (exception.InnerException == null ? "" : exception.InnerException.ToString()));
			}
			return leakTest;
		}

		/// <summary>
		/// Also records di as this test's folder. Any exception is logged and not rethrown; in that
		/// case OnSaved is skipped, so the change baselines are not reset.
		/// </summary>
		public void Save(DirectoryInfo di)
		{   
			try
			{   
				m_DirectoryInfo = di;
				XmlWriterSettings settings = Configuration.NewXmlWriterSettings();
				StringWriter stringWriter = new StringWriter(CultureInfo.InvariantCulture);
				XmlWriter writer = XmlWriter.Create(stringWriter, settings);
				XmlSerializer serializer = new XmlSerializer(typeof(LeakTest));
				// Runs before Serialize so each correlation can bring its state up to date before
				// it is written.
				OnPreSave();
				serializer.Serialize(writer, this);
				// The XML is built completely in memory first, and only then written to
				// LeakTest.xml in the folder.
				FileInfo fi = new FileInfo(di.FullName + "\\" + M_FileName);            
				StreamWriter streamWriter = new StreamWriter(fi.FullName);
				streamWriter.Write(stringWriter.ToString());
				streamWriter.Close();
				m_objAudioSignalsCollection.Save(di.FullName);
				// Writes one report file per NoiseFloorTest currently held, alongside the audio
				// files.
				foreach (NoiseFloorTest noiseFloorTest in m_NoiseFloorTests.Values)
				{
					noiseFloorTest.Save(di);
				}
				OnSaved();
			}
			catch (Exception exception)
			{   
				ApplicationLog.Log(this, "Save()", "Exception: " + exception.ToString() + " inner: " + (exception.InnerException == null ? "" : exception.InnerException.ToString()));
			}
		}

		/// <summary>
		/// Forwards the change to every correlation and to the audio. The base station always
		/// receives this test's own pipe model with a length-change type, whatever pipeChange was
		/// passed.
		/// </summary>
		public void OnPipeModelChanged(PipeModel pipeModel, PipeModel.ePipeChange pipeChange)
		{      
			foreach (RealTimeCorrelation realTimeCorrelation in m_Corrrelations)
			{
				realTimeCorrelation.OnPipeModelChanged(pipeModel, pipeChange);
			}
			m_objAudioSignalsCollection.OnPipeModelChanged(pipeModel, pipeChange);
			BaseStation baseStation = BaseStation.GetBaseStation();
			baseStation.OnPipeModelChanged(m_PipeModel, PipeModel.ePipeChange.PipeModelChange_Length);
		}

		/// <summary>
		/// Drops any tests for this correlation's two transducers. The next correlator data then
		/// creates fresh ones, discarding samples gathered in an earlier run.
		/// </summary>
		public void OnStart(RealTimeCorrelation realTimeCorrelation)
		{
			m_NoiseFloorTests.Remove(realTimeCorrelation.LeftTransducer);
			m_NoiseFloorTests.Remove(realTimeCorrelation.RightTransducer);
		}

		public void OnCorrelatorData(CorrelatorData correlatorData, RealTimeCorrelation realTimeCorrelation)
		{
            OnCorrelatorData(correlatorData, realTimeCorrelation, realTimeCorrelation.LeftTransducer);
            OnCorrelatorData(correlatorData, realTimeCorrelation, realTimeCorrelation.RightTransducer);
		}

		/// <summary>
		/// Resets the pipe-model, filter and notes baselines, so the matching Has*Changes checks
		/// return false until the next edit.
		/// </summary>
		public void OnSaved()
		{
			m_PipeModel.OnSaved();
			FilterSettings.OnSaved();
			m_OriginalNotes = m_Notes;
		}

		private void OnPreSave()
		{   
			foreach (Correlation correlation in GetCorrelations())
			{   
				correlation.OnPreSave();
			}
		}

		/// <summary>
		/// At most one noise-floor test per transducer; entries are created lazily in
		/// OnCorrelatorData and removed in OnStart.
		/// </summary>
		private Dictionary<Transducer, NoiseFloorTest> m_NoiseFloorTests = new Dictionary<Transducer, NoiseFloorTest>();

		private bool CanBeSaved(Transducer transducer)
		{
			return transducer.IsBaseStation() || m_DelayedRecordingTransducers.Contains(transducer);
		}

		private void OnCorrelatorData(CorrelatorData correlatorData, RealTimeCorrelation realTimeCorrelation, Transducer transducer)
		{
            // In base-station noise-floor mode, only base-station transducers are tested; data for
            // any other transducer is dropped here.
            if (M_bSetBaseStationNoiseFloorTest && !transducer.IsBaseStation())
            {
                return;
            }
			// A test is created only on the first data for an eligible transducer. The
			// outstation's serial number is fetched once here and kept for the report file name.
			if (!m_NoiseFloorTests.ContainsKey(transducer) && CanBeSaved(transducer))
			{
				BaseStation baseStation = BaseStation.GetBaseStation();
				Outstation outstation = baseStation.GetOutstationFor(transducer);
				m_NoiseFloorTests[transducer] = new NoiseFloorTest(transducer, outstation.GetSerialNo());
			}
			if (m_NoiseFloorTests.ContainsKey(transducer))
			{
				m_NoiseFloorTests[transducer].OnCorrelatorData(correlatorData, realTimeCorrelation);
			}
		}

		/// <summary>
		/// Called on the newly deserialised instance. The audio is loaded before OnLoaded, because
		/// OnLoaded hands the audio collection to the correlations.
		/// </summary>
		private void OnPostDeserialisation(DirectoryInfo di)
		{   
			m_DirectoryInfo = di;
			m_objAudioSignalsCollection.Load(di);
			m_PipeModel.OnPostDeserialisation();
			FilterSettings.OnPostDeserialisation();
			OnLoaded();
		}

		/// <summary>
		/// Clearing first keeps the list at exactly three entries when this runs more than once.
		/// Each correlation gets its two transducers by colour from the pipe model, and this test
		/// as owner.
		/// </summary>
		public void OnLoaded()
		{
			m_Corrrelations.Clear();
			m_Corrrelations.Add(m_RedBlueCorrelation);
			m_Corrrelations.Add(m_RedYellowCorrelation);
			m_Corrrelations.Add(m_YellowBlueCorrelation);
			m_RedBlueCorrelation.OnLoaded(m_PipeModel, m_PipeModel.GetTransducer(Transducer.ColorId.Red), m_PipeModel.GetTransducer(Transducer.ColorId.Blue), m_objAudioSignalsCollection, this);
			m_RedYellowCorrelation.OnLoaded(m_PipeModel, m_PipeModel.GetTransducer(Transducer.ColorId.Red), m_PipeModel.GetTransducer(Transducer.ColorId.Yellow), m_objAudioSignalsCollection, this);
			m_YellowBlueCorrelation.OnLoaded(m_PipeModel, m_PipeModel.GetTransducer(Transducer.ColorId.Yellow), m_PipeModel.GetTransducer(Transducer.ColorId.Blue), m_objAudioSignalsCollection, this);
			BaseStation baseStation = BaseStation.GetBaseStation();
			baseStation.OnLoaded(this);
			m_OriginalNotes = m_Notes;
		}
	}


	/// <summary>
	/// Measures one transducer's signal over a timed window of correlator data and reports DC
	/// offset, peak-to-peak amplitude, whether the reference tone is the spectrum peak, and the
	/// noise floor against fixed limits.
	/// </summary>
	public class NoiseFloorTest
	{
		static private double M_DCOffsetAbsLimitMillivolts = 100;
		static private double M_NoiseFloorLowLimitDB = -80;
		static private double M_AmplitudeLowLimitMillivolts = 1000;
		static private double M_AmplitudeHighLimitMillivolts = 2000;
		static private double M_ReferenceFrequency = 130;
		static private int M_TestLengthSeconds = 10;
		static private int M_BasestationWarmupSeconds = 30;
		/// <summary>
		/// Multiplies raw sample values to get the millivolt figures used for DC offset and
		/// amplitude.
		/// </summary>
		static private double M_ScaleFactor = 0.0002980232238769531;
		static private bool M_bSetBaseStationNoiseFloorTest = false;

		private Transducer m_Transducer;
		private String m_SerialNo;
		List<float> m_Sound = new List<float>();
		private double m_DCOffsetMillivolts;
		private double m_AmplitudeMillivolts;
		private double m_PeakSpectrumHeight;
		private double m_PeakSpectrumHz;
		private double m_PeakNoiseSpectrumHeight;
		private double m_ReferenceSpectrumHeight;
		private double m_NoiseFloorDB;
		private bool m_bDone = false;

		public NoiseFloorTest(Transducer transducer, String serialNo)
		{
			m_Transducer = transducer;
			m_SerialNo = serialNo;
		}

		public static void SetBaseStationNoiseFloorTest(bool bSetBaseStationNoiseFloorTest)
		{
			M_bSetBaseStationNoiseFloorTest = bSetBaseStationNoiseFloorTest;
		}

		/// <summary>
		/// Total seconds the base-station test needs. In base-station mode it is 40 + 10 + 1 = 51;
		/// otherwise it is 10 + 10 + 1 = 21.
		/// </summary>
		public static int BaseStationTestLengthSeconds()
		{
			return PreTestStartSeconds() + M_TestLengthSeconds + 1;
		}

		public void OnCorrelatorData(CorrelatorData correlatorData, RealTimeCorrelation realTimeCorrelation)
		{
			// Samples are kept only inside an inclusive window. Normally that is 10 to 20 seconds
			// after start; in base-station mode it is 40 to 50. Each sample comes from the side of
			// the correlation this transducer is on.
			if (correlatorData.m_TimeSinceStart.TotalSeconds >= PreTestStartSeconds()
				&& correlatorData.m_TimeSinceStart.TotalSeconds <= PreTestStartSeconds() + M_TestLengthSeconds)
			{
				if (m_Transducer == realTimeCorrelation.LeftTransducer)
				{
					m_Sound.AddRange(correlatorData.m_LeftSound);
				}
				else
				{
					m_Sound.AddRange(correlatorData.m_RightSound);
				}
			}
			// The first data after the window ends triggers the single measurement; m_bDone stops
			// any later data from recomputing it.
			if (!m_bDone && correlatorData.m_TimeSinceStart.TotalSeconds > PreTestStartSeconds() + M_TestLengthSeconds)
			{
				RecordTest(correlatorData, realTimeCorrelation);
			}
		}

		private static int PreTestStartSeconds()
		{
			// Base-station mode adds the 30 second warm-up to the usual 10 second lead-in, giving
			// 40.
			return M_bSetBaseStationNoiseFloorTest ? M_BasestationWarmupSeconds + 10 : 10;
		}

		/// <summary>
		/// Uses the collected samples for DC offset and amplitude, but uses only the spectrum in
		/// this one triggering packet for the spectral figures.
		/// </summary>
		private void RecordTest(CorrelatorData correlatorData, RealTimeCorrelation realTimeCorrelation)
		{
			FloatVector lSoundFloatVector = new FloatVector(m_Sound.ToArray());
			m_DCOffsetMillivolts = lSoundFloatVector.Mean() * M_ScaleFactor;
			m_AmplitudeMillivolts = (lSoundFloatVector.Max - lSoundFloatVector.Min) * M_ScaleFactor;
			float[] spectrum = m_Transducer == realTimeCorrelation.LeftTransducer ? correlatorData.m_LeftSpectrum : correlatorData.m_RightSpectrum;
			FloatVector lSpectrumFloatVector = new FloatVector(spectrum);
			m_PeakSpectrumHeight = lSpectrumFloatVector.Max;
			m_PeakSpectrumHz = correlatorData.SpectrumHz(lSpectrumFloatVector.IndexOfPeak);

			// The reference band spans 125 to 135 Hz; its maximum is the denominator of the
			// noise-floor ratio.
			int i1 = correlatorData.SpectrumIndex(M_ReferenceFrequency - 5);
			int i2 = correlatorData.SpectrumIndex(M_ReferenceFrequency + 5);
			FloatVector lReferenceFloatVector = lSpectrumFloatVector.SubRange(i1, i2);
			m_ReferenceSpectrumHeight = lReferenceFloatVector.Max;

			i1 = correlatorData.SpectrumIndex(1000);
			i2 = correlatorData.SpectrumIndex(2000);
			FloatVector lNoiseFloorFloatVector = lSpectrumFloatVector.SubRange(i1, i2);
			m_PeakNoiseSpectrumHeight = lNoiseFloorFloatVector.Max;
			// Noise floor is the ratio of the 1000 to 2000 Hz peak to the reference peak, in dB.
			// For example, a ratio of 0.00001 gives 20 × -5 = -100 dB.
			m_NoiseFloorDB = 20 * Math.Log10(m_PeakNoiseSpectrumHeight / m_ReferenceSpectrumHeight);
			m_bDone = true;
		}

		private bool IsDCOffsetPass()
		{
			return Math.Abs(m_DCOffsetMillivolts) <= M_DCOffsetAbsLimitMillivolts;
		}

		private bool IsAmplitudePass()
		{
			// Inclusive range: 1000 mV and 2000 mV both pass, while 999.9 mV fails.
			return m_AmplitudeMillivolts >= M_AmplitudeLowLimitMillivolts && m_AmplitudeMillivolts <= M_AmplitudeHighLimitMillivolts;
		}

		private bool IsNoiseFloorPass()
		{
			// Strictly below the limit: exactly -80 dB (a ratio of 0.0001) fails, and -100 dB
			// passes.
			return m_NoiseFloorDB < M_NoiseFloorLowLimitDB;
		}

		private bool IsPass()
		{
			return IsAmplitudePass() && IsDCOffsetPass() && IsNoiseFloorPass();
		}

		/// <summary>
		/// Base stations get "Rx_", colour, "_" and serial, then ".txt". Other transducers get a
		/// "Tx_" prefix and " INT" or " EXT" before ".txt", depending on whether their type is the
		/// internal accelerometer.
		/// </summary>
		private String GetFileName()
		{
			String fileName = m_Transducer.IsBaseStation() ? "Rx_" : "Tx_";
			fileName += m_Transducer.colorId + "_" + m_SerialNo;
			if (!m_Transducer.IsBaseStation())
			{
				fileName += m_Transducer.TransducerType == Transducer.TransducerTypeEnum.InternalAccelerometer ? " INT" : " EXT";
			}
			fileName += ".txt";
			return fileName;
		}

		private String FailString()
		{
			return "(FAIL)";
		}

		private String PassString()
		{
			return "(PASS)";
		}

		private String LineEnd()
		{
			return "\r\n";
		}

		private String UnitType()
		{
			String unitType = m_Transducer.IsBaseStation() ? "Base station" : m_Transducer.colorId + " Tx";
			unitType += " " + m_SerialNo;
			return unitType;
		}

		/// <summary>
		/// Any existing report with the same name is deleted first, so each save replaces the file
		/// rather than appending. If RecordTest never ran, every figure is still at its default of
		/// zero.
		/// </summary>
		public void Save(DirectoryInfo di)
		{
			String fileName = di.FullName + "\\" + GetFileName();
			if (File.Exists(fileName))
			{
				File.Delete(fileName);
			}

			StreamWriter streamWriter = new StreamWriter(fileName);

			streamWriter.Write(UnitType() + LineEnd());
			streamWriter.Write("Transducer type: " + m_Transducer.TransducerType + LineEnd());
			streamWriter.Write("DC offset: " + m_DCOffsetMillivolts.ToString("F1") + " mV " +
								 (IsDCOffsetPass() ? PassString() : FailString()) + " (absolute limit: " + M_DCOffsetAbsLimitMillivolts + ")" + LineEnd());
			streamWriter.Write("Amplitude: " + m_AmplitudeMillivolts.ToString("F1") + " mV " + 
								 (IsAmplitudePass() ? PassString() : FailString()) + " (low limit: " + M_AmplitudeLowLimitMillivolts + " high limit: " + M_AmplitudeHighLimitMillivolts + ")" + LineEnd());
			streamWriter.Write("Reference spectrum is largest value: ");
			// Passes only when the largest value in the whole spectrum equals the largest value in
			// the 125 to 135 Hz band, meaning the reference tone is the spectrum peak.
			if (m_PeakSpectrumHeight == m_ReferenceSpectrumHeight)
			{
				streamWriter.Write(PassString() + LineEnd());
			}
			else
			{
				streamWriter.Write(FailString() + "(reference: " + M_ReferenceFrequency + " peak: " + m_PeakSpectrumHz.ToString("F1") + " Hz)" + LineEnd());
			}
			streamWriter.Write("Noise floor: " + m_NoiseFloorDB.ToString("F1") + "  db " + (IsNoiseFloorPass() ? PassString() : FailString()) 
								 + " (limit: " + M_NoiseFloorLowLimitDB + ")" + LineEnd());
			streamWriter.Write("Overall result: " + (IsPass() ? PassString() : FailString() + LineEnd()));
			streamWriter.Close();
		}
	}
}
