/*
 * Declares COM import interfaces for the Direct3D 9 factory, its Ex extension and the base and
 * cube texture interfaces, so the runtime can cast native pointers to them by GUID. Each interface
 * derives from IUnknown, and the order of its methods is its vtable order. A derived interface in
 * .NET interop gets no slots for the methods it inherits, so each derived interface declares them
 * again with new, in the base order, before its own methods. PreserveSig returns each HRESULT as
 * an int instead of throwing, so callers must check these codes themselves.
 * SuppressUnmanagedCodeSecurity skips the runtime's security stack walk on each call.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace CYSAREX.Media.D3D9
{
    /// <summary>
    /// Direct3D9 IDirect3D9 interface
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [Guid("81BDCBCA-64D4-426d-AE8D-AD0147F4275C")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComImport]
    public interface IDirect3D9
    {
        /// <summary>
        /// This is the first slot after the IUnknown methods. Inserting, removing or reordering any
        /// method below misroutes every later call.
        /// </summary>
        [PreserveSig]
        int RegisterSoftwareDevice(IntPtr pInitializeFunction);

        /// <summary>
        /// The count comes back directly, not as an HRESULT. Valid adapter ordinals for the other
        /// methods run from 0 to count-1, and a count of 0 leaves no valid ordinal.
        /// </summary>
        [PreserveSig]
        uint GetAdapterCount();

        [PreserveSig]
        int GetAdapterIdentifier(uint Adapter, uint Flags, out D3DADAPTER_IDENTIFIER9 pIdentifier);

        /// <summary>
        /// This pairs with EnumAdapterModes. For example, a count of 3 for a format allows Mode
        /// indexes 0, 1 and 2 there.
        /// </summary>
        [PreserveSig]
        uint GetAdapterModeCount(uint Adapter, D3DFORMAT Format);

        [PreserveSig]
        int EnumAdapterModes(uint Adapter, D3DFORMAT Format, uint Mode, out D3DDISPLAYMODE pMode);

        [PreserveSig]
        int GetAdapterDisplayMode(uint Adapter, out D3DDISPLAYMODE pMode);

        /// <summary>
        /// The MarshalAs attribute sends the bool as a 4-byte Win32 BOOL rather than a 1-byte
        /// value, matching the native parameter width.
        /// </summary>
        [PreserveSig]
        int CheckDeviceType(uint Adapter, D3DDEVTYPE DevType, D3DFORMAT AdapterFormat, D3DFORMAT BackBufferFormat, [MarshalAs(UnmanagedType.Bool)]bool bWindowed);

        [PreserveSig]
        int CheckDeviceFormat(uint Adapter, D3DDEVTYPE DeviceType, D3DFORMAT AdapterFormat, D3DUSAGE Usage, D3DRESOURCETYPE RType, D3DFORMAT CheckFormat);

        [PreserveSig]
        int CheckDeviceMultiSampleType(uint Adapter, D3DDEVTYPE DeviceType, D3DFORMAT SurfaceFormat, [MarshalAs(UnmanagedType.Bool)]bool Windowed, D3DMULTISAMPLE_TYPE MultiSampleType, out uint pQualityLevels);

        [PreserveSig]
        int CheckDepthStencilMatch(uint Adapter, D3DDEVTYPE DeviceType, D3DFORMAT AdapterFormat, D3DFORMAT RenderTargetFormat, D3DFORMAT DepthStencilFormat);

        [PreserveSig]
        int CheckDeviceFormatConversion(uint Adapter, D3DDEVTYPE DeviceType, D3DFORMAT SourceFormat, D3DFORMAT TargetFormat);

        [PreserveSig]
        int GetDeviceCaps(uint Adapter, D3DDEVTYPE DeviceType, out D3DCAPS9 pCaps);

        /// <summary>
        /// The monitor handle is returned as a raw IntPtr rather than an HRESULT.
        /// </summary>
        [PreserveSig]
        IntPtr GetAdapterMonitor(uint Adapter);

        /// <summary>
        /// The present parameters are passed by ref, so the native side reads the caller's struct
        /// and can write values back into it. The device arrives through the out parameter, and its
        /// value should only be used when the returned code reports success.
        /// </summary>
        [PreserveSig]
        int CreateDevice(uint Adapter, D3DDEVTYPE DeviceType, IntPtr hFocusWindow, D3DCREATE BehaviorFlags, ref D3DPRESENT_PARAMETERS pPresentationParameters, out IDirect3DDevice9 ppReturnedDeviceInterface);
    }

    /// <summary>
    /// Direct3D9Ex IDirect3D9Ex interface
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [Guid("02177241-69FC-400C-8FF1-93A44DF6861D")]
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDirect3D9Ex : IDirect3D9
    {
        /// <summary>
        /// These redeclarations rebuild the inherited slots for IDirect3D9Ex. They must stay in
        /// exactly the IDirect3D9 order, or every Ex-only method after them lands on the wrong
        /// slot.
        /// </summary>
        [PreserveSig]
        new int RegisterSoftwareDevice(IntPtr pInitializeFunction);

        [PreserveSig]
        new uint GetAdapterCount();

        [PreserveSig]
        new int GetAdapterIdentifier(
            uint Adapter,
            uint Flags,
            out D3DADAPTER_IDENTIFIER9 pIdentifier);

        [PreserveSig]
        new uint GetAdapterModeCount(
            uint Adapter,
            D3DFORMAT Format);

        [PreserveSig]
        new int EnumAdapterModes(
            uint Adapter,
            D3DFORMAT Format,
            uint Mode,
            out D3DDISPLAYMODE pMode);

        [PreserveSig]
        new int GetAdapterDisplayMode(
            uint Adapter,
            out D3DDISPLAYMODE pMode);

        [PreserveSig]
        new int CheckDeviceType(
            uint Adapter,
            D3DDEVTYPE DevType,
            D3DFORMAT AdapterFormat,
            D3DFORMAT BackBufferFormat,
            [MarshalAs(UnmanagedType.Bool)]
            bool bWindowed);

        [PreserveSig]
        new int CheckDeviceFormat(
            uint Adapter,
            D3DDEVTYPE DeviceType,
            D3DFORMAT AdapterFormat,
            D3DUSAGE Usage,
            D3DRESOURCETYPE RType,
            D3DFORMAT CheckFormat);

        [PreserveSig]
        new int CheckDeviceMultiSampleType(
            uint Adapter,
            D3DDEVTYPE DeviceType,
            D3DFORMAT SurfaceFormat,
            [MarshalAs(UnmanagedType.Bool)]
            bool Windowed,
            D3DMULTISAMPLE_TYPE MultiSampleType,
            out uint pQualityLevels);

        [PreserveSig]
        new int CheckDepthStencilMatch(
            uint Adapter,
            D3DDEVTYPE DeviceType,
            D3DFORMAT AdapterFormat,
            D3DFORMAT RenderTargetFormat,
            D3DFORMAT DepthStencilFormat);

        [PreserveSig]
        new int CheckDeviceFormatConversion(
            uint Adapter,
            D3DDEVTYPE DeviceType,
            D3DFORMAT SourceFormat,
            D3DFORMAT TargetFormat);

        [PreserveSig]
        new int GetDeviceCaps(
            uint Adapter,
            D3DDEVTYPE DeviceType,
            out D3DCAPS9 pCaps);

        [PreserveSig]
        new IntPtr GetAdapterMonitor(uint Adapter);

        [PreserveSig]
        new int CreateDevice(
            uint Adapter,
            D3DDEVTYPE DeviceType,
            IntPtr hFocusWindow,
            D3DCREATE BehaviorFlags,
            ref D3DPRESENT_PARAMETERS pPresentationParameters,
            out IDirect3DDevice9 ppReturnedDeviceInterface);

        /// <summary>
        /// This is the first method added by IDirect3D9Ex, and it is appended after all the
        /// inherited slots. Its count bounds the Mode index passed to EnumAdapterModesEx with the
        /// same filter.
        /// </summary>
        [PreserveSig]
        uint GetAdapterModeCountEx(
            uint Adapter,
            D3DDISPLAYMODEFILTER pFilter);

        [PreserveSig]
        int EnumAdapterModesEx(
            uint Adapter,
            D3DDISPLAYMODEFILTER pFilter,
            uint Mode,
            out D3DDISPLAYMODEEX pMode);

        /// <summary>
        /// Both the extended mode and the rotation are written by the native side, so both out
        /// values need a successful result before use.
        /// </summary>
        [PreserveSig]
        int GetAdapterDisplayModeEx(
            uint Adapter,
            out D3DDISPLAYMODEEX pMode,
            out D3DDISPLAYROTATION pRotation);

        /// <summary>
        /// [In, Out] on the ref parameter makes the marshaler copy the present parameters in and
        /// back out. Unlike CreateDevice, this also takes a fullscreen display mode and returns the
        /// Ex device interface.
        /// </summary>
        [PreserveSig]
        int CreateDeviceEx(
            uint Adapter,
            D3DDEVTYPE DeviceType,
            IntPtr hFocusWindow,
            D3DCREATE BehaviorFlags,
            [In, Out]
            ref D3DPRESENT_PARAMETERS pPresentationParameters,
            D3DDISPLAYMODEEX pFullscreenDisplayMode,
            out IDirect3DDevice9Ex ppReturnedDeviceInterface);

        /// <summary>
        /// The 8-byte LUID is returned through an out parameter, so the native side fills in the
        /// caller's copy.
        /// </summary>
        [PreserveSig]
        int GetAdapterLUID(
            uint Adapter,
            out long pLUID);
    }

    /// <summary>
    /// Declares the eight resource methods again with new, in base order, and then adds the texture
    /// slots. The new on GetType also hides object.GetType for callers that hold this interface
    /// type.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [Guid("580CA87E-1D3C-4d54-991D-B7D3E3C298CE")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComImport]
    public interface IDirect3DBaseTexture9 : IDirect3DResource9
    {
        [PreserveSig] new int GetDevice(out IDirect3DDevice9 ppDevice);
        [PreserveSig] new int SetPrivateData(Guid refguid, IntPtr pData, UInt32 SizeOfData, UInt32 Flags);
        [PreserveSig] new int GetPrivateData(Guid refguid, out IntPtr pData, out UInt32 pSizeOfData);
        [PreserveSig] new int FreePrivateData(Guid refguid);
        [PreserveSig] new UInt32 SetPriority(UInt32 PriorityNew);
        [PreserveSig] new UInt32 GetPriority();
        [PreserveSig] new void PreLoad();
        [PreserveSig] new D3DRESOURCETYPE GetType();
        /// <summary>
        /// The LOD and level-count methods return their values directly, so there is no HRESULT to
        /// check.
        /// </summary>
        [PreserveSig] UInt32 SetLOD(UInt32 LODNew);
        [PreserveSig] UInt32 GetLOD();
        [PreserveSig] UInt32 GetLevelCount();
        [PreserveSig] int SetAutoGenFilterType(D3DTEXTUREFILTERTYPE FilterType);
        [PreserveSig] D3DTEXTUREFILTERTYPE GetAutoGenFilterType();
        [PreserveSig] void GenerateMipSubLevels();
    }
    
    /// <summary>
    /// All fourteen inherited methods, eight from the resource interface and six from the base
    /// texture, are declared again in order so that the cube-map slots follow at the right offsets.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [Guid("FFF32F81-D953-473a-9223-93D652ABA93F")]
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDirect3DCubeTexture9 : IDirect3DBaseTexture9
    {
        [PreserveSig] new int GetDevice(out IDirect3DDevice9 ppDevice);
        [PreserveSig] new int SetPrivateData(Guid refguid, IntPtr pData, UInt32 SizeOfData, UInt32 Flags);
        [PreserveSig] new int GetPrivateData(Guid refguid, out IntPtr pData, out UInt32 pSizeOfData);
        [PreserveSig] new int FreePrivateData(Guid refguid);
        [PreserveSig] new UInt32 SetPriority(UInt32 PriorityNew);
        [PreserveSig] new UInt32 GetPriority();
        [PreserveSig] new void PreLoad();
        [PreserveSig] new D3DRESOURCETYPE GetType();
        [PreserveSig] new UInt32 SetLOD(UInt32 LODNew);
        [PreserveSig] new UInt32 GetLOD();
        [PreserveSig] new UInt32 GetLevelCount();
        [PreserveSig] new int SetAutoGenFilterType(D3DTEXTUREFILTERTYPE FilterType);
        [PreserveSig] new D3DTEXTUREFILTERTYPE GetAutoGenFilterType();
        [PreserveSig] new void GenerateMipSubLevels();

        /// <summary>
        /// The cube-specific methods start here, and each one addresses a face and a mip Level.
        /// </summary>
        [PreserveSig]
        int GetLevelDesc(UInt32 Level, out D3DSURFACE_DESC pDesc);

        [PreserveSig]
        int GetCubeMapSurface(D3DCUBEMAP_FACES FaceType, UInt32 Level, out IDirect3DSurface9 ppCubeMapSurface);

        /// <summary>
        /// The rectangle is passed by value. Each successful lock should be matched by an
        /// UnlockRect call for the same face and level.
        /// </summary>
        [PreserveSig]
        int LockRect(D3DCUBEMAP_FACES FaceType, UInt32 Level, out D3DLOCKED_RECT pLockedRect, RECT pRect, D3DLOCK Flags);

        [PreserveSig]
        int UnlockRect(D3DCUBEMAP_FACES FaceType, UInt32 Level);

        /// <summary>
        /// The dirty rectangle is passed by value and identifies the region of one face to mark as
        /// changed.
        /// </summary>
        [PreserveSig]
        int AddDirtyRect(D3DCUBEMAP_FACES FaceType, RECT pDirtyRect);
    }
}
