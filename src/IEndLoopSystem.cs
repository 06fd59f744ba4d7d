/// <summary>
/// Contract for a system with one end-of-loop callback.
/// </summary>
public interface IEndLoopSystem {
    void OnEndOfLoop();
}
