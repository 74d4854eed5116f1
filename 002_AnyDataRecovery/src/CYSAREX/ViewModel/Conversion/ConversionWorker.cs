/*
 * Declares a worker with a thread-safe queue of actions, an auto-reset event and a 64-bit state
 * field, exposing enqueue, pause and wait-all calls plus a private work procedure.
 */
#region
using AnyDataRecovery.Helper;
using System;
using System.Collections.Concurrent;
using System.Threading;
#endregion
namespace CYSAREX.ViewModel.Conversion
{
internal class ConversionWorker
{
#region
private readonly ConcurrentQueue<Action> _queue;
private readonly AutoResetEvent _resetEvent;
private long _state;
#endregion
#region interface
/// <summary>
/// Readable from outside, but only this class can change it.
/// </summary>
public bool HasAction
{
get;
private set;
}
public void EnqueueTask(Action action)
{
}
public void Pause()
{
}
public void WorkerWaitAll()
{
}
#endregion
#region member function
private void WorkProc()
{
}
#endregion
}
}
