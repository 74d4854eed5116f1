/*
 * Wraps one handler as a COM event sink for the data-format disc writer. Once advised on a
 * connection point, the COM source calls Update, and the call is passed straight to the stored
 * handler. Cookie keeps the number handed back at advise time, so the same sink can be unadvised
 * later.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Security;
using AnyDataRecovery.Helper;

namespace AnyDataRecovery.Helper
{
	[SuppressUnmanagedCodeSecurity]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class DiscFormat2Data_SinkHelper : DDiscFormat2DataEvents
	{
		/// <summary>
		/// Zero until the advising code stores the cookie from Advise. Unadvise needs this number
		/// to detach this exact sink.
		/// </summary>
		private int cookie;

		private DiscFormat2Data_EventsHandler updateDelegate;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public DiscFormat2Data_SinkHelper(DiscFormat2Data_EventsHandler eventHandler)
		{
			updateDelegate = eventHandler;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Update([In][MarshalAs(UnmanagedType.IDispatch)] object sender, [In][MarshalAs(UnmanagedType.IDispatch)] object args)
		{
			// With no handler stored, the callback does nothing instead of throwing a
			// NullReferenceException back into the COM caller.
			updateDelegate?.Invoke(sender, args);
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

		public DiscFormat2Data_EventsHandler UpdateDelegate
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
		internal static object GetResource(int index)
		{
			return null;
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
