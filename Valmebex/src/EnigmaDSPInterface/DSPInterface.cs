using System;
using System.Collections.Generic;
using System.Numerics;
using MathNet.Numerics.IntegralTransforms;
using Valmebex.CorrelatorDSP;

namespace EnigmaDSPInterface
{
	/// <summary>
	/// Two-channel leak-noise correlator. Each pair of blocks (channel 0 left, 1 right) is cut into
	/// N-sample segments, zero-padded to 2N and transformed. The auto-spectra and the cross-spectrum
	/// conj(R)·L are summed from Initialize on, and the spectra, the coherence and the filtered
	/// cross-correlation all come from those sums. A lag tau > 0 means the left channel lags, so
	/// the leak is nearer the right sensor. User band edges are fractions of the sample rate
	/// (Nyquist is 0.5), with 0/0 for an unused band.
	/// </summary>
	public class DSPInterface
	{
		public enum LoggerTypeEnum { Acoustic, Hydrophone }

		const int M_MinBlock = 1024;
		const int M_MaxBlock = 65536;
		/// <summary>Width in Hz of the linear ramp at each band edge.</summary>
		const double M_TaperHz = 16;

		LoggerTypeEnum m_LoggerType;
		int m_SampleRate = 4224;
		double[] m_Lengths = new double[0];
		double[] m_Velocities = new double[0];
		double m_TimeOfFlight;
		double m_Margin = 0.2;
		int m_N;

		bool m_bZeroMean, m_bSpiker, m_bWhiten, m_bOptimise, m_bUserFilter, m_bCMSupress;
		int m_SpikerLength, m_CMWidthMs, m_AutoBands = 16;
		double[] m_F1 = new double[3];
		double[] m_F2 = new double[3];
		double[] m_Response;

		float[] m_Left, m_Right;
		double[] m_Sxx, m_Syy;
		Complex[] m_Sxy;
		int m_Segments;

		// Per bin 0..N; the correlation is per lag -N..N-1 at index lag+N.
		double[] m_SpectrumL, m_SpectrumR, m_Coherence, m_Correlation;
		float[] m_ReducedTimeDelay = new float[0];
		float[] m_ReducedDistance = new float[0];

		public bool NormalizeCorrFunction { get; set; }
		public bool DistanceKnown { get; set; }
		public bool VelocityKnown { get; set; }

		public DSPInterface()
		{
			ComputeFFTBlockLength(m_Margin);
		}

		/// <summary>
		/// distances[i] is the length of section i, left to right. Starts a new, empty accumulation.
		/// </summary>
		public void Initialize(LoggerTypeEnum loggerType, bool distanceKnown, bool velocityKnown, double[] distances, double[] velocities, int numSections, int sampleRate)
		{
			m_LoggerType = loggerType;
			DistanceKnown = distanceKnown;
			VelocityKnown = velocityKnown;
			m_Lengths = new double[numSections];
			m_Velocities = new double[numSections];
			Array.Copy(distances, m_Lengths, numSections);
			Array.Copy(velocities, m_Velocities, numSections);
			m_SampleRate = sampleRate;
			m_TimeOfFlight = PipePath.TimeOfFlight(m_Lengths, m_Velocities);
			ComputeFFTBlockLength(m_Margin);
		}

		public void Clean()
		{
			m_Left = m_Right = null;
			m_Sxx = m_Syy = null;
			m_Sxy = null;
			m_SpectrumL = m_SpectrumR = m_Coherence = m_Correlation = m_Response = null;
		}

		public void DataZeroMean()
		{
			m_bZeroMean = true;
		}

		/// <summary>
		/// Block length N: the smallest power of two holding twice the largest lag, the time of
		/// flight times (1 + margin). Clears the accumulated spectra.
		/// </summary>
		public int ComputeFFTBlockLength(double margin)
		{
			m_Margin = margin;
			int maxLag = (int)Math.Ceiling(MaxTimeDelay * m_SampleRate);
			for (m_N = M_MinBlock; m_N < 2 * maxLag && m_N < M_MaxBlock; m_N *= 2) { }
			m_Sxx = new double[m_N + 1];
			m_Syy = new double[m_N + 1];
			m_Sxy = new Complex[m_N + 1];
			m_Segments = 0;
			m_SpectrumL = m_SpectrumR = m_Coherence = m_Correlation = m_Response = null;
			return m_N;
		}

