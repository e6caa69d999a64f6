/*
 * Wraps a DSPInterface that correlates left and right transducer audio along a pipe model, and
 * keeps editable cursor and peak-suppression state beside saved copies of it. InitialiseDSP
 * rebuilds the DSP instance from the local pipe sections and then applies FilterSettings.Current
 * through InitFilter; OnStart, ApplyFilter and FindAutoFilterSettings call it first. Audio enters
 * through the LeftAudioData and RightAudioData setters, and the protected EstimateSpectra,
 * ComputeCoherence and Correlate wrappers run the analysis. OnPreSave copies working state into
 * the serialised Original fields, OnLoaded copies it back, and HasChanges compares the two.
 */
using System.Xml.Serialization;
using System;
using System.Collections.Generic;
using EnigmaDSPInterface;

namespace Valmebex.Correlators.Entities
{	
	public class Correlation
	{
		/// <summary>
		/// InitialiseDSP replaces this instance rather than reusing it whenever the pipe model is
		/// non-empty, so audio has to be loaded after that call.
		/// </summary>
		DSPInterface m_DSPInterface;
		/// <summary>
		/// Sample rate handed to DSPInterface.Initialize.
		/// </summary>
		public static int M_SampleRate = 4224;
		/// <summary>
		/// Point count requested from the DSP for the correlation function, both spectra, the
		/// coherence and the filter response.
		/// </summary>
		protected static int M_CorrelationOutputSize = 4096;

		protected DateTime m_StartTime;

		/// <summary>
		/// Stays 0 until InitialiseDSP runs with a non-empty pipe model.
		/// </summary>
		protected int m_BlockSize=0;

		protected PipeModel m_LocalPipeModel;
		protected PipeModel m_PipeModel;

		/// <summary>
		/// The working cursor and suppressions are marked XmlIgnore, so only the Original pair is
		/// written to XML.
		/// </summary>
		protected float m_CursorPositionSeconds = -1;
		protected float m_OriginalCursorPositionSeconds = -1;
		protected List<Range> m_OriginalPeakSupressionsSeconds = new List<Range>();
		protected List<Range> m_PeakSupressionsSeconds = new List<Range>();

		/// <summary>
		/// Both stay -1 until SetTimeWindow is called.
		/// </summary>
		protected int m_StartWindowSeconds = -1;
		protected int m_EndWindowSeconds = -1;
		/// <summary>
		/// Filled by Correlate, together with the correlation values, from the DSP's reduced
		/// time-delay and distance axes.
		/// </summary>
		protected float []m_Times;
		protected float []m_Distances;
		protected float []m_Correlation;

		protected float []m_AdjustedTimes;

		public Correlation()
		{
			m_DSPInterface = new DSPInterface();
			m_LocalPipeModel = new PipeModel();
		}

		public virtual void Dispose()
		{
			m_DSPInterface.Clean();
			m_DSPInterface = null;
		}

		/// <summary>
		/// Skips the rebuild when the model is empty, which leaves the existing DSP instance and
		/// its filters in place.
		/// </summary>
		public void ApplyFilter()
		{
			if(!m_LocalPipeModel.IsEmpty())
				InitialiseDSP();
		}

		public int GetBlockSize()
		{
			return m_BlockSize;
		}

		public float OriginalCursorPositionSeconds
		{
			get { return m_OriginalCursorPositionSeconds; }
			set { m_OriginalCursorPositionSeconds = value; }
		}

		[XmlIgnoreAttribute()]
		public float CursorPositionSeconds
		{
			get { return m_CursorPositionSeconds; }
			set { m_CursorPositionSeconds = value; }
		}

		public List<Range> OriginalPeakSupressionsSeconds
		{
			get { return m_OriginalPeakSupressionsSeconds; }
			set { m_OriginalPeakSupressionsSeconds = value; }
		}

		[XmlIgnoreAttribute()]
		public List<Range> PeakSupressionsSeconds
		{
			get { return m_PeakSupressionsSeconds; }
			set { m_PeakSupressionsSeconds = value; }
		}

		[XmlIgnoreAttribute()]
		public PipeModel LocalPipeModel
		{
			get { return m_LocalPipeModel; }
		}

		[XmlIgnoreAttribute()]
		public Transducer RightTransducer
		{
			get { 
				return m_LocalPipeModel.RightTransducer; 
			}
		}

		[XmlIgnoreAttribute()]
		public Transducer LeftTransducer
		{
			get {
				return m_LocalPipeModel.LeftTransducer;
			}
		}

		[XmlIgnoreAttribute()]
		public float []LeftAudioData
		{
			set 
			{ 
				// Channel 0 is left; the right setter uses channel 1. Data goes into whichever DSP
				// instance is current at the time.
				m_DSPInterface.ReadWaveFile(value,0,false);
			}
		}

		[XmlIgnoreAttribute()]
		public float []RightAudioData
		{
			set 
			{ 
				m_DSPInterface.ReadWaveFile(value,1,false);
			}
		}

