/*
 * Swaps the lower SNMP settings panels between the v1/v2 layout and the v3 layout according to the
 * view model's ShowSnmpV3Settings flag. MainFeature_Loaded caches the view model, records the
 * current flag in two remembered states and sizes the panels directly, with no animation. After
 * that, when a watched panel's IsVisible changes, its handler calls an animate method. That method
 * compares the flag with its remembered state, returns if nothing changed, and otherwise starts
 * show or hide storyboards on the affected areas.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using QPBEditor.ViewModels;

namespace QPBEditor.Views
{
    public partial class SnmpSettingsWindow : ViewModelCancellableWindowQPB
    {
        public SnmpSettingsWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Full height of a shown area. It is set directly on load and passed, truncated to int, to
        /// the show and hide storyboard factories.
        /// </summary>
        private double _stackPanelHeight = 413;
        /// <summary>
        /// Stays null when the DataContext is not a SnmpSettingsWindowViewModel, which makes both
        /// animate methods return at once.
        /// </summary>
        private SnmpSettingsWindowViewModel? ViewDataContext;
        /// <summary>
        /// Holds only the most recently started storyboard; in AnimateShowHide2 it is overwritten
        /// while the first storyboard is still running.
        /// </summary>
        private Storyboard? ShowHideStoryBoard;
        /// <summary>
        /// Last applied "v1/v2 shown" state, which is the negated flag; used to skip repeated
        /// IsVisibleChanged calls.
        /// </summary>
        private bool visibilityPrevValue1;
        /// <summary>
        /// Last applied value of ShowSnmpV3Settings for the v3 areas.
        /// </summary>
        private bool visibilityPrevValue2;

        private void AnimateShowHide1()
        {
            if (ViewDataContext is null) { return; }

            // Compared with the negated flag. For example, if the flag turns true while this holds
            // true, false differs from true and the hide runs; a later event with the flag
            // unchanged returns here.
            if (visibilityPrevValue1 == !ViewDataContext.ShowSnmpV3Settings) { return; }
            visibilityPrevValue1 = !ViewDataContext.ShowSnmpV3Settings;

            if (!ViewDataContext.ShowSnmpV3Settings)
            {
                // Made visible before the grow animation so the area renders while it grows.
                SnmpV1V2LowerLeftControlsArea.Visibility = Visibility.Visible;
                // Passing null removes any height animation still held on the area, so the new
                // storyboard does not compete with an earlier one.
                SnmpV1V2LowerLeftControlsArea.BeginAnimation(HeightProperty, null);
                ShowHideStoryBoard = VALLANOR.V4PrinterExtension.Utility.AnimationResources.CreateShowStoryBoard((int)_stackPanelHeight);
            }
            else if (ViewDataContext.ShowSnmpV3Settings)
            {
                SnmpV1V2LowerLeftControlsArea.BeginAnimation(HeightProperty, null);
                ShowHideStoryBoard = VALLANOR.V4PrinterExtension.Utility.AnimationResources.CreateHideStoryBoard((int)_stackPanelHeight);
            }

            Storyboard.SetTarget(ShowHideStoryBoard, SnmpV1V2LowerLeftControlsArea);
            ShowHideStoryBoard.Begin();
        }

        private void AnimateShowHide2()
        {
            if (ViewDataContext is null) { return; }

            // Same repeat guard as in AnimateShowHide1, but tracking the flag itself rather than
            // its negation.
            if (visibilityPrevValue2 == ViewDataContext.ShowSnmpV3Settings) { return; }
            visibilityPrevValue2 = ViewDataContext.ShowSnmpV3Settings;

            if (ViewDataContext.ShowSnmpV3Settings)
            {
                SnmpV3LowerLeftControlsArea.Visibility = Visibility.Visible;
                SnmpV3LowerLeftControlsArea.BeginAnimation(HeightProperty, null);
                ShowHideStoryBoard = VALLANOR.V4PrinterExtension.Utility.AnimationResources.CreateShowStoryBoard((int)_stackPanelHeight);
            }
            else if (!ViewDataContext.ShowSnmpV3Settings)
            {
                SnmpV3LowerLeftControlsArea.BeginAnimation(HeightProperty, null);
                ShowHideStoryBoard = VALLANOR.V4PrinterExtension.Utility.AnimationResources.CreateHideStoryBoard((int)_stackPanelHeight);
            }

            Storyboard.SetTarget(ShowHideStoryBoard, SnmpV3LowerLeftControlsArea);
            ShowHideStoryBoard.Begin();

            // The right v3 area gets the same show or hide as the left one; only the left area's
            // IsVisibleChanged is handled, so the right area is driven from here.
            if (ViewDataContext.ShowSnmpV3Settings)
            {
                SnmpV3LowerRightControlsArea.Visibility = System.Windows.Visibility.Visible;
                SnmpV3LowerRightControlsArea.BeginAnimation(HeightProperty, null);
                ShowHideStoryBoard = VALLANOR.V4PrinterExtension.Utility.AnimationResources.CreateShowStoryBoard((int)_stackPanelHeight);
            }
            else if (!ViewDataContext.ShowSnmpV3Settings)
            {
                SnmpV3LowerRightControlsArea.BeginAnimation(HeightProperty, null);
                ShowHideStoryBoard = VALLANOR.V4PrinterExtension.Utility.AnimationResources.CreateHideStoryBoard((int)_stackPanelHeight);
            }

            Storyboard.SetTarget(ShowHideStoryBoard, SnmpV3LowerRightControlsArea);
            ShowHideStoryBoard.Begin();
        }


        private void SnmpV1V2LowerLeftControlsArea_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            AnimateShowHide1();
        }

        private void SnmpV3LowerLeftControlsArea_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            AnimateShowHide2();
        }

        private void MainFeature_Loaded(object sender, RoutedEventArgs e)
        {
            ViewDataContext = DataContext as SnmpSettingsWindowViewModel;
            if (ViewDataContext is null) { return; }
            // Seeding both remembered states with the current flag makes the first
            // IsVisibleChanged from the initial layout return early instead of replaying an
            // animation.
            visibilityPrevValue1 = !ViewDataContext.ShowSnmpV3Settings;
            visibilityPrevValue2 = ViewDataContext.ShowSnmpV3Settings;

            // The shown side gets opacity 1 and full height, and the other side is set to Hidden
            // with height 0, matching the end states of the storyboards.
            if (ViewDataContext.ShowSnmpV3Settings)
            {
                SnmpV3LowerLeftControlsArea.Visibility = Visibility.Visible;
                SnmpV3LowerLeftControlsArea.Opacity = 1;
                SnmpV3LowerLeftControlsArea.Height = _stackPanelHeight;

                SnmpV1V2LowerLeftControlsArea.Visibility = Visibility.Hidden;
                SnmpV1V2LowerLeftControlsArea.Height = 0;

                SnmpV3LowerRightControlsArea.Visibility = System.Windows.Visibility.Visible;
                SnmpV3LowerRightControlsArea.Opacity = 1;
                SnmpV3LowerRightControlsArea.Height = _stackPanelHeight;
            }
            else
            {
                SnmpV1V2LowerLeftControlsArea.Visibility = Visibility.Visible;
                SnmpV1V2LowerLeftControlsArea.Opacity = 1;
                SnmpV1V2LowerLeftControlsArea.Height = _stackPanelHeight;

                SnmpV3LowerLeftControlsArea.Visibility = Visibility.Hidden;
                SnmpV3LowerLeftControlsArea.Height = 0;

                SnmpV3LowerRightControlsArea.Visibility = System.Windows.Visibility.Hidden;
                SnmpV3LowerRightControlsArea.Height = 0;
            }
        }
    }
}
