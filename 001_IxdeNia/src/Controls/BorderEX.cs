/*
 * Clips the single child to a geometry from GeometryHelper.GetRoundRectangle, built from the
 * child's RenderSize, BorderThickness and CornerRadius, and rebuilds it before every render. When
 * the child is swapped, the old child gets back the local Clip value saved for it, and the new
 * child's local Clip is recorded.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using IxdeNia.Helpers.Context;

namespace IxdeNia.Controls
{
    public class BorderEX : Border
    {
        private Geometry clipGeometry;
        /// <summary>
        /// Local Clip value the current child had before this border clipped it, as returned by
        /// ReadLocalValue.
        /// </summary>
        private object oldClip;

        protected override void OnRender(DrawingContext dc)
        {
            this.OnApplyChildClip();
            base.OnRender(dc);
        }
        public override UIElement Child
        {
            get
            {
                return base.Child;
            }
            set
            {
                // Assigning the same child again is skipped, so oldClip is not overwritten with
                // the clip this border applied.
                if (Child != value)
                {
                    if (Child != null)
                    {
                        Child.SetValue(UIElement.ClipProperty, this.oldClip);
                    }
                    if (value != null)
                    {
                        this.oldClip = value.ReadLocalValue(UIElement.ClipProperty);
                    }
                    else
                    {
                        this.oldClip = null;
                    }
                    base.Child = value;
                }
            }
        }
        protected virtual void OnApplyChildClip()
        {
            UIElement child = Child;
            if (child != null)
            {
                this.clipGeometry = GeometryHelper.GetRoundRectangle(new Rect(Child.RenderSize), BorderThickness, CornerRadius);
                child.Clip = this.clipGeometry;
            }
        }
    }
}
