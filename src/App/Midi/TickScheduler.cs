/*
 * Runs queued work items on a dedicated worker thread when a stopwatch-based clock reaches each
 * item's time, measured in ticks whose length in milliseconds comes from the rate. Three monitors
 * split the state: the time lock covers rate, milliseconds per tick and offset; the state lock
 * covers the running flag and the thread; and the queue lock covers the queue and the stop flag
 * and is the monitor the worker waits on. Enqueueing, rate changes, Stop and Reset all pulse that
 * monitor so the worker recomputes its wait. Start, Stop and Reset throw when called from the
 * worker thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace App.Midi
{
	public class TickScheduler
	{
		/// <summary>
		/// Guards _rate, _msPerTick and _offset together, so a tick conversion never mixes the old
		/// scale with the new offset.
		/// </summary>
		private object _timeLock;

		private float _rate;

		private float _msPerTick;

		/// <summary>
		/// Milliseconds added to the stopwatch reading, so elapsed ticks are (stopwatch ms +
		/// offset) / ms per tick; the Rate setter rewrites it to keep that count continuous.
		/// </summary>
		private long _offset;

		private Stopwatch _stopwatch;

		private object _stateLock;

		private bool _running;

		private Thread _thread;

		/// <summary>
		/// Guards _queue and _stopRequested, and is the monitor the worker thread waits on and is
		/// pulsed through.
		/// </summary>
		private object _queueLock;

		private bool _stopRequested;

		/// <summary>
		/// Tick time of the batch being executed; written only by the worker and read without
		/// locking by ElapsedTime on that thread.
		/// </summary>
		private float _currentTime;

		private WorkQueue _queue;

		/// <summary>
		/// Set at the start of WorkerLoop; because it is thread-static, other threads keep their
		/// own value, so members can tell whether they run on the worker.
		/// </summary>
		[ThreadStatic]
		private static bool _isWorkerThread;

		public TickScheduler(float rate)
		{
			// The rate is the divisor for _msPerTick, so values at or below this bound are
			// rejected.
			if (rate <= ConstantTable.GetSingle(16896))
			{
				throw new ArgumentOutOfRangeException(StringTable.Get(89822));
			}
			_timeLock = new object();
			_rate = rate;
			_msPerTick = ConstantTable.GetSingle(16900) / rate;
			_offset = ConstantTable.GetInt32(16904);
			_stopwatch = new Stopwatch();
			_stateLock = new object();
			_running = ConstantTable.GetInt32(16908) != 0;
			_thread = null;
			_queueLock = new object();
			_stopRequested = ConstantTable.GetInt32(16912) != 0;
			_currentTime = ConstantTable.GetSingle(16916);
			_queue = new WorkQueue();
		}

		public float ElapsedTime
		{
			get
			{
				if (_isWorkerThread)
				{
					return _currentTime;
				}
				object lockObject = _timeLock;
				bool lockTaken = ConstantTable.GetInt32(16800) != 0;
				try
				{
					Monitor.Enter(lockObject, ref lockTaken);
					// Example: with 2 ms per tick, a stopwatch reading of 1000 ms and an offset of
					// 0, this returns 500 ticks.
					return (_stopwatch.ElapsedMilliseconds + _offset) / _msPerTick;
				}
				finally
				{
					if (lockTaken)
					{
						Monitor.Exit(lockObject);
					}
				}
			}
		}

		public float Rate
		{
			get
			{
				object lockObject = _timeLock;
				bool lockTaken = ConstantTable.GetInt32(16804) != 0;
				try
				{
					Monitor.Enter(lockObject, ref lockTaken);
					return _rate;
				}
				finally
				{
					if (lockTaken)
					{
						Monitor.Exit(lockObject);
					}
				}
			}
			set
			{
				object lockObject = _timeLock;
				bool lockTaken = ConstantTable.GetInt32(16808) != 0;
				try
				{
					Monitor.Enter(lockObject, ref lockTaken);
					float msPerTick = ConstantTable.GetSingle(16812) / value;
					long elapsedMs = _stopwatch.ElapsedMilliseconds;
					// Rescales so the tick count does not jump. Example: elapsed 1000 ms, offset
					// 0, old 2 ms/tick gives 500 ticks; the new 4 ms/tick gives 500*4 - 1000 =
					// 1000, and (1000+1000)/4 is again 500.
					long offset = (long)((elapsedMs + _offset) / _msPerTick * msPerTick) - elapsedMs;
					_rate = value;
					_msPerTick = msPerTick;
					_offset = offset;
				}
				finally
				{
					if (lockTaken)
					{
						Monitor.Exit(lockObject);
					}
				}
				// The time lock is released before this, so the two locks are not nested here; the
				// pulse wakes a worker in a timed wait so it recomputes its delay at the new rate.
				lockObject = _queueLock;
				lockTaken = ConstantTable.GetInt32(16816) != 0;
				try
				{
					Monitor.Enter(lockObject, ref lockTaken);
					Monitor.PulseAll(_queueLock);
				}
				finally
				{
					if (lockTaken)
					{
						Monitor.Exit(lockObject);
					}
				}
			}
		}

		public bool IsRunning
		{
			get
			{
				if (_isWorkerThread)
				{
					// Stop holds the state lock while joining the worker, so taking that lock here
					// on the worker thread would deadlock.
					return ConstantTable.GetInt32(16820) != 0;
				}
				object lockObject = _stateLock;
				bool lockTaken = ConstantTable.GetInt32(16824) != 0;
				try
				{
					Monitor.Enter(lockObject, ref lockTaken);
					return _running;
				}
				finally
				{
					if (lockTaken)
					{
						Monitor.Exit(lockObject);
					}
				}
			}
		}

		public void Start()
		{
			if (_isWorkerThread)
			{
				throw new InvalidOperationException(StringTable.Get(89610));
			}
			object lockObject = _stateLock;
			bool lockTaken = ConstantTable.GetInt32(16828) != 0;
			try
			{
				Monitor.Enter(lockObject, ref lockTaken);

				if (_running)
				{
					throw new InvalidOperationException(StringTable.Get(89610));
				}
				// The stopwatch resumes rather than restarting, so time continues from where Stop
				// left it until Reset clears it.
				_stopwatch.Start();
				_stopRequested = ConstantTable.GetInt32(16832) != 0;
				_thread = new Thread(new ThreadStart(WorkerLoop));
				_thread.Start();
				_running = ConstantTable.GetInt32(16836) != 0;
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(lockObject);
				}
			}
		}

		public void Stop()
		{
			if (_isWorkerThread)
			{
				throw new InvalidOperationException(StringTable.Get(89655));
			}
			object lockObject = _stateLock;
			bool lockTaken = ConstantTable.GetInt32(16840) != 0;
			try
			{
				Monitor.Enter(lockObject, ref lockTaken);

				if (_running)
				{
					object queueLockObject = _queueLock;
					bool queueLockTaken = ConstantTable.GetInt32(16844) != 0;
					try
					{
						// The stop lockTaken is set and the worker signalled under the queue lock. The
						// worker reads the lockTaken under the same lock, so it cannot miss the signal.
						Monitor.Enter(queueLockObject, ref queueLockTaken);
						_stopRequested = ConstantTable.GetInt32(16848) != 0;
						Monitor.PulseAll(_queueLock);
					}
					finally
					{
						if (queueLockTaken)
						{
							Monitor.Exit(queueLockObject);
						}
					}
					// The join happens while the state lock is held, so other threads calling
					// Start, Stop, Reset or IsRunning wait until the worker has exited.
					_thread.Join();
					_thread = null;
					_stopwatch.Stop();
					_running = ConstantTable.GetInt32(16852) != 0;
					return;
				}
				// Stop on a scheduler that is not running throws.
				throw new InvalidOperationException(StringTable.Get(89744));
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(lockObject);
				}
			}
		}

		public void Reset()
		{
			if (_isWorkerThread)
			{
				throw new InvalidOperationException(StringTable.Get(89787));
			}
			object lockObject = _stateLock;
			bool lockTaken = ConstantTable.GetInt32(16856) != 0;
			try
			{
				Monitor.Enter(lockObject, ref lockTaken);
				if (_running)
				{
					throw new InvalidOperationException(StringTable.Get(89787));
				}
				// Only allowed while stopped; clears the clock, offset and pending items but
				// leaves the rate as set.
				_stopwatch.Reset();
				_offset = ConstantTable.GetInt32(16860);
				object queueLockObject = _queueLock;
				bool queueLockTaken = ConstantTable.GetInt32(16864) != 0;
				try
				{
					Monitor.Enter(queueLockObject, ref queueLockTaken);
					_queue.Clear();
					Monitor.PulseAll(_queueLock);
					return;
				}
				finally
				{
					if (queueLockTaken)
					{
						Monitor.Exit(queueLockObject);
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(lockObject);
				}
			}
		}

		public void Enqueue(WorkItem item)
		{
			object lockObject = _queueLock;
			bool lockTaken = ConstantTable.GetInt32(16868) != 0;
			try
			{
				Monitor.Enter(lockObject, ref lockTaken);
				_queue.Add(item);
				// Wakes the worker from an untimed or timed wait, so an item due earlier than the
				// current wait target shortens the wait.
				Monitor.PulseAll(_queueLock);
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(lockObject);
				}
			}
		}

		public void EnqueueAll(List<WorkItem> items, float timeOffset)
		{
			object lockObject = _queueLock;
			bool lockTaken = ConstantTable.GetInt32(16872) != 0;
			try
			{
				Monitor.Enter(lockObject, ref lockTaken);
				List<WorkItem>.Enumerator enumerator;
				// The whole batch is added under one hold of the lock with a single pulse, so the
				// worker never sees part of it; otherwise each item is replaced by the result of
				// WithTimeOffset.
				if (timeOffset == ConstantTable.GetSingle(16876))
				{
					enumerator = items.GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							WorkItem item = enumerator.Current;
							_queue.Add(item);
						}
					}
					finally
					{
						enumerator.Dispose();
					}
				}
				else
				{
					enumerator = items.GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							WorkItem item = enumerator.Current;
							_queue.Add(item.WithTimeOffset(timeOffset));
						}
					}
					finally
					{
						enumerator.Dispose();
					}
				}
				Monitor.PulseAll(_queueLock);
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(lockObject);
				}
			}
		}

		/// <summary>
		/// Returns the milliseconds from now until the given tick time, clamped below by a
		/// constant.
		/// </summary>
		private long GetDelay(float time)
		{
			// The offset and ms per tick are read under the time lock, as a rate change sets both.
			lock (_timeLock)
			{
				float currentTicks = (_stopwatch.ElapsedMilliseconds + _offset) / _msPerTick;
				// Example: 2 ms per tick, 1000 ms elapsed and offset 0 gives 500 ticks now; a
				// target of 510 gives (510-500)*2 = 20 ms.
				return Math.Max(ConstantTable.GetInt32(16880), (long)((time - currentTicks) * _msPerTick));
			}
		}

		private void WorkerLoop()
		{
			_isWorkerThread = ConstantTable.GetInt32(16884) != 0;
			object lockObject = _queueLock;
			bool lockTaken = ConstantTable.GetInt32(16888) != 0;
			try
			{
				Monitor.Enter(lockObject, ref lockTaken);
				// The queue lock is held throughout except inside Monitor.Wait, and the stop flag
				// is checked first, so a Stop pulse ends the loop even with items pending.
				while (true)
				{
					if (_stopRequested)
					{
						return;
					}
					if (_queue.IsEmpty)
					{
						// Waits untimed until Enqueue, EnqueueAll, a rate change, Stop or Reset
						// pulses.
						Monitor.Wait(_queueLock);
					}
					else
					{
						long delay = GetDelay(_queue.NextTime);
						if (delay > ConstantTable.GetInt32(16892))
						{
							// Wakes when the item is due or earlier on a pulse; either way the
							// loop recomputes the delay.
							Monitor.Wait(_queueLock, (int)delay);
						}
						else
						{
							// Items that read ElapsedTime during execution see this scheduled tick
							// rather than the clock; they run while the queue lock is held, so
							// Enqueue from other threads waits for the batch to finish.
							_currentTime = _queue.NextTime;
							List<WorkItem>.Enumerator enumerator = _queue.TakeDue().GetEnumerator();
							try
							{
								while (enumerator.MoveNext())
								{
									enumerator.Current.Execute();
								}
							}
							finally
							{
								enumerator.Dispose();
							}
						}
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(lockObject);
				}
			}
		}
	}
}
