using System.Windows;
using System.Windows.Media;

namespace App.Midi
{
    /// <summary>
    /// A mapping control with a title check box and the labels of its mapping.
    /// </summary>
    public partial class MappedControl : ControlBase
    {
        public static readonly DependencyProperty ModoCompactoProperty = DependencyProperty.Register("ModoCompacto", typeof(bool), typeof(MappedControl), new PropertyMetadata(false));

        private int status;

        public MappedControl()
        {
            InitializeComponent();
        }

        public string Titulo
        {
            get { return (string)titleCheckBox.Content; }
            set { titleCheckBox.Content = value; }
        }

        public bool? IsChecked
        {
            get { return titleCheckBox.IsChecked; }
            set { titleCheckBox.IsChecked = value; }
        }

        /// <summary>
        /// Non-zero when the mapped control is also mapped elsewhere; a mark shows it.
        /// </summary>
        public int Status
        {
            get { return status; }
            set
            {
                status = value;
                statusMark.Visibility = status != 0 ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// The mapping labels switch to their compact layout with this flag.
        /// </summary>
        public bool ModoCompacto
        {
            get { return (bool)GetValue(ModoCompactoProperty); }
            set
            {
                SetValue(ModoCompactoProperty, value);
                mappingPanel.ModoCompacto = value;
            }
        }

        public void SetHighlight(bool highlight)
        {
            highlightBorder.BorderBrush = highlight ? SystemColors.HighlightBrush : null;
        }

        /// <summary>
        /// The labels show the mapping after the colour is applied.
        /// </summary>
        public override void ApplyColor(Color color)
        {
            base.ApplyColor(color);
            mappingPanel.Mapeado = Mapping;
        }
    }
}
