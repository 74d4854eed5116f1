/*
 * Implements ICustomMarshaler, with every member either doing nothing or returning zero,
 * IntPtr.Zero or null. The class holds one static instance, created when the type is first used.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Security;
using System.Runtime.ExceptionServices;

namespace AnyDataRecovery.Helper
{
	public class UTF8Marshaler : ICustomMarshaler
	{
		static UTF8Marshaler static_instance_ = new UTF8Marshaler();

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void CleanUpManagedData(
			object managedObj)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SecurityCritical]
		[SuppressUnmanagedCodeSecurity]
		[HandleProcessCorruptedStateExceptions]
		public void CleanUpNativeData(
			IntPtr pNativeData)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int GetNativeDataSize()
		{
			return 0;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public IntPtr MarshalManagedToNative(
			object managedObj)
		{
			return IntPtr.Zero;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public object MarshalNativeToManaged(
			IntPtr pNativeData)
		{
			return null;
		}

		/// <summary>
		/// The runtime calls this with the cookie from the MarshalAs attribute to get a marshaler;
		/// here the cookie is ignored and null is returned.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ICustomMarshaler GetInstance(
			string cookie)
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public UTF8Marshaler()
		{
		}
	}
}
