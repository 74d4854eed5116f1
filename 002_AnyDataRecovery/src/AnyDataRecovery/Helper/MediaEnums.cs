/*
 * Playback commands, the audio-or-video kind and bitmap formats; AVCmd is sbyte-backed and AVType
 * is byte-backed.
 */
namespace AnyDataRecovery.Helper
{
    public enum AVCmd : sbyte
    {
        OpenFile,
        Play,
        Pause,
        Resume,
        Seek,
        Stop,
        Close,
        Volume
    }

    public enum AVType : byte
    {
        Audio,
        Video
    }

    public enum BitmapFormat
    {
        Png,
        Jpg,
        Bmp
    }
}
