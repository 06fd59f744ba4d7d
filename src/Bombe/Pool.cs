using System;
using System.Collections.Generic;

namespace Bombe
{
	/// <summary>
	/// Reuses items put back; Take makes a new one with the allocator only when none is free.
	/// Callers reset an item themselves before putting it back.
	/// </summary>
	public class Pool<T>
	{
		private Func<T> _allocator;
		private Stack<T> _free = new Stack<T>();

		/// <summary>
		/// Called on each free item by Dispose.
		/// </summary>
		public Action<T> deallocator;

		public Pool(Func<T> allocator)
		{
			_allocator = allocator;
		}

		public T Take()
		{
			return _free.Count > 0 ? _free.Pop() : _allocator();
		}

		public void Put(T item)
		{
			_free.Push(item);
		}

		public void Dispose()
		{
			if (deallocator != null)
			{
				foreach (T item in _free)
				{
					deallocator(item);
				}
			}
			_free.Clear();
		}
	}
}
