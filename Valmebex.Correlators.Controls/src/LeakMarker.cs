using System;
using System.Windows.Forms;

namespace Valmebex.Correlators.Controls
{
	/// <summary>
	/// A marker child of the PipeControl placed at a leak's distance along the correlation range.
	/// </summary>
	public class LeakMarker : System.Windows.Forms.UserControl
	{
		private float m_Distance;
		private bool m_Reverse;

		public LeakMarker(float distance, bool reverse)
		{
			m_Distance = distance;
			m_Reverse = reverse;
		}

		public float Distance
		{
			get { return m_Distance; }
		}

		public bool Reverse
		{
			get { return m_Reverse; }
		}
	}
}
