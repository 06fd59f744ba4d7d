/*
 * Exposes a signal that carries float progress values to listeners.
 */
using Bombe;

public interface IProgressProvider {
    Signal<float> progress { get; }
}
