/*
 * Carries continue and saved flags and merges several results into one outcome.
 */
namespace Valmebex.EurekaDigital.Host
{
	public class PromptAndSaveArgs
	{
		public bool m_bContinue;
		public bool m_bSaved;

		/// <summary>
		/// Continue stays true only if both are true; saved becomes true if either is.
		/// </summary>
		public void Combine(
			PromptAndSaveArgs promptAndSaveArgs)
		{
			m_bContinue = m_bContinue && promptAndSaveArgs.m_bContinue;
			m_bSaved = m_bSaved || promptAndSaveArgs.m_bSaved;
		}
	}
}
