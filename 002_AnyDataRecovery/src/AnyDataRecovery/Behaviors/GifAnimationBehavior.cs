/*
 * Attached properties that let XAML switch on GIF playback for an Image through the
 * XamlAnimatedGif library. When EnableAnimation becomes true, the change callback hooks an error
 * handler. It then re-applies the source URI already held by AnimationBehavior if that URI points
 * at an existing local file, and turns on auto-play.
 */
using System;
using System.IO;
using System.Windows;
using XamlAnimatedGif;

namespace AnyDataRecovery.Behaviors
{
	public static class GifAnimationBehavior
	{
		/// <summary>
		/// Stores a string with a default of null and has no change callback, so setting it starts
		/// nothing by itself.
		/// </summary>
		public static readonly DependencyProperty GifSourceProperty
			= DependencyProperty.RegisterAttached("GifSource", typeof(string), typeof(GifAnimationBehavior), new PropertyMetadata(null));

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static string GetGifSource(DependencyObject obj)
		{
			return (string)obj.GetValue(GifSourceProperty);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static void SetGifSource(DependencyObject obj, string value)
		{
			obj.SetValue(GifSourceProperty, value);
		}

		public static readonly DependencyProperty EnableAnimationProperty =
			DependencyProperty.RegisterAttached("EnableAnimation", typeof(bool), typeof(GifAnimationBehavior),
				new PropertyMetadata(false, OnEnableAnimationChanged));

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static bool GetEnableAnimation(DependencyObject obj)
		{
			return (bool)obj.GetValue(EnableAnimationProperty);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static void SetEnableAnimation(DependencyObject obj, bool value)
		{
			obj.SetValue(EnableAnimationProperty, value);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static void OnEnableAnimationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// Anything other than an Image is ignored, and a change back to false leaves the
			// current animation state as it is.
			var img = d as System.Windows.Controls.Image;
			if (img == null)				
				return;

			if ((bool)e.NewValue)
			{
				// Errors are only written to the console, and each switch to true adds one more
				// handler.
				AnimationBehavior.AddErrorHandler(img, (sender, args) =>
				{
					Console.WriteLine(args.Exception);
				});

				var source = AnimationBehavior.GetSourceUri(img);

				// The same URI is re-assigned only when it is set and names a file that exists on
				// disk; otherwise the current source is left alone.
				if (source != null && File.Exists(source.LocalPath))						
					AnimationBehavior.SetSourceUri(img, source);

				AnimationBehavior.SetIsAutoPlay(img, true);
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static void imageControl_Loaded(object sender, RoutedEventArgs e)
		{
		}
	}
}
