/*
 * Holds module-wide state and native entry points for a mixed managed/native module, together with
 * small helpers built on them. Sized allocators for element types of 2 to 96 bytes choose @new for
 * requests under 4096 bytes and aka otherwise, and saturate the size to ulong.MaxValue when the
 * count would overflow. Other helpers set Json.Value payloads, route AES decryption by a mode
 * field, and forward updater callbacks to ObteRex.gn.Instance(). Module startup and shutdown share
 * the counter adl: Initialize increments it, while Cleanup and DomainUnload decrement it and call
 * ayb when it reaches zero. A lock object reached through a GCHandle is reference-counted;
 * InitializeLock must succeed before EnterLock or ExitLock is used, and each InitializeLock is
 * balanced by an UninitializeLock.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;

// Class Module1
internal partial class Module1 {
    // Globals
    [FixedAddressValueType]
    internal static int Uninitialized;

    /// <summary>
    /// Initialization progress for the native part. ResetInitializedNative returns it to
    /// NotStarted.
    /// </summary>
    [FixedAddressValueType]
    internal static b.Progress InitializedNative;

    /// <summary>
    /// Initialization progress for per-process work. ResetInitializedPerProcess returns it to
    /// NotStarted.
    /// </summary>
    [FixedAddressValueType]
    internal static b.Progress InitializedPerProcess;

    /// <summary>
    /// DomainUnload does nothing while this is 0, so unload handling is skipped for a module that
    /// never reached this flag. ResetInitializedModule sets it back to 0.
    /// </summary>
    [FixedAddressValueType]
    internal static int InitializedModule;

    /// <summary>
    /// Cleared by ResetIsDefaultDomain.
    /// </summary>
    [FixedAddressValueType]
    internal static bool IsDefaultDomain;

    /// <summary>
    /// Progress of vtable setup. ResetInitializedVtables returns it to NotStarted.
    /// </summary>
    [FixedAddressValueType]
    internal static b.Progress InitializedVtables;

    /// <summary>
    /// Progress of per-app-domain initialization. ResetInitializedPerAppDomain returns it to
    /// NotStarted.
    /// </summary>
    [FixedAddressValueType]
    internal static b.Progress InitializedPerAppDomain;

    /// <summary>
    /// End of the app-domain exit-callback table. _initatexit_app_domain sets it equal to the begin
    /// pointer, so the table starts empty. Like the begin pointer it holds the EncodePointer form,
    /// not a raw address.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitend_app_domain;

    /// <summary>
    /// Begin of the app-domain exit-callback table, stored encoded. DecodePointer has to be applied
    /// before the table is dereferenced.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitbegin_app_domain;

    /// <summary>
    /// Raw value of a GCHandle for the lock object. Null means no handle is held, and GetLockHandle
    /// then returns null instead of wrapping it.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe void* LockHandle;

    /// <summary>
    /// Number of outstanding lock references. AddLockRef resets it to 0 when it creates a new lock
    /// object and then increments it. RemoveLockRef calls ayp when the count drops back to 0.
    /// </summary>
    [FixedAddressValueType]
    internal static int LockRefCount;

    /// <summary>
    /// Capacity of the app-domain exit table in entries. _initatexit_app_domain sets it to 32
    /// because the table is 256 bytes and each function pointer takes 8 bytes.
    /// </summary>
    [FixedAddressValueType]
    internal static ulong __exit_list_size_app_domain;

    // Native imports
    [DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* DecodePointer(void* _Ptr);

    /// <summary>
    /// _initatexit_m and _initatexit_app_domain store their table pointers through EncodePointer.
    /// DecodePointer is the matching call that recovers the real address.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
    [SecurityCritical]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* EncodePointer(void* _Ptr);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void aze(std.ce* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void azf(std.bs* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void azg(std.cf* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.cf* azh(std.cg* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void azi(std.cg* p0);

    /// <summary>
    /// The bool parameter is marshalled as UnmanagedType.U1, a single byte matching a native C++
    /// bool, rather than the 4-byte Win32 BOOL that bool marshals to by default. The other imports
    /// in this class with U1 bool parameters or returns follow the same rule.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.ce* azj(std.ce* p0, std.cf* p1, [MarshalAs(UnmanagedType.U1)] bool p2, int p3);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.bs* azk(std.bs* p0, std.cf* p1, [MarshalAs(UnmanagedType.U1)] bool p2, int p3);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe sbyte* azl(std.cf* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void azm(std.cf* p0, sbyte* p1, sbyte* p2, sbyte* p3);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe sbyte* azn(std.cf* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void azo(std.cf* p0, sbyte* p1, sbyte* p2, sbyte* p3);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void azp(std.cf* p0, int p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe sbyte* azq(std.cf* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe sbyte* azr(std.cf* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe sbyte* azs(std.cf* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe sbyte* azt(std.cf* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int azu(std.cf* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.cg* azv(std.cg* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void azw(std.cg* p0, int p1, [MarshalAs(UnmanagedType.U1)] bool p2);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void azm(std.cf* p0, sbyte* p1, sbyte* p2);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe sbyte* azx(std.cf* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int azy(std.cf* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.cf* azz(std.cf* p0);

    /// <summary>
    /// These imports and the exception helpers after them use the Cdecl calling convention. They
    /// cover raising and filtering native C++ exceptions from this module.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _invalid_parameter_noinfo_noreturn();

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int __CxxQueryExceptionSize();

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __CxxDetectRethrow(void* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void __CxxUnregisterExceptionObject(void* p0, int p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe lconv* localeconv();

    /// <summary>
    /// Sized delete: the second argument is the block size. FreeProxyCq and FreeProxyCs pass 16,
    /// FreeTreeNode passes 88 and FreeListNode passes 96, the same element sizes their allocators
    /// multiply by.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void delete(void* p0, ulong p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void __std_exception_copy(__std_exception_data* p0, __std_exception_data* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void baa(sbyte* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void bab(sbyte* p0);

    /// <summary>
    /// Every allocation helper below uses this for requests of 1 to 4095 bytes. Requests of 4096
    /// bytes or more, and saturated sizes, go to aka instead.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* @new(ulong p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __CxxRegisterExceptionObject(void* p0, void* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* memmove(void* p0, void* p1, ulong p2);

    /// <summary>
    /// Two-argument overload. FreeInfo uses the one-argument bac declared further down.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void bac(void* p0, ulong p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void __std_exception_destroy(__std_exception_data* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool bad(std.ios_base* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int bae(std.ios_base* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe long baf(std.ios_base* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe long baf(std.ios_base* p0, long p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int bag(std.cf* p0, sbyte p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe long bah(std.cf* p0, sbyte* p1, long p2);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe sbyte bai(std.cg* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.ce* baj(std.ce* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void bak(std.ce* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.ce* bal(std.cg* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* malloc(ulong p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe sbyte* strchr(sbyte* p0, int p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void free(void* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* bam(ulong p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern bool ban();

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe double modf(double p0, double* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe short _dtest(double* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* calloc(ulong p0, ulong p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ulong bao(std.locale.id* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool bap(std.codecvt_base* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe long baq(std.cf* p0, sbyte* p1, long p2);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe long bar(std.cf* p0, sbyte* p1, long p2);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int bas(std.ca* p0, _Mbstatet* p1, sbyte* p2, sbyte* p3, sbyte** p4, sbyte* p5, sbyte* p6, sbyte** p7);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int bat(std.ca* p0, _Mbstatet* p1, sbyte* p2, sbyte* p3, sbyte** p4, sbyte* p5, sbyte* p6, sbyte** p7);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe long bau(std.cf* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void bav(std.cf* p0, int p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe long baw(std.cf* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe sbyte* bax(std.cf* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe sbyte* bay(std.cf* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void baz(std.cg* p0, int p1, [MarshalAs(UnmanagedType.U1)] bool p2);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int bba(std.ca* p0, _Mbstatet* p1, sbyte* p2, sbyte* p3, sbyte** p4);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void bbb(std.cf* p0, sbyte** p1, sbyte** p2, int* p3, sbyte** p4, sbyte** p5, int* p6);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void bbb(std.cf* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.locale* bbc(std.cf* p0, std.locale* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ulong bbd(std.locale.facet** p0, std.locale* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe _iobuf* bbe(char* p0, int p1, int p2);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int fclose(_iobuf* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int _get_stream_buffer_pointers(_iobuf* p0, sbyte*** p1, sbyte*** p2, int** p3);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void _lock_file(_iobuf* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void _unlock_file(_iobuf* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ulong fread(void* p0, ulong p1, ulong p2, _iobuf* p3);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ulong fwrite(void* p0, ulong p1, ulong p2, _iobuf* p3);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int fgetpos(_iobuf* p0, long* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int _fseeki64(_iobuf* p0, long p1, int p2);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int fsetpos(_iobuf* p0, long* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int setvbuf(_iobuf* p0, sbyte* p1, int p2, ulong p3);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int fflush(_iobuf* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe uint GetModuleFileNameW(HINSTANCE__* p0, char* p1, uint p2);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int ungetc(int p0, _iobuf* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int fputc(int p0, _iobuf* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int fgetc(_iobuf* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.locale._Locimp* bbf();

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void bbg(std._Lockit* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std._Lockit* bbh(std._Lockit* p0, int p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe sbyte* strtok_s(sbyte* p0, sbyte* p1, sbyte** p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void delete(void* p0);

    /// <summary>
    /// Win32 code-page conversion between UTF-16 (char*) and multibyte (sbyte*) text; the first
    /// argument selects the code page.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int WideCharToMultiByte(uint p0, uint p1, char* p2, int p3, sbyte* p4, int p5, sbyte* p6, int* p7);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int IsNetworkAlive(uint* p0);

    /// <summary>
    /// libcurl string-list helpers. curl_slist_append returns the new list head, which replaces the
    /// old pointer; curl_slist_free_all releases the whole chain.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void curl_slist_free_all(curl_slist* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe curl_slist* curl_slist_append(curl_slist* p0, sbyte* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe _iobuf* fopen(sbyte* p0, sbyte* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int CloseHandle(void* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void Sleep(uint p0);

    /// <summary>
    /// libcurl easy-handle API. A handle from curl_easy_init is run with curl_easy_perform and
    /// released with curl_easy_cleanup.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void curl_easy_cleanup(void* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe CURLcode curl_easy_perform(void* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* curl_easy_init();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void curl_global_cleanup();

    /// <summary>
    /// libcurl process-wide setup. DestroyDownloader makes the matching curl_global_cleanup call.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern CURLcode curl_global_init(int p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int MultiByteToWideChar(uint p0, uint p1, sbyte* p2, int p3, char* p4, int p5);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void bac(void* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int bbi(_RTL_CRITICAL_SECTION* p0, uint p1, uint p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.CAtlComModule* bbj(ATL.CAtlComModule* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void bbk(ATL.CAtlComModule* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void bbl(ATL.CAtlComModule* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe _iobuf* _wfopen(char* p0, char* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe uint GetPrivateProfileStringW(char* p0, char* p1, char* p2, char* p3, uint p4, char* p5);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern uint GetLastError();

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void __std_terminate();

    /// <summary>
    /// WinINet imports. Handles from InternetOpenA and InternetOpenUrlA are read with
    /// InternetReadFile and closed with InternetCloseHandle.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int InternetReadFile(void* p0, void* p1, uint p2, uint* p3);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int HttpQueryInfoW(void* p0, uint p1, void* p2, uint* p3, uint* p4);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int InternetCloseHandle(void* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int lstrlenA(sbyte* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* InternetOpenUrlA(void* p0, sbyte* p1, sbyte* p2, uint p3, uint p4, ulong p5);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int InternetSetOptionW(void* p0, uint p1, void* p2, uint p3);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* InternetOpenA(sbyte* p0, uint p1, sbyte* p2, sbyte* p3, uint p4);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern uint timeGetTime();

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int InternetGetConnectedState(uint* p0, uint p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void exit(int p0);

    /// <summary>
    /// Win32 process creation. The caller supplies the startup info and receives the new process
    /// and thread handles in _PROCESS_INFORMATION, which can be closed with CloseHandle.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int CreateProcessW(char* p0, char* p1, _SECURITY_ATTRIBUTES* p2, _SECURITY_ATTRIBUTES* p3, int p4, uint p5, void* p6, char* p7, _STARTUPINFOW* p8, _PROCESS_INFORMATION* p9);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe uint GetTempPathW(uint p0, char* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int atoi(sbyte* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int DeleteFileW(char* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe long atoll(sbyte* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* GlobalFree(void* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int WinHttpGetIEProxyConfigForCurrentUser(WINHTTP_CURRENT_USER_IE_PROXY_CONFIG* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe uint SizeofResource(HINSTANCE__* p0, HRSRC__* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* LoadResource(HINSTANCE__* p0, HRSRC__* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe HRSRC__* FindResourceW(HINSTANCE__* p0, char* p1, char* p2);

    /// <summary>
    /// CryptoAPI hashing functions. Provider and hash handles are passed as ulong values. The order
    /// is acquire context, create hash, hash data, get the hash parameter, then destroy the hash
    /// and release the context.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int CryptGetHashParam(ulong p0, uint p1, byte* p2, uint* p3, uint p4);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int CryptDestroyHash(ulong p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int CryptHashData(ulong p0, byte* p1, uint p2, uint p3);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int ReadFile(void* p0, void* p1, uint p2, uint* p3, _OVERLAPPED* p4);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int CryptReleaseContext(ulong p0, uint p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int CryptCreateHash(ulong p0, uint p1, ulong p2, uint p3, ulong* p4);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int CryptAcquireContextW(ulong* p0, char* p1, char* p2, uint p3, uint p4);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* CreateFileW(char* p0, uint p1, uint p2, _SECURITY_ATTRIBUTES* p3, uint p4, uint p5, void* p6);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int _wstat64(char* p0, _stat64* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int VerQueryValueW(void* p0, char* p1, void** p2, uint* p3);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int GetFileVersionInfoW(char* p0, uint p1, uint p2, void* p3);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe uint GetFileVersionInfoSizeW(char* p0, uint* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int CreateDirectoryW(char* p0, _SECURITY_ATTRIBUTES* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe uint GetFileAttributesW(char* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe HINSTANCE__* GetModuleHandleW(char* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void terminate();

    /// <summary>
    /// Runtime support for thread-safe static initialization and fiber identity. The _Init_thread_*
    /// functions take a lock, wait, notify and unlock around a one-time initializer.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* _getFiberPtrId();

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _cexit();

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void abort();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void __security_init_cookie();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _Init_thread_wait(uint p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _Init_thread_notify();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _Init_thread_unlock();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _Init_thread_lock();

    // Methods

    internal static unsafe void OrphanAll(std._Iterator_base12* d) {
    }

    internal static unsafe void DestroyBt(std.bt* d) {
    }

    internal static unsafe void ReleaseBu(std.bu* d) {
        // ahx receives the container pointer unchanged.
        ahx(d);
    }

    internal static unsafe void DestroyCi(std.ci* d) {
    }

    internal static unsafe void ReleaseCq(std.cq* d) {
        // Delegates to FreeProxyCq, which frees the 16-byte block held in the first field and then
        // nulls that field.
        FreeProxyCq(d);
    }

    internal static unsafe Json.OurReader.ErrorInfo* AllocateErrorInfos(std.cr* d, ulong _Count) {
        ulong size = _Count * 64ul;
        // The wrapped product computed above is discarded here. Only the saturated value reaches
        // aka.
        if (288230376151711743ul < _Count) {
            size = ulong.MaxValue;
        } else if (size < 4096ul) {
            // A count of 0 gives size 0, so the result is null and nothing is allocated.
            return (Json.OurReader.ErrorInfo*)(size != 0ul ? @new(size) : null);
        }
        // Reached for sizes of 4096 bytes or more, including the saturated ulong.MaxValue.
        return (Json.OurReader.ErrorInfo*)aka(size);
    }

    internal static unsafe void ReleaseCs(std.cs* d) {
        FreeProxyCs(d);
    }

    internal static unsafe void DestroyCmBxty(std.cm._Bxty* d) {
    }

    /// <summary>
    /// Returns 2^63 - 1 whatever the container holds.
    /// </summary>
    internal static unsafe ulong MaxCount(std.bp* d) {
        return 9223372036854775807ul;
    }

    internal static unsafe void DestroyCt(std.ct* d) {
    }

    /// <summary>
    /// Reinterprets the container address as its first member. This is valid only while std.cv sits
    /// at offset 0 of std.cn.
    /// </summary>
    internal static unsafe std.cv* GetHead(std.cn* d) {
        return (std.cv*)d;
    }

    internal static unsafe Json.OurReader.ErrorInfo** AllocateErrorInfoPointers(std.cw* d, ulong _Count) {
        ulong size = _Count * 8ul;
        if (2305843009213693951ul < _Count) {
            size = ulong.MaxValue;
        } else if (size < 4096ul) {
            return (Json.OurReader.ErrorInfo**)(size != 0ul ? @new(size) : null);
        }
        return (Json.OurReader.ErrorInfo**)aka(size);
    }

    /// <summary>
    /// The freed pointer is nulled afterwards, so the field never keeps the address of a released
    /// 16-byte block.
    /// </summary>
    internal static unsafe void FreeProxyCq(std.cq* d) {
        delete(*(void**)d, 16ul);
        *(void**)d = null;
    }

    /// <summary>
    /// Same steps as FreeProxyCq for std.cs: a sized 16-byte delete of the first field, then the
    /// field is set to null.
    /// </summary>
    internal static unsafe void FreeProxyCs(std.cs* d) {
        delete(*(void**)d, 16ul);
        *(void**)d = null;
    }

    /// <summary>
    /// 8-byte pointer slots with the same 2^61 - 1 overflow limit and 4096-byte threshold as
    /// AllocateErrorInfoPointers.
    /// </summary>
    internal static unsafe Json.Value** AllocateValuePointers(std.cy* d, ulong _Count) {
        ulong size = _Count * 8ul;
        if (2305843009213693951ul < _Count) {
            size = ulong.MaxValue;
        } else if (size < 4096ul) {
            return (Json.Value**)(size != 0ul ? @new(size) : null);
        }
        return (Json.Value**)aka(size);
    }

    /// <summary>
    /// Forwards the half-open range [_First, _Last) to ajr, with the container cast to its std.cv
    /// head as the third argument.
    /// </summary>
    internal static unsafe void DestroyRange(std.bu* d, std.bp* _First, std.bp* _Last) {
        ajr(_First, _Last, (std.cv*)d);
    }

    /// <summary>
    /// Builds the output flags bit by bit from _Mode. Input bit 1 clear sets 4, input bit 2 clear
    /// sets 2, input bit 8 maps to 8 and input bit 4 maps to 16. Example: _Mode 1 gives 0 | 2 = 2.
    /// _Mode 3 gives 0. _Mode 2 gives 4. _Mode 9 gives 0 | 2 | 8 = 10.
    /// </summary>
    internal static int ConvertOpenMode(int _Mode) {
        int flags = (_Mode & 1) != 0 ? 0 : 4;
        if ((_Mode & 2) == 0) {
            flags |= 2;
        }
        if ((_Mode & 8) != 0) {
            flags |= 8;
        }
        if ((_Mode & 4) != 0) {
            flags |= 16;
        }
        return flags;
    }

    /// <summary>
    /// Same 8-byte-element allocation as AllocateValuePointers, typed as an array of Json.Value**
    /// slots.
    /// </summary>
    internal static unsafe Json.Value*** AllocateValuePointerSlots(std.cx* d, ulong _Count) {
        ulong size = _Count * 8ul;
        if (2305843009213693951ul < _Count) {
            size = ulong.MaxValue;
        } else if (size < 4096ul) {
            return (Json.Value***)(size != 0ul ? @new(size) : null);
        }
        return (Json.Value***)aka(size);
    }

    internal static unsafe std._Container_proxy* AllocateContainerProxies(std.da* d, ulong _Count) {
        ulong size = _Count * 16ul;
        if (1152921504606846975ul < _Count) {
            size = ulong.MaxValue;
        } else if (size < 4096ul) {
            return (std._Container_proxy*)(size != 0ul ? @new(size) : null);
        }
        return (std._Container_proxy*)aka(size);
    }

    /// <summary>
    /// Nulling the first pointer means FreeCommentInfo on a fresh CommentInfo skips free.
    /// </summary>
    internal static unsafe Json.Value.CommentInfo* InitCommentInfo(Json.Value.CommentInfo* d) {
        *(void**)d = null;
        return d;
    }

    /// <summary>
    /// free is called only when the stored pointer is non-null. The field is not cleared here.
    /// </summary>
    internal static unsafe void FreeCommentInfo(Json.Value.CommentInfo* d) {
        void* comment = *(void**)d;
        if (comment != null) {
            free(comment);
        }
    }

    /// <summary>
    /// alq runs first with the type tag, then the payload goes into the first 8 bytes. The int is
    /// sign-extended, so -1 is stored as the 64-bit value -1.
    /// </summary>
    internal static unsafe Json.Value* SetValue(Json.Value* d, int value) {
        alq(d, Json.ValueType.intValue, false);
        *(long*)d = value;
        return d;
    }

    /// <summary>
    /// Same as the int overload: the intValue tag is set, then the 64-bit value is written
    /// unchanged.
    /// </summary>
    internal static unsafe Json.Value* SetValue(Json.Value* d, long value) {
        alq(d, Json.ValueType.intValue, false);
        *(long*)d = value;
        return d;
    }

    /// <summary>
    /// The ulong is written as its 64-bit pattern under the uintValue tag. ulong.MaxValue is stored
    /// as the long -1 and is told apart from a signed -1 only by the tag.
    /// </summary>
    internal static unsafe Json.Value* SetValue(Json.Value* d, ulong value) {
        alq(d, Json.ValueType.uintValue, false);
        *(long*)d = (long)value;
        return d;
    }

    /// <summary>
    /// The realValue tag is set, then the double's 8 bytes are written over the same first slot.
    /// </summary>
    internal static unsafe Json.Value* SetValue(Json.Value* d, double value) {
        alq(d, Json.ValueType.realValue, false);
        *(double*)d = value;
        return d;
    }

    /// <summary>
    /// Only the first byte of the payload is written. Whatever the other bytes hold is left as alq
    /// left them.
    /// </summary>
    internal static unsafe Json.Value* SetValue(Json.Value* d, [MarshalAs(UnmanagedType.U1)] bool value) {
        alq(d, Json.ValueType.booleanValue, false);
        *(bool*)d = value;
        return d;
    }

    [SpecialName]
    internal static unsafe Json.Value* SetValue(Json.Value* d, Json.Value* other) {
        // Copying from another Value takes two steps, alr then alt, both given the destination and
        // the source.
        alr(d, other);
        alt(d, other);
        return d;
    }

    /// <summary>
    /// The first field of the head holds the node pointer. It is released as one 88-byte tree node
    /// through the allocator view of the same address.
    /// </summary>
    internal static unsafe void ReleaseTreeHead(std.fh* d) {
        FreeTreeNode((std.fg*)d, *(std.fe**)d);
    }

    internal static unsafe std.bp* AllocateBpNodes(std.cv* d, ulong _Count) {
        ulong size = _Count * 32ul;
        if (576460752303423487ul < _Count) {
            size = ulong.MaxValue;
        } else if (size < 4096ul) {
            return (std.bp*)(size != 0ul ? @new(size) : null);
        }
        return (std.bp*)aka(size);
    }

    /// <summary>
    /// Only the node pointer is stored. _Plist is accepted but not recorded.
    /// </summary>
    internal static unsafe std.ez* MakeTreeIterator(std.ez* d, std.fe* _Pnode, std.ff* _Plist) {
        *(std.fe**)d = _Pnode;
        return d;
    }

    internal static unsafe std.fe* AllocateTreeNodes(std.fg* d, ulong _Count) {
        ulong size = _Count * 88ul;
        if (209622091746699450ul < _Count) {
            size = ulong.MaxValue;
        } else if (size < 4096ul) {
            return (std.fe*)(size != 0ul ? @new(size) : null);
        }
        return (std.fe*)aka(size);
    }

    /// <summary>
    /// The size 88 must stay equal to the element size in AllocateTreeNodes so the sized delete
    /// matches the allocation.
    /// </summary>
    internal static unsafe void FreeTreeNode(std.fg* _Al, std.fe* _Ptr) {
        delete(_Ptr, 88ul);
    }

    internal static unsafe void ReleaseTreeNode(std.fh* d, std.fe* _Pnode) {
        FreeTreeNode((std.fg*)d, _Pnode);
    }

    internal static unsafe void DestroyCh(std.ch* d) {
    }

    internal static unsafe void DestroyClBxty(std.cl._Bxty* d) {
    }

    /// <summary>
    /// Stores only the element pointer. _Pvector is not recorded.
    /// </summary>
    internal static unsafe std.fr* MakeVectorIterator(std.fr* d, std.bp* _Parg, std._Container_base0* _Pvector) {
        *(std.bp**)d = _Parg;
        return d;
    }

    /// <summary>
    /// Returns 2^63 - 2, one less than MaxCount.
    /// </summary>
    internal static unsafe ulong MaxLength(std.bz* d) {
        return 9223372036854775806ul;
    }

    internal static unsafe char* AllocateWideChars(std.cz* d, ulong _Count) {
        ulong size = _Count * 2ul;
        if (9223372036854775807ul < _Count) {
            size = ulong.MaxValue;
        } else if (size < 4096ul) {
            return (char*)(size != 0ul ? @new(size) : null);
        }
        return (char*)aka(size);
    }

    /// <summary>
    /// The first byte is cleared before aor runs. IsAgentConfigValid reads that same byte, so the
    /// config reports valid only once it has been set to a nonzero value.
    /// </summary>
    internal static unsafe AgentConfig* InitAgentConfig(AgentConfig* d) {
        *(sbyte*)d = 0;
        aor(d);
        return d;
    }

    internal static unsafe void DestroyAgentConfig(AgentConfig* d) {
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsAgentConfigValid(AgentConfig* d) {
        // Any nonzero first byte counts as valid, not just 1.
        return *(byte*)d != 0;
    }

    /// <summary>
    /// The first int of AlgInfo selects the mode handler, values 1 through 4. Any other value
    /// returns 4097 without reading or writing the buffers. The same AlgInfo must be passed to
    /// AES_DecFinal so the final step uses the matching mode.
    /// </summary>
    internal static unsafe uint AES_DecUpdate(AES_ALG_INFO* AlgInfo, byte* CipherTxt, uint CipherTxtLen, byte* PlainTxt, uint* PlainTxtLen) {
        switch (*(int*)AlgInfo) {
        case 1:
            return aqz(AlgInfo, CipherTxt, CipherTxtLen, PlainTxt, PlainTxtLen);
        case 2:
            return ara(AlgInfo, CipherTxt, CipherTxtLen, PlainTxt, PlainTxtLen);
        case 3:
            return arb(AlgInfo, CipherTxt, CipherTxtLen, PlainTxt, PlainTxtLen);
        case 4:
            return arc(AlgInfo, CipherTxt, CipherTxtLen, PlainTxt, PlainTxtLen);
        }
        return 4097u;
    }

    /// <summary>
    /// Same mode values as AES_DecUpdate: 1 ECB, 2 CBC, 3 OFB, 4 CFB. Unknown values also return
    /// 4097 and leave PlainTxt and PlainTxtLen untouched.
    /// </summary>
    internal static unsafe uint AES_DecFinal(AES_ALG_INFO* AlgInfo, byte* PlainTxt, uint* PlainTxtLen) {
        switch (*(int*)AlgInfo) {
        case 1:
            return ECB_DecFinal(AlgInfo, PlainTxt, PlainTxtLen);
        case 2:
            return CBC_DecFinal(AlgInfo, PlainTxt, PlainTxtLen);
        case 3:
            return OFB_DecFinal(AlgInfo, PlainTxt, PlainTxtLen);
        case 4:
            return CFB_DecFinal(AlgInfo, PlainTxt, PlainTxtLen);
        }
        return 4097u;
    }

    /// <summary>
    /// A null msg leaves args.Msg at its default. Otherwise the bytes are converted from code page
    /// 65001 (UTF-8). The callback object d is not used.
    /// </summary>
    internal static unsafe void OnCheckFinished(UpdaterCallback* d, int code, sbyte* msg) {
        ObteRex.CheckFinishedEventArgs args = new ObteRex.CheckFinishedEventArgs();
        args.ErrorCode = code;
        if (msg != null) {
            args.Msg = StringConverter.ToCSharpString(msg, 65001u);
        }
        ObteRex.gn.Instance().OnUpdaterCheckFinished(args);
    }

    /// <summary>
    /// Forwards straight to the singleton returned by ObteRex.gn.Instance(). d is not used.
    /// </summary>
    internal static unsafe void OnDownloadBegin(UpdaterCallback* d) {
        ObteRex.gn.Instance().OnUpdaterDownloadBegin();
    }

    /// <summary>
    /// Copies the three values into event args unchanged: bytes so far, total bytes and speed.
    /// </summary>
    internal static unsafe void OnDownloadProgress(UpdaterCallback* d, long downloadSize, long totalSize, double speed) {
        ObteRex.DownloadProgressEventArgs args = new ObteRex.DownloadProgressEventArgs();
        args.DownloadSize = downloadSize;
        args.TotalSize = totalSize;
        args.Speed = speed;
        ObteRex.gn.Instance().OnUpdaterDownloadSize(args);
    }

    /// <summary>
    /// Wraps the result code in DownloadFinishedEventArgs and raises it on the same singleton.
    /// </summary>
    internal static unsafe void OnDownloadFinished(UpdaterCallback* d, int code) {
        ObteRex.DownloadFinishedEventArgs args = new ObteRex.DownloadFinishedEventArgs();
        args.ErrorCode = code;
        ObteRex.gn.Instance().OnUpdaterDownloadFinished(args);
    }

    /// <summary>
    /// Forwards to OnUpdaterInstallWillRelanch on the singleton, spelled as the method is named.
    /// </summary>
    internal static unsafe void OnInstallWillRelaunch(UpdaterCallback* d) {
        ObteRex.gn.Instance().OnUpdaterInstallWillRelanch();
    }

    /// <summary>
    /// Forwards the exit request to the singleton. No state in this class changes.
    /// </summary>
    internal static unsafe void OnExitApp(UpdaterCallback* d) {
        ObteRex.gn.Instance().OnUpdaterExitApp();
    }

    /// <summary>
    /// Only the process-wide libcurl state is torn down here.
    /// </summary>
    internal static unsafe void DestroyDownloader(CDownloader* d) {
        curl_global_cleanup();
    }

    /// <summary>
    /// Returns the item count fwrite reports. Returns 0 without writing when either the data or the
    /// stream pointer is null.
    /// </summary>
    internal static unsafe ulong WriteToFile(sbyte* str, ulong size, ulong nmemb, void* stream) {
        if (str != null && stream != null) {
            return fwrite(str, size, nmemb, (_iobuf*)stream);
        }
        return 0ul;
    }

    /// <summary>
    /// A nonzero return signals that the transfer should stop: once vr is set, the result is
    /// ulong.MaxValue. While dltotal is 0 or negative, *fileLen is left alone. Example: dltotal
    /// 1000 and dlnow 250 store 250 and return 0.
    /// </summary>
    internal static unsafe ulong OnTransferProgress(double* fileLen, double dltotal, double dlnow, double ultotal, double ulnow) {
        if (vr) {
            return ulong.MaxValue;
        }
        if (dltotal <= 0d) {
            return 0ul;
        }
        *fileLen = dlnow;
        return 0ul;
    }

    /// <summary>
    /// Sets the vr flag that OnTransferProgress checks, so a running transfer stops at its next
    /// progress call. Always returns 1.
    /// </summary>
    internal static unsafe int CancelDownload(CDownloader* d) {
        vr = true;
        return 1;
    }

    /// <summary>
    /// Returns whatever aum yields, reinterpreted as an IUpdaterManager pointer.
    /// </summary>
    internal static unsafe ObteRex.IUpdaterManager* GetUpdaterManager() {
        return (ObteRex.IUpdaterManager*)aum();
    }

    /// <summary>
    /// Registers atw with the module exit list through _atexit_m, so it runs when that list is
    /// processed.
    /// </summary>
    internal static unsafe void RegisterUpdaterExit() {
        _atexit_m(&atw);
    }

    /// <summary>
    /// Releases info with the one-argument bac. A null info is ignored.
    /// </summary>
    internal static unsafe void FreeInfo(Updater* d, sbyte* info) {
        if (info != null) {
            bac(info);
        }
    }

    /// <summary>
    /// Always returns 0, whether or not work was done. A null parameter skips auv entirely.
    /// </summary>
    internal static unsafe uint UpdaterThreadProc(void* lpParam) {
        if (lpParam == null) {
            return 0u;
        }
        auv((Updater*)lpParam);
        return 0u;
    }

    /// <summary>
    /// Returns 0 for every Updater.
    /// </summary>
    internal static unsafe int GetUpdaterState(Updater* d) {
        return 0;
    }

    /// <summary>
    /// Frees the node held in the first field as one 96-byte list node.
    /// </summary>
    internal static unsafe void ReleaseListHead(std.iu* d) {
        FreeListNode((std.ix*)d, *(std.iy**)d);
    }

    /// <summary>
    /// Stores only the node pointer. _Plist is ignored.
    /// </summary>
    internal static unsafe std.iz* MakeListIterator(std.iz* d, std.iy* _Pnode, std.iv* _Plist) {
        *(std.iy**)d = _Pnode;
        return d;
    }

    internal static unsafe std.iy* AllocateListNodes(std.ix* d, ulong _Count) {
        ulong size = _Count * 96ul;
        if (192153584101141162ul < _Count) {
            size = ulong.MaxValue;
        } else if (size < 4096ul) {
            return (std.iy*)(size != 0ul ? @new(size) : null);
        }
        return (std.iy*)aka(size);
    }

    /// <summary>
    /// 96 must match AllocateListNodes' element size for the sized delete.
    /// </summary>
    internal static unsafe void FreeListNode(std.ix* _Al, std.iy* _Ptr) {
        delete(_Ptr, 96ul);
    }

    internal static unsafe void ReleaseListNode(std.iu* d, std.iy* _Pnode) {
        FreeListNode((std.ix*)d, _Pnode);
    }

    /// <summary>
    /// Always throws, carrying both the original failure and the one raised while cleaning up after
    /// it.
    /// </summary>
    internal static void ThrowNestedModuleLoadException(Exception innerException, Exception nestedException) {
        throw new b.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
    }

    internal static void ThrowModuleLoadException(string errorMessage) {
        throw new b.ModuleLoadException(errorMessage);
    }

    internal static void ThrowModuleLoadException(string errorMessage, Exception innerException) {
        throw new b.ModuleLoadException(errorMessage, innerException);
    }

    /// <summary>
    /// Handlers added here are raised when the module is unloaded. InitializeUninitializer uses it
    /// to hook DomainUnload.
    /// </summary>
    internal static void AddUninitializeHandler(EventHandler handler) {
        b.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool __scrt_is_safe_for_managed_code() {
        // Values 0 and 1 give false; any larger value gives true.
        return __scrt_native_dllmain_reason > 1u;
    }

    [SecuritySafeCritical]
    internal static unsafe int DefaultDomainCallback(void* cookie) {
        // Always returns 0. The only other step is the GC.KeepAlive call.
        GC.KeepAlive(int.MaxValue);
        return 0;
    }

    [SecuritySafeCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool NeedsInitialization() {
        // True in either of two cases. First: axg() holds and adk is false. Second: axh() holds,
        // adq is false and the native startup state is still uninitialized.
        // UninitializeDefaultDomain clears adk and adq, so it can make this true again.
        return (axg() && !adk) || (axh() && !adq && __scrt_current_native_startup_state == __scrt_native_startup_state.uninitialized);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsNativeInitialized() {
        // Reports adi directly.
        return adi;
    }

    internal static void ResetInitializedModule() {
        // These reset helpers put each flag back to its zero or NotStarted value. They do not
        // touch adl or the lock.
        InitializedModule = 0;
    }

    internal static void ResetUninitialized() {
        Uninitialized = 0;
    }

    internal static void ResetIsDefaultDomain() {
        IsDefaultDomain = false;
    }

    internal static void ResetInitializedVtables() {
        InitializedVtables = b.Progress.NotStarted;
    }

    internal static void ResetInitializedNative() {
        InitializedNative = b.Progress.NotStarted;
    }

    internal static void ResetInitializedPerAppDomain() {
        InitializedPerAppDomain = b.Progress.NotStarted;
    }

    internal static void ResetInitializedPerProcess() {
        InitializedPerProcess = b.Progress.NotStarted;
    }

    [SecuritySafeCritical]
    internal static unsafe void InitializeDefaultAppDomain(b.LanguageSupport* d) {
        // The message is stored first. If axk throws while running under Initialize, the catch
        // there reads this text through GetMessage and uses it for the ModuleLoadException.
        SetMessage((jk*)d, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        axk();
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void InitializeUninitializer(b.LanguageSupport* d) {
        // Same message-first order: a failure during registration is reported with this text.
        SetMessage((jk*)d, "The C++ module failed to load during registration for the unload events.\n");
        AddUninitializeHandler(new EventHandler(DomainUnload));
    }

    [SecurityCritical]
    internal static void UninitializeAppDomain() {
        // Runs the app-domain exit callbacks. DomainUnload and Cleanup call it before checking
        // whether this was the last domain.
        _app_exit_callback();
    }

    [SecurityCritical]
    internal static unsafe int UninitializeDefaultDomain(void* cookie) {
        // Exit callbacks run before any flag is cleared. After that, adk is cleared. When adn is
        // set, _cexit runs, the native state goes back to uninitialized and adn is cleared. adq is
        // cleared last.
        _exit_callback();
        adk = false;
        if (adn) {
            _cexit();
            __scrt_current_native_startup_state = __scrt_native_startup_state.uninitialized;
            adn = false;
        }
        adq = false;
        return 0;
    }

    [PrePrepareMethod]
    [SecurityCritical]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static void DomainUnload(object A_0, EventArgs A_1) {
        // The work happens only for an initialized module and only for the first caller, because
        // Exchange returns the previous value of Uninitialized. The decrement result is taken
        // before UninitializeAppDomain runs, and ayb follows only when adl reaches 0.
        if (InitializedModule != 0 && Interlocked.Exchange(ref Uninitialized, 1) == 0) {
            bool lastDomain = Interlocked.Decrement(ref adl) == 0;
            UninitializeAppDomain();
            if (lastDomain) {
                ayb();
            }
        }
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static unsafe void Cleanup(b.LanguageSupport* d, Exception innerException) {
        try {
            // Undoes the increment made in Initialize. This is the same sequence as DomainUnload,
            // minus the once-only guard.
            bool lastDomain = Interlocked.Decrement(ref adl) == 0;
            UninitializeAppDomain();
            if (lastDomain) {
                ayb();
            }
        } catch (Exception nestedException) {
            // A failure during cleanup is wrapped together with the original failure. The bare
            // catch below covers throws not caught as Exception and passes null as the nested
            // exception.
            ThrowNestedModuleLoadException(innerException, nestedException);
        } catch {
            ThrowNestedModuleLoadException(innerException, null);
        }
    }

    [SecurityCritical]
    internal static unsafe b.LanguageSupport* ConstructLanguageSupport(b.LanguageSupport* d) {
        // Allocates the GCHandle that SetMessage and GetMessage use. It must run before either of
        // them, and DestructLanguageSupport must free it.
        AllocMessageHandle((jk*)d);
        return d;
    }

    [SecurityCritical]
    internal static unsafe void DestructLanguageSupport(b.LanguageSupport* d) {
        // Frees the message handle and zeroes the slot.
        FreeMessageHandle((jk*)d);
    }

    [DebuggerStepThrough]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    internal static unsafe void Initialize(b.LanguageSupport* d) {
        bool domainCounted = false;
        // Marks the following block as a constrained execution region.
        RuntimeHelpers.PrepareConstrainedRegions();
        try {
            SetMessage((jk*)d, "The C++ module failed to load.\n");
            RuntimeHelpers.PrepareConstrainedRegions();
            // The increment sits in a finally block so it cannot be interrupted halfway, and
            // domainCounted always matches whether adl was actually raised.
            try {
            } finally {
                Interlocked.Increment(ref adl);
                domainCounted = true;
            }
            // Runs after the domain is counted. Any exception from it reaches the catches below,
            // which undo the count.
            axy(d);
        } catch (Exception ex) {
            if (domainCounted) {
                // Cleanup runs only when the increment happened, so adl is never decremented for
                // an uncounted domain. If Cleanup itself throws, that nested exception replaces
                // the ModuleLoadException below.
                Cleanup(d, ex);
            }
            // The message is whatever SetMessage stored last, which points at the step that
            // failed.
            ThrowModuleLoadException(GetMessage((jk*)d), ex);
        } catch {
            if (domainCounted) {
                Cleanup(d, null);
            }
            ThrowModuleLoadException(GetMessage((jk*)d), null);
        }
    }

    [SecuritySafeCritical]
    internal static unsafe string GetMessage(jk* d) {
        // The first 8 bytes of d hold the raw handle value written by AllocMessageHandle. It is
        // rebuilt into a GCHandle to read the target.
        GCHandle handle = (GCHandle)new IntPtr(*(long*)d);
        return (string)handle.Target;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe jk* SetMessage(jk* d, string t) {
        GCHandle handle = (GCHandle)new IntPtr(*(long*)d);
        // Replaces the target of the existing handle. The handle value stored in d does not
        // change.
        handle.Target = t;
        return d;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeMessageHandle(jk* d) {
        GCHandle handle = (GCHandle)new IntPtr(*(long*)d);
        // Frees the handle, then zeroes the slot so d no longer holds the value of a freed handle.
        handle.Free();
        *(long*)d = 0L;
    }

    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal static unsafe jk* AllocMessageHandle(jk* d) {
        // The handle starts with a null target. SetMessage fills it in later.
        IntPtr handle = (IntPtr)GCHandle.Alloc(null);
        *(void**)d = handle.ToPointer();
        return d;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe ValueType GetLockHandle() {
        if (LockHandle != null) {
            // The return type is ValueType so the GCHandle can be boxed, or null returned when no
            // handle is stored.
            return GCHandle.FromIntPtr(new IntPtr(LockHandle));
        }
        return null;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void SetLockHandle(object value) {
        // LockHandle is cleared before ayn stores the new value.
        LockHandle = null;
        ayn(value);
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsLockInitialized() {
        // The lock counts as initialized when ayo() returns a non-null object.
        return ayo() != null;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void AddLockRef() {
        if (!IsLockInitialized()) {
            // The first reference creates the lock object and restarts the count. Example: two
            // AddLockRef calls leave LockRefCount at 2, and two RemoveLockRef calls bring it back
            // to 0, which triggers ayp.
            SetLockHandle(new object());
            LockRefCount = 0;
        }
        LockRefCount = LockRefCount + 1;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void RemoveLockRef() {
        // Calls must balance AddLockRef. Dropping to 0 calls ayp; an extra call drives the count
        // negative and ayp is not called again.
        LockRefCount = LockRefCount - 1;
        if (LockRefCount == 0) {
            ayp();
        }
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void EnterLock() {
        // Monitor.Enter throws ArgumentNullException when ayo() returns null. Use TryEnterLock
        // when the lock may not exist.
        Monitor.Enter(ayo());
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void ExitLock() {
        // Must run on the thread that entered. Monitor.Exit throws SynchronizationLockException
        // otherwise.
        Monitor.Exit(ayo());
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryEnterLock() {
        // The result tells the caller whether to call TryExitLock or ExitLock later. When the lock
        // does not exist, nothing is entered and false is returned.
        bool entered = false;
        if (IsLockInitialized()) {
            EnterLock();
            entered = true;
        }
        return entered;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryExitLock() {
        // Returns false and does nothing when no lock exists. Otherwise it exits once.
        bool exited = false;
        if (IsLockInitialized()) {
            ExitLock();
            exited = true;
        }
        return exited;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool InitializeLock() {
        // Adds a reference even if one already exists, then reports whether a lock object is now
        // present.
        AddLockRef();
        return IsLockInitialized();
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void UninitializeLock() {
        // Drops one reference. The last one triggers ayp through RemoveLockRef.
        RemoveLockRef();
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe int _initatexit_m() {
        int result = 0;
        if (InitializeLock()) {
            // 256 bytes hold 32 function pointers of 8 bytes each. aed records that capacity, and
            // aeg is set equal to aec so the list starts empty. Both pointers hold the encoded
            // form.
            IntPtr table = Marshal.AllocHGlobal(256);
            aec = (delegate*<void>*)EncodePointer(table.ToPointer());
            aeg = aec;
            aed = 32ul;
            result = 1;
        }
        // 1 means the table was set up. 0 means InitializeLock reported no lock, and no table is
        // allocated.
        return result;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe int _initatexit_app_domain() {
        // Same setup as _initatexit_m but for the app-domain table. It returns 1 even when
        // InitializeLock fails and no table is allocated.
        if (InitializeLock()) {
            IntPtr table = Marshal.AllocHGlobal(256);
            __onexitbegin_app_domain = (delegate*<void>*)EncodePointer(table.ToPointer());
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 32ul;
        }
        return 1;
    }

    internal static unsafe void RegisterModuleExit() {
        // Adds aza to the module exit list through _atexit_m.
        _atexit_m(&aza);
    }

    [DebuggerStepThrough]
    internal static ModuleHandle GetThisModuleHandle() {
        // Looks up the module that contains b.ThisModule. ResolveMethod resolves tokens against
        // this module.
        return typeof(b.ThisModule).Module.ModuleHandle;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe delegate*<void*> ResolveMethod(delegate*<void*> methodToken) {
        ModuleHandle module = GetThisModuleHandle();
        // The pointer argument is really a metadata token. Only its low 32 bits are used, cast to
        // int, and resolved in this module. GetFunctionPointer then returns the callable entry
        // address.
        RuntimeMethodHandle method = module.ResolveMethodHandle((int)(nint)methodToken);
        IntPtr pointer = method.GetFunctionPointer();
        return (delegate*<void*>)pointer.ToPointer();
    }
}
