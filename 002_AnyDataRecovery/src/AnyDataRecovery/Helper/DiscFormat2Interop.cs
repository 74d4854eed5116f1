/*
 * Declares COM event interop for IMAPI2 disc writing and erasing. The two dispatch source
 * interfaces describe the Update callback that the COM object fires with DISPID 512. The two
 * managed event interfaces use ComEventInterface to expose that callback as a .NET Update event
 * through the named provider types. Data-write progress arrives as one dispatch object, and erase
 * progress arrives as elapsed seconds and estimated total seconds.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

namespace AnyDataRecovery.Helper
{
    /// <summary>
    /// The GUID must match the IMAPI2 event dispinterface exactly, since the connection point is
    /// found by this interface ID.
    /// </summary>
    [ComImport]
    [SuppressUnmanagedCodeSecurity]
    [TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    [Guid("2735413C-7F64-5B0F-8F00-5D77AFBE261E")]
    public interface DDiscFormat2DataEvents
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(512)]
        void Update([In, MarshalAs(UnmanagedType.IDispatch)] object sender,
                    [In, MarshalAs(UnmanagedType.IDispatch)] object progress);
    }

    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    [Guid("2735413A-7F64-5B0F-8F00-5D77AFBE261E")]
    [SuppressUnmanagedCodeSecurity]
    public interface DDiscFormat2EraseEvents
    {
        /// <summary>
        /// Calls come through IDispatch by DISPID 512, so the argument order and types here must
        /// match what the erase object sends.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(512)]
        void Update([In, MarshalAs(UnmanagedType.IDispatch)] object sender,
                    [In] int elapsedTime,
                    [In] int estimatedTotalSeconds);
    }

    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComEventInterface(typeof(DDiscFormat2DataEvents), typeof(DiscFormat2Data_EventsProvider))]
    [ComVisible(false)]
    [SuppressUnmanagedCodeSecurity]
    public interface DiscFormat2Data_Events
    {
        event DiscFormat2Data_EventsHandler Update;
    }

    [ComVisible(false)]
    [ComEventInterface(typeof(DDiscFormat2EraseEvents), typeof(DiscFormat2Erase_EventsProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [SuppressUnmanagedCodeSecurity]
    public interface DiscFormat2Erase_Events
    {
        event DiscFormat2Erase_EventsHandler Update;
    }

    /// <summary>
    /// Handler of the data writer's Update event; progress is the IDiscFormat2DataEventArgs object.
    /// </summary>
    public delegate void DiscFormat2Data_EventsHandler(object sender, object progress);

    /// <summary>
    /// Handler of the erase object's Update event, with the seconds elapsed and the estimated total.
    /// </summary>
    public delegate void DiscFormat2Erase_EventsHandler(object sender, int elapsedTime, int estimatedTotalSeconds);
}