		public double MaxTimeDelay { get { return m_TimeOfFlight * (1 + m_Margin); } }
		public double MinTimeDelay { get { return -MaxTimeDelay; } }

		/// <summary>
		/// Takes one channel's block of samples. Once both channels are in they are added to the
		/// sums. The flag is unused (callers pass false).
		/// </summary>
		public void ReadWaveFile(float[] data, int channel, bool flag)
		{
			if (channel == 0)
				m_Left = data;
			else
				m_Right = data;
			if (m_Left == null || m_Right == null)
				return;

			int length = Math.Min(m_Left.Length, m_Right.Length);
			for (int start = 0; start < length; start += m_N)
			{
				int count = Math.Min(m_N, length - start);
				Complex[] l = Segment(m_Left, start, count);
				Complex[] r = Segment(m_Right, start, count);
				if (l == null || r == null)
					continue;
				Fourier.Forward(l, FourierOptions.Matlab);
				Fourier.Forward(r, FourierOptions.Matlab);
				for (int k = 0; k <= m_N; k++)
				{
					m_Sxx[k] += Power(l[k]);
					m_Syy[k] += Power(r[k]);
					m_Sxy[k] += Complex.Conjugate(r[k]) * l[k];
				}
				m_Segments++;
			}
			m_Left = m_Right = null;
			if (!m_bUserFilter)
				m_Response = null;
		}

		/// <summary>
		/// The segment zero-padded to 2N, less its mean and through the spiker when those are on;
		/// null when silent.
		/// </summary>
		Complex[] Segment(float[] data, int start, int count)
		{
			double[] x = new double[count];
			double mean = 0;
			for (int i = 0; i < count; i++)
				mean += (x[i] = data[start + i]) / count;
			for (int i = 0; i < count && m_bZeroMean; i++)
				x[i] -= mean;
			if (m_bSpiker)
				x = Spike(x, m_SpikerLength);

			Complex[] c = new Complex[2 * m_N];
			bool silent = true;
			for (int i = 0; i < count; i++)
			{
				c[i] = x[i];
				silent &= x[i] == 0;
			}
			return silent ? null : c;
		}

		/// <summary>
		/// Spiking deconvolution: the prediction-error filter of the given order (Levinson-Durbin on
		/// the segment's autocorrelation), which flattens the spectrum and so sharpens the peak.
		/// </summary>
		static double[] Spike(double[] x, int order)
		{
			int p = Math.Min(order, x.Length - 1);
			double[] r = new double[p + 1];
			for (int k = 0; k <= p; k++)
				for (int i = k; i < x.Length; i++)
					r[k] += x[i] * x[i - k];

			double[] a = new double[p + 1];
			a[0] = 1;
			double error = r[0];
			for (int m = 1; m <= p && error > 0; m++)
			{
				double acc = r[m];
				for (int i = 1; i < m; i++)
					acc += a[i] * r[m - i];
				double k = -acc / error;
				double[] prev = (double[])a.Clone();
				for (int i = 1; i < m; i++)
					a[i] = prev[i] + k * prev[m - i];
				a[m] = k;
				error *= 1 - k * k;
			}

			double[] y = new double[x.Length];
			for (int n = 0; n < x.Length; n++)
				for (int i = 0; i <= p && i <= n; i++)
					y[n] += a[i] * x[n - i];
			return y;
		}

		static double Power(Complex c)
		{
			return c.Real * c.Real + c.Imaginary * c.Imaginary;
		}

		public void ApplySpiker(bool on, int length)
		{
			m_bSpiker = on;
			m_SpikerLength = length;
		}

		public void ApplySpectralWhitening(bool on)
		{
			m_bWhiten = on;
		}

		public void OptimiseFilter(bool on)
		{
			m_bOptimise = on;
		}

		/// <summary>
		/// Zeroes the correlation for |tau| up to half the total width.
		/// </summary>
		public void ApplyCMSupress(bool on, int widthMs)
		{
			m_bCMSupress = on;
			m_CMWidthMs = widthMs;
		}

