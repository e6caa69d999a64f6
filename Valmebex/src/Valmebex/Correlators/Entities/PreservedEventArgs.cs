/*
 * Carries the object that first raised an event so handlers further along can read it back through
 * Originator.
 */
using System;

namespace Valmebex.Correlators.Entities {
	public class PreservedEventArgs:EventArgs {
        public object Originator { get { return this.m_objOriginalSender; } }
        private object m_objOriginalSender = null;
		public PreservedEventArgs(object a_objOriginator) {
            this.m_objOriginalSender = a_objOriginator;
		}
	}
}
