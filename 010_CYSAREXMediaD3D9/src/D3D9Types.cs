using System;
using System.Runtime.InteropServices;
using System.Security;

namespace CYSAREX.Media.D3D9
{
    /// <summary>
    /// The Direct3D 9 enums, structs and interfaces that IDirect3D9.cs and BaseTypes.cs name, with
    /// the values and layouts of d3d9types.h and d3d9.h.
    /// </summary>
    public enum D3DFORMAT : uint
    {
        D3DFMT_UNKNOWN = 0,
        D3DFMT_R8G8B8 = 20,
        D3DFMT_A8R8G8B8 = 21,
        D3DFMT_X8R8G8B8 = 22,
        D3DFMT_R5G6B5 = 23,
        D3DFMT_X1R5G5B5 = 24,
        D3DFMT_A1R5G5B5 = 25,
        D3DFMT_A4R4G4B4 = 26,
        D3DFMT_A8 = 28,
        D3DFMT_A2B10G10R10 = 31,
        D3DFMT_A8B8G8R8 = 32,
        D3DFMT_X8B8G8R8 = 33,
        D3DFMT_A2R10G10B10 = 35,
        D3DFMT_A16B16G16R16 = 36,
        D3DFMT_L8 = 50,
        D3DFMT_D32 = 71,
        D3DFMT_D24S8 = 75,
        D3DFMT_D24X8 = 77,
        D3DFMT_D16 = 80,
        D3DFMT_INDEX16 = 101,
        D3DFMT_INDEX32 = 102,
        D3DFMT_UYVY = 0x59565955,
        D3DFMT_YUY2 = 0x32595559,
        D3DFMT_YV12 = 0x32315659,
        D3DFMT_NV12 = 0x3231564E,
    }

    public enum D3DRESOURCETYPE : uint
    {
        D3DRTYPE_SURFACE = 1,
        D3DRTYPE_VOLUME = 2,
        D3DRTYPE_TEXTURE = 3,
        D3DRTYPE_VOLUMETEXTURE = 4,
        D3DRTYPE_CUBETEXTURE = 5,
        D3DRTYPE_VERTEXBUFFER = 6,
        D3DRTYPE_INDEXBUFFER = 7,
    }

    public enum D3DPOOL : uint
    {
        D3DPOOL_DEFAULT = 0,
        D3DPOOL_MANAGED = 1,
        D3DPOOL_SYSTEMMEM = 2,
        D3DPOOL_SCRATCH = 3,
    }

    public enum D3DDEVTYPE : uint
    {
        D3DDEVTYPE_HAL = 1,
        D3DDEVTYPE_REF = 2,
        D3DDEVTYPE_SW = 3,
        D3DDEVTYPE_NULLREF = 4,
    }

    public enum D3DMULTISAMPLE_TYPE : uint
    {
        D3DMULTISAMPLE_NONE = 0,
        D3DMULTISAMPLE_NONMASKABLE = 1,
        D3DMULTISAMPLE_2_SAMPLES = 2,
        D3DMULTISAMPLE_4_SAMPLES = 4,
        D3DMULTISAMPLE_8_SAMPLES = 8,
        D3DMULTISAMPLE_16_SAMPLES = 16,
    }

    [Flags]
    public enum D3DCREATE : uint
    {
        D3DCREATE_FPU_PRESERVE = 0x00000002,
        D3DCREATE_MULTITHREADED = 0x00000004,
        D3DCREATE_PUREDEVICE = 0x00000010,
        D3DCREATE_SOFTWARE_VERTEXPROCESSING = 0x00000020,
        D3DCREATE_HARDWARE_VERTEXPROCESSING = 0x00000040,
        D3DCREATE_MIXED_VERTEXPROCESSING = 0x00000080,
        D3DCREATE_DISABLE_DRIVER_MANAGEMENT = 0x00000100,
        D3DCREATE_ADAPTERGROUP_DEVICE = 0x00000200,
        D3DCREATE_NOWINDOWCHANGES = 0x00000800,
        D3DCREATE_ENABLE_PRESENTSTATS = 0x00004000,
    }

    public enum D3DSWAPEFFECT : uint
    {
        D3DSWAPEFFECT_DISCARD = 1,
        D3DSWAPEFFECT_FLIP = 2,
        D3DSWAPEFFECT_COPY = 3,
        D3DSWAPEFFECT_OVERLAY = 4,
        D3DSWAPEFFECT_FLIPEX = 5,
    }

