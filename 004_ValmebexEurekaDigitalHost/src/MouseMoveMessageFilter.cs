using System;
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
				x = WindowsUtilityFns.GETXLPARAM(lparam.ToInt32());
				y = WindowsUtilityFns.GETYLPARAM(m.LParam.ToInt32());
				m_MainForm.HideTabPages(x, y);
			}
			// Returning false lets every message continue to its target control.
			return false;
		}
	}
}
