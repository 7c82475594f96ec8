/*
 * Implemented by the windows that open a FindText window, so it can tell them when it closes.
 */
namespace ralrarex
{
	public interface IFindText
	{
		/// <summary>
		/// Called once the find window has closed; the owner drops its reference to it.
		/// </summary>
		void FindTextDone();
	}
}
