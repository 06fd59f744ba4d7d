/*
 * Declares a delegate type that takes one float, t, and returns a float.
 */
namespace Bombe
{
	public delegate float EaseFunction(float t);
}
