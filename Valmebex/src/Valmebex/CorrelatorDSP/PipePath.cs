using System;

namespace Valmebex.CorrelatorDSP
{
	/// <summary>
	/// Sound travel along pipe sections laid end to end from the left sensor. Lengths are in metres
	/// and velocities in m/s. A section without a positive velocity takes no time.
	/// </summary>
	public static class PipePath
	{
		public static double SectionTime(double length, double velocity)
		{
			return velocity > 0 ? length / velocity : 0;
		}

		public static double TimeOfFlight(double[] lengths, double[] velocities)
		{
			double time = 0;
			for (int i = 0; i < lengths.Length; i++)
				time += SectionTime(lengths[i], velocities[i]);
			return time;
		}

		/// <summary>
		/// Metres from the left sensor reached after travelling the given seconds from it, walked
		/// section by section. A negative time, or one past the right end, extends the first or the
		/// last section at its velocity.
		/// </summary>
		public static double DistanceFromLeft(double[] lengths, double[] velocities, double time)
		{
			double distance = 0;
			int i = 0;
			for (; i < lengths.Length - 1 && time > SectionTime(lengths[i], velocities[i]); i++)
			{
				time -= SectionTime(lengths[i], velocities[i]);
				distance += lengths[i];
			}
			return distance + velocities[i] * time;
		}
	}
}