		public void SetUserFilter(double[] f1, double[] f2)
		{
			m_F1 = new double[3];
			m_F2 = new double[3];
			Array.Copy(f1, m_F1, Math.Min(3, f1.Length));
			Array.Copy(f2, m_F2, Math.Min(3, f2.Length));
			m_Response = null;
		}

		/// <summary>
		/// Off (the app's auto filter mode), the bands the auto filter picks from the coherence
		/// summed so far are used, or before any data the logger type's default band: 100-1000 Hz
		/// acoustic, 25-500 Hz hydrophone.
		/// </summary>
		public void ApplyUserFilter(bool on)
		{
			m_bUserFilter = on;
			m_Response = null;
		}

		public void ComputeUserFilterResponse()
		{
			m_Response = null;
			Response();
		}

		public double[] GetUserFilterLow()
		{
			return (double[])m_F1.Clone();
		}

		public double[] GetUserFilterHigh()
		{
			return (double[])m_F2.Clone();
		}

		/// <summary>
		/// Pass weight per bin: the union of the bands, clamped to 0..Nyquist, with linear edges.
		/// No band at all passes everything.
		/// </summary>
		double[] Response()
		{
			if (m_Response != null)
				return m_Response;
			double[] f1 = m_F1, f2 = m_F2;
			List<int[]> runs = m_bUserFilter ? null : AutoRuns();
			if (runs != null && runs.Count > 0)
			{
				f1 = new double[runs.Count];
				f2 = new double[runs.Count];
				for (int i = 0; i < runs.Count; i++)
				{
					f1[i] = 0.5 * runs[i][0] / m_AutoBands;
					f2[i] = 0.5 * (runs[i][1] + 1) / m_AutoBands;
				}
			}
			else if (!m_bUserFilter)
			{
				f1 = new double[] { (m_LoggerType == LoggerTypeEnum.Acoustic ? 100.0 : 25.0) / m_SampleRate };
				f2 = new double[] { (m_LoggerType == LoggerTypeEnum.Acoustic ? 1000.0 : 500.0) / m_SampleRate };
			}

			m_Response = new double[m_N + 1];
			bool any = false;
			double taper = M_TaperHz / m_SampleRate;
			for (int b = 0; b < f1.Length; b++)
			{
				double lo = Math.Max(0, Math.Min(0.5, f1[b])), hi = Math.Max(0, Math.Min(0.5, f2[b]));
				if (hi <= lo)
					continue;
				any = true;
				for (int k = 0; k <= m_N; k++)
				{
					double f = 0.5 * k / m_N;
					double w = Math.Min(f - lo, hi - f) / taper + 0.5;
					m_Response[k] = Math.Max(m_Response[k], Math.Max(0, Math.Min(1, w)));
				}
			}
			for (int k = 0; k <= m_N && !any; k++)
				m_Response[k] = 1;
			return m_Response;
		}

		/// <summary>
		/// Averaged amplitude spectra, in dB (floored at -120 dB) or linear, scaled to a peak of 1
		/// (0 dB) when norm is set.
		/// </summary>
		public void EstimateSpectra(bool dB, bool norm)
		{
			m_SpectrumL = Amplitude(m_Sxx, dB, norm);
			m_SpectrumR = Amplitude(m_Syy, dB, norm);
		}

		double[] Amplitude(double[] power, bool dB, bool norm)
		{
			double[] a = new double[m_N + 1];
			double peak = double.MinValue;
			for (int k = 0; k <= m_N; k++)
			{
				a[k] = Math.Sqrt(power[k] / Math.Max(m_Segments, 1));
				if (dB)
					a[k] = 20 * Math.Log10(Math.Max(a[k], 1e-6));
				peak = Math.Max(peak, a[k]);
			}
			for (int k = 0; k <= m_N && norm; k++)
				a[k] = dB ? a[k] - peak : (peak > 0 ? a[k] / peak : 0);
			return a;
		}

		/// <summary>
		/// Magnitude-squared coherence |Sxy|^2/(Sxx·Syy), 0 where either channel is silent.
		/// </summary>
		public void ComputeCoherence()
		{
			m_Coherence = new double[m_N + 1];
			for (int k = 0; k <= m_N; k++)
			{
				double d = m_Sxx[k] * m_Syy[k];
				m_Coherence[k] = d > 0 ? Math.Min(1, Power(m_Sxy[k]) / d) : 0;
			}
		}

