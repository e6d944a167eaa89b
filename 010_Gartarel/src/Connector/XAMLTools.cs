using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace Gartarel.Connector
{
    public class XAMLTools
    {
        /// <summary>
        ///     Some controls should not be visible on program start
        /// </summary>
        public static void HideControl(FrameworkElement element)
        {
            element.Visibility = Visibility.Hidden;
            // Opacity 0 is the state a fade-in starts from and a fade-out ends in.
            element.Opacity = 0;
        }

        /// <summary>
        ///     Fade in or fade out a Framework Element such as a Grid or an Image
        /// </summary>
        /// <param name="fadeIn">True is fade in, False is Fade Out</param>
        /// <param name="element">Framework Element For Example, Form, Image, Control, Panel...</param>
        /// <param name="hideAfterFadeOut">Hide the element once the fade out has completed</param>
        public static void FadeControl(bool fadeIn, FrameworkElement element, bool hideAfterFadeOut = false)
        {
            var sb = new Storyboard();
            var duration = new TimeSpan(0, 0, 1);

            var animation = new DoubleAnimation();

            if (fadeIn)
            {
                //Change visibility before current storyboard animation change the opacity
                element.Visibility = Visibility.Visible;

                animation.From = 0;
                animation.To = 1;
            }
            else //Fade Out
            {
                // Fade-out lasts 300 ms and fade-in lasts 1 s.
                duration = new TimeSpan(0, 0, 0, 0, 300);

                animation.From = 1;
                animation.To = 0;

                //Hide the element only when the storyboard has completed
                if (hideAfterFadeOut)
                    animation.Completed += (s, e) => { element.Visibility = Visibility.Hidden; };
            }

            animation.Duration = new Duration(duration);
            Storyboard.SetTarget(animation, element);
            Storyboard.SetTargetProperty(animation, new PropertyPath(UIElement.OpacityProperty));

            sb.Children.Add(animation);
            // This must run on the element's UI thread.
            sb.Begin();
        }
    }
}
