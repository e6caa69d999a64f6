/*
 * Describes one diameter band, stored in millimetres, and the velocity used for pipes in that
 * band. Instances sort by upper diameter. When the settings choose imperial units, the display
 * methods convert the bounds to inches and round them up. A band whose edge sits exactly at the
 * pipe minimum or maximum is treated as open at that end.
 */
using System;
using System.Text;

namespace Valmebex.Correlators.Entities
{
	public class MaterialVelocity : System.IComparable
	{
		private double m_LowerDiameter;
		private double m_UpperDiameter;
		private double m_Velocity;

		/// <summary>
		/// Defaults to a band from the pipe minimum to twice that value, with a velocity of 1000.
		/// </summary>
		public MaterialVelocity()
		{
			m_LowerDiameter = PipeSection.GetMinDiameter();
			m_UpperDiameter = PipeSection.GetMinDiameter()*2;
			m_Velocity = 1000;
		}

		public MaterialVelocity(double lowerDiameter, double upperDiameter, double velocity)
		{
			m_LowerDiameter = lowerDiameter;
			m_UpperDiameter = upperDiameter;
			m_Velocity = velocity;
		}

		public double LowerDiameter
		{
			get{return m_LowerDiameter;}
			set{m_LowerDiameter = value;}
		}

		public double UpperDiameter
		{
			get{return m_UpperDiameter;}
			set{m_UpperDiameter = value;}
		}

		public double Velocity
		{
			get{return m_Velocity;}
			set{m_Velocity = value;}
		}

		public static double GetMaxVelocity()
		{
			return 1500;
		}

		public static double GetMinVelocity()
		{
			return 100;
		}

		public object Clone()
		{
			MaterialVelocity m_velocity = new MaterialVelocity();

			m_velocity.m_UpperDiameter = m_UpperDiameter;
			m_velocity.m_Velocity = m_Velocity;
			m_velocity.m_LowerDiameter = m_LowerDiameter;

			return m_velocity;
		}
		/// <summary>
		/// Orders only by UpperDiameter, which is the key that MaterialVelocities.EnforceRules
		/// sorts on.
		/// </summary>
		public int CompareTo(object obj)
		{
			return UpperDiameter.CompareTo(((MaterialVelocity)obj).UpperDiameter);
		}

		/// <summary>
		/// Shows the upper bound, or "&gt;" plus the lower bound for the top band. In imperial
		/// units the maximum is converted and rounded the same way, so the equality test still
		/// matches.
		/// </summary>
		public string DiameterString()
		{
			double lowerDiameter = m_LowerDiameter;
			double upperDiameter = m_UpperDiameter;
			double upperMax = PipeSection.GetMaxDiameter();

			if(Valmebex.Common.Settings.Instance.UnitsUsed == Valmebex.Common.Units.eUnits.Imperial)
			{
				lowerDiameter = MaterialVelocity.RoundUp(Valmebex.Common.Units.Convert(lowerDiameter, Valmebex.Common.Units.eUnitsType.Millimeters, Valmebex.Common.Units.eUnitsType.Inches));
				upperDiameter = MaterialVelocity.RoundUp(Valmebex.Common.Units.Convert(upperDiameter, Valmebex.Common.Units.eUnitsType.Millimeters, Valmebex.Common.Units.eUnitsType.Inches));
				upperMax      = MaterialVelocity.RoundUp(Valmebex.Common.Units.Convert(upperMax, Valmebex.Common.Units.eUnitsType.Millimeters, Valmebex.Common.Units.eUnitsType.Inches));
			}

			return (upperDiameter == upperMax) ?
				">" + lowerDiameter.ToString() :
				upperDiameter.ToString();
		}
		/// <summary>
		/// Acts as a ceiling through truncation: 2.3 gives 3 and 4.0 stays 4. For -2.5, truncation
		/// gives -2, and -2.5 is not greater than -2, so the result is -2.
		/// </summary>
		public static double RoundUp(double value)
		{
			//round up
			int iPart;

			iPart = (int)value;
			if(value > iPart)
			{
				return iPart+1;
			}

			return iPart;
		}
		public string RangeString()
		{
			double lowerDiameter = LowerDiameter;
			double upperDiameter = UpperDiameter;
			double upperMax = PipeSection.GetMaxDiameter();

			if(Valmebex.Common.Settings.Instance.UnitsUsed == Valmebex.Common.Units.eUnits.Imperial)
			{
				lowerDiameter = MaterialVelocity.RoundUp(Valmebex.Common.Units.Convert(lowerDiameter, Valmebex.Common.Units.eUnitsType.Millimeters, Valmebex.Common.Units.eUnitsType.Inches));
				upperDiameter = MaterialVelocity.RoundUp(Valmebex.Common.Units.Convert(upperDiameter, Valmebex.Common.Units.eUnitsType.Millimeters, Valmebex.Common.Units.eUnitsType.Inches));
				upperMax      = MaterialVelocity.RoundUp(Valmebex.Common.Units.Convert(upperMax, Valmebex.Common.Units.eUnitsType.Millimeters, Valmebex.Common.Units.eUnitsType.Inches));
			}

			return lowerDiameter.ToString() + " < " +
				Language.Material_DiameterAbbreviation + " <= " +
				(
					(upperDiameter == upperMax) ?
					Language.Material_max :
					upperDiameter.ToString()
				);

		}
		/// <summary>
		/// The lower bound is exclusive and the upper bound inclusive, so a 50–100 band rejects 50
		/// and accepts 100. A band starting at the pipe minimum or ending at the maximum also
		/// accepts any value beyond that edge.
		/// </summary>
		public bool IsInRange(double value)
		{
			return (m_LowerDiameter < value || m_LowerDiameter == PipeSection.GetMinDiameter()) &&
					(value <= m_UpperDiameter || m_UpperDiameter == PipeSection.GetMaxDiameter());
		}
		/// <summary>
		/// Uses exact double comparison on all three fields, so values that differ only by rounding
		/// count as different.
		/// </summary>
		public bool IsEqualTo(object obj)
		{
			MaterialVelocity other = (MaterialVelocity)obj;
			return	obj.GetType() == GetType() &&
				LowerDiameter == other.LowerDiameter &&
				UpperDiameter == other.UpperDiameter &&
				Velocity == other.Velocity;
		}
	}
}