		public void Correlate()
		{
			m_Correlation = CrossCorrelation(Response());
		}

		/// <summary>
		/// Inverse transform of the weighted (and, if on, whitened: Sxy/|Sxy|) cross-spectrum.
		/// Normalised, it is divided by the matching bound sqrt(Ex·Ey) so it lies in -1..1;
		/// otherwise it is the average over segments. Then the centre is suppressed.
		/// </summary>
		double[] CrossCorrelation(double[] w)
		{
			int m = 2 * m_N;
			Complex[] g = new Complex[m];
			double ex = 0, ey = 0;
			for (int k = 0; k <= m_N; k++)
			{
				double magnitude = m_Sxy[k].Magnitude;
				double weight = w[k] * (!m_bWhiten ? 1 : magnitude > 0 ? 1 / magnitude : 0);
				g[k] = weight * m_Sxy[k];
				if (k > 0 && k < m_N)
					g[m - k] = Complex.Conjugate(g[k]);
				double twice = (k > 0 && k < m_N) ? 2 : 1;
				ex += twice * weight * m_Sxx[k];
				ey += twice * weight * m_Syy[k];
			}
			Fourier.Inverse(g, FourierOptions.Matlab);

			double scale = !NormalizeCorrFunction ? 1.0 / Math.Max(m_Segments, 1) : ex * ey > 0 ? m / Math.Sqrt(ex * ey) : 0;
			int centre = m_bCMSupress ? (int)(m_CMWidthMs / 2000.0 * m_SampleRate) : -1;
			double[] r = new double[m];
			for (int lag = -m_N; lag < m_N; lag++)
				r[lag + m_N] = Math.Abs(lag) <= centre ? 0 : g[(lag + m) % m].Real * scale;
			return r;
		}

		double CorrelationAt(int lag)
		{
			return (m_Correlation != null && lag >= -m_N && lag < m_N) ? m_Correlation[lag + m_N] : 0;
		}

		/// <summary>
		/// The correlation at n times t = min + i·(max-min)/n (ms in, s out): the largest lag value
		/// in each point's span, or the interpolated value where lags are sparser than points. Also
		/// fills ReducedTimeDelay (s) and ReducedDistance (m from the left sensor).
		/// </summary>
		public float[] GetCorrelationFunction(double minMs, double maxMs, int n)
		{
			float[] result = new float[n];
			m_ReducedTimeDelay = new float[n];
			m_ReducedDistance = new float[n];
			double step = (maxMs - minMs) / 1000 / n, half = step * m_SampleRate / 2;
			for (int i = 0; i < n; i++)
			{
				double t = minMs / 1000 + i * step, centre = t * m_SampleRate;
				int below = (int)Math.Floor(centre);
				double value = CorrelationAt(below) + (centre - below) * (CorrelationAt(below + 1) - CorrelationAt(below));
				for (int lag = (int)Math.Ceiling(centre - half); lag < centre + half; lag++)
					value = Math.Max(value, CorrelationAt(lag));
				result[i] = (float)value;
				m_ReducedTimeDelay[i] = (float)t;
				if (DistanceKnown && VelocityKnown)
					m_ReducedDistance[i] = (float)PipePath.DistanceFromLeft(m_Lengths, m_Velocities, (m_TimeOfFlight + t) / 2);
			}
			return result;
		}

		public float[] ReducedTimeDelay { get { return m_ReducedTimeDelay; } }
		public float[] ReducedDistance { get { return m_ReducedDistance; } }

		public float[] GetLeftSpectrum(int n) { return Resample(m_SpectrumL, n); }
		public float[] GetRightSpectrum(int n) { return Resample(m_SpectrumR, n); }
		public float[] GetCoherence(int n) { return Resample(m_Coherence, n); }
		public float[] GetFilterResponse(int n) { return Resample(Response(), n); }

