/*
 * Wraps one erase-progress handler as a COM event sink. The COM erase object calls Update with the
 * sender, the elapsed time and the estimated total time, and the call is forwarded unchanged to
 * the stored handler. Cookie holds the subscription number from Advise, which the events provider
 * later passes to Unadvise.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

namespace AnyDataRecovery.Helper
{
	[SuppressUnmanagedCodeSecurity]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class DiscFormat2Erase_SinkHelper : DDiscFormat2EraseEvents
	{
		/// <summary>
		/// Set by the events provider right after Advise; until then it stays zero.
		/// </summary>
		private int cookie;

		private DiscFormat2Erase_EventsHandler updateDelegate;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public DiscFormat2Erase_SinkHelper(DiscFormat2Erase_EventsHandler eventHandler)
		{
			updateDelegate = eventHandler;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Update([In][MarshalAs(UnmanagedType.IDispatch)] object sender, [In] int elapsedTime, [In] int estimatedTotalSeconds)
		{
			// Both time values reach the handler exactly as the COM source sent them. A null
			// handler turns the callback into a no-op.
			updateDelegate?.Invoke(sender, elapsedTime, estimatedTotalSeconds);
		}

		public int Cookie
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return cookie;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				cookie = value;
			}
		}

		public DiscFormat2Erase_EventsHandler UpdateDelegate
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return updateDelegate;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				updateDelegate = value;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void Initialize()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void Notify(object sender)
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
	}
}
