/*
 * Buffers bytes between a producer calling Push and a consumer calling Read, keeping unread bytes
 * in one fixed array between _start and _end. Every operation locks on that array. A manual-reset
 * event is set when Push stores bytes and reset when Read drains the buffer or Reset empties it,
 * so Read waits up to its timeout only while nothing is pending.
 */
using System;
using System.Threading;
using Brimeto.SerialPort;
namespace Brimeto.SerialPort
{
	internal class ReadStream
	{
		private readonly byte[] _buffer;

		private int _start;

		private int _end;

		private ManualResetEvent _event;

		public ReadStream(int maxsize)
		{
			this._buffer = new byte[maxsize];
			this._start = 0;
			this._event = new ManualResetEvent(false);
			this._end = 0;
		}

		public int Read(byte[] buffer, int length, int timeout)
		{
			int bytesRead;
			try
			{
				if (!this._event.WaitOne(timeout))
				{
					bytesRead = 0;
				}
				else
				{
					byte[] obj = this._buffer;
					bool lockTaken = false;
					try
					{
						Monitor.Enter(obj, ref lockTaken);
						int available = this._end - this._start;
						if (available > 0)
						{
							int count;
							if (available <= length)
							{
								count = available;
							}
							else
							{
								count = length;
							}
							// Copies into the caller's array from index 0; e.g. with 10 bytes
							// pending and length 4, Read returns 4 and leaves 6 for the next call.
							Array.Copy(this._buffer, this._start, buffer, 0, count);
							this._start += count;
							if (this._start == this._end)
							{
								this._event.Reset();
							}
							bytesRead = count;
						}
						else
						{
							bytesRead = 0;
						}
					}
					finally
					{
						if (lockTaken)
						{
							Monitor.Exit(obj);
						}
					}
				}
			}
			catch (Exception)
			{
				// A timeout and an exception both yield 0, so the result alone does not tell them
				// apart.
				bytesRead = 0;
			}
			return bytesRead;
		}

		public int Push(byte[] buffer, int length)
		{
			byte[] obj = this._buffer;
			bool lockTaken = false;
			int result;
			try
			{
				Monitor.Enter(obj, ref lockTaken);
				// Compaction runs only when the write would reach the array end and bytes were
				// already consumed at the front; e.g. size 8, _start 5, _end 7, length 2 moves 2
				// bytes to index 0, leaving _end 2 and 6 free.
				if (this._end + length >= this._buffer.Length && this._start > 0)
				{
					if (this._end > this._start)
					{
						byte[] array = new byte[this._end - this._start];
						Array.Copy(this._buffer, this._start, array, 0, this._end - this._start);
						Array.Copy(array, this._buffer, this._end - this._start);
					}
					this._end -= this._start;
					this._start = 0;
				}
				int free = this._buffer.Length - this._end;
				if (free > 0)
				{
					int count;
					// Bytes beyond the free space are dropped; the return value is how many were
					// stored.
					if (free <= length)
					{
						count = free;
					}
					else
					{
						count = length;
					}
					Array.Copy(buffer, 0, this._buffer, this._end, count);
					result = count;
					this._end += count;
					this._event.Set();
				}
				else
				{
					result = 0;
				}
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(obj);
				}
			}
			return result;
		}

		public void Reset()
		{
			byte[] obj = this._buffer;
			bool lockTaken = false;
			try
			{
				Monitor.Enter(obj, ref lockTaken);
				this._start = 0;
				this._event.Reset();
				this._end = 0;
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(obj);
				}
			}
		}
	}
}