		/// <summary>
		/// Bins 0..N onto n points, point i at i·(fs/2)/n Hz: the mean of the bins in its span, or
		/// interpolated where bins are sparser than points. Zeros when not computed yet.
		/// </summary>
		float[] Resample(double[] bins, int n)
		{
			float[] result = new float[n];
			double step = (double)m_N / n;
			for (int i = 0; i < n && bins != null; i++)
			{
				double position = i * step;
				int k = (int)position;
				if (step <= 1)
				{
					result[i] = (float)(bins[k] + (position - k) * (bins[k + 1] - bins[k]));
					continue;
				}
				double sum = 0;
				int count = 0;
				for (int j = k; j < position + step; j++, count++)
					sum += bins[j];
				result[i] = (float)(sum / count);
			}
			return result;
		}

		public void AutoFilter1Bands(int bands)
		{
			m_AutoBands = bands;
		}

		/// <summary>
		/// Splits 0..Nyquist into the set number of bands and scores each by its mean coherence
		/// over the data read so far. Bands scoring at least half the best are merged into runs, and
		/// the three runs with the highest total score become the user filter (in frequency order).
		/// With OptimiseFilter on, each run's edges then move band by band while the correlation's
		/// peak-to-RMS ratio improves.
		/// </summary>
		public void ApplyAutoFilter(int type)
		{
			int bands = m_AutoBands;
			List<int[]> runs = AutoRuns();
			double quality = SetBands(runs, bands);
			foreach (int[] run in runs)
				for (int edge = 0; edge < 2 && m_bOptimise; edge++)
					for (int move = -1; move <= 1; move += 2)
						while (true)
						{
							run[edge] += move;
							double tried = (run[0] < 0 || run[1] >= bands || run[0] > run[1]) ? 0 : SetBands(runs, bands);
							if (tried <= quality)
							{
								run[edge] -= move;
								SetBands(runs, bands);
								break;
							}
							quality = tried;
						}
		}

		/// <summary>
		/// The auto filter's choice: up to three runs of bands (first and last band numbers), in
		/// frequency order. None before any data.
		/// </summary>
		List<int[]> AutoRuns()
		{
			int bands = m_AutoBands;
			ComputeCoherence();
			double[] score = new double[bands];
			for (int k = 0; k < m_N; k++)
				score[k * bands / m_N] += m_Coherence[k] * bands / m_N;
			double best = 0;
			foreach (double s in score)
				best = Math.Max(best, s);

			List<int[]> runs = new List<int[]>();
			for (int b = 0; b < bands && best > 0; b++)
			{
				if (score[b] < 0.5 * best)
					continue;
				if (runs.Count > 0 && runs[runs.Count - 1][1] == b - 1)
					runs[runs.Count - 1][1] = b;
				else
					runs.Add(new int[] { b, b });
			}
			runs.Sort((x, y) => RunScore(score, y).CompareTo(RunScore(score, x)));
			if (runs.Count > 3)
				runs.RemoveRange(3, runs.Count - 3);
			runs.Sort((x, y) => x[0].CompareTo(y[0]));
			return runs;
		}

		static double RunScore(double[] score, int[] run)
		{
			double sum = 0;
			for (int b = run[0]; b <= run[1]; b++)
				sum += score[b];
			return sum;
		}

		/// <summary>
		/// Makes the runs of bands the user filter and returns the correlation's peak-to-RMS ratio
		/// with it.
		/// </summary>
		double SetBands(List<int[]> runs, int bands)
		{
			double[] f1 = new double[3], f2 = new double[3];
			for (int i = 0; i < runs.Count; i++)
			{
				f1[i] = 0.5 * runs[i][0] / bands;
				f2[i] = 0.5 * (runs[i][1] + 1) / bands;
			}
			SetUserFilter(f1, f2);
			ApplyUserFilter(true);
			return PeakToRms();
		}

		/// <summary>
		/// Largest positive value over the RMS of the correlation within the time of flight plus margin.
		/// </summary>
		double PeakToRms()
		{
			double[] r = CrossCorrelation(Response());
			int maxLag = Math.Min(m_N - 1, (int)Math.Ceiling(MaxTimeDelay * m_SampleRate));
			double peak = 0, sum = 0;
			for (int lag = -maxLag; lag <= maxLag; lag++)
			{
				peak = Math.Max(peak, r[lag + m_N]);
				sum += r[lag + m_N] * r[lag + m_N];
			}
			return sum > 0 ? peak / Math.Sqrt(sum / (2 * maxLag + 1)) : 0;
		}
	}
}
