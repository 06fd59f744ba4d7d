/*
 * Combines disposal and stepping with initialization that receives the SystemManager.
 */
using Bombe;

public interface ISystem : Disposable, IStepSystem
{
	void Initialize(SystemManager manager);
}
