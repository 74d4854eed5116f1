using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Security;

namespace AnyDataRecovery.Helper
{
	/// <summary>
	/// Wraps the data writer's connection point so .NET handlers can subscribe with += and -=.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[ClassInterface(ClassInterfaceType.None)]
	internal sealed class DiscFormat2Data_EventsProvider : DiscFormat2Data_Events, IDisposable
	{
		private readonly object connectionPointContainer;

		/// <summary>
		/// Maps each handler to its sink helper. Remove uses this map to find the sink's cookie,
		/// because the handler alone cannot be unadvised.
		/// </summary>
		private Hashtable eventSinkHelpers;

		private IConnectionPoint connectionPoint;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public DiscFormat2Data_EventsProvider(object source)
		{
			connectionPointContainer = source;
			eventSinkHelpers = new Hashtable();
		}

		/// <summary>
		/// Add and remove take the table's lock. This keeps the table and the connection point
		/// consistent when subscriptions happen concurrently.
		/// </summary>
		public event DiscFormat2Data_EventsHandler Update
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			add
			{
				lock (eventSinkHelpers)
				{
					if (connectionPoint == null)
					{
						Init();
					}
					DiscFormat2Data_SinkHelper sink = new DiscFormat2Data_SinkHelper(value);
					connectionPoint.Advise(sink, out int cookie);
					sink.Cookie = cookie;
					eventSinkHelpers.Add(value, sink);
				}
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			remove
			{
				lock (eventSinkHelpers)
				{
					if (eventSinkHelpers[value] is DiscFormat2Data_SinkHelper sink)
					{
						connectionPoint.Unadvise(sink.Cookie);
						eventSinkHelpers.Remove(value);
					}
				}
			}
		}

		/// <summary>
		/// Must unadvise every sink before releasing the COM objects. Otherwise IMAPI keeps calling
		/// into sinks after the provider is gone.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Dispose()
		{
			lock (eventSinkHelpers)
			{
				foreach (DiscFormat2Data_SinkHelper sink in eventSinkHelpers.Values)
				{
					connectionPoint.Unadvise(sink.Cookie);
				}
				eventSinkHelpers.Clear();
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
			Guid riid = typeof(DDiscFormat2DataEvents).GUID;
			((IConnectionPointContainer)connectionPointContainer).FindConnectionPoint(ref riid, out connectionPoint);
		}
	}
}
