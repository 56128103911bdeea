using System.Collections.Generic;
using System.Linq;

namespace App.Midi
{
	/// <summary>
	/// The items of a TickScheduler ordered by time; items with the same time keep the order they
	/// were added in. Not thread-safe: TickScheduler guards it with its queue lock.
	/// </summary>
	public class WorkQueue
	{
		private readonly SortedDictionary<float, List<WorkItem>> items = new SortedDictionary<float, List<WorkItem>>();

		public bool IsEmpty
		{
			get { return items.Count == 0; }
		}

		/// <summary>
		/// Time of the earliest item; the queue must not be empty.
		/// </summary>
		public float NextTime
		{
			get { return items.Keys.First(); }
		}

		public void Add(WorkItem item)
		{
			List<WorkItem> batch;
			if (!items.TryGetValue(item.Time, out batch))
			{
				batch = new List<WorkItem>();
				items.Add(item.Time, batch);
			}
			batch.Add(item);
		}

		public void Clear()
		{
			items.Clear();
		}

		/// <summary>
		/// Removes and returns every item of the earliest time.
		/// </summary>
		public List<WorkItem> TakeDue()
		{
			float time = NextTime;
			List<WorkItem> batch = items[time];
			items.Remove(time);
			return batch;
		}
	}
}
