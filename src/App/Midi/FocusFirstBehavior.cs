using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace App.Midi
{
    //
    // Summary:
    //     Moves the keyboard focus to the first element of a control once it is loaded,
    //     when the FocusFirstBehavior.FocusFirst attached property is set to true.
    internal static class FocusFirstBehavior
    {
        //
        // Summary:
        //     Identifies the FocusFirstBehavior.FocusFirst attached property.
        public static readonly DependencyProperty FocusFirstProperty;

        /// <summary>
        /// The property is registered here rather than in a field initializer, so it exists before
        /// any getter, setter or callback runs.
        /// </summary>
        static FocusFirstBehavior()
        {
            FocusFirstBehavior.FocusFirstProperty = DependencyProperty.RegisterAttached("FocusFirst", typeof(bool), typeof(FocusFirstBehavior), new PropertyMetadata(false, new PropertyChangedCallback(OnFocusFirstChanged)));
        }

        //
        // Summary:
        //     Gets the value of the FocusFirstBehavior.FocusFirst attached property.
        //
        // Parameters:
        //   target:
        //     The target object.
        //
        // Returns:
        //     The FocusFirstBehavior.FocusFirst value for target.
        public static bool GetFocusFirst(Control target)
        {
            return (bool)target.GetValue(FocusFirstBehavior.FocusFirstProperty);
        }

        //
        // Summary:
        //     Sets the FocusFirstBehavior.FocusFirst attached property.
        //
        // Parameters:
        //   target:
        //     The target object.
        //
        //   value:
        //     The new value to set the FocusFirstBehavior.FocusFirst property to.
        public static void SetFocusFirst(Control target, bool value)
        {
            target.SetValue(FocusFirstBehavior.FocusFirstProperty, value);
        }

        private static void OnFocusFirstChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            // Each handler gets its own context object holding the control, so several controls
            // can use the flag at once without sharing state.
            FocusCallbackContext context = new FocusCallbackContext();
            context.Target = dependencyObject as Control;
            // Non-Control targets and non-bool values are ignored without an error.
            if (context.Target == null || !(e.NewValue is bool))
            {
                return;
            }
            if ((bool)e.NewValue)
            {
                // The handler is never removed, so it runs on every Loaded event, and setting the
                // flag to true again adds one more handler each time; it moves the focus only
                // while the flag is still true.
                context.Target.Loaded += new RoutedEventHandler(context.MoveFocusOnLoaded);
            }
        }

        private sealed class FocusCallbackContext
        {
            public Control Target;

            internal void MoveFocusOnLoaded(object sender, RoutedEventArgs e)
            {
                // First asks for the first focusable element inside the control's tab order, not
                // the control itself.
                if (FocusFirstBehavior.GetFocusFirst(Target))
                    Target.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
            }
        }
    }
}
