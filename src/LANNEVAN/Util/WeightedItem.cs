/*
 * Pairs a value of any type with an integer weight, both public fields.
 */
namespace LANNEVAN.Util {
public struct WeightedItem<T> {
  public T value;
  public int weight;
}
}
