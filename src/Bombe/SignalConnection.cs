/*
 * Extends Disposable with a Once method whose result is itself a SignalConnection.
 */
namespace Bombe
{
 	public interface SignalConnection : Disposable
	{
		SignalConnection Once();
	}
}