		public virtual void OnStart()
		{
			m_StartTime = DateTime.Now;
			InitialiseDSP();
		}

		// apply selected settings
		public virtual void OnPreSave()
		{
			// Each range is cloned so that later edits to the working list cannot alter the saved
			// copies.
			m_OriginalCursorPositionSeconds = m_CursorPositionSeconds;
			
			m_OriginalPeakSupressionsSeconds = new List<Range>();
			
			foreach (Range peakRanges in m_PeakSupressionsSeconds)
				m_OriginalPeakSupressionsSeconds.Add(peakRanges.Clone());
		}

		public virtual bool HasChanges()
		{
			// The comparison is order-sensitive: the same two ranges in swapped order count as a
			// change, because each position is compared with Range's != operator.
			if (m_OriginalCursorPositionSeconds != m_CursorPositionSeconds)
				return true;

			if (m_PeakSupressionsSeconds.Count != m_OriginalPeakSupressionsSeconds.Count)
				return true;

			for (int x = 0; x < m_OriginalPeakSupressionsSeconds.Count; x++)
			{
				if (m_OriginalPeakSupressionsSeconds[x] != m_PeakSupressionsSeconds[x])
					return true;
			}
			return false;
		}

		public virtual FilterSettings FindAutoFilterSettings(float []leftSound,float []rightSound,FilterSettings filterSettings)
		{
			// Runs first so that the audio set below lands in the fresh instance. Whitening and
			// optimisation set by InitFilter are then overridden for the auto-filter pass.
			InitialiseDSP();

			Filter filter=null;
			m_DSPInterface.OptimiseFilter(filterSettings.m_bOptimiseAutoFilter);
			m_DSPInterface.ApplySpectralWhitening(false);
			m_DSPInterface.AutoFilter1Bands(16);
			LeftAudioData = leftSound;
			RightAudioData = rightSound;

			m_DSPInterface.ApplyAutoFilter(1);

			double []filterLow = m_DSPInterface.GetUserFilterLow();
			double []filterHigh = m_DSPInterface.GetUserFilterHigh();

			// Reads the first three bands. A band whose low and high edges are both 0 counts as
			// unused and is skipped; any other band is added with a 1-based number, so index 0
			// becomes filter 1.
			for(int i = 0;i < 3;i++)
			{
				if(filterLow[i] != 0.0 || filterHigh[i] != 0.0)
				{
					filter = new Filter(filterLow[i],filterHigh[i],true);
					filterSettings.AddFilter(filter,i+1);	
				}
			}
			return filterSettings;
		}

		public PipeModel GetLocalPipeModel()
		{
			return m_LocalPipeModel;
		}

		public virtual void SetTimeWindow(int iStartTimeSeconds, int iEndTimeSeconds)
		{
			m_StartWindowSeconds = iStartTimeSeconds;
			m_EndWindowSeconds = iEndTimeSeconds;
		}

		protected virtual void OnLoaded()
		{
			// Restores the working state from the deserialised Original fields, cloning the ranges
			// so that edits do not reach them.
			m_CursorPositionSeconds = m_OriginalCursorPositionSeconds;

			m_PeakSupressionsSeconds = new List<Range>();

			foreach (Range peakRanges in m_OriginalPeakSupressionsSeconds)
				m_PeakSupressionsSeconds.Add(peakRanges.Clone());
		}

		/// <summary>
		/// A value is suppressed if it falls inside the global centre-suppression range, when one
		/// is set, or inside any of this correlation's peak-suppression ranges.
		/// </summary>
		protected bool IsSuppressed(double value)
		{
			if (FilterSettings.Current.CentreSupressionSeconds != null && FilterSettings.Current.CentreSupressionSeconds.Includes(value))
				return true;

			foreach (Range range in m_PeakSupressionsSeconds)
				if (range.Includes(value))
					return true;
			return false;
		}

		protected void EstimateSpectra(bool a_blnDB, bool a_blnNorm)
		{
			m_DSPInterface.EstimateSpectra(a_blnDB, a_blnNorm);
		}

		protected void ComputeCoherence()
		{
			m_DSPInterface.ComputeCoherence();
		}

		protected void Correlate()
		{
			m_DSPInterface.Correlate();

			// Requests M_CorrelationOutputSize points between the DSP's minimum and maximum time
			// delays, each scaled by 1000.
			m_Correlation = m_DSPInterface.GetCorrelationFunction(m_DSPInterface.MinTimeDelay*1000,m_DSPInterface.MaxTimeDelay*1000,M_CorrelationOutputSize);

			m_Times = m_DSPInterface.ReducedTimeDelay;
			m_Distances = m_DSPInterface.ReducedDistance;
		}

