namespace App.Midi {
    using Core;
    using Core.Modelo;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Threading;
    using Xceed.Wpf.Toolkit;
    
    
    public class ControlPanel : UserControl, System.Windows.Markup.IComponentConnector {
        
        DispatcherTimer timer;
        
        ScrollViewer scroller;
        
        internal MappedControl primaryControl;
        
        internal MappedControl secondaryControl;
        
        private bool isInitialized;
        
        public ControlPanel() {
            this.InitializeComponent();

            // Insert code required on object creation below this point.
            if ( System.ComponentModel.DesignerProperties.GetIsInDesignMode(this) ) return;
            timer = new DispatcherTimer();
            timer.Interval = TimeSpan.FromMilliseconds(250);
            timer.Tick += new System.EventHandler(OnTimerTick);
            this.Loaded += new System.Windows.RoutedEventHandler(this.OnLoaded);
            this.Unloaded += new System.Windows.RoutedEventHandler(this.OnUnloaded);
        }
        
        void OnLoaded(object sender, System.Windows.RoutedEventArgs e) {
            Translator.LanguageChanged += new LanguageChangedHandler(OnStateChanged);
            RefreshChecks();
        }
        
        void OnUnloaded(object sender, System.Windows.RoutedEventArgs e) {
            Translator.LanguageChanged -= new LanguageChangedHandler(OnStateChanged);
        }
        
        void OnStateChanged(object sender, LanguageChangedEventArgs e) {
            RefreshChecks();
        }
        
        void RefreshChecks() {
            primaryControl.IsChecked = AppRuntime.Settings.GetBool(CONSTANTE.CONTROLES.CAMBIO_PUNTO_DE_REFERENCIA);
            secondaryControl.IsChecked = AppRuntime.Settings.GetBool(CONSTANTE.CONTROLES.TALKBACK_PUNTO_DE_REFERENCIA);
        }
        
        void OnTimerTick(object sender, System.EventArgs e) {
            timer.Stop();
            AppRuntime.Settings.SetBool(CONSTANTE.CONTROLES.CAMBIO_PUNTO_DE_REFERENCIA, primaryControl.IsChecked == true);
            AppRuntime.Settings.SetBool(CONSTANTE.CONTROLES.TALKBACK_PUNTO_DE_REFERENCIA, secondaryControl.IsChecked == true);
        }
        
        /// <summary>
        /// Desabilitar guardado automático de checkboxes presionados debido a que el
        /// panel ya estaba abierto
        /// </summary>
        public void SetRunning(bool enabled) {
            primaryControl.IsChecked = enabled;
            secondaryControl.IsChecked = !enabled;
            if (scroller == null) {
                scroller = VisualTreeExtensions.FindVisualChild<ScrollViewer>(this);
            }
            int cantidadADesplazar = 24;
            if (enabled) {
                cantidadADesplazar *= -1;
            }
            if (scroller != null) {
                scroller.ScrollToVerticalOffset(scroller.VerticalOffset + cantidadADesplazar);
            }
            timer.Stop();
            timer.Start();
        }
        
        /// <summary>
        /// Obtener el control complementario del seleccionado y copiarle su configuración
        /// </summary>
        public ControlBase GetPairedControl(ControlBase selected) {
            // Solo es posible un control a la vez
            ControlBase control = null;
            System.Nullable<int> valor = null;
            if (selected == secondaryControl) {
                control = primaryControl;
                valor = CONSTANTE.CONTROLES.VALOR_CAMBIO;
            } else if (selected == primaryControl) {
                control = secondaryControl;
                valor = CONSTANTE.CONTROLES.VALOR_TALKBACK;
            }
            if (valor.HasValue) {
                control.Mapping.Control = (Core.Modelo.ControlMIDI)selected.Mapping.Control.Clone();
                Core.Modelo.ControlMIDI controlMidi = control.Mapping.Control as Core.Modelo.ControlMIDI;
                controlMidi.Direccion = valor;
                controlMidi.ValorMin = valor;
            }
            return control;
        }
        
        public System.Windows.Visibility Visibility {
            get {
                return ((System.Windows.Visibility)(base.GetValue(VisibilityProperty)));
            }
            set {
                this.SetValue(VisibilityProperty, value);
                primaryControl.Visibility = value;
                secondaryControl.Visibility = value;
            }
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (isInitialized) {
                return;
            }
            isInitialized = true;
            System.Uri resourceLocater = new System.Uri("/App.Midi;component/app/midi/controlpanel.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        internal System.Delegate CreateEventDelegate(System.Type delegateType, string handler) {
            return System.Delegate.CreateDelegate(delegateType, this, handler);
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId) {
                case 1:
                    this.primaryControl = ((MappedControl)(target));
                    return;
                case 2:
                    this.secondaryControl = ((MappedControl)(target));
                    return;
                default:
                    this.isInitialized = true;
                    break;
            }
        }
    }
    
    public class SliderControl : ControlBase, System.Windows.Markup.IComponentConnector {
        
        internal System.Windows.Controls.Slider valueSlider;
        
        internal SimpleMappingLabelPanel deviceSelector;
        
        private bool isInitialized;
        
        public SliderControl() {
            this.InitializeComponent();
        }
        
        public override System.Nullable<int> Valor {
            get {
                return base.Valor;
            }
            set {
                base.Valor = value;
                valueSlider.Value = value.GetValueOrDefault();
            }
        }
        
        public override void ApplyColor(System.Windows.Media.Color color) {
            base.ApplyColor(color);
            deviceSelector.Mapeado = this.Mapping;
            Core.Modelo.ControlMIDI controlMidi;
            Core.Modelo.ControlOSC controlOsc;
            if ((controlMidi = this.Mapping.Control as Core.Modelo.ControlMIDI) != null) {
                valueSlider.Minimum = controlMidi.ValorMin.GetValueOrDefault();
                valueSlider.Maximum = controlMidi.ValorMax.GetValueOrDefault();
            }
            else if ((controlOsc = this.Mapping.Control as Core.Modelo.ControlOSC) != null) {
                valueSlider.Minimum = controlOsc.ValorMinimo.GetValueOrDefault();
                valueSlider.Maximum = controlOsc.ValorMaximo.GetValueOrDefault();
            }
        }


        public override void ResetState(bool resetAll = false) {
            base.ResetState(resetAll);
            valueSlider.Minimum = System.CONSTANTE_MIDI.VALOR_MINIMO;
            valueSlider.Maximum = System.CONSTANTE_MIDI.VALOR_MAXIMO;
            valueSlider.Value = 0;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (isInitialized) {
                return;
            }
            isInitialized = true;
            System.Uri resourceLocater = new System.Uri("/App.Midi;component/app/midi/slidercontrol.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        internal System.Delegate CreateEventDelegate(System.Type delegateType, string handler) {
            return System.Delegate.CreateDelegate(delegateType, this, handler);
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId) {
                case 1:
                    this.valueSlider = ((System.Windows.Controls.Slider)(target));
                    return;
                case 2:
                    this.deviceSelector = ((SimpleMappingLabelPanel)(target));
                    return;
                default:
                    this.isInitialized = true;
                    break;
            }
        }
    }
}
