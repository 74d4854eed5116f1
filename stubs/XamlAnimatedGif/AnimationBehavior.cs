// Stand-in for XamlAnimatedGif's AnimationBehavior: the attached SourceUri and IsAutoPlay and the Error event that
// GifAnimationBehavior calls. The GIF's frames are decoded by WPF's GifBitmapDecoder, drawn onto one canvas in turn and played
// on the Image's Source with each frame's own delay, for ever.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace XamlAnimatedGif
{
    public delegate void AnimationErrorEventHandler(DependencyObject d, AnimationErrorEventArgs e);

    public class AnimationErrorEventArgs : RoutedEventArgs
    {
        public AnimationErrorEventArgs(object source, Exception exception) : base(AnimationBehavior.ErrorEvent, source)
        {
            Exception = exception;
        }

        public Exception Exception { get; }
    }

    public static class AnimationBehavior
    {
        public static readonly RoutedEvent ErrorEvent = EventManager.RegisterRoutedEvent("Error", RoutingStrategy.Bubble,
            typeof(AnimationErrorEventHandler), typeof(AnimationBehavior));

        public static readonly DependencyProperty SourceUriProperty = DependencyProperty.RegisterAttached("SourceUri", typeof(Uri),
            typeof(AnimationBehavior), new PropertyMetadata(null, OnChanged));

        public static readonly DependencyProperty IsAutoPlayProperty = DependencyProperty.RegisterAttached("IsAutoPlay", typeof(bool),
            typeof(AnimationBehavior), new PropertyMetadata(true, OnChanged));

        public static void AddErrorHandler(DependencyObject d, AnimationErrorEventHandler handler)
        {
            (d as UIElement)?.AddHandler(ErrorEvent, handler);
        }

        public static Uri GetSourceUri(Image image) => (Uri)image.GetValue(SourceUriProperty);

        public static void SetSourceUri(Image image, Uri value) => image.SetValue(SourceUriProperty, value);

        public static bool GetIsAutoPlay(DependencyObject obj) => (bool)obj.GetValue(IsAutoPlayProperty);

        public static void SetIsAutoPlay(DependencyObject obj, bool value) => obj.SetValue(IsAutoPlayProperty, value);

        private static void OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var image = d as Image;
            if (image == null)
                return;
            image.BeginAnimation(Image.SourceProperty, null);
            var uri = GetSourceUri(image);
            if (uri == null)
                return;
            try
            {
                var decoder = new GifBitmapDecoder(uri, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
                var frames = ComposeFrames(decoder, out var delays);
                image.Source = frames[0];
                if (frames.Length < 2 || !GetIsAutoPlay(image))
                    return;
                var animation = new ObjectAnimationUsingKeyFrames { RepeatBehavior = RepeatBehavior.Forever };
                var time = TimeSpan.Zero;
                for (int i = 0; i < frames.Length; i++)
                {
                    animation.KeyFrames.Add(new DiscreteObjectKeyFrame(frames[i], KeyTime.FromTimeSpan(time)));
                    time += delays[i];
                }
                animation.Duration = time;
                image.BeginAnimation(Image.SourceProperty, animation);
            }
            catch (Exception ex)
            {
                image.RaiseEvent(new AnimationErrorEventArgs(image, ex));
            }
        }

        /// <summary>Each frame drawn at its offset over what the earlier frames left (disposal 2 clears the frame's area).</summary>
        private static BitmapSource[] ComposeFrames(GifBitmapDecoder decoder, out TimeSpan[] delays)
        {
            int width = ReadShort(decoder.Metadata, "/logscrdesc/Width", decoder.Frames[0].PixelWidth);
            int height = ReadShort(decoder.Metadata, "/logscrdesc/Height", decoder.Frames[0].PixelHeight);
            var frames = new BitmapSource[decoder.Frames.Count];
            delays = new TimeSpan[frames.Length];
            BitmapSource previous = null;
            for (int i = 0; i < frames.Length; i++)
            {
                var frame = decoder.Frames[i];
                var meta = frame.Metadata as BitmapMetadata;
                var rect = new Rect(ReadShort(meta, "/imgdesc/Left", 0), ReadShort(meta, "/imgdesc/Top", 0), frame.PixelWidth, frame.PixelHeight);
                int delay = ReadShort(meta, "/grctlext/Delay", 10);
                delays[i] = TimeSpan.FromMilliseconds((delay <= 1 ? 10 : delay) * 10);
                var visual = new DrawingVisual();
                using (var dc = visual.RenderOpen())
                {
                    if (previous != null)
                        dc.DrawImage(previous, new Rect(0, 0, width, height));
                    dc.DrawImage(frame, rect);
                }
                var canvas = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);
                canvas.Render(visual);
                canvas.Freeze();
                frames[i] = canvas;
                previous = canvas;
                if (ReadShort(meta, "/grctlext/Disposal", 0) == 2)
                {
                    var cleared = new DrawingVisual();
                    using (var dc = cleared.RenderOpen())
                    {
                        dc.PushClip(new CombinedGeometry(GeometryCombineMode.Exclude, new RectangleGeometry(new Rect(0, 0, width, height)), new RectangleGeometry(rect)));
                        dc.DrawImage(canvas, new Rect(0, 0, width, height));
                    }
                    var next = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);
                    next.Render(cleared);
                    next.Freeze();
                    previous = next;
                }
            }
            return frames;
        }

        private static int ReadShort(BitmapMetadata metadata, string query, int fallback)
        {
            try
            {
                var value = metadata?.GetQuery(query);
                return value == null ? fallback : Convert.ToInt32(value);
            }
            catch (NotSupportedException)
            {
                return fallback;
            }
        }
    }
}
