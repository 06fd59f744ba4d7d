/// <summary>
/// Contract for a system advanced by one parameterless Step call.
/// </summary>
public interface IStepSystem
{
	void Step();
}
