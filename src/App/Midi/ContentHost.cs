using System;
using System.Windows.Controls;
using App.Midi;

/// <summary>
/// A slot that shows one mapping control of a device and keeps the state of its mapping.
/// </summary>
public class ContentHost : ContentControl
{
    private ControlBase control;
    private JoystickControl joystick = new JoystickControl();

    /// <summary>
    /// Raised when the hosted control is replaced.
    /// </summary>
    public event EventHandler Change;

    public AssignmentState State { get; set; }

    public TipoBoton ButtonType { get; set; }

    /// <summary>
    /// The hosted control, shown as the content of the slot.
    /// </summary>
    public ControlBase Control
    {
        get { return control; }
        set
        {
            control = value;
            Content = value;
            if (Change != null)
            {
                Change(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// The axis controls of a directional joystick slot.
    /// </summary>
    public JoystickControl Joystick
    {
        get { return joystick; }
    }

    public class JoystickControl
    {
        private JoystickAxes axes = new JoystickAxes();

        public JoystickAxes Axes
        {
            get { return axes; }
        }
    }

    public class JoystickAxes
    {
        public ControlBase Horizontal { get; set; }

        public ControlBase Vertical { get; set; }
    }
}