    public enum D3DSCANLINEORDERING : uint
    {
        D3DSCANLINEORDERING_UNKNOWN = 0,
        D3DSCANLINEORDERING_PROGRESSIVE = 1,
        D3DSCANLINEORDERING_INTERLACED = 2,
    }

    public enum D3DDISPLAYROTATION : uint
    {
        D3DDISPLAYROTATION_IDENTITY = 1,
        D3DDISPLAYROTATION_90 = 2,
        D3DDISPLAYROTATION_180 = 3,
        D3DDISPLAYROTATION_270 = 4,
    }

    public enum D3DTEXTUREFILTERTYPE : uint
    {
        D3DTEXF_NONE = 0,
        D3DTEXF_POINT = 1,
        D3DTEXF_LINEAR = 2,
        D3DTEXF_ANISOTROPIC = 3,
        D3DTEXF_PYRAMIDALQUAD = 6,
        D3DTEXF_GAUSSIANQUAD = 7,
        D3DTEXF_CONVOLUTIONMONO = 8,
    }

    public enum D3DCUBEMAP_FACES : uint
    {
        D3DCUBEMAP_FACE_POSITIVE_X = 0,
        D3DCUBEMAP_FACE_NEGATIVE_X = 1,
        D3DCUBEMAP_FACE_POSITIVE_Y = 2,
        D3DCUBEMAP_FACE_NEGATIVE_Y = 3,
        D3DCUBEMAP_FACE_POSITIVE_Z = 4,
        D3DCUBEMAP_FACE_NEGATIVE_Z = 5,
    }

    [Flags]
    public enum D3DLOCK : uint
    {
        None = 0,
        D3DLOCK_READONLY = 0x00000010,
        D3DLOCK_NOSYSLOCK = 0x00000800,
        D3DLOCK_NOOVERWRITE = 0x00001000,
        D3DLOCK_DISCARD = 0x00002000,
        D3DLOCK_DONOTWAIT = 0x00004000,
        D3DLOCK_NO_DIRTY_UPDATE = 0x00008000,
    }

