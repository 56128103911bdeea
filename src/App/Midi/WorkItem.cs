using System;

namespace App.Midi
{
	/// <summary>
	/// An action a TickScheduler runs at a time given in its ticks.
	/// </summary>
	public class WorkItem
	{
		private readonly Action action;

		public WorkItem(float time, Action action)
		{
			if (action == null)
				throw new ArgumentNullException("action");
			Time = time;
			this.action = action;
		}

		public float Time { get; private set; }

		public void Execute()
		{
			action();
		}

		/// <summary>
		/// A copy of this item that runs offset ticks later.
		/// </summary>
		public WorkItem WithTimeOffset(float offset)
		{
			return new WorkItem(Time + offset, action);
		}
	}
}
