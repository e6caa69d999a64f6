/*
 * FIFO shared between threads. Put enqueues under a Monitor lock and signals an AutoResetEvent,
 * and Get dequeues under the same lock. Dispose1, which the finalizer also calls, marks the queue
 * disposed and signals the event so that a waiting Get returns default(T); after that, Put drops
 * its messages.
 */
using System.Collections.Generic;
using System.Threading;

namespace Valmebex.Correlators.Entities
{
	public class ThreadMessageQueue<T>
	{
		private Queue<T> m_Queue;
		private AutoResetEvent m_AutoResetEvent = new AutoResetEvent(false);
		private string m_Name;
		private bool m_bDisposed = false;

        public ThreadMessageQueue()
		{
			m_Queue = new Queue<T>();
		}

		~ThreadMessageQueue()
		{
			Dispose1();
		}

		public string Name
		{
			set
			{
				m_Name = value;
			}
		}

		public override string ToString()
		{
			return GetType().Name + "{ " + m_Name + " }";
		}

		public void Dispose1()
		{
			m_bDisposed = true;
			m_AutoResetEvent.Set();
		}

		public void Put(T message)
		{
			if (m_bDisposed)
				return;
			
			Monitor.Enter(m_Queue);
			
			m_Queue.Enqueue(message);
			
			Monitor.Exit(m_Queue);
			
			m_AutoResetEvent.Set();
		}

		public T Get(bool bBlock)
		{
			T retVal = default(T);
			bool bGot = false;

			if (m_bDisposed)
				return retVal;

			// A blocking call waits in 100 ms slices, so the disposed flag is rechecked even
			// without a signal. A non-blocking call makes a single attempt and returns default(T)
			// when the queue is empty.
			do
			{
				Monitor.Enter(m_Queue);

				bGot = m_Queue.Count > 0;
				if (bGot)
					retVal = m_Queue.Dequeue();
				
				Monitor.Exit(m_Queue);
				
				// Note: event-wait should be outside the lock 
				// because we want to release the lock while we 
				// wait for the sender to un-queue the message.

				if (!bGot)
					m_AutoResetEvent.WaitOne(bBlock ? 100 : 0);
			}
			while (bBlock && !bGot && !m_bDisposed);
			return retVal;
		}
	}

}
