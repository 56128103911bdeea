using System.Linq;

namespace App.Midi
{
    /// <summary>
    /// The routing window: RoutingWindowBase with its controls laid out in XAML and handed to the base
    /// through InitializeControls before the window loads.
    /// </summary>
    public partial class RoutingWindow : RoutingWindowBase
    {
        /// <summary>
        /// The workspace windows that the mapped actions drive; created when routing starts.
        /// </summary>
        private MidiWorkspace workspace;

        public RoutingWindow(bool readOnly = false)
            : base(readOnly)
        {
            InitializeComponent();

            InitializeControls(
                typeof(RoutingWindow),
                MainRibbon,
                AppMenu,
                ExitMenuItem,
                MainTab,
                ConfigurationGroup,
                ConfigurationButton,
                ChannelGroup,
                FirstChannelToggle,
                SecondChannelToggle,
                HelpGroup,
                LogButton,
                LicenseButton,
                Banner,
                ConfigurationLabel,
                ConfigurationComboBox,
                ControllerGroupBox,
                InputHeaderLabel,
                OutputHeaderLabel,
                LabelBorder0,
                LabelBorder1,
                LabelBorder2,
                LabelBorder3,
                LabelBorder4,
                ControllerLabel0,
                ControllerLabel1,
                ControllerLabel2,
                ControllerLabel3,
                ControllerLabel4,
                InputBorder0,
                InputBorder1,
                InputBorder2,
                InputBorder3,
                InputBorder4,
                InputComboBox0,
                InputComboBox1,
                InputComboBox2,
                InputComboBox3,
                InputComboBox4,
                OutputBorder0,
                OutputBorder1,
                OutputBorder2,
                OutputBorder3,
                OutputBorder4,
                OutputComboBox0,
                OutputComboBox1,
                OutputComboBox2,
                OutputComboBox3,
                OutputComboBox4,
                StartButton,
                StopButton);
        }

        /// <summary>
        /// The workspace watches the host's value controls in the mode in which its Load starts
        /// the monitor. Pickup (soft takeover) is on when a controller of the configuration has a
        /// profile with soft takeover and no motor faders, the controllers InitializePickupLatches
        /// makes latches for. The host's resources are read for the thumbnails that go to the
        /// companion app.
        /// </summary>
        protected override void OnAfterStart()
        {
            bool pickupEnabled = settings.GetDevicesOfType<Core.Modelo.ControladorMIDI>().Any(controller =>
            {
                ControllerProfile profile = ControllerProfile.FindProfile(controller.Modelo);
                return profile != null && profile.IsSoftTakeover && !controller.FadersMotorizados;
            });
            workspace = new MidiWorkspace(settings, inputManager, (ModoMonitoreoObjetos)ConstantTable.GetInt32(7956), pickupEnabled, settings.HabServidorOSCSolvoTraApp);
            workspace.Load();
        }

        protected override void OnMappingMatched(InputDevice device, Core.Modelo.Mapeado mapping, int value, int mappedValue, object state)
        {
            workspace.ProcessMessage(mapping, value, state);
        }

        protected override void Stop()
        {
            if (workspace != null)
            {
                workspace.Stop();
                workspace = null;
            }
            base.Stop();
        }
    }
}
