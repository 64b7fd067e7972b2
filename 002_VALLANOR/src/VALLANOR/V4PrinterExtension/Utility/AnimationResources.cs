/*
 * Builds WPF storyboards that slide an element open or closed by animating its Height between 0
 * and a given pixel value while fading its Opacity. Each call returns a new Storyboard with two
 * key-frame timelines, one for Height and one for Opacity, both starting at time 0 and ending by
 * 0.5 seconds. Neither storyboard names a target element, so the element they act on comes from
 * how the caller begins them.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;

/// <summary>
/// Namespace for Utility Objects: Util
/// </summary>
namespace VALLANOR.V4PrinterExtension.Utility
{
    /// <summary>
    /// This is the AnimationResource class for Animation 
    /// </summary>
    public class AnimationResources
    {
        /// <summary>
        /// 60 Pixel
        /// </summary>
        public const int DefaultDesiredHeight = 60;

        /// <summary>
        /// Create the ShowStoryBoard
        /// </summary>
        /// <param name="DesiredHeight">Desired Height</param>
        /// <returns>Storyboard</returns>
        public static Storyboard CreateShowStoryBoard(int DesiredHeight = DefaultDesiredHeight)
        {
            // Generate the Moving Animation part
            Storyboard storyAnimate = new Storyboard();
            // Height timeline: a linear frame pins the start value at 0, then an ease-out frame
            // reaches DesiredHeight at 0.3 seconds.
            DoubleAnimationUsingKeyFrames movingStoryAnimate = new DoubleAnimationUsingKeyFrames();
            LinearDoubleKeyFrame movingStartKeyFrame = new LinearDoubleKeyFrame();
            movingStartKeyFrame.Value = 0;
            movingStartKeyFrame.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0));
            movingStoryAnimate.KeyFrames.Add(movingStartKeyFrame);
            EasingDoubleKeyFrame movingEndKeyFrame = new EasingDoubleKeyFrame();
            movingEndKeyFrame.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.3));
            movingEndKeyFrame.Value = DesiredHeight;
            // An easing frame shapes the segment from the previous frame; with cubic ease-out,
            // progress p maps to 1-(1-p)^3, so for the default 60 at 0.15 seconds (p = 0.5) the
            // height is already 52.5.
            movingEndKeyFrame.EasingFunction = new CubicEase();
            (movingEndKeyFrame.EasingFunction as CubicEase).EasingMode = EasingMode.EaseOut;
            movingStoryAnimate.KeyFrames.Add(movingEndKeyFrame);

            // The path names FrameworkElement.Height, so the element the storyboard runs on must
            // carry that property.
            Storyboard.SetTargetProperty(movingStoryAnimate, new System.Windows.PropertyPath(FrameworkElement.HeightProperty));
            storyAnimate.Children.Add(movingStoryAnimate);

            // Generate the Opacity Show Animation
            DoubleAnimationUsingKeyFrames opacityStoryAnimate = new DoubleAnimationUsingKeyFrames();
            // Opacity timeline: two frames both at 0 hold the element invisible from 0 to 0.2
            // seconds, when its height is already about 58 of 60, and only then does it ease up to
            // 1 by 0.5 seconds.
            LinearDoubleKeyFrame opacityStartKeyFrame = new LinearDoubleKeyFrame();
            opacityStartKeyFrame.Value = 0;
            opacityStartKeyFrame.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0));
            opacityStoryAnimate.KeyFrames.Add(opacityStartKeyFrame);
            LinearDoubleKeyFrame opacityDelayKeyFrame = new LinearDoubleKeyFrame();
            opacityDelayKeyFrame.Value = 0;
            opacityDelayKeyFrame.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.2));
            opacityStoryAnimate.KeyFrames.Add(opacityDelayKeyFrame);
            EasingDoubleKeyFrame opacityEndKeyFrame = new EasingDoubleKeyFrame();
            opacityEndKeyFrame.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.5));
            opacityEndKeyFrame.Value = 1;
            opacityEndKeyFrame.EasingFunction = new CubicEase();
            (opacityEndKeyFrame.EasingFunction as CubicEase).EasingMode = EasingMode.EaseOut;
            opacityStoryAnimate.KeyFrames.Add(opacityEndKeyFrame);

            Storyboard.SetTargetProperty(opacityStoryAnimate, new System.Windows.PropertyPath(UIElement.OpacityProperty));
            storyAnimate.Children.Add(opacityStoryAnimate);

            // The storyboard lasts 0.5 seconds, the end of its longest timeline; with the default
            // HoldEnd fill the element keeps height DesiredHeight and opacity 1 afterwards.
            return storyAnimate;
        }

        /// <summary>
        /// Create the HideStoryBoard
        /// </summary>
        /// <param name="DesiredHeight">Desired Height</param>
        /// <returns>Storyboard</returns>
        public static Storyboard CreateHideStoryBoard(int DesiredHeight = DefaultDesiredHeight)
        {
            // Generaet the moveAnimate part
            Storyboard storyAnimate = new Storyboard();
            // Mirror of the show animation: Height starts at DesiredHeight and eases to 0 over 0.5
            // seconds, longer than the 0.3 seconds used to open; at 0.25 seconds (p = 0.5) the
            // default 60 has dropped to 7.5.
            DoubleAnimationUsingKeyFrames movingStoryAnimate = new DoubleAnimationUsingKeyFrames();
            LinearDoubleKeyFrame movingStartKeyFrame = new LinearDoubleKeyFrame();
            movingStartKeyFrame.Value = DesiredHeight;
            movingStartKeyFrame.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0));
            movingStoryAnimate.KeyFrames.Add(movingStartKeyFrame);
            EasingDoubleKeyFrame movingEndKeyFrame = new EasingDoubleKeyFrame();
            movingEndKeyFrame.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.5));
            movingEndKeyFrame.Value = 0;
            movingEndKeyFrame.EasingFunction = new CubicEase();
            (movingEndKeyFrame.EasingFunction as CubicEase).EasingMode = EasingMode.EaseOut;
            movingStoryAnimate.KeyFrames.Add(movingEndKeyFrame);

            Storyboard.SetTargetProperty(movingStoryAnimate, new System.Windows.PropertyPath(FrameworkElement.HeightProperty));
            storyAnimate.Children.Add(movingStoryAnimate);

            // Generate the moveAnimate opacity part
            DoubleAnimationUsingKeyFrames opacityStoryAnimate = new DoubleAnimationUsingKeyFrames();
            // Opacity falls from 1 to 0 within the first 0.1 seconds, so the element is invisible
            // for most of the collapse, the reverse of the show order where fading in comes last.
            LinearDoubleKeyFrame opacityStartKeyFrame = new LinearDoubleKeyFrame();
            opacityStartKeyFrame.Value = 1;
            opacityStartKeyFrame.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0));
            opacityStoryAnimate.KeyFrames.Add(opacityStartKeyFrame);
            EasingDoubleKeyFrame opacityEndKeyFrame = new EasingDoubleKeyFrame();
            opacityEndKeyFrame.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.1));
            opacityEndKeyFrame.Value = 0;
            opacityEndKeyFrame.EasingFunction = new CubicEase();
            (opacityEndKeyFrame.EasingFunction as CubicEase).EasingMode = EasingMode.EaseOut;
            opacityStoryAnimate.KeyFrames.Add(opacityEndKeyFrame);

            Storyboard.SetTargetProperty(opacityStoryAnimate, new System.Windows.PropertyPath(UIElement.OpacityProperty));
            storyAnimate.Children.Add(opacityStoryAnimate);

            return storyAnimate;
        }
    }
}
