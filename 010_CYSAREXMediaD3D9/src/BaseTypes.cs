/*
 * Declares managed copies of Direct3D 9 value types and its usage flag set, so they can be passed
 * to native calls by value or filled through out parameters. The structs use the default
 * sequential layout, so the order of their fields is their native memory layout. Reordering a
 * field, or changing its type or size, shifts every later offset and corrupts data in both
 * directions.
 */
using System;
using System.Runtime.CompilerServices;

namespace CYSAREX.Media.D3D9
{
    /// <summary>
    /// Members combine with bitwise OR, and None (0) means no usage bits. The uint base gives the
    /// 32-bit width of the native flag word. The members are not listed in numeric order, so only
    /// each one's value matters, not its position.
    /// </summary>
    [Flags]
    public enum D3DUSAGE : uint
    {
        None = 0x00000000,
        D3DUSAGE_RENDERTARGET = 0x00000001,
        D3DUSAGE_DEPTHSTENCIL = 0x00000002,
        D3DUSAGE_DYNAMIC = 0x00000200,
        D3DUSAGE_NONSECURE = 0x00800000,
        D3DUSAGE_AUTOGENMIPMAP = 0x00000400,
        D3DUSAGE_DMAP = 0x00004000,
        D3DUSAGE_QUERY_LEGACYBUMPMAP = 0x00008000,
        D3DUSAGE_QUERY_SRGBREAD = 0x00010000,
        D3DUSAGE_QUERY_FILTER = 0x00020000,
        D3DUSAGE_QUERY_SRGBWRITE = 0x00040000,
        D3DUSAGE_QUERY_POSTPIXELSHADER_BLENDING = 0x00080000,
        D3DUSAGE_QUERY_VERTEXTEXTURE = 0x00100000,
        D3DUSAGE_QUERY_WRAPANDMIP = 0x00200000,
        D3DUSAGE_WRITEONLY = 0x00000008,
        D3DUSAGE_SOFTWAREPROCESSING = 0x00000010,
        D3DUSAGE_DONOTCLIP = 0x00000020,
        D3DUSAGE_POINTS = 0x00000040,
        D3DUSAGE_RTPATCHES = 0x00000080,
        D3DUSAGE_NPATCHES = 0x00000100,
        D3DUSAGE_TEXTAPI = 0x10000000,
        D3DUSAGE_RESTRICTED_CONTENT = 0x00000800,
        D3DUSAGE_RESTRICT_SHARED_RESOURCE = 0x00002000,
        D3DUSAGE_RESTRICT_SHARED_RESOURCE_DRIVER = 0x00001000,
    }

    public struct D3DVECTOR
    {
        public float x;
        public float y;
        public float z;
    }

    public struct D3DVERTEXBUFFER_DESC
    {
        public D3DFORMAT Format;
        public D3DRESOURCETYPE Type;
        public D3DUSAGE Usage;
        public D3DPOOL Pool;
        public uint Size;
        public uint FVF;
    }

    /// <summary>
    /// Its fields take 2+2+1+1+1+1 = 8 bytes with no padding, so element arrays step by 8 bytes.
    /// Widening any byte field breaks that stride.
    /// </summary>
    public struct D3DVERTEXELEMENT9
    {
        public ushort Stream;
        public ushort Offset;
        public byte Type;
        public byte Method;
        public byte Usage;
        public byte UsageIndex;
    }

    /// <summary>
    /// Four uints and two floats make 24 bytes. The origin and size are unsigned, so negative
    /// positions cannot be expressed.
    /// </summary>
    public struct D3DVIEWPORT9
    {
        public uint X;
        public uint Y;
        public uint Width;
        public uint Height;
        public float MinZ;
        public float MaxZ;
    }

    public struct D3DVOLUME_DESC
    {
        public D3DFORMAT Format;
        public D3DRESOURCETYPE Type;
        public D3DUSAGE Usage;
        public D3DPOOL Pool;
        public uint Width;
        public uint Height;
        public uint Depth;
    }

    /// <summary>
    /// Caps is unsigned and holds bits, while the depth and temp counts are signed ints; each keeps
    /// its 4-byte native slot.
    /// </summary>
    public struct D3DVSHADERCAPS2_0
    {
        public uint Caps;
        public int DynamicFlowControlDepth;
        public int NumTemps;
        public int StaticFlowControlDepth;
    }
}