    public struct RECT
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct D3DADAPTER_IDENTIFIER9
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 512)]
        public string Driver;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 512)]
        public string Description;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string DeviceName;
        public long DriverVersion;
        public uint VendorId;
        public uint DeviceId;
        public uint SubSysId;
        public uint Revision;
        public Guid DeviceIdentifier;
        public uint WHQLLevel;
    }

    public struct D3DDISPLAYMODE
    {
        public uint Width;
        public uint Height;
        public uint RefreshRate;
        public D3DFORMAT Format;
    }

    public struct D3DDISPLAYMODEEX
    {
        public uint Size;
        public uint Width;
        public uint Height;
        public uint RefreshRate;
        public D3DFORMAT Format;
        public D3DSCANLINEORDERING ScanLineOrdering;
    }

    public struct D3DDISPLAYMODEFILTER
    {
        public uint Size;
        public D3DFORMAT Format;
        public D3DSCANLINEORDERING ScanLineOrdering;
    }

    public struct D3DPRESENT_PARAMETERS
    {
        public uint BackBufferWidth;
        public uint BackBufferHeight;
        public D3DFORMAT BackBufferFormat;
        public uint BackBufferCount;
        public D3DMULTISAMPLE_TYPE MultiSampleType;
        public uint MultiSampleQuality;
        public D3DSWAPEFFECT SwapEffect;
        public IntPtr hDeviceWindow;
        [MarshalAs(UnmanagedType.Bool)]
        public bool Windowed;
        [MarshalAs(UnmanagedType.Bool)]
        public bool EnableAutoDepthStencil;
        public D3DFORMAT AutoDepthStencilFormat;
        public uint Flags;
        public uint FullScreen_RefreshRateInHz;
        public uint PresentationInterval;
    }

    public struct D3DSURFACE_DESC
    {
        public D3DFORMAT Format;
        public D3DRESOURCETYPE Type;
        public D3DUSAGE Usage;
        public D3DPOOL Pool;
        public D3DMULTISAMPLE_TYPE MultiSampleType;
        public uint MultiSampleQuality;
        public uint Width;
        public uint Height;
    }

    public struct D3DLOCKED_RECT
    {
        public int Pitch;
        public IntPtr pBits;
    }

    public struct D3DPSHADERCAPS2_0
    {
        public uint Caps;
        public int DynamicFlowControlDepth;
        public int NumTemps;
        public int StaticFlowControlDepth;
        public int NumInstructionSlots;
    }

    public struct D3DCAPS9
    {
        public D3DDEVTYPE DeviceType;
        public uint AdapterOrdinal;
        public uint Caps;
        public uint Caps2;
        public uint Caps3;
        public uint PresentationIntervals;
        public uint CursorCaps;
        public uint DevCaps;
        public uint PrimitiveMiscCaps;
        public uint RasterCaps;
        public uint ZCmpCaps;
        public uint SrcBlendCaps;
        public uint DestBlendCaps;
        public uint AlphaCmpCaps;
        public uint ShadeCaps;
        public uint TextureCaps;
        public uint TextureFilterCaps;
        public uint CubeTextureFilterCaps;
        public uint VolumeTextureFilterCaps;
        public uint TextureAddressCaps;
        public uint VolumeTextureAddressCaps;
        public uint LineCaps;
        public uint MaxTextureWidth;
        public uint MaxTextureHeight;
        public uint MaxVolumeExtent;
        public uint MaxTextureRepeat;
        public uint MaxTextureAspectRatio;
        public uint MaxAnisotropy;
        public float MaxVertexW;
        public float GuardBandLeft;
        public float GuardBandTop;
        public float GuardBandRight;
        public float GuardBandBottom;
        public float ExtentsAdjust;
        public uint StencilCaps;
        public uint FVFCaps;
        public uint TextureOpCaps;
        public uint MaxTextureBlendStages;
        public uint MaxSimultaneousTextures;
        public uint VertexProcessingCaps;
        public uint MaxActiveLights;
        public uint MaxUserClipPlanes;
        public uint MaxVertexBlendMatrices;
        public uint MaxVertexBlendMatrixIndex;
        public float MaxPointSize;
        public uint MaxPrimitiveCount;
        public uint MaxVertexIndex;
        public uint MaxStreams;
        public uint MaxStreamStride;
        public uint VertexShaderVersion;
        public uint MaxVertexShaderConst;
        public uint PixelShaderVersion;
        public float PixelShader1xMaxValue;
        public uint DevCaps2;
        public float MaxNpatchTessellationLevel;
        public uint Reserved5;
        public uint MasterAdapterOrdinal;
        public uint AdapterOrdinalInGroup;
        public uint NumberOfAdaptersInGroup;
        public uint DeclTypes;
        public uint NumSimultaneousRTs;
        public uint StretchRectFilterCaps;
        public D3DVSHADERCAPS2_0 VS20Caps;
        public D3DPSHADERCAPS2_0 PS20Caps;
        public uint VertexTextureFilterCaps;
        public uint MaxVShaderInstructionsExecuted;
        public uint MaxPShaderInstructionsExecuted;
        public uint MaxVertexShader30InstructionSlots;
        public uint MaxPixelShader30InstructionSlots;
    }

    /// <summary>
    /// Resource slots after IUnknown, in d3d9.h order; the texture interfaces repeat them.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [Guid("05EEC05D-8F7D-4362-B999-D1BAF357C704")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComImport]
    public interface IDirect3DResource9
    {
        [PreserveSig] int GetDevice(out IDirect3DDevice9 ppDevice);
        [PreserveSig] int SetPrivateData(Guid refguid, IntPtr pData, UInt32 SizeOfData, UInt32 Flags);
        [PreserveSig] int GetPrivateData(Guid refguid, out IntPtr pData, out UInt32 pSizeOfData);
        [PreserveSig] int FreePrivateData(Guid refguid);
        [PreserveSig] UInt32 SetPriority(UInt32 PriorityNew);
        [PreserveSig] UInt32 GetPriority();
        [PreserveSig] void PreLoad();
        [PreserveSig] D3DRESOURCETYPE GetType();
    }

    /// <summary>
    /// Handed out by CreateDevice; nothing here calls its methods, so its slots are not declared.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [Guid("D0223B96-BF7A-43fd-92BD-A43B0D82B9EB")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComImport]
    public interface IDirect3DDevice9
    {
    }

    /// <summary>
    /// Handed out by CreateDeviceEx; nothing here calls its methods, so its slots are not declared.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [Guid("B18B10CE-2649-405a-870F-95F777D4313A")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComImport]
    public interface IDirect3DDevice9Ex : IDirect3DDevice9
    {
    }

    /// <summary>
    /// Handed out by GetCubeMapSurface; nothing here calls its own methods, so only the resource
    /// slots are declared.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [Guid("0CFBAF3A-9FF6-429a-99B3-A2796AF8B89B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComImport]
    public interface IDirect3DSurface9 : IDirect3DResource9
    {
    }
}
