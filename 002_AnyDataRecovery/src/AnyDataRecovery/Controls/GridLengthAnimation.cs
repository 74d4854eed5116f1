/*
 * Animates a WPF GridLength from From to To, for example to resize a grid row or column. For each
 * frame, the animation clock calls GetCurrentValue with its progress, which is mapped linearly
 * onto the numbers in From and To. The result always takes its unit from UnitType.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace AnyDataRecovery.Controls {
    public class GridLengthAnimation : AnimationTimeline {
        static GridLengthAnimation() {
            FromProperty = DependencyProperty.Register("From", typeof(GridLength), typeof(GridLengthAnimation), new PropertyMetadata(new GridLength()));
            ToProperty = DependencyProperty.Register("To", typeof(GridLength), typeof(GridLengthAnimation), new PropertyMetadata(new GridLength()));
            // Defaults to Star, so pixel values in From and To still produce star sizes unless
            // UnitType is set.
            UnitTypeProperty = DependencyProperty.Register("UnitType", typeof(GridUnitType), typeof(GridLengthAnimation), new PropertyMetadata(GridUnitType.Star));
        }

        public GridLength From {
            get { return (GridLength)GetValue(FromProperty); }
            set { SetValue(FromProperty, value); }
        }

        public GridLength To {
            get { return (GridLength)GetValue(ToProperty); }
            set { SetValue(ToProperty, value); }
        }

        public GridUnitType UnitType {
            get { return (GridUnitType)GetValue(UnitTypeProperty); }
            set { SetValue(UnitTypeProperty, value); }
        }

        /// <summary>
        /// Only the numbers in From and To are used. Their units and the supplied origin and
        /// destination values are ignored.
        /// </summary>
        public override object GetCurrentValue(object defaultOriginValue, object defaultDestinationValue, AnimationClock animationClock) {
            double fromVal = From.Value;
            double toVal = To.Value;
            if (fromVal > toVal) {
                // With From 200, To 100 and progress 0.25, this gives 0.75 × 100 + 100 = 175.
                return new GridLength((1.0 - animationClock.CurrentProgress.Value) * (fromVal - toVal) + toVal, UnitType);
            } else {
                return new GridLength(animationClock.CurrentProgress.Value * (toVal - fromVal) + fromVal, UnitType);
            }
        }

        protected override Freezable CreateInstanceCore() {
            return new GridLengthAnimation();
        }

        /// <summary>
        /// Restricts this animation to GridLength properties.
        /// </summary>
        public override Type TargetPropertyType {
            get {
                return typeof(GridLength);
            }
        }

        public static readonly DependencyProperty FromProperty;
        public static readonly DependencyProperty ToProperty;
        public static readonly DependencyProperty UnitTypeProperty;
    }
}
