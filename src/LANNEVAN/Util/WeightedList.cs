using System.Collections.Generic;

namespace LANNEVAN.Util {
	/// <summary>
	/// Items kept in the order added, each with a weight; Select picks one at random with a chance
	/// in proportion to its weight.
	/// </summary>
	public class WeightedList<T> {
		private List<WeightedItem<T>> _items = new List<WeightedItem<T>>();

		public WeightedList(System.Random random) {
			this.random = random;
		}

		public System.Random random { get; set; }

		public int Count {
			get { return _items.Count; }
		}

		public T this[int index] {
			get { return _items[index].value; }
		}

		public void Add(T item, int weight) {
			_items.Add(new WeightedItem<T> { value = item, weight = weight });
		}

		public void RemoveAt(int index) {
			_items.RemoveAt(index);
		}

		/// <summary>
		/// Default (null) when the list is empty or every weight is 0.
		/// </summary>
		public T Select() {
			int total = 0;
			foreach (var item in _items) {
				total += item.weight;
			}
			if (total <= 0) {
				return default(T);
			}
			int pick = random.Next(total);
			foreach (var item in _items) {
				pick -= item.weight;
				if (pick < 0) {
					return item.value;
				}
			}
			return default(T);
		}
	}
}
