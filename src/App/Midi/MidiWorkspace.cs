/*
 * Connects the input devices to controls inside the host application's WPF windows. Load walks
 * every window's visual tree and sorts elements by short type name into value controls, labels,
 * control mappers and named elements. ProcessMessage posts incoming mapped values to the UI
 * thread, where they are written into those controls. A background thread watches channels that
 * devices report as held, and once a channel is released it posts a refresh through
 * ProcessControl, which sends the host's value back to motor faders and OSC targets. A one-second
 * timer sends an OSC snapshot, and Stop detaches what Load attached.
 */
using SolvoTra.TitanOne;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace App.Midi
{
    internal class MidiWorkspace
    {
        private static int reservedIndex;
        private static int reservedCount;
        private static float reservedFactor;
        private static int reservedOffset;
        private static int reservedLimit;
        private static string reservedText;

        /// <summary>
        /// Host value controls in the order the scan met them. A control's position here is the
        /// control index used by GetControlValue, ProcessControl, OnValueControlChanged and
        /// SetFaderValue, so that order must match the numbering in the action names.
        /// </summary>
        private List<object> valueControls;
        /// <summary>
        /// Name labels, sent in SendWorkspaceState by position. In one monitoring mode they are the
        /// slider siblings of valueControls, so they line up with it. Otherwise they are labels
        /// whose text equals one table string.
        /// </summary>
        private List<object> primaryLabels;
        /// <summary>
        /// Unit labels, filled the same way as primaryLabels: slider siblings in one mode, or
        /// labels whose text equals a second table string.
        /// </summary>
        private List<object> secondaryLabels;
        /// <summary>
        /// One mapper for each element of the mapper type. Load also picks two of them by fixed
        /// positions to build the InputMapper.
        /// </summary>
        private List<ControlMapper> controlMappers;
        private InputMapper inputMapper;
        /// <summary>
        /// Elements found by label text, button name or list-item text. OnActionTimerTick looks
        /// them up by action name. Add throws on a repeated key, and Load does not catch it.
        /// </summary>
        private Dictionary<string, object> namedElements;
        private object statusElement;
        /// <summary>
        /// For each group, the text elements found inside it. RegisterElement clears and rebuilds
        /// this list, so only the last group container scanned is kept.
        /// </summary>
        private List<List<DependencyObject>> groupElements;
        /// <summary>
        /// Name and value text blocks from the page that SendWorkspaceState inspects. Each
        /// valueBlock carries a text-changed handler, which must be removed before the list is
        /// cleared.
        /// </summary>
        private List<LabelPair> labelPairs;
        /// <summary>
        /// The grandparent of a marker element. SendWorkspaceState treats its last visual child as
        /// the page currently shown.
        /// </summary>
        private FrameworkElement contentHost;
        /// <summary>
        /// The first window after whose scan the running valueControls count went past the constant
        /// threshold.
        /// </summary>
        private Window hostWindow;
        private WorkspaceWindowTracker workspaceTracker;
        private Core.Modelo.Configuracion configuration;
        private GlobalKeyboardHook keyboardHook;
        /// <summary>
        /// Actions indexed by the digits that QueueActionSequence extracts from a code.
        /// </summary>
        private List<Core.Modelo.Accion> availableActions;
        /// <summary>
        /// A FIFO queue of actions to replay. OnActionTimerTick takes one per tick.
        /// </summary>
        private List<Core.Modelo.Accion> pendingActions;
        private DispatcherTimer actionTimer;
        private ModoMonitoreoObjetos monitorMode;
        private int? pendingSlot;
        private InputManager inputManager;
        private bool pickupEnabled;
        /// <summary>
        /// Latches keyed by formatted action name, only for faders on controllers without motor
        /// faders. It stays null when pickup is off, so every reader checks pickupEnabled first.
        /// </summary>
        private Dictionary<string, PickupLatch> pickupLatches;
        /// <summary>
        /// Maps a device label to the channels seen held since they were last released. The UI
        /// thread fills it in CollectActiveChannels and the monitor thread drains it in
        /// UpdateActiveChannels, both under channelLock.
        /// </summary>
        private Dictionary<string, List<Channel>> activeChannels;
        private object channelLock;
        /// <summary>
        /// The loop condition of MonitorLoop. Load sets it and Stop changes it.
        /// </summary>
        private bool isActive;
        private Thread monitorThread;
        /// <summary>
        /// A resource taken from a window's resources in Load and handed to the
        /// WorkspaceWindowTracker when it is created. Windows are visited in Application.Windows
        /// order, so a tracker made while scanning an earlier window receives whatever this field
        /// holds at that moment.
        /// </summary>
        private object trackerContext;
        private bool useWindowResources;
        private bool oscEnabled;
        /// <summary>
        /// Mappings grouped by action name. ProcessControl finds a control's mappings here by
        /// formatting its index into the same name.
        /// </summary>
        private Dictionary<string, List<Core.Modelo.Mapeado>> mappingsByKey;
        private DispatcherTimer oscTimer;

        /// <summary>
        /// Raised each time an element registered with the workspace tracker fires Loaded. Stop
        /// detaches the forwarding handler.
        /// </summary>
        public event EventHandler<RoutedEventArgs> TrackedElementLoaded;

        /// <summary>
        /// Made by the routing window when it starts, from the configuration it routes and the
        /// input manager that runs its devices. The monitoring mode and the two switches describe
        /// the host's windows and are handed in by the caller. Load must run next.
        /// </summary>
        public MidiWorkspace(Core.Modelo.Configuracion configuration, InputManager inputManager, ModoMonitoreoObjetos monitorMode, bool pickupEnabled, bool useWindowResources)
        {
            this.configuration = configuration;
            this.inputManager = inputManager;
            this.monitorMode = monitorMode;
            this.pickupEnabled = pickupEnabled;
            this.useWindowResources = useWindowResources;
            // Snapshots, labels and thumbnails go to the OSC clients of the companion app.
            oscEnabled = configuration.HabServidorOSCSolvoTraApp;
            // Null when no device is a GlobalKeyboardHook. The mouse-simulation methods restart it
            // only when it is present.
            keyboardHook = inputManager.Devices.OfType<GlobalKeyboardHook>().FirstOrDefault();
            // Mappings are grouped by action name, which is the key ProcessControl builds for a
            // control index.
            mappingsByKey = configuration.DispositivosEntrada.SelectMany(device => device.Mapeados).GroupBy(mapping => mapping.Accion.NombreGUI_CBBox_Actual).ToDictionary(group => group.Key, group => group.ToList());
            channelLock = new object();
            activeChannels = new Dictionary<string, List<Channel>>();
            pendingActions = new List<Core.Modelo.Accion>();
            // Queued actions are replayed one per 100 ms tick, so a sequence of five actions takes
            // about half a second to play.
            actionTimer = new DispatcherTimer();
            actionTimer.Interval = TimeSpan.FromMilliseconds(100);
            actionTimer.Tick += new EventHandler(OnActionTimerTick);
            // While OSC is on, the snapshot in SendWorkspaceState is broadcast once a second.
            oscTimer = new DispatcherTimer();
            oscTimer.Interval = TimeSpan.FromSeconds(1);
            oscTimer.Tick += new EventHandler(OnOscTimerTick);
        }

        /// <summary>
        /// Null until Load finds a window that holds value controls.
        /// </summary>
        public Window HostWindow
        {
            get { return hostWindow; }
        }

        /// <summary>
        /// For each MIDI controller of the matching kind that has motor faders, builds a
        /// channel-to-control map from its fader mappings and hands it to the running device. The
        /// channel is the action's index minus a constant offset, so the same offset must be kept
        /// wherever channels and indices are converted.
        /// </summary>
        private void ApplyFeedbackMappings()
        {
            foreach (Core.Modelo.ControladorMIDI controller in configuration.GetDevicesOfType<Core.Modelo.ControladorMIDI>())
            {
                // Feedback mappings are pushed only to controllers of one kind that report
                // feedback. Devices not present as IMotorFaderFeedback are skipped.
                if ((int)controller.TipoControladorMIDI == ConstantTable.GetInt32(7892) && controller.FadersMotorizados)
                {
                    IMotorFaderFeedback device = inputManager.DevicesByKey[controller.Id] as IMotorFaderFeedback;
                    if (device != null)
                    {
                        // Keeps mappings whose action name contains a slice of the format string,
                        // cut between constant offsets. This matches every action sharing that
                        // literal part of the format, whatever its number.
                        List<Core.Modelo.Mapeado> mappings = controller.Mapeados.Where(mapping => mapping.Accion.NombreGUI_CBBox_Actual.Contains(StringTable.Get(14848).Substring(ConstantTable.GetInt32(26440), StringTable.Get(14848).Length - ConstantTable.GetInt32(26444)))).ToList();
                        Dictionary<Channel, Core.Modelo.ControlMIDI> feedback = new Dictionary<Channel, Core.Modelo.ControlMIDI>();
                        foreach (Core.Modelo.Mapeado mapping in mappings)
                        {
                            // Actions whose name yields no index return null and are left out of
                            // the map.
                            int? slot = mapping.Accion.ObtenerIndice();
                            if (slot.HasValue)
                            {
                                // Dictionary.Add throws if two mappings resolve to the same channel.
                                feedback.Add((Channel)(slot.Value - ConstantTable.GetInt32(7896)), (Core.Modelo.ControlMIDI)mapping.Control);
                            }
                        }
                        // The map is handed over once per device, after all of its mappings have
                        // been collected.
                        device.SetFeedbackMappings(feedback);
                    }
                }
            }
        }

        /// <summary>
        /// controlNumber runs across every fader of every controller in order, and it advances for
        /// motorized faders too even though they get no latch. Latch keys therefore follow the
        /// global fader numbering. For example, if the first controller has n faders, the second
        /// controller's first key uses the start number advanced n times.
        /// </summary>
        private void InitializePickupLatches()
        {
            if (!pickupEnabled)
            {
                return;
            }
            // Each Load builds a new dictionary, so old latch state is dropped.
            pickupLatches = new Dictionary<string, PickupLatch>();
            int controlNumber = ConstantTable.GetInt32(7900);
            List<Core.Modelo.ControladorMIDI> controllers = configuration.GetDevicesOfType<Core.Modelo.ControladorMIDI>();
            for (int i = ConstantTable.GetInt32(7904); i < controllers.Count; i += ConstantTable.GetInt32(7920))
            {
                Core.Modelo.ControladorMIDI controller = controllers[i];
                for (int j = ConstantTable.GetInt32(7908); j < controller.NumeroFaders; j += ConstantTable.GetInt32(7916))
                {
                    if (!controller.FadersMotorizados)
                    {
                        string key = string.Format(StringTable.Get(14848), controlNumber);
                        pickupLatches.Add(key, new PickupLatch());
                    }
                    controlNumber += ConstantTable.GetInt32(7912);
                }
            }
        }

        /// <summary>
        /// Every latch whose takeover window has closed gets isLatched reset from the constant
        /// table and its stored host value cleared. A latch whose window is still open keeps its
        /// state.
        /// </summary>
        private void ResetExpiredLatches()
        {
            if (!pickupEnabled)
            {
                return;
            }
            // The keys are copied to a list before the loop, and each latch is read through
            // TryGetValue.
            foreach (string key in pickupLatches.Keys.ToList())
            {
                PickupLatch latch;
                if (pickupLatches.TryGetValue(key, out latch) && !latch.IsTakeoverWindowOpen())
                {
                    latch.isLatched = ConstantTable.GetInt32(7924) != 0;
                    latch.lastValue = null;
                }
            }
        }

        /// <summary>
        /// Rebuilds every collection before scanning, so the scan fills fresh lists. The scan must
        /// come before ApplyMappings and InputMapper, because both use the mappers it finds.
        /// </summary>
        public void Load()
        {
            valueControls = new List<object>();
            primaryLabels = new List<object>();
            secondaryLabels = new List<object>();
            controlMappers = new List<ControlMapper>();
            namedElements = new Dictionary<string, object>();
            workspaceTracker = null;
            hostWindow = null;
            InitializePickupLatches();
            isActive = ConstantTable.GetInt32(7928) != 0;
            groupElements = new List<List<DependencyObject>>();
            labelPairs = new List<LabelPair>();
            trackerContext = null;
            // With useWindowResources on, windows of two type names are not scanned at all.
            // Reflection reads a field, then its resources object, then a dictionary from it. An
            // existing entry under the table key becomes trackerContext. Otherwise a method on the
            // resources object is called with that key as one argument of a constant-length array.
            foreach (Window window in Application.Current.Windows)
            {
                if (useWindowResources)
                {
                    string typeName = window.GetType().Name;
                    if (typeName == StringTable.Get(34949) || typeName == StringTable.Get(34986))
                    {
                        object field = window.GetType().GetField(StringTable.Get(35051), (BindingFlags)ConstantTable.GetInt32(7932)).GetValue(window);
                        object resources = field.GetType().GetProperty(StringTable.Get(35062)).GetValue(field);
                        IDictionary dictionary = resources.GetType().GetProperty(StringTable.Get(35083)).GetValue(resources) as IDictionary;
                        if (dictionary != null && dictionary.Contains(StringTable.Get(35096)))
                        {
                            trackerContext = dictionary[StringTable.Get(35096)];
                            continue;
                        }
                        MethodInfo method = resources.GetType().GetMethod(StringTable.Get(35127));
                        if (method == null)
                        {
                            continue;
                        }
                        object[] args = new object[ConstantTable.GetInt32(7936)];
                        args[ConstantTable.GetInt32(7940)] = StringTable.Get(35096);
                        trackerContext = method.Invoke(resources, args);
                        continue;
                    }
                }
                // Walks the window's whole visual tree, and RegisterElement sorts each element as
                // it is met.
                ScanElement(window);
                // valueControls accumulates across windows, so the threshold is tested against the
                // total collected so far, not the count from this window alone.
                if (hostWindow == null && valueControls.Count > ConstantTable.GetInt32(7944))
                {
                    hostWindow = window;
                }
            }
            hostWindow.Activate();
            // The configuration's mappings go to all the mappers before each of them is
            // initialized.
            ControlMapper.ApplyMappings(configuration, controlMappers);
            foreach (ControlMapper mapper in controlMappers)
            {
                mapper.Initialize();
            }
            // At least as many mapper elements as the larger of the two constant positions must
            // have been found, or the indexer throws.
            inputMapper = new InputMapper(configuration, controlMappers[ConstantTable.GetInt32(7948)], controlMappers[ConstantTable.GetInt32(7952)]);
            // The monitor thread, the feedback maps and the initial refresh happen only in one
            // monitoring mode.
            if ((int)monitorMode == ConstantTable.GetInt32(7956))
            {
                monitorThread = new Thread(MonitorLoop);
                // Whether the thread is a background thread, which would not keep the process
                // alive, comes from the constant table.
                monitorThread.IsBackground = ConstantTable.GetInt32(7960) != 0;
                monitorThread.Start();
                // The motor faders get their controls before the first refresh sends them the
                // host's values.
                ApplyFeedbackMappings();
                RefreshAllControls();
            }
            if (oscEnabled)
            {
                oscTimer.Start();
            }
        }

        /// <summary>
        /// Hands one mapped action on to the host's value control it names, the scroll managers,
        /// the wheel-delta tracker and the workspace windows shown. Input arrives on the devices'
        /// threads, so the work is posted to the UI thread. Channels touched on the devices are
        /// collected first, so the monitor thread refreshes them once they are released.
        /// </summary>
        public void ProcessMessage(Core.Modelo.Mapeado mapping, int value, object origin)
        {
            // BeginInvoke returns at once, and each message becomes its own dispatcher item. Items
            // run in the order they were posted, so values are applied in arrival order.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Runs before the write, so channels the device reports as held at this moment are
                // recorded while it is still reporting them.
                CollectActiveChannels();
                // Writing a value control that has a change handler attached calls
                // OnValueControlChanged, which sends the new value on through ProcessControl.
                SetFaderValue(mapping, value);
                foreach (ControlMapper mapper in controlMappers)
                {
                    mapper.ProcessMapping(mapping, value);
                }
                inputMapper.RecordSample(mapping, value);
                if (workspaceTracker != null)
                {
                    workspaceTracker.ProcessMessage(mapping, value, origin);
                }
            }));
        }

        /// <summary>
        /// A fader's action names the host's value control by the same format and offset that
        /// ProcessControl uses; the fader's value is scaled from its control's range to the host's
        /// resolution. On a controller without motor faders the pickup latch holds the fader until
        /// it reaches the host's value, and a value set here opens the takeover window, so the
        /// host's echo does not arm the latch again.
        /// </summary>
        private void SetFaderValue(Core.Modelo.Mapeado mapping, int value)
        {
            // Returns without doing anything for non-MIDI controls and for action names that do
            // not parse with the fader format.
            int number;
            Core.Modelo.ControlMIDI midiControl = mapping.Control as Core.Modelo.ControlMIDI;
            if (midiControl == null || !Core.Modelo.Accion.IntentarObtenerNumero(mapping.Accion.NombreGUI_CBBox_Actual, StringTable.Get(14848), out number))
            {
                return;
            }
            // This is the reverse of the offset ProcessControl adds. An action numbered offset + 3
            // writes valueControls[3].
            int index = number - ConstantTable.GetInt32(8144);
            // range is null when either bound is null. The lifted test !(range > 0) then rejects a
            // null range as well as a zero or negative one.
            float? range = midiControl.ValorMax - midiControl.ValorMin;
            if (index < 0 || index >= valueControls.Count || !(range > 0))
            {
                return;
            }
            MidiParameterControl device = FindParameterControl(midiControl);
            PickupLatch latch;
            if (pickupEnabled && device != null && !device.Controller.FadersMotorizados && pickupLatches.TryGetValue(mapping.Accion.NombreGUI_CBBox_Actual, out latch))
            {
                // Every latch with an expired window is reset before this one is tested, so a
                // stale latch compares against a fresh host value.
                ResetExpiredLatches();
                // The host's current value is converted back into the fader's own units, so Update
                // compares like with like.
                latch.lastValue = ComputeControlValue(midiControl, GetControlValue(index));
                latch.Update(value);
                if (latch.isLatched)
                {
                    return;
                }
                latch.CaptureTimestamp();
            }
            // The fader's position is scaled linearly onto the host's resolution. With ValorMin 0
            // and ValorMax 127, a value of 127 writes exactly GetResolution() and 0 writes 0.
            // Convert.ToInt32 rounds a midpoint to the even integer.
            SetControlValue(valueControls[index], Convert.ToInt32((value - midiControl.ValorMin.Value) / range.Value * GetResolution()));
        }

        /// <summary>
        /// Sends the host's current value for each index in the constant range out through
        /// ProcessControl with no endpoint. Every index in that range must exist in valueControls.
        /// </summary>
        private void RefreshAllControls()
        {
            for (int i = ConstantTable.GetInt32(7964); i < ConstantTable.GetInt32(7972); i += ConstantTable.GetInt32(7968))
            {
                int value = GetControlValue(i);
                ProcessControl(i, value, null);
            }
        }

        private void OnOscTimerTick(object sender, EventArgs e)
        {
            // The null endpoint tells the dispatcher to send to all of its targets.
            SendWorkspaceState(null);
        }

        /// <summary>
        /// Builds one packet in a fixed field order: data file path, status, name labels, unit
        /// labels, group selections, page label names and values, then one byte array per workspace
        /// window type. A receiver must read the fields in that order. Any exception, such as an
        /// element the scan never found, ends the method silently without sending.
        /// </summary>
        private void SendWorkspaceState(IPEndPoint endpoint = null)
        {
            try
            {
                OscDispatcher dispatcher = inputManager.Devices.OfType<OscDispatcher>().FirstOrDefault();
                if (dispatcher != null)
                {
                    // Returns early when nothing is listening, so no reflection work is done.
                    if (!dispatcher.HasActiveTargets)
                    {
                        return;
                    }
                    // The address joins two table strings, the second in lower case.
                    MessagePacket packet = dispatcher.CreateMessage(StringTable.Get(18432) + StringTable.Get(17080).ToLower());
                    DefaultActions settings = AppRuntime.Settings as DefaultActions;
                    packet.Write<string>(settings.DataFilePath);
                    int status = Convert.ToInt32(statusElement.GetType().GetProperty(StringTable.Get(35144)).GetValue(statusElement, null));
                    packet.Write<int>(status);
                    for (int i = ConstantTable.GetInt32(7976); i < ConstantTable.GetInt32(7984); i += ConstantTable.GetInt32(7980))
                    {
                        int value = GetControlValue(i);
                        // Each control's value is sent as its own OSC message to the same
                        // endpoint, ahead of the snapshot packet. It is not part of that packet.
                        ProcessControl(i, value, endpoint);
                    }
                    for (int i = ConstantTable.GetInt32(7988); i < ConstantTable.GetInt32(7996); i += ConstantTable.GetInt32(7992))
                    {
                        string text = Convert.ToString(primaryLabels[i].GetType().GetProperty(StringTable.Get(35153)).GetValue(primaryLabels[i], null));
                        packet.Write<string>(text);
                    }
                    for (int i = ConstantTable.GetInt32(8000); i < ConstantTable.GetInt32(8008); i += ConstantTable.GetInt32(8004))
                    {
                        string text = Convert.ToString(secondaryLabels[i].GetType().GetProperty(StringTable.Get(35153)).GetValue(secondaryLabels[i], null));
                        packet.Write<string>(text);
                    }
                    // Each group contributes one string: the trimmed text at a constant position,
                    // or an empty string when the group has too few text elements to reach it.
                    for (int i = ConstantTable.GetInt32(8012); i < ConstantTable.GetInt32(8028); i += ConstantTable.GetInt32(8024))
                    {
                        List<string> texts = new List<string>();
                        foreach (DependencyObject element in groupElements[i])
                        {
                            string text = string.Empty;
                            TextBlock textBlock = element as TextBlock;
                            System.Windows.Controls.Label label = element as System.Windows.Controls.Label;
                            if (textBlock != null)
                            {
                                text = textBlock.Text;
                            }
                            else if (label != null)
                            {
                                text = Convert.ToString(label.Content);
                            }
                            texts.Add(text);
                        }
                        string selected = "";
                        if (texts.Count > ConstantTable.GetInt32(8016))
                        {
                            selected = texts[ConstantTable.GetInt32(8020)].Trim();
                        }
                        packet.Write<string>(selected);
                    }
                    // The last visual child of contentHost is taken as the page currently shown.
                    FrameworkElement page = VisualTreeHelper.GetChild(contentHost, VisualTreeHelper.GetChildrenCount(contentHost) - ConstantTable.GetInt32(8032)) as FrameworkElement;
                    if (page.Name == StringTable.Get(35168))
                    {
                        // The pairs are cached while their first name block is still visible, and
                        // they are rebuilt only when the list is empty or that block has gone out
                        // of view.
                        if (labelPairs.Count == 0 || !labelPairs[ConstantTable.GetInt32(8036)].nameBlock.IsVisible)
                        {
                            // Handlers are removed before Clear, because once the list is empty it
                            // can no longer say which blocks to detach from.
                            RemoveLabelHandlers();
                            labelPairs.Clear();
                            foreach (DependencyObject item in VisualTreeExtensions.FindVisualChildren(VisualTreeExtensions.FindChild(page, StringTable.Get(35187)), StringTable.Get(35210)))
                            {
                                Button button = VisualTreeExtensions.FindChild((FrameworkElement)item, StringTable.Get(35239)) as Button;
                                if (button != null)
                                {
                                    TextBlock nameBlock = VisualTreeExtensions.FindDescendant(button, StringTable.Get(35274)) as TextBlock;
                                    TextBlock valueBlock = VisualTreeExtensions.FindChild((FrameworkElement)item, StringTable.Get(35293)) as TextBlock;
                                    labelPairs.Add(new LabelPair
                                    {
                                        nameBlock = nameBlock,
                                        valueBlock = valueBlock
                                    });
                                    // Text changes on the value block are then pushed out at once
                                    // by OnLabelTextChanged, without waiting for the next
                                    // snapshot.
                                    DependencyPropertyDescriptor.FromProperty(TextBlock.TextProperty, typeof(TextBlock)).AddValueChanged(valueBlock, new EventHandler(OnLabelTextChanged));
                                }
                            }
                        }
                    }
                    else
                    {
                        RemoveLabelHandlers();
                        labelPairs.Clear();
                    }
                    // When too few pairs were found, a constant number of empty strings is written
                    // in their place, so the packet's layout does not change.
                    if (labelPairs.Count >= ConstantTable.GetInt32(8040))
                    {
                        for (int i = ConstantTable.GetInt32(8044); i < ConstantTable.GetInt32(8052); i += ConstantTable.GetInt32(8048))
                        {
                            string text = labelPairs[i].nameBlock.Text.Trim();
                            packet.Write<string>(text);
                        }
                        for (int i = ConstantTable.GetInt32(8056); i < ConstantTable.GetInt32(8064); i += ConstantTable.GetInt32(8060))
                        {
                            string text = labelPairs[i].valueBlock.Text;
                            packet.Write<string>(text);
                        }
                    }
                    else
                    {
                        for (int i = ConstantTable.GetInt32(8068); i < ConstantTable.GetInt32(8076); i += ConstantTable.GetInt32(8072))
                        {
                            packet.Write<string>("");
                        }
                    }
                    // Window types are written in the enum's declared order. A type with no
                    // recorded state gets a new array of constant length, so it keeps its slot.
                    Dictionary<TiposVentanasWorkspaceEnum, List<byte>> states = workspaceTracker.GetWorkspaceStates();
                    TiposVentanasWorkspaceEnum[] windowTypes = (TiposVentanasWorkspaceEnum[])Enum.GetValues(typeof(TiposVentanasWorkspaceEnum));
                    for (int i = ConstantTable.GetInt32(8080); i < windowTypes.Length; i += ConstantTable.GetInt32(8088))
                    {
                        TiposVentanasWorkspaceEnum windowType = windowTypes[i];
                        List<byte> data;
                        if (states.TryGetValue(windowType, out data))
                        {
                            packet.Write<byte[]>(data.ToArray());
                        }
                        else
                        {
                            packet.Write<byte[]>(new byte[ConstantTable.GetInt32(8084)]);
                        }
                    }
                    dispatcher.Send(packet, endpoint, ConstantTable.GetInt32(8092) != 0);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Ends the monitor thread, stops both timers' work, then detaches every handler Load and
        /// SendWorkspaceState attached. Removing with a new delegate works because delegates
        /// compare equal when their target and method match.
        /// </summary>
        public void Stop()
        {
            if (monitorThread != null)
            {
                monitorThread.Abort();
            }
            if (oscEnabled)
            {
                oscTimer.Stop();
            }
            isActive = ConstantTable.GetInt32(8096) != 0;
            foreach (ControlMapper mapper in controlMappers)
            {
                mapper.StopTimer();
            }
            RemoveLabelHandlers();
            if (workspaceTracker != null)
            {
                if (workspaceTracker.TrackedElements.Count > ConstantTable.GetInt32(8100))
                {
                    foreach (FrameworkElement element in workspaceTracker.TrackedElements)
                    {
                        element.Loaded -= new RoutedEventHandler(OnTrackedElementLoaded);
                    }
                }
            }
            if ((int)monitorMode == ConstantTable.GetInt32(8104))
            {
                foreach (object control in valueControls)
                {
                    // Finds the DependencyProperty the same way RegisterElement does: the first
                    // field of type DependencyProperty found with the constant binding flags. It
                    // has to be the same property the handler was added to.
                    DependencyProperty property = control.GetType().GetFields((BindingFlags)ConstantTable.GetInt32(8108)).Where(field => field.FieldType == typeof(DependencyProperty)).FirstOrDefault().GetValue(control) as DependencyProperty;
                    DependencyPropertyDescriptor.FromProperty(property, control.GetType()).RemoveValueChanged(control, new EventHandler(OnValueControlChanged));
                }
            }
        }

        /// <summary>
        /// Skips null pairs and null value blocks. The list itself is left as it is, and callers
        /// clear it.
        /// </summary>
        private void RemoveLabelHandlers()
        {
            foreach (LabelPair pair in labelPairs)
            {
                if (pair != null && pair.valueBlock != null)
                {
                    DependencyPropertyDescriptor.FromProperty(TextBlock.TextProperty, typeof(TextBlock)).RemoveValueChanged(pair.valueBlock, new EventHandler(OnLabelTextChanged));
                }
            }
        }

        private void MonitorLoop()
        {
            // The loop ends only when isActive changes. Stop also ends the thread directly.
            while (isActive)
            {
                try
                {
                    UpdateActiveChannels();
                }
                catch (Exception)
                {
                }
                // The sleep paces polling of device states, after a failed pass too. Exceptions
                // are swallowed so one bad pass does not end the loop.
                Thread.Sleep(ConstantTable.GetInt32(8112));
            }
        }

        /// <summary>
        /// Records every channel a device now reports as held, grouped under the device's label.
        /// Channels are only added here, and the Contains check keeps each one listed once. Removal
        /// is left to UpdateActiveChannels.
        /// </summary>
        private void CollectActiveChannels()
        {
            // Mode 0 turns all channel tracking off.
            if ((int)monitorMode == 0)
            {
                return;
            }
            // channelLock is shared with UpdateActiveChannels, which runs on the background monitor
            // thread. Both methods mutate the same per-device lists.
            lock (channelLock)
            {
                foreach (InputDevice device in inputManager.Devices)
                {
                    IMidiBindingSource source = device as IMidiBindingSource;
                    if (source != null)
                    {
                        // The label is used as the key, and UpdateActiveChannels looks it up in
                        // DevicesByKey, so a device's label must also be its key there.
                        if (!activeChannels.ContainsKey(source.Label))
                        {
                            activeChannels.Add(source.Label, new List<Channel>());
                        }
                        // The enumeration runs over a copy, because the device may change
                        // ControlStates on its own thread while this loop runs.
                        foreach (KeyValuePair<Channel, bool> state in new Dictionary<Channel, bool>(source.ControlStates))
                        {
                            if (state.Value)
                            {
                                if (!activeChannels[source.Label].Contains(state.Key))
                                {
                                    activeChannels[source.Label].Add(state.Key);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each tracked device, releases the channels it no longer reports as held. Each
        /// released channel is rebuilt on the device and then refreshed from the host.
        /// </summary>
        private void UpdateActiveChannels()
        {
            if ((int)monitorMode == 0)
            {
                return;
            }
            lock (channelLock)
            {
                foreach (KeyValuePair<string, List<Channel>> entry in activeChannels)
                {
                    IMidiBindingSource source = inputManager.DevicesByKey[entry.Key] as IMidiBindingSource;
                    if (source != null)
                    {
                        // The list is walked from the end, so removing the current item does not
                        // shift the items still to be visited. With [a, b, c] and c released, c
                        // goes at index 2 and the loop continues at index 1.
                        for (int i = entry.Value.Count - ConstantTable.GetInt32(8124); i >= ConstantTable.GetInt32(8132); i -= ConstantTable.GetInt32(8128))
                        {
                            Channel channel = entry.Value[i];
                            // A channel missing from ControlStates counts as released.
                            if (source.ControlStates.ContainsKey(channel) && source.ControlStates[channel])
                            {
                                continue;
                            }
                            entry.Value.Remove(channel);
                            // The channel is removed from the active list before it is resolved, so
                            // it is processed only once per release.
                            source.BuildControl(channel);
                            // This runs on the monitor thread. Reading a WPF control's value must
                            // happen on the UI thread, so the refresh is posted to the dispatcher.
                            // Each posted lambda captures its own channel, declared inside the loop.
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                // The channel number is used directly as the value-control index,
                                // so channel numbering must follow valueControls positions.
                                int index = (int)channel;
                                int value = GetControlValue(index);
                                ProcessControl(index, value, null);
                            }));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Looks up the mappings for a control index and sends its host value out. A local refresh
        /// (no endpoint) puts expired latches back in their starting state and may drive motor
        /// faders. OSC mappings are sent for any endpoint. Any exception is swallowed, and whatever
        /// result held at that point is returned.
        /// </summary>
        private bool ProcessControl(int index, int value, IPEndPoint endpoint = null)
        {
            if ((int)monitorMode == 0)
            {
                return ConstantTable.GetInt32(8136) != 0;
            }
            bool result = ConstantTable.GetInt32(8140) != 0;
            InputDevice device = null;
            try
            {
                // The index plus a constant offset is formatted into the action name. This is the
                // reverse of the subtraction in SetFaderValue.
                string key = string.Format(StringTable.Get(14848), index + ConstantTable.GetInt32(8144));
                List<Core.Modelo.Mapeado> mappings;
                mappingsByKey.TryGetValue(key, out mappings);
                if (mappings != null)
                {
                    foreach (Core.Modelo.Mapeado mapping in mappings)
                    {
                        if (endpoint == null)
                        {
                            if (pickupEnabled)
                            {
                                PickupLatch latch = null;
                                if (pickupLatches.TryGetValue(mapping.Accion.NombreGUI_CBBox_Actual, out latch))
                                {
                                    if (!latch.IsTakeoverWindowOpen())
                                    {
                                        // The latch is only put back once its takeover window has
                                        // closed. A value the fader wrote moments ago therefore
                                        // does not disturb a latch whose window is still open.
                                        latch.isLatched = ConstantTable.GetInt32(8148) != 0;
                                    }
                                }
                            }
                            Core.Modelo.ControlMIDI midiControl = mapping.Control as Core.Modelo.ControlMIDI;
                            if (midiControl != null && inputManager.DevicesByKey.TryGetValue(midiControl.IdDispositivo, out device))
                            {
                                MidiParameterControl parameterControl = device as MidiParameterControl;
                                IMidiBindingSource bindingSource = device as IMidiBindingSource;
                                if (parameterControl != null)
                                {
                                    int mode = (int)mapping.Accion.Tipo;
                                    if (mode != ConstantTable.GetInt32(8152) && mode != 0 && mode == ConstantTable.GetInt32(8156) && bindingSource != null)
                                    {
                                        if (parameterControl.Controller.FadersMotorizados)
                                        {
                                            int actionIndex;
                                            // The parsed number itself is not used here. Only the
                                            // parse's success gates the send.
                                            if (Core.Modelo.Accion.IntentarObtenerNumero(mapping.Accion.NombreGUI_CBBox_Actual, StringTable.Get(14848), out actionIndex))
                                            {
                                                int scaled = ComputeControlValue(midiControl, value);
                                                // The result tells whether the device sent this
                                                // scaled value to its fader. The last matching
                                                // mapping decides what is returned.
                                                result = bindingSource.TrySendFaderValue(midiControl, scaled);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        Core.Modelo.ControlOSC oscControl = mapping.Control as Core.Modelo.ControlOSC;
                        if (oscEnabled && oscControl != null)
                        {
                            if (inputManager.DevicesByKey.TryGetValue(oscControl.IdDispositivo, out device))
                            {
                                OscDispatcher dispatcher = device as OscDispatcher;
                                if (dispatcher != null)
                                {
                                    int mode = (int)mapping.Accion.Tipo;
                                    if (mode != ConstantTable.GetInt32(8160) && mode != 0 && mode == ConstantTable.GetInt32(8164))
                                    {
                                        int actionIndex;
                                        if (Core.Modelo.Accion.IntentarObtenerNumero(mapping.Accion.NombreGUI_CBBox_Actual, StringTable.Get(14848), out actionIndex))
                                        {
                                            // OSC receives the host value as a fraction of the
                                            // resolution.
                                            float scaled = ComputeScaledValue(oscControl, value);
                                            // An action with no configured OSC address sends
                                            // nothing, and the remaining mappings still run.
                                            string address;
                                            if (((DefaultActions)AppRuntime.Settings).ActionValues.TryGetValue(mapping.Accion.NombreGUI_CBBox_Actual, out address))
                                            {
                                                MessagePacket packet = dispatcher.CreateMessage(address, scaled);
                                                // A null endpoint sends to every target. A given
                                                // endpoint sends only to the client that asked.
                                                dispatcher.Send(packet, endpoint, ConstantTable.GetInt32(8168) != 0);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// The host resolution is one of two constants, chosen by the monitoring mode.
        /// </summary>
        private int GetResolution()
        {
            int result = ConstantTable.GetInt32(8172);
            if ((int)monitorMode == ConstantTable.GetInt32(8176))
            {
                result = ConstantTable.GetInt32(8180);
            }
            return result;
        }

        /// <summary>
        /// Converts a host value into a control's own range, the reverse of the scaling in
        /// SetFaderValue. With resolution R, value R/2, minimum 0 and maximum 127, the ratio 0.5
        /// gives 63.5, which rounds to 64. A control that is neither MIDI nor OSC gets the constant
        /// default.
        /// </summary>
        public int ComputeControlValue(Core.Modelo.Control control, int value)
        {
            int? result = ConstantTable.GetInt32(8184);
            Core.Modelo.ControlMIDI midiControl = control as Core.Modelo.ControlMIDI;
            Core.Modelo.ControlOSC oscControl = control as Core.Modelo.ControlOSC;
            if (midiControl != null)
            {
                float ratio = (float)value / (float)GetResolution();
                float? range = midiControl.ValorMax - midiControl.ValorMin;
                int scaled = Convert.ToInt32(ratio * range);
                // If ValorMin is null the sum is null, and the fallback on the return line
                // applies.
                result = scaled + midiControl.ValorMin;
            }
            else if (oscControl != null)
            {
                float ratio = (float)value / (float)GetResolution();
                float? range = oscControl.ValorMaximo - oscControl.ValorMinimo;
                int scaled = Convert.ToInt32(ratio * range);
                result = scaled + oscControl.ValorMinimo;
            }
            return result ?? ConstantTable.GetInt32(8188);
        }

        /// <summary>
        /// Only OSC controls get the ratio value divided by resolution. Any other control gets the
        /// constant from the table.
        /// </summary>
        public float ComputeScaledValue(Core.Modelo.Control control, int value)
        {
            float result = ConstantTable.GetSingle(8192);
            if (control is Core.Modelo.ControlOSC)
            {
                result = (float)value / (float)GetResolution();
            }
            return result;
        }

        /// <summary>
        /// Returns null when the control is not MIDI, its device is not present, or that device is
        /// not a MidiParameterControl.
        /// </summary>
        private MidiParameterControl FindParameterControl(Core.Modelo.Control control)
        {
            MidiParameterControl result = null;
            Core.Modelo.ControlMIDI midiControl = control as Core.Modelo.ControlMIDI;
            InputDevice device;
            if (midiControl != null)
            {
                if (inputManager.DevicesByKey.TryGetValue(midiControl.IdDispositivo, out device))
                {
                    result = device as MidiParameterControl;
                }
            }
            return result;
        }

        /// <summary>
        /// Depth-first walk. When RegisterElement returns false, that element's children are not
        /// visited.
        /// </summary>
        private void ScanElement(DependencyObject element)
        {
            if (RegisterElement(element))
            {
                int count = VisualTreeHelper.GetChildrenCount(element);
                for (int i = ConstantTable.GetInt32(8288); i < count; i += ConstantTable.GetInt32(8292))
                {
                    DependencyObject child = VisualTreeHelper.GetChild(element, i);
                    if (child != null)
                    {
                        ScanElement(child);
                    }
                }
            }
        }

        /// <summary>
        /// Splits the type name on a separator character from the constant table and keeps the last
        /// piece. A name without the separator comes back whole.
        /// </summary>
        private string GetShortTypeName(Type type)
        {
            string name = type.Name;
            char[] separators = new char[ConstantTable.GetInt32(8296)];
            separators[ConstantTable.GetInt32(8300)] = (char)ConstantTable.GetInt32(8304);
            string[] parts = name.Split(separators);
            return parts[parts.Length - ConstantTable.GetInt32(8308)];
        }

        /// <summary>
        /// Succeeds only when the element's parent has exactly the constant number of children,
        /// ordered as two label-type elements followed by one value-control element. On failure all
        /// three outputs stay null.
        /// </summary>
        private bool TryGetSliderParts(DependencyObject element, out DependencyObject nameLabel, out DependencyObject unitLabel, out DependencyObject valueControl)
        {
            nameLabel = null;
            unitLabel = null;
            valueControl = null;
            DependencyObject parent = VisualTreeHelper.GetParent(element);
            if (parent != null)
            {
                if (VisualTreeHelper.GetChildrenCount(parent) == ConstantTable.GetInt32(8312))
                {
                    DependencyObject first = VisualTreeHelper.GetChild(parent, ConstantTable.GetInt32(8316));
                    DependencyObject second = VisualTreeHelper.GetChild(parent, ConstantTable.GetInt32(8320));
                    DependencyObject third = VisualTreeHelper.GetChild(parent, ConstantTable.GetInt32(8324));
                    if (GetShortTypeName(first.GetType()) == StringTable.Get(35336))
                    {
                        if (GetShortTypeName(second.GetType()) == StringTable.Get(35336))
                        {
                            if (GetShortTypeName(third.GetType()) == StringTable.Get(35359))
                            {
                                nameLabel = first;
                                unitLabel = second;
                                valueControl = third;
                                return ConstantTable.GetInt32(8328) != 0;
                            }
                        }
                    }
                }
            }
            return ConstantTable.GetInt32(8332) != 0;
        }

        private void OnValueControlChanged(object sender, EventArgs e)
        {
            // IndexOf matches by reference, so only registered controls pass. Any other sender
            // gives -1.
            int index = valueControls.IndexOf(sender);
            if (index >= ConstantTable.GetInt32(8336))
            {
                int value = Convert.ToInt32(sender.GetType().GetProperty(StringTable.Get(35386)).GetValue(sender, null));
                ProcessControl(index, value, null);
            }
        }

        /// <summary>
        /// Sends one label pair to every OSC target as soon as its value text changes.
        /// </summary>
        private void OnLabelTextChanged(object sender, EventArgs e)
        {
            if (!oscEnabled)
            {
                return;
            }
            OscDispatcher dispatcher = inputManager.Devices.OfType<OscDispatcher>().FirstOrDefault();
            if (dispatcher != null)
            {
                int? slot = null;
                LabelPair pair = null;
                // The slot is found only when labelPairs holds exactly the constant count. It is
                // the matched position plus an offset.
                if (labelPairs.Count == ConstantTable.GetInt32(8340))
                {
                    for (int i = ConstantTable.GetInt32(8344); i < ConstantTable.GetInt32(8356); i += ConstantTable.GetInt32(8352))
                    {
                        if (labelPairs[i].valueBlock == sender)
                        {
                            slot = i + ConstantTable.GetInt32(8348);
                            pair = labelPairs[i];
                        }
                    }
                }
                // With no match, slot is null and string.Format renders it as an empty string. The
                // message then carries two empty strings.
                string address = string.Format(StringTable.Get(35397), slot);
                MessagePacket packet = dispatcher.CreateMessage(address);
                if (pair != null)
                {
                    string text = pair.nameBlock.Text.Trim();
                    packet.Write<string>(text);
                    text = pair.valueBlock.Text;
                    packet.Write<string>(text);
                }
                else
                {
                    packet.Write<string>("");
                    packet.Write<string>("");
                }
                dispatcher.Send(packet, null, ConstantTable.GetInt32(8360) != 0);
            }
        }

        /// <summary>
        /// Sorts one element by its short type name into the workspace's collections. What counts
        /// as a value control and which labels are taken depend on the monitoring mode. The return
        /// value decides whether ScanElement descends into the element's children.
        /// </summary>
        private bool RegisterElement(DependencyObject element)
        {
            string typeName = element.GetType().Name;
            char[] separators = new char[ConstantTable.GetInt32(8364)];
            separators[ConstantTable.GetInt32(8368)] = (char)ConstantTable.GetInt32(8372);
            string[] parts = typeName.Split(separators);
            string shortName = parts[parts.Length - ConstantTable.GetInt32(8376)];
            if (shortName == StringTable.Get(35359))
            {
                if ((int)monitorMode == ConstantTable.GetInt32(8380))
                {
                    DependencyObject nameLabel, unitLabel, valueControl;
                    // In this mode a slider is recognised from its value-control child. Its two
                    // label siblings join the label lists at the same position as the control, and
                    // a change handler is attached.
                    if (TryGetSliderParts(element, out nameLabel, out unitLabel, out valueControl))
                    {
                        valueControls.Add(valueControl);
                        primaryLabels.Add(nameLabel);
                        secondaryLabels.Add(unitLabel);
                        // Reflection takes the first field of type DependencyProperty found with
                        // the constant binding flags as the property to watch. Stop removes the
                        // handler from the same property.
                        DependencyProperty property = valueControl.GetType().GetFields((BindingFlags)ConstantTable.GetInt32(8384)).Where(field => field.FieldType == typeof(DependencyProperty)).FirstOrDefault().GetValue(valueControl) as DependencyProperty;
                        DependencyPropertyDescriptor.FromProperty(property, valueControl.GetType()).AddValueChanged(valueControl, new EventHandler(OnValueControlChanged));
                    }
                }
                else
                {
                    valueControls.Add(element);
                }
            }
            else if (shortName == StringTable.Get(35418))
            {
                controlMappers.Add(new ControlMapper((FrameworkElement)element));
            }
            else if (shortName == StringTable.Get(35453))
            {
                // The marker's grandparent, not the marker itself, is kept as the content host.
                DependencyObject host = VisualTreeHelper.GetParent(VisualTreeHelper.GetParent(element));
                contentHost = (FrameworkElement)host;
            }
            else if (shortName == StringTable.Get(35492))
            {
                statusElement = element;
            }
            else
            {
                if (shortName == StringTable.Get(35533))
                {
                    // Each scan of this container type replaces groupElements with the text
                    // elements of its groups. Its return value then controls whether ScanElement
                    // goes on into the container.
                    List<DependencyObject> groups = VisualTreeExtensions.FindVisualChildren(VisualTreeHelper.GetParent(VisualTreeExtensions.FindDescendant(element, StringTable.Get(35578))), StringTable.Get(35578));
                    groupElements.Clear();
                    foreach (DependencyObject group in groups)
                    {
                        FrameworkElement container = VisualTreeExtensions.FindChild((FrameworkElement)group, StringTable.Get(35601));
                        List<DependencyObject> found = new List<DependencyObject>();
                        List<string> names = new List<string>();
                        names.Add(StringTable.Get(35274));
                        names.Add(StringTable.Get(35644));
                        VisualTreeExtensions.CollectVisualChildren(container, names, found);
                        groupElements.Add(found);
                    }
                    return ConstantTable.GetInt32(8388) != 0;
                }
                if (shortName == StringTable.Get(35336))
                {
                    if ((int)monitorMode == ConstantTable.GetInt32(8392))
                    {
                        DependencyObject first, second, third;
                        // Labels that belong to a slider group were already collected through the
                        // value control, so only free-standing labels are filed by their text.
                        if (!TryGetSliderParts(element, out first, out second, out third))
                        {
                            string key = Convert.ToString(element.GetType().GetProperty(StringTable.Get(35153)).GetValue(element, null));
                            namedElements.Add(key, element);
                        }
                    }
                    else
                    {
                        string text = Convert.ToString(element.GetType().GetProperty(StringTable.Get(35153)).GetValue(element, null));
                        if (text == StringTable.Get(18638))
                        {
                            primaryLabels.Add(element);
                        }
                        else if (text == StringTable.Get(18647))
                        {
                            secondaryLabels.Add(element);
                        }
                        else
                        {
                            namedElements.Add(text, element);
                        }
                    }
                }
                else if (shortName == StringTable.Get(35655))
                {
                    string name = ((Button)element).Name;
                    namedElements.Add(name, element);
                }
                else if (shortName == StringTable.Get(35668))
                {
                    List<DependencyObject> items = new List<DependencyObject>();
                    VisualTreeExtensions.CollectVisualChildren(element, StringTable.Get(35578), items);
                    foreach (DependencyObject item in items)
                    {
                        List<DependencyObject> texts = new List<DependencyObject>();
                        VisualTreeExtensions.CollectVisualChildren(item, StringTable.Get(35274), texts);
                        if (texts.Count == ConstantTable.GetInt32(8396))
                        {
                            TextBlock textBlock = texts[ConstantTable.GetInt32(8400)] as TextBlock;
                            if (textBlock != null)
                            {
                                // An item is named only when exactly the constant number of text
                                // blocks is found inside it.
                                namedElements.Add(textBlock.Text, item);
                            }
                        }
                    }
                }
                else if (shortName == StringTable.Get(35697))
                {
                    if (((FrameworkElement)element).Name == StringTable.Get(35706))
                    {
                        // A single tracker is created on the first matching element. It receives
                        // the OSC dispatcher only when OSC is enabled.
                        if (workspaceTracker == null)
                        {
                            OscDispatcher dispatcher = null;
                            if (oscEnabled)
                            {
                                dispatcher = inputManager.Devices.OfType<OscDispatcher>().FirstOrDefault();
                            }
                            workspaceTracker = new WorkspaceWindowTracker(trackerContext, dispatcher);
                        }
                        workspaceTracker.TrackedElements.Add((FrameworkElement)element);
                        ((FrameworkElement)element).Loaded += new RoutedEventHandler(OnTrackedElementLoaded);
                    }
                }
            }
            return ConstantTable.GetInt32(8404) != 0;
        }

        private void OnTrackedElementLoaded(object sender, RoutedEventArgs e)
        {
            // The handler is copied to a local first, so it cannot become null between the check
            // and the call.
            EventHandler<RoutedEventArgs> handler = TrackedElementLoaded;
            if (handler == null)
            {
                return;
            }
            handler(sender, e);
        }

        /// <summary>
        /// In one monitoring mode the value is set by calling a method found by reflection, with a
        /// constant first argument and the value second. Otherwise the value property is written
        /// directly.
        /// </summary>
        private void SetControlValue(object control, int value)
        {
            if ((int)monitorMode == ConstantTable.GetInt32(8408))
            {
                MethodInfo method = control.GetType().GetMethod(StringTable.Get(35739), (BindingFlags)ConstantTable.GetInt32(8412));
                object[] args = new object[ConstantTable.GetInt32(8416)];
                args[ConstantTable.GetInt32(8420)] = ConstantTable.GetInt32(8424);
                args[ConstantTable.GetInt32(8428)] = value;
                method.Invoke(control, args);
                return;
            }
            PropertyInfo property = control.GetType().GetProperty(StringTable.Get(35386));
            property.SetValue(control, value, null);
        }

        /// <summary>
        /// Reads the value property by reflection and converts it to int. The index must be within
        /// valueControls.
        /// </summary>
        private int GetControlValue(int index)
        {
            object control = valueControls[index];
            return Convert.ToInt32(control.GetType().GetProperty(StringTable.Get(35386)).GetValue(control, null));
        }

        /// <summary>
        /// Raises a synthetic routed mouse event on the element itself, not through the operating
        /// system's input. Toggles get Click, sliders get PreviewMouseDown, and anything else gets
        /// a right-button press. The keyboard hook is restarted after each raise.
        /// </summary>
        private void SimulateMouseDown(FrameworkElement element, bool isToggle, bool isSlider)
        {
            MouseButtonEventArgs args = new MouseButtonEventArgs(System.Windows.Input.InputManager.Current.PrimaryMouseDevice, ConstantTable.GetInt32(8432), (MouseButton)ConstantTable.GetInt32(8436));
            if (isToggle)
            {
                args.RoutedEvent = System.Windows.Controls.Primitives.ButtonBase.ClickEvent;
            }
            else if (isSlider)
            {
                args.RoutedEvent = UIElement.PreviewMouseDownEvent;
            }
            else
            {
                args.RoutedEvent = UIElement.MouseRightButtonDownEvent;
            }
            element.RaiseEvent(args);
            if (keyboardHook != null)
            {
                keyboardHook.Restart();
            }
        }

        private void SimulateMouseUp(FrameworkElement element, bool isToggle, bool isSlider)
        {
            MouseButtonEventArgs args = new MouseButtonEventArgs(System.Windows.Input.InputManager.Current.PrimaryMouseDevice, ConstantTable.GetInt32(8440), (MouseButton)ConstantTable.GetInt32(8444));
            // Toggles raise nothing on release, because their Click was already raised in the down
            // step.
            if (!isToggle)
            {
                if (isSlider)
                {
                    args.RoutedEvent = UIElement.PreviewMouseUpEvent;
                }
                else
                {
                    // The release of the right button that the down step pressed.
                    args.RoutedEvent = UIElement.MouseRightButtonUpEvent;
                }
                element.RaiseEvent(args);
            }
            if (keyboardHook != null)
            {
                keyboardHook.Restart();
            }
        }

        /// <summary>
        /// Splits code into digits using the constant divisor, least significant first, then
        /// reverses them. For divisor b, code d1*b + d0 gives [d1, d0]. The do-while always
        /// produces at least one digit. The digits are wrapped between two fixed actions from the
        /// settings, queued, and the replay timer is started.
        /// </summary>
        private void QueueActionSequence(int code)
        {
            DefaultActions settings = (DefaultActions)AppRuntime.Settings;
            List<Core.Modelo.Accion> sequence = new List<Core.Modelo.Accion>();
            int remaining = code;
            do
            {
                int digit = remaining % ConstantTable.GetInt32(8448);
                remaining /= ConstantTable.GetInt32(8452);
                sequence.Add(availableActions[digit]);
            } while (remaining > ConstantTable.GetInt32(8456));
            sequence.Reverse();
            sequence.Insert(ConstantTable.GetInt32(8460), settings.Actions[StringTable.Get(15223)]);
            sequence.Add(settings.Actions[StringTable.Get(15639)]);
            pendingActions.AddRange(sequence);
            actionTimer.Start();
        }

        private void OnActionTimerTick(object sender, EventArgs e)
        {
            // Each tick pops one action, looks up its element by action name and raises press and
            // release back to back.
            if (pendingActions.Count > ConstantTable.GetInt32(8464))
            {
                Core.Modelo.Accion action = pendingActions[ConstantTable.GetInt32(8468)];
                pendingActions.RemoveAt(ConstantTable.GetInt32(8472));
                string key = action.NombreGUI_CBBox_Actual;
                FrameworkElement element = (FrameworkElement)namedElements[key];
                SimulateMouseDown(element, DefaultActions.IsToggleAction(action), DefaultActions.IsSliderAction(action));
                SimulateMouseUp(element, DefaultActions.IsToggleAction(action), DefaultActions.IsSliderAction(action));
            }
            // The timer stops once the queue is empty. QueueActionSequence starts it again.
            if (pendingActions.Count == 0)
            {
                actionTimer.Stop();
            }
        }

        /// <summary>
        /// State for a fader on a controller without motor faders. Until the fader reaches the
        /// host's value, its input is not written, so the host value does not jump.
        /// </summary>
        private class PickupLatch
        {
            public bool isLatched;

            public float? lastValue;

            public float? previousValue;

            /// <summary>
            /// Holds Environment.TickCount widened to long, so the value can be negative after the
            /// counter wraps.
            /// </summary>
            public long? timestampTicks;

            public bool invertDirection;

            public PickupLatch()
            {
                isLatched = ConstantTable.GetInt32(26436) != 0;
            }

            public void CaptureTimestamp()
            {
                timestampTicks = Environment.TickCount;
            }

            public bool IsTakeoverWindowOpen()
            {
                if (timestampTicks.HasValue)
                {
                    long now = Environment.TickCount;
                    // The difference is taken as an int, so it stays right when the counter wraps.
                    // The comparison with limit is true only when the elapsed milliseconds are
                    // under the limit.
                    long elapsed = unchecked((int)(now - timestampTicks.Value));
                    // For example, a stamp of int.MaxValue - 10 and a now of int.MinValue + 10
                    // differ by -4294967275 as longs, and the int cast turns that into 21 ms.
                    long limit = ConstantTable.GetInt32(26388);
                    return elapsed < limit;
                }
                // With no timestamp captured yet, the result is the constant from the table.
                return ConstantTable.GetInt32(26392) != 0;
            }

            public void Update(float value)
            {
                if (isLatched)
                {
                    // Within range means closer to the host value than the tolerance times a
                    // factor. invertDirection chooses between two factors.
                    bool withinRange = Math.Abs(lastValue.Value - value) < ConstantTable.GetNumber(26396) * (invertDirection ? ConstantTable.GetNumber(26412) : ConstantTable.GetNumber(26404));
                    // When the position is outside the band, the previous reading (previousValue)
                    // tells the direction of travel. If the fader moved past lastValue between two
                    // updates, it counts as having crossed the stored value, so takeover happens
                    // even if no single reading fell inside the band.
                    if (!withinRange && previousValue.HasValue)
                    {
                        // A reading that came from above the host value and is now below it counts
                        // as having crossed it.
                        if (previousValue > lastValue && value < lastValue)
                        {
                            withinRange = ConstantTable.GetInt32(26424) != 0;
                        }
                        else if (previousValue < lastValue)
                        {
                            withinRange = value > lastValue;
                        }
                        else
                        {
                            // Any other case, such as a previous reading equal to the stored value
                            // or one still above it, takes the constant from the table.
                            withinRange = ConstantTable.GetInt32(26420) != 0;
                        }
                    }
                    isLatched = (withinRange ? 1 : 0) == ConstantTable.GetInt32(26428);
                    // The current reading is kept as previousValue so the next update can work out
                    // the direction of travel.
                    previousValue = value;
                    invertDirection = ConstantTable.GetInt32(26432) != 0;
                }
            }
        }

        /// <summary>
        /// The name and value text blocks of one item on the watched page. SendWorkspaceState and
        /// OnLabelTextChanged send them as a pair.
        /// </summary>
        private class LabelPair
        {
            public TextBlock nameBlock;

            public TextBlock valueBlock;
        }
    }
}
