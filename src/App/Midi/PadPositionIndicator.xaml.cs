/*
 * Moves an indicator element by an offset built from two nullable coordinates and shows or hides
 * it. Every setter and both public methods redraw through UpdateIndicator, where the reset flag
 * alone decides visibility.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace App.Midi
{
    public partial class PadPositionIndicator : UserControl
    {
        private int? positionX;
        private int? positionY;
        /// <summary>
        /// Set only by ResetPosition and cleared only by RefreshState. The coordinate setters leave
        /// it alone, so the indicator stays hidden after a reset until RefreshState runs.
        /// </summary>
        private bool isReset;
        public PadPositionIndicator()
        {
            InitializeComponent();
            // Starts hidden; the first redraw shows it, since isReset starts false.
            Indicator.Visibility = Visibility.Hidden;
        }

        public void RefreshState()
        {
            isReset = false;
            UpdateIndicator();
        }

        public void ResetPosition()
        {
            isReset = true;
            positionX = null;
            positionY = null;
            UpdateIndicator();
        }

        public int? PositionX
        {
            get { return positionX; }
            set
            {
                positionX = value;
                UpdateIndicator();
            }
        }

        public int? PositionY
        {
            get { return positionY; }
            set
            {
                positionY = value;
                UpdateIndicator();
            }
        }

        /// <summary>
        /// Shows the light at the held position, counted from the bottom left corner (y grows
        /// upwards as negative values), and hides it after a reset.
        /// </summary>
        private void UpdateIndicator()
        {
            // A null coordinate counts as 0, so setting only PositionX to 5 shifts the indicator 5
            // units right with no vertical move.
            Indicator.RenderTransform = new TranslateTransform(positionX.GetValueOrDefault(), positionY.GetValueOrDefault());
            Indicator.Visibility = isReset ? Visibility.Hidden : Visibility.Visible;
        }
    }
}
