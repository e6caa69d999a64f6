using System;
using System.Drawing;
using System.Windows.Forms;

using Valmebex.BaseStationComms;

namespace Valmebex.EurekaDigital.Host
{
	/// <summary>
	/// Observes mouse moves for the whole application so the main form can hide its tab pages from
	/// the pointer position.
	/// </summary>
	public class MouseMoveMessageFilter: IMessageFilter
	{
		//
		// Private fields
		//

		/// <summary>
		/// Keep a track of the main form of the UI
		/// </summary>
		MainForm m_MainForm;

		/// <summary>
		/// Windows message ID for Mouse Moves anywhere on the screen
		/// </summary>
		int WM_MOUSEMOVE = 0x0200;

		public MouseMoveMessageFilter(MainForm mainForm)
		{
			m_MainForm = mainForm;
		}

		public bool PreFilterMessage(ref Message m)
		{
			if (m.Msg == WM_MOUSEMOVE)
			{
				int x, y;
				IntPtr lparam = m.LParam;
				x = WindowsUtilityFns.GETXLPARAM(unchecked((int)lparam.ToInt64()));
				y = WindowsUtilityFns.GETYLPARAM(unchecked((int)m.LParam.ToInt64()));
				Control target = Control.FromHandle(m.HWnd);
				if (target != null)
				{
					Point p = target.PointToScreen(new Point(x, y));
					x = p.X;
					y = p.Y;
				}
				m_MainForm.HideTabPages(x, y);
			}
			// Returning false lets every message continue to its target control.
			return false;
		}
	}
}
