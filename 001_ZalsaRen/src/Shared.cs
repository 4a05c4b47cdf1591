/*
 * Reference-counts one disposable target across several handles: every handle made through Q
 * shares the counter of its source, and the target is disposed only when the last unreleased
 * handle is disposed.
 */
using System;

public class Shared<TDisposable>
	: IDisposable
	where TDisposable : class, IDisposable
{
	public TDisposable T { get; private set; }
	public bool IsDisposed { get { return _counter.IsDisposed; } }

	public Shared(TDisposable target)
	{
		T = target;
		_counter.Addref();
	}

	private Shared(TDisposable target, SharedCounter counter)
	{
		T = target;
		_counter = counter;
		_counter.Addref();
	}

	/// <summary>
	/// Each read yields a new handle that adds one to the shared count, so every handle obtained
	/// this way must itself be disposed before the target is released.
	/// </summary>
	public Shared<TDisposable> Q { get { return new Shared<TDisposable>(T, _counter); } }

	public void Dispose()
	{
		if (_counter.IsDisposed || _released)
		{
			return;
		}

		// Marks this handle so a second Dispose on it does not lower the shared count again.
		_released = true;
		_counter.Release();

		if (!_counter.IsFree)
		{
			return;
		}

		if (T != null)
		{
			T.Dispose();
			T = default(TDisposable);
			_counter.IsDisposed = true;
		}
	}

	bool _released;
	SharedCounter _counter = new SharedCounter();
	private class SharedCounter
	{
		int _count;
		public bool IsFree { get { return _count <= 0; } }
		public bool IsDisposed { get; set; }
		public void Addref()
		{
			_count++;
		}
		public void Release()
		{
			_count--;
		}
	}
}
