/*
 * Holds an ordered list of diameter bands, each with a velocity. It can compare two lists,
 * deep-copy one, and normalise it so that the bands are sorted by upper diameter and join end to
 * end.
 */
using System.Collections.Generic;

namespace Valmebex.Correlators.Entities
{
	public class MaterialVelocities : System.Collections.Generic.List<MaterialVelocity>
	{
		public bool IsEqualTo(MaterialVelocities mvs)
		{
			if(mvs.Count != Count)
			{
				return false;
			}
			int nIndex = 0;
			foreach(MaterialVelocity current in mvs)
			{
				if(!current.IsEqualTo(this[nIndex]))
				{
					return false;
				}
				nIndex ++;
			}
			return true;
		}
		public object Clone()
		{
			MaterialVelocities mvs = new MaterialVelocities();

			foreach(MaterialVelocity current in this)
			{
				mvs.Add((MaterialVelocity)current.Clone());
			}

			return mvs;
		}
		/// <summary>
		/// After sorting, the first band starts at the pipe minimum, the last band ends at the pipe
		/// maximum, and each lower bound copies the previous band's upper bound: uppers 50, 100,
		/// 200 give bands min–50, 50–100 and 100–max.
		/// </summary>
		public void EnforceRules()
		{
			Sort();

			int nIndex = 0;
			foreach(MaterialVelocity current in this)
			{
				MaterialVelocity m_vPrev = nIndex - 1 >= 0 ? this[nIndex - 1] : null;
				MaterialVelocity m_vNext = nIndex + 1 <= Count - 1 ? this[nIndex + 1] : null;

				if(m_vNext == null)
				{
					current.UpperDiameter = PipeSection.GetMaxDiameter();
				}

				if(m_vPrev == null)
				{
					current.LowerDiameter = PipeSection.GetMinDiameter();
				}

				if(m_vNext != null)
				{
					m_vNext.LowerDiameter = current.UpperDiameter;
				}

				nIndex ++;
			}
		}
	}
}
