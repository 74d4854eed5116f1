/*
 * Connects .NET handlers to the erase-progress events of a COM disc-erase object. The first
 * subscription asks the source's connection-point container for the erase-events point. Each added
 * handler is then wrapped in its own sink, advised, and stored with its cookie in a table keyed by
 * the handler. Removing a handler looks up its sink and unadvises that cookie. Dispose unadvises
 * every remaining sink and releases the connection point. All changes to the table and the
 * connection point happen under a lock on the table.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Security;

namespace AnyDataRecovery.Helper
{
	[SuppressUnmanagedCodeSecurity]
	[ClassInterface(ClassInterfaceType.None)]
	internal sealed class DiscFormat2Erase_EventsProvider : DiscFormat2Erase_Events, IDisposable
	{
		private readonly object connectionPointContainer;

		/// <summary>
		/// Maps each subscribed handler delegate to the sink wrapping it. Remove and Dispose read
		/// the cookies from these sinks.
		/// </summary>
		private Hashtable eventSinkHelpers;

		/// <summary>
		/// Static, so one connection point serves every provider instance. Init fills it on the
		/// first subscription; Dispose releases it and sets it back to null.
		/// </summary>
		private static IConnectionPoint connectionPoint;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public DiscFormat2Erase_EventsProvider(object source)
		{
			connectionPointContainer = source;
			eventSinkHelpers = new Hashtable();
		}

		/// <summary>
		/// Add and remove take the table's lock. This keeps the table and the connection point
		/// consistent when subscriptions happen concurrently.
		/// </summary>
		public event DiscFormat2Erase_EventsHandler Update
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			add
			{
				lock (eventSinkHelpers)
				{
					// The connection point is looked up only when needed, so creating a provider
					// makes no COM calls.
					if (connectionPoint == null)
					{
						Init();
					}
					DiscFormat2Erase_SinkHelper sink = new DiscFormat2Erase_SinkHelper(value);
					// Advise hands the sink to the COM source and returns the cookie that
					// identifies this subscription.
					connectionPoint.Advise(sink, out int cookie);
					// The cookie must be stored before the sink goes into the table, because
					// Remove and Dispose read it from there.
					sink.Cookie = cookie;
					eventSinkHelpers.Add(value, sink);
				}
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			remove
			{
				lock (eventSinkHelpers)
				{
					// A handler that was never added, or was already removed, is not in the table;
					// the lookup then yields null, the pattern fails, and nothing is unadvised.
					if (eventSinkHelpers[value] is DiscFormat2Erase_SinkHelper sink)
					{
						connectionPoint.Unadvise(sink.Cookie);
						eventSinkHelpers.Remove(value);
					}
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Dispose()
		{
			lock (eventSinkHelpers)
			{
				// The sinks are unadvised while the table still holds them; the table is cleared
				// only afterwards.
				foreach (DiscFormat2Erase_SinkHelper sink in eventSinkHelpers.Values)
				{
					connectionPoint.Unadvise(sink.Cookie);
				}
				eventSinkHelpers.Clear();
				// A provider that never had a subscriber has no connection point, so the release
				// is skipped.
				if (connectionPoint != null)
				{
					Marshal.ReleaseComObject(connectionPoint);
					connectionPoint = null;
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Init()
		{
			// The interface GUID of the erase-events type selects which connection point the
			// container returns.
			Guid riid = typeof(DDiscFormat2EraseEvents).GUID;
			((IConnectionPointContainer)connectionPointContainer).FindConnectionPoint(ref riid, out connectionPoint);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static DiscFormat2Erase_EventsProvider()
		{
			InitializeType();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InitializeType()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void Lock(object target)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool CheckInitialized()
		{
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool CheckReady()
		{
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetCookie(object sink, int value)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetDelegate(object sink)
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void FindConnectionPoint(object container, object interfaceId, object point)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CombineDelegate(object first, object second)
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetCookie(object sink)
		{
			return 0;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void Unadvise(object point, int cookie)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void RemoveDelegate(object table, object key)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void Unlock(object target)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ReleaseComObject(object target)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void Clear(object table)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetEnumerator(object table)
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool MoveNext(object enumerator)
		{
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void DisposeEnumerator(object enumerator)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SuppressFinalize(object target)
		{
		}
	}
}
