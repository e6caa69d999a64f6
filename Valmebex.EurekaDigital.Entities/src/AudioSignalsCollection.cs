/*
 * Gathers the sound recorded on the red, blue and yellow transducer channels and uses it to drive
 * recorrelation and playback. OnActivate must run before windowing, correlation or playback,
 * because it picks which two channels become m_Left and m_Right from the active correlation's
 * transducers. Correlate resets every channel and then repeatedly pulls a block of sound from each
 * one. Each block goes to the base station and, as CorrelatorData blocks, to the active
 * correlation, either on a BackgroundWorker or inline on the caller's thread.
 * StreamingAudioCallback fills a player buffer with interleaved left and right samples, sharing
 * m_intPlayStartIndex with ResetPlayIndex and ClearSound, while status and progress reach
 * listeners through two events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using Valmebex.BaseStationComms;
using Valmebex.Correlators.Entities;

namespace Valmebex.EurekaDigital.Entities
{
	/// <summary>
	/// Event data for sound availability and recorrelation progress; the progress percentage and
	/// cancelled flag are only filled in for the progress and completion states.
	/// </summary>
	public class AudioSignalsCollectionEventArgs : Valmebex.Correlators.Entities.PreservedEventArgs
	{		
		public eState m_enmState = new eState();
		public int m_intProgressPercentage = 0;
		public bool m_blnProcessCancelled = false;
		
		public AudioSignalsCollectionEventArgs(object a_objOriginator, eState a_enmState) : base (a_objOriginator)
		{
			m_enmState = a_enmState;
		}
	
		public enum eState
		{
			SoundDataAvailable = 0,
			SoundDataNotAvailable = 1,
			RecorrelationProgress = 2,
			RecorrelationComplete = 3
		}	
	}

	public class AudioSignalsCollection
	{
		private const double TRANSMISSION_RATE = 6.55884795186335;
		public delegate void AudioStatusChanged(object sender, AudioSignalsCollectionEventArgs e);
		public event AudioStatusChanged OnAudioStatusChanged;
		public event EventHandler<AudioSignalsCollectionEventArgs> OnRecorrelationProgress;

		/// <summary>
		/// One channel per transducer colour; all three always exist, and m_Left and m_Right only
		/// ever point at two of them.
		/// </summary>
		private BaseStation m_objBaseStation = BaseStation.GetBaseStation();
		private AudioChannel m_Red = new AudioChannel(new Transducer(Transducer.ColorId.Red));
		private AudioChannel m_Blue = new AudioChannel(new Transducer(Transducer.ColorId.Blue));
		private AudioChannel m_Yellow = new AudioChannel(new Transducer(Transducer.ColorId.Yellow));

		/// <summary>
		/// Null until OnActivate runs, so SetTimeWindowSeconds, Correlate and
		/// StreamingAudioCallback depend on OnActivate having been called first.
		/// </summary>
		private AudioChannel m_Left;
		private AudioChannel m_Right;
		private RealTimeCorrelation m_ActiveCorrelation;

		[System.Xml.Serialization.XmlIgnore]
		public Transducer LeftTransducer
		{
			// Throws NullReferenceException until OnActivate has supplied a correlation.
			get
			{
				return m_ActiveCorrelation.LeftTransducer;
			}
		}

		[System.Xml.Serialization.XmlIgnore]
		public Transducer RightTransducer
		{
			get
			{
				return m_ActiveCorrelation.RightTransducer;
			}
		}

		/// <summary>
		/// Replaced by a fresh worker on each asynchronous Correlate; the instance is also the lock
		/// object that the playback pacing wait in the work loop sleeps on.
		/// </summary>
		private BackgroundWorker m_objRecorrelationWorker = new BackgroundWorker();
		/// <summary>
		/// Starts signalled so the first Correlate does not block; it is cleared while an
		/// asynchronous run is active and set again when that run ends.
		/// </summary>
		private ManualResetEvent m_objRecorrelationIdle = new ManualResetEvent(true);
		/// <summary>
		/// Sample position of the next playback frame, advanced once per frame by
		/// StreamingAudioCallback.
		/// </summary>
		private int m_intPlayStartIndex = 0;
		private DateTime m_dtStartTime;
		/// <summary>
		/// Start time handed to CorrelatorData, moved forward by one block period for each block
		/// that yields correlator data.
		/// </summary>
		private DateTime m_StartTime;
		/// <summary>
		/// True after a clear until the first base-station sound is seen with a listener attached,
		/// so SoundDataAvailable is raised at most once per clear.
		/// </summary>
		private bool m_blnFirstDataSample = false;
		private int m_intLastRecorrelationProgress = 0;
		private bool m_bMoreToCorrelate = false;
		private bool m_bRunSynchronously = false;

		public AudioSignalsCollection() 
		{ 
			// No listener can be attached yet, so this only empties the channels and arms the
			// first-sample flag.
			ClearSound();
		} 

		public void ResetPlayIndex()
		{
			m_intPlayStartIndex = 0;
		}

		public void Load(DirectoryInfo di) 
		{  
			m_Red.Load(di.FullName);
			m_Blue.Load(di.FullName);
			m_Yellow.Load(di.FullName);

			// SoundDataAvailable is raised only if at least one channel loaded sound; nothing is
			// raised when none did.
			if (	OnAudioStatusChanged != null
				&&(	   m_Red.HasSound()
					|| m_Blue.HasSound()
					|| m_Yellow.HasSound())) 
				{ 
					OnAudioStatusChanged(this, new AudioSignalsCollectionEventArgs(this, AudioSignalsCollectionEventArgs.eState.SoundDataAvailable));
				}
		} 

		public void OnActivate(RealTimeCorrelation correlation)
		{
			m_ActiveCorrelation = correlation;
			// Any colour other than red or blue maps to the yellow channel.
			m_Left = AudioChannelFor(m_ActiveCorrelation.LeftTransducer.colorId);
			m_Right = AudioChannelFor(m_ActiveCorrelation.RightTransducer.colorId);
		}

		public void SetTimeWindowSeconds(Int32 startTimeWindowSeconds, Int32 endTimeWindowSeconds)
		{
			m_Left.SetTimeWindowSeconds(startTimeWindowSeconds, endTimeWindowSeconds);
			m_Right.SetTimeWindowSeconds(startTimeWindowSeconds, endTimeWindowSeconds);
		}

		public bool HasSoundFor(Correlation correlation)
		{
			AudioChannel Left = AudioChannelFor(m_ActiveCorrelation.LeftTransducer.colorId);
			AudioChannel Right = AudioChannelFor(m_ActiveCorrelation.RightTransducer.colorId);
			return Left.HasSound() && Right.HasSound();
		}

		public bool Has3ChannelsOfSound()
		{
			return m_Red.HasSound() && m_Blue.HasSound() && m_Yellow.HasSound();
		}

		public bool HasSound()
		{      
			return m_Red.HasSound() || m_Blue.HasSound() || m_Yellow.HasSound();
		} 

		public bool HasChanges()
		{
			return m_Red.HasChanges() || m_Blue.HasChanges() || m_Yellow.HasChanges();
		}

		public void ClearSound()
		{  
			m_Red.ClearSound();
			m_Blue.ClearSound();
			m_Yellow.ClearSound();
			m_intPlayStartIndex = 0;
			m_blnFirstDataSample = true;
			m_dtStartTime = DateTime.MaxValue;

			if (OnAudioStatusChanged != null) 
			{ 
				OnAudioStatusChanged(this, new AudioSignalsCollectionEventArgs(this, AudioSignalsCollectionEventArgs.eState.SoundDataNotAvailable));
			} 
		} 

		public void Save(string a_strPathName) 
		{  
			m_Red.Save(a_strPathName);
			m_Blue.Save(a_strPathName);
			m_Yellow.Save(a_strPathName);
		}  

		public void Correlate(bool bPlayback, bool bRunSynchronously) 
		{
			// A run still in progress is cancelled, and the call waits on m_objRecorrelationIdle
			// until it ends, before the shared state below is reset.
			if (m_objRecorrelationWorker != null && m_objRecorrelationWorker.IsBusy)
			{
				m_objRecorrelationWorker.CancelAsync();
				m_objRecorrelationIdle.WaitOne();
			}

			m_dtStartTime = DateTime.Now;
			m_StartTime = DateTime.Now;
			m_bMoreToCorrelate = true;
			m_bRunSynchronously = bRunSynchronously;
			m_ActiveCorrelation.OnStart();

			// All three channels are reset with the shorter of the two active channel sizes; for
			// example, sizes of 9000 and 8000 reset every channel with 8000.
			int intWholeDataCount = Math.Min(m_Left.GetSize(), m_Right.GetSize());
			m_Red.Reset(intWholeDataCount);
			m_Blue.Reset(intWholeDataCount);
			m_Yellow.Reset(intWholeDataCount);
			
			if (!bRunSynchronously)
			{
				if (m_objRecorrelationWorker != null)
				{
					m_objRecorrelationWorker.Dispose();
					m_objRecorrelationWorker = null;
				}

				// Each asynchronous run gets a new worker with progress reporting and cancellation
				// turned on.
				m_objRecorrelationWorker = new BackgroundWorker();
				m_objRecorrelationWorker.WorkerReportsProgress = true;
				m_objRecorrelationWorker.WorkerSupportsCancellation = true;
				m_objRecorrelationWorker.DoWork += new DoWorkEventHandler(RunRecorrelationWork);
				m_objRecorrelationWorker.ProgressChanged += new ProgressChangedEventHandler(m_objRecorrelationWorker_ProgressChanged);
				m_objRecorrelationWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(m_objRecorrelationWorker_RunWorkerCompleted);
				// Cleared just before starting, so a Correlate that arrives meanwhile blocks until
				// RunRecorrelationWork sets the event again.
				m_objRecorrelationIdle.Reset();
				m_objRecorrelationWorker.RunWorkerAsync(bPlayback ? true : false);
			}
			else
			{
				// On the synchronous path the loop runs on the caller's thread with playback
				// pacing off, and the completion handler is then called directly with Cancelled
				// set to false.
				DoWorkEventArgs eDoWork = new DoWorkEventArgs(false);
				while (m_bMoreToCorrelate)
				{
					m_objRecorrelationWorker_DoWork(this, eDoWork);
				}

				RunWorkerCompletedEventArgs ePostWork = new RunWorkerCompletedEventArgs(this, null, false);
				m_objRecorrelationWorker_RunWorkerCompleted(this, ePostWork);
			}

		}

		public FilterSettings FindAutoFilterSettings(FilterSettings filterSettings)
		{
			return m_ActiveCorrelation.FindAutoFilterSettings(m_Left.GetAllSound(), m_Right.GetAllSound(), filterSettings);
		}

		/// <summary>
		/// Only requests cancellation; the work loop checks for it at the top of each block, and
		/// the completion event then reports Cancelled.
		/// </summary>
		public void CancelRecorrelation()
		{
			if (m_objRecorrelationWorker != null)
			{
				m_objRecorrelationWorker.CancelAsync();
			}
		}

		/// <summary>
		/// Raises SoundDataNotAvailable whenever no channel has sound, but SoundDataAvailable only
		/// when blnPlaySound is true; with sound present and no playback, nothing is raised.
		/// </summary>
		public void NotifyAudioStatus(bool blnPlaySound)
		{
			AudioSignalsCollectionEventArgs.eState enmStateToNotify;

			if (OnAudioStatusChanged != null) 
			{
				enmStateToNotify = AudioSignalsCollectionEventArgs.eState.SoundDataNotAvailable;

				if (m_Red.HasSound() || m_Blue.HasSound() || m_Yellow.HasSound())
				{
					enmStateToNotify = AudioSignalsCollectionEventArgs.eState.SoundDataAvailable;
				}

				if (enmStateToNotify == AudioSignalsCollectionEventArgs.eState.SoundDataAvailable && blnPlaySound)
				{
					OnAudioStatusChanged(this, new AudioSignalsCollectionEventArgs(this, enmStateToNotify));
				}
				
				if (enmStateToNotify == AudioSignalsCollectionEventArgs.eState.SoundDataNotAvailable)
				{ 
					OnAudioStatusChanged(this, new AudioSignalsCollectionEventArgs(this, enmStateToNotify)); 
				}
			}
		}

		/// <summary>
		/// Fills a buffer of size bytes with 16-bit frames, left sample then right. For example,
		/// size 4096 gives 2048 shorts, which is room for 1024 frames; with 300 samples left on the
		/// longer channel, 300 frames (600 shorts) are written and the rest of the buffer is not
		/// touched.
		/// </summary>
		public void StreamingAudioCallback(IntPtr dest, ref int size)
		{
			int intNumElementsToCopy  = size / sizeof(short);

			// Clamped at zero so that a play index past EndIndex never yields a negative frame
			// count.
			int intLeftSoundRemaining  = Math.Max(0, (m_Left.EndIndex - m_intPlayStartIndex));
			int intRightSoundRemaining = Math.Max(0, (m_Right.EndIndex - m_intPlayStartIndex));
			int soundRemaining = Math.Max(intLeftSoundRemaining, intRightSoundRemaining);
			soundRemaining = Math.Min(soundRemaining, intNumElementsToCopy/2);

			IntPtr pData = dest;
			if (soundRemaining > 0)
			{
				short[] sSoundData = new short[soundRemaining * 2];
				bool hasLeftSound  = m_Left.HasSound();
				bool hasRightSound = m_Right.HasSound();
				for (int index = 0;  index < sSoundData.Length;)
				{
					// A channel without sound, or one shorter than the play position, contributes
					// silence so the other side still plays.
					sSoundData[index]   = hasLeftSound  && m_intPlayStartIndex < m_Left.SAPSoundData.Length  ? m_Left.SAPSoundData [m_intPlayStartIndex] : (short)0;
					sSoundData[index+1] = hasRightSound && m_intPlayStartIndex < m_Right.SAPSoundData.Length ? m_Right.SAPSoundData[m_intPlayStartIndex] : (short)0;
					m_intPlayStartIndex++;
					index += 2;
				}						

				// Copy to media player
				Marshal.Copy(sSoundData, 0, pData, sSoundData.Length);
			}
			else
			{
				// Once nothing is left, the whole buffer is zeroed and SoundDataNotAvailable is
				// raised on every such call.
				short[] sztData = new short[intNumElementsToCopy];
				Marshal.Copy(sztData, 0, pData, intNumElementsToCopy);

				if (OnAudioStatusChanged != null)
				{
					OnAudioStatusChanged(this, new AudioSignalsCollectionEventArgs(this, AudioSignalsCollectionEventArgs.eState.SoundDataNotAvailable));
				}
			}
		}

		private AudioChannel AudioChannelFor(Transducer.ColorId colorId)
		{
			switch (colorId)
			{
				case Transducer.ColorId.Red:
					return m_Red;

				case Transducer.ColorId.Blue:
					return m_Blue;

				default:
					return m_Yellow;
			}
		}

		public void OnFlashBlock(Outstation os, Valmebex.BaseStationComms.BSResponseMessage message)
		{
			// Routes the block to the channel matching the outstation's transducer colour.
			AudioChannel Chnl = AudioChannelFor(os.GetTransducer().colorId);
			Chnl.OnFlashBlock(os, message);
		}

		public void OnBaseStationSound(CorrelatorData cd)
		{
			m_Red.OnBaseStationSound(cd);
			m_Blue.OnBaseStationSound(cd);
			m_Yellow.OnBaseStationSound(cd);
			
			// The flag is only cleared when a listener actually receives the event.
			if (m_blnFirstDataSample && OnAudioStatusChanged != null) 
			{ 
				m_blnFirstDataSample = false;
				OnAudioStatusChanged(this, new AudioSignalsCollectionEventArgs(this, AudioSignalsCollectionEventArgs.eState.SoundDataAvailable));
			}
		}

		/// <summary>
		/// Each pass gathers red, yellow and blue sound into one SoundData and forwards it,
		/// stopping at the first pass with no sound. The block period is block size divided by
		/// sample rate, times 1000; for example, 1024 samples at 8000 Hz would give 128 ms per
		/// block.
		/// </summary>
		private void m_objRecorrelationWorker_DoWork(object sender, DoWorkEventArgs e)
		{			
			m_intLastRecorrelationProgress = 0;
			
			int intRecorrelationProgress = 0;

			double dblBlockPeriodms = (double)m_ActiveCorrelation.GetBlockSize() / (double)Correlation.M_SampleRate * 1000.0;

			// Always a bool: the playback flag on the asynchronous path, or false on the
			// synchronous one.
			bool blnPlayback = (bool)e.Argument;

			TimeSpan tsTimeBlockTime = new TimeSpan(1524657);  // 152465700 ns == 152465.7 us == 152.4657 ms

			CorrelatorData.Initialise(m_ActiveCorrelation.GetBlockSize(), m_ActiveCorrelation.LeftTransducer, m_ActiveCorrelation.RightTransducer);
			CorrelatorData.SetStartTime(m_StartTime);
			
			NotifyAudioStatus(blnPlayback);
			while (m_bMoreToCorrelate)
			{
				DateTime dtRecorrelationLoopStartTime = DateTime.Now;

				// Sender is only a BackgroundWorker on the asynchronous path; the synchronous call
				// passes this, so cancellation is never seen there.
				BackgroundWorker objWorker = sender as BackgroundWorker;
				if (objWorker != null && objWorker.CancellationPending)
				{
					e.Cancel = true;
					break;
				}

				SoundData StreamSoundData = new SoundData();
				m_Red.GetSound(StreamSoundData);
				m_Yellow.GetSound(StreamSoundData);
				m_Blue.GetSound(StreamSoundData);

				if (StreamSoundData.HasSound())
				{
					m_objBaseStation.CallOnNewSound(StreamSoundData);
					List<CorrelatorData> listCorrelatorData = CorrelatorData.From(StreamSoundData);
					if (listCorrelatorData != null)
					{
						foreach (CorrelatorData cd in listCorrelatorData)
						{
							m_ActiveCorrelation.OnCorrelatorData(cd);
						}

						m_StartTime = m_StartTime.AddMilliseconds(dblBlockPeriodms);
						CorrelatorData.SetStartTime(m_StartTime);
					}
				}

				m_bMoreToCorrelate = StreamSoundData.HasSound();

				// Progress is the lesser of the two active channels, and only new multiples of 5
				// are reported; for example, readings of 3, 5, 7 and 10 report 5 and 10.
				intRecorrelationProgress = Math.Min(m_Left.GetRecorrelationProgress(), m_Right.GetRecorrelationProgress());
				if (	intRecorrelationProgress % 5 == 0 
					&&	intRecorrelationProgress > m_intLastRecorrelationProgress)
				{
					// Synchronous runs call the handler directly, because there is no worker to
					// marshal ReportProgress for them.
					if (m_bRunSynchronously)
					{
						ProgressChangedEventArgs ePC = new ProgressChangedEventArgs(intRecorrelationProgress, true);
						m_objRecorrelationWorker_ProgressChanged(this, ePC);
					}
					else
					{
						m_objRecorrelationWorker.ReportProgress(intRecorrelationProgress);
					}
					m_intLastRecorrelationProgress = intRecorrelationProgress;
				}

				// In playback, each pass is padded out to one block time; for example, a pass that
				// took 50 ms then waits up to about 102 ms.
				if (blnPlayback)
				{
					TimeSpan tsLoopProcTime = DateTime.Now - dtRecorrelationLoopStartTime;

					tsLoopProcTime = tsTimeBlockTime - tsLoopProcTime;

					if (tsLoopProcTime.TotalMilliseconds > 0)
					{                        
						lock (m_objRecorrelationWorker)
						{
							Monitor.Wait(m_objRecorrelationWorker, (int)tsLoopProcTime.TotalMilliseconds);
						}
					}
				}
			}
	
		}

		/// <summary>
		/// Used as the worker's DoWork so that m_objRecorrelationIdle is set even when the loop
		/// throws or is cancelled.
		/// </summary>
		private void RunRecorrelationWork(object sender, DoWorkEventArgs e)
		{
			try
			{
				m_objRecorrelationWorker_DoWork(sender, e);
			}
			finally
			{
				m_objRecorrelationIdle.Set();
			}
		}

		private void m_objRecorrelationWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			if (OnRecorrelationProgress != null)
			{
				AudioSignalsCollectionEventArgs ea = new AudioSignalsCollectionEventArgs(this, AudioSignalsCollectionEventArgs.eState.RecorrelationProgress);
				ea.m_intProgressPercentage = e.ProgressPercentage;
				OnRecorrelationProgress(this, ea);
			}
		}

		public void OnPipeModelChanged(PipeModel pipeModel, PipeModel.ePipeChange pipeChange)
		{
			m_Red.OnPipeModelChanged(pipeModel, pipeChange);
			m_Yellow.OnPipeModelChanged(pipeModel, pipeChange);
			m_Blue.OnPipeModelChanged(pipeModel, pipeChange);
		}

		public void OnCorrelationComplete()
		{
			if (OnRecorrelationProgress != null)
			{
				// Reports completion with Cancelled set to false, independent of any worker run.
				AudioSignalsCollectionEventArgs ea = new AudioSignalsCollectionEventArgs(this, AudioSignalsCollectionEventArgs.eState.RecorrelationComplete);
				ea.m_blnProcessCancelled = false;
				OnRecorrelationProgress(this,ea);
			}
		}

		private void m_objRecorrelationWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (OnRecorrelationProgress != null)
			{
				AudioSignalsCollectionEventArgs ea = new AudioSignalsCollectionEventArgs(this, AudioSignalsCollectionEventArgs.eState.RecorrelationComplete);
				// The synchronous path always passes false here.
				ea.m_blnProcessCancelled = e.Cancelled;
				OnRecorrelationProgress(this,ea);
			}
		}
	}
}