		protected virtual void InitialiseDSP()
		{
			// With no pipe sections there is nothing to build, so the current instance, block size
			// and correlation are left unchanged.
			if(m_LocalPipeModel.IsEmpty())
				return;

			double []distances;
			double []velocities;

			int numSections = m_LocalPipeModel.PipeSections.Count;

			distances = new double[numSections];
			velocities = new double[numSections];

			// Parallel arrays: the length and velocity of section i share index i.
			for (int i = 0; i < numSections; i++)
			{
				distances[i] = m_LocalPipeModel.PipeSections[i].Length;
				velocities[i] = m_LocalPipeModel.PipeSections[i].Velocity;
			}

			Transducer.TransducerTypeEnum t = m_LocalPipeModel.GetTransducerType();
			// Accelerometers map to the acoustic logger type; every other transducer type maps to
			// hydrophone.
			DSPInterface.LoggerTypeEnum leak = (t == Transducer.TransducerTypeEnum.Accelerometer) ?
				DSPInterface.LoggerTypeEnum.Acoustic : DSPInterface.LoggerTypeEnum.Hydrophone;

			m_DSPInterface.Clean();
			m_DSPInterface = new DSPInterface();

			m_DSPInterface.Initialize(leak,true,true,distances,velocities,numSections,M_SampleRate);
			m_DSPInterface.DataZeroMean();
			m_BlockSize = (int)m_DSPInterface.ComputeFFTBlockLength(PipeSection.M_Margin);
			// Drops the correlation from the previous instance so that no stale result is read.
			m_Correlation = null;
			InitFilter();
		}

		protected float[] GetLeftSpectrum()
		{
			return m_DSPInterface.GetLeftSpectrum(M_CorrelationOutputSize);
		}

		protected float[] GetRightSpectrum()
		{
			return m_DSPInterface.GetRightSpectrum(M_CorrelationOutputSize);
		}

		protected float[] GetCoherence()
		{
			return m_DSPInterface.GetCoherence(M_CorrelationOutputSize);
		}

		protected float []GetFilterResponse()
		{
			return m_DSPInterface.GetFilterResponse(M_CorrelationOutputSize);
		}

		private void InitFilter()
		{
			m_DSPInterface.ApplySpiker(FilterSettings.Current.m_bSpikerFilter,FilterSettings.Current.m_SpikerFilterLength);
			m_DSPInterface.ApplySpectralWhitening(FilterSettings.Current.m_bSpectralWhitening);
			m_DSPInterface.OptimiseFilter(FilterSettings.Current.m_bOptimiseAutoFilter);

			m_DSPInterface.NormalizeCorrFunction = FilterSettings.Current.m_bNormalization;
			m_DSPInterface.ApplyCMSupress(FilterSettings.Current.GetCentreSupressionSeconds() != null, (int)FilterSettings.Current.GetCentreSupressionMilliseconds());

			m_DSPInterface.DistanceKnown = true;
			m_DSPInterface.VelocityKnown = true;
			// With auto filtering off, all three user bands are sent. F1 holds the low
			// coefficients and F2 the high ones, and a disabled band keeps 0 in both.
			if (!FilterSettings.Current.m_bAutoFilter)
			{
				double []F1Array = new double[3];
				double []F2Array = new double[3];
			
				F1Array[0]=0; F1Array[1]=0; F1Array[2]=0;
				F2Array[0]=0; F2Array[1]=0; F2Array[2]=0;
			
				if(FilterSettings.Current.m_Filter1.Enabled)
				{
					F1Array[0]=FilterSettings.Current.m_Filter1.LowCoefficient;
					F2Array[0]=FilterSettings.Current.m_Filter1.HighCoefficient;
				}

				if(FilterSettings.Current.m_Filter2.Enabled)
				{
					F1Array[1]=FilterSettings.Current.m_Filter2.LowCoefficient;
					F2Array[1]=FilterSettings.Current.m_Filter2.HighCoefficient;
				}

				if(FilterSettings.Current.m_Filter3.Enabled)
				{
					F1Array[2]=FilterSettings.Current.m_Filter3.LowCoefficient;
					F2Array[2]=FilterSettings.Current.m_Filter3.HighCoefficient;
				}

				m_DSPInterface.SetUserFilter(F1Array,F2Array);
				m_DSPInterface.ApplyUserFilter(true);
				m_DSPInterface.ComputeUserFilterResponse();
			}
		}

		private void ApplyAutoFilter()
		{
			// Only Type1 does any work. Whitening is forced off for the auto-filter pass and then
			// restored from the settings.
			if(FilterSettings.Current.m_bAutoFilter)
			{
				switch (FilterSettings.Current.m_eAutoFilterType)
				{
					case FilterSettings.AutoFilterTypeEnum.Type1:
						m_DSPInterface.OptimiseFilter(FilterSettings.Current.m_bOptimiseAutoFilter);
						m_DSPInterface.ApplySpectralWhitening(false);
						m_DSPInterface.AutoFilter1Bands(16);
						m_DSPInterface.ApplyAutoFilter(1);
						m_DSPInterface.ApplySpectralWhitening(FilterSettings.Current.m_bSpectralWhitening);
						break;
					case FilterSettings.AutoFilterTypeEnum.Type2:
						break;
				}
			}
		}
	}
}
