/*
 * Declares a contract with one parameterless Dispose method for implementers to supply.
 */
namespace Bombe
{
	public interface Disposable
	{
		void Dispose();
	}
}
