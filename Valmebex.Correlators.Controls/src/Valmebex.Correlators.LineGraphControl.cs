/*
 * Defines the event data raised by a line graph control: either a cursor position with its scale
 * index, or a start/end range with matching pixel positions, plus a state naming the event. Each
 * constructor fills only its own set of fields, so the other set reads as zero.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Valmebex.Correlators.Entities;

namespace Valmebex.Correlators.Controls
{
	#region LineGraphControlEventAgrs

	/// <summary>
	/// LineGraphControlEventArgs
	/// </summary>
	public class LineGraphControlEventArgs : PreservedEventArgs
	{
		public enum eState
		{
			CursorMoved,
			DragCompleted,
			Unknown
		}
		private int							m_intScaleIndex;
		private float						m_fltCursorPosition;

		private float						m_fltStartRange;
		private int							m_intStartRangePixel;
		private float						m_fltEndRange;
		private int							m_intEndRangePixel;
		/// <summary>
		/// Both constructors overwrite this, so Unknown is only the field's initial value.
		/// </summary>
		private LineGraphControlEventArgs.eState	m_enmState =
			LineGraphControlEventArgs.eState.Unknown;

		public LineGraphControlEventArgs( object a_objOriginator , LineGraphControlEventArgs.eState a_enmState , int a_nScaleIndex , float a_fltCursorPosition ) : base( a_objOriginator )
		{
			m_enmState					= a_enmState;
			m_intScaleIndex				= a_nScaleIndex;
			m_fltCursorPosition			= a_fltCursorPosition;
		}

		/// <summary>
		/// Takes the range bounds first and their pixel positions last; only the pixel positions
		/// stay settable afterwards through their properties.
		/// </summary>
		public LineGraphControlEventArgs( object a_objOriginator , LineGraphControlEventArgs.eState a_enmState , float a_fltStartRange , float a_fltEndRange  ,
			int a_intStartRangePixels , int a_intEndRangePixels ) : base( a_objOriginator )
		{
			m_enmState					= a_enmState;
			m_fltStartRange				= a_fltStartRange;
			m_fltEndRange				= a_fltEndRange;
			m_intStartRangePixel		= a_intStartRangePixels;
			m_intEndRangePixel			= a_intEndRangePixels;

		}

		public int StartRangePixel
		{
			get { return m_intStartRangePixel; }
			set { m_intStartRangePixel = value; }
		}

		public int EndRangePixel
		{
			get { return m_intEndRangePixel; }
			set { m_intEndRangePixel = value; }
		}

		public LineGraphControlEventArgs.eState State
		{
			get { return m_enmState; }
		}

		public int ScaleIndex
		{
			get { return m_intScaleIndex; }
		}

		public float CursorPos
		{
			get { return m_fltCursorPosition; }
		}

		public float StartRange
		{
			get { return m_fltStartRange; }
		}

		public float EndRange
		{
			get { return m_fltEndRange; }
		}
	}

	#endregion
}
