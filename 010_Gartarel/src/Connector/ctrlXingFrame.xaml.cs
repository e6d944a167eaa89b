/*
 * Shows one step control at a time inside a grid, sliding and fading it in from the left, and
 * slides and fades the current step out when an error message is shown. The currentControl field
 * links the two paths, so ShowError can animate out whatever ShowStep last added. Clicking the
 * cancel hyperlink raises CancelClicked.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Gartarel.Connector {
    public partial class ctrlXingFrame : UserControl {
        public ctrlXingFrame() {
            InitializeComponent();
        }
        /// <summary>
        /// The step last passed to ShowStep, or null once RemoveExistingControl has started
        /// animating it out.
        /// </summary>
        private Control currentControl;
        #region Event
        public event EventHandler CancelClicked;
        #endregion
        #region Eventhandler
        private void hyperlink_Abbrechen_Click(object sender, RoutedEventArgs e) {
            // Raises the event only when a handler is attached.
            if (CancelClicked != null)
                CancelClicked(this, new EventArgs());
        }
        #endregion
        #region methods
        public void ShowError(string text) { 
            this.RemoveExistingControl();
            this.textBlockError.Text = text;
            this.textBlockError.Visibility = Visibility.Visible;
        }
        internal void ShowStep(UserControl newCtrl) {
            //// Add the new box to the grid containing the contents
            this.gridCurrentStep.Children.Clear();
            // Clearing first drops any earlier step at once, without an exit animation.
            this.gridCurrentStep.Children.Add(newCtrl);

            //// Start the left position of the animation outside the container
            newCtrl.SetValue(Canvas.LeftProperty, (Double)(-this.ActualWidth));

            //// Slide it in to view...
            var ease = new CircleEase {EasingMode = EasingMode.EaseInOut};
            // Animates Canvas.Left from minus the control's own width to 0, so the step enters
            // from the left edge.
            var slide = new DoubleAnimation(0, TimeSpan.FromSeconds(0.5)) {EasingFunction = ease};
            newCtrl.BeginAnimation(Canvas.LeftProperty, slide);

            var fadeIn = new DoubleAnimation(1, TimeSpan.FromSeconds(0.5));
            newCtrl.BeginAnimation(UIElement.OpacityProperty, fadeIn);

            this.currentControl = newCtrl;
        }

        private void RemoveExistingControl() {
            if (this.currentControl != null) {
                // Kept in a local because the field is set to null before the fade's Completed
                // handler runs.
                var oldControl = this.currentControl;
                //// Slide it out of view...
                var ease = new CircleEase {EasingMode = EasingMode.EaseIn};
                var slide = new DoubleAnimation(this.ActualWidth, TimeSpan.FromSeconds(0.5)) {EasingFunction = ease};
                this.currentControl.BeginAnimation(Canvas.LeftProperty, slide);

                // The fade lasts 0.7 s, longer than the 0.5 s slide, so the control is removed
                // from the grid only after both have finished.
                var fadeIn = new DoubleAnimation(0, TimeSpan.FromSeconds(0.7));
                fadeIn.Completed += (s, e) => this.gridCurrentStep.Children.Remove(oldControl);
                this.currentControl.BeginAnimation(UIElement.OpacityProperty, fadeIn);
                this.currentControl = null;
            }
        }
        #endregion
    }
}
