#pragma warning disable 1591

namespace App.Midi {
    public class MappingLabelPanelBase : System.Windows.Controls.UserControl {
        
        #line 27 "..\..\..\..\..\..\Controles\ControlMapeadoMensaje.xaml"
        protected System.Windows.Controls.Label TypeLabel;
        
        #line default
        #line hidden
        
        #line 28 "..\..\..\..\..\..\Controles\ControlMapeadoMensaje.xaml"
        protected System.Windows.Controls.Label ValueLabel;
        
        #line default
        #line hidden
        
        #line 29 "..\..\..\..\..\..\Controles\ControlMapeadoMensaje.xaml"
        protected System.Windows.Controls.Label ChannelLabel;
        
        #line default
        #line hidden
        
        #line 31 "..\..\..\..\..\..\Controles\ControlMapeadoMensaje.xaml"
        protected System.Windows.Controls.Label DataLabel;
        
        #line default
        #line hidden
        
        #line 33 "..\..\..\..\..\..\Controles\ControlMapeadoMensaje.xaml"
        protected System.Windows.Controls.Label StatusLabel;
        
        #line default
        #line hidden
        
        
        static MappingLabelPanelBase() {
            ModoCompactoProperty = MappedControl.ModoCompactoProperty.AddOwner(typeof(MappingLabelPanelBase));
        }
        
        public MappingLabelPanelBase() {
        }
        
        public static readonly System.Windows.DependencyProperty ModoCompactoProperty;
        
        Core.Modelo.Mapeado _Mapeado;
        
        public Core.Modelo.Mapeado Mapeado {
            get {
                return this._Mapeado;
            }
            set {
                this._Mapeado = value;
                this.RefreshView();
            }
        }
        
        protected void RefreshView() {
            Core.Modelo.ControlMIDI midiMapeado = null;
            Core.Modelo.ControlTeclado tecladoMapeado = null;
            Core.Modelo.ControlOSC oscMapeado = null;
            if (this._Mapeado != null) {
                midiMapeado = (this._Mapeado.Control as Core.Modelo.ControlMIDI);
                tecladoMapeado = (this._Mapeado.Control as Core.Modelo.ControlTeclado);
                oscMapeado = (this._Mapeado.Control as Core.Modelo.ControlOSC);
            }
            if (((this._Mapeado == null) 
                        || (this._Mapeado.Control == null))) {
                this.TypeLabel.Content = null;
                this.ValueLabel.Content = null;
                this.ChannelLabel.Content = null;
                this.DataLabel.Content = null;
                this.StatusLabel.Content = null;
            }
            if ((midiMapeado != null)) {
                this.TypeLabel.Content = this.DescribeMessageType(midiMapeado.TipoMensajeMIDI);
                this.ValueLabel.Content = midiMapeado.Direccion.ToString();
                this.ShowNullableValue(this.ChannelLabel, midiMapeado.ValorMax);
                this.ShowNullableValue(this.DataLabel, midiMapeado.Canal);
                this.ShowNullableValue(this.StatusLabel, midiMapeado.Shift);
            }
            else if ((tecladoMapeado != null)) {
                this.TypeLabel.Content = "Teclado";
                string strAux = "";
                if (tecladoMapeado.Alt) {
                    strAux = (strAux + "Alt");
                }
                if (tecladoMapeado.Shift) {
                    strAux = (strAux + "+Shift");
                }
                if (tecladoMapeado.Control) {
                    strAux = (strAux + "+Ctrl");
                }
                if (!string.IsNullOrEmpty(strAux)) {
                    strAux = (strAux.TrimStart('+') + "+");
                }
                string strLetra = tecladoMapeado.Tecla.ToString();
                this.ValueLabel.Content = strAux;
                this.ChannelLabel.Content = strLetra;
                this.ShowNullableValue(this.DataLabel, default(int?));
                this.ShowNullableValue(this.StatusLabel, default(int?));
            }
            else if ((oscMapeado != null)) {
                this.TypeLabel.Content = "OSC";
                this.ValueLabel.Content = oscMapeado.Direccion.Replace("/", "/");
                this.ChannelLabel.Content = null;
                this.ShowNullableValue(this.DataLabel, default(int?));
                this.ShowNullableValue(this.StatusLabel, default(int?));
            }
            if ((this._Mapeado != null)) {
                if (this._Mapeado.Accion.IgnoraCanal()) {
                    this.DataLabel.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
            this.ValueLabel.Visibility = ((((this.ValueLabel.Content == null) 
                        || (this.ValueLabel.Content.ToString() == "")) 
                        ? 1 : 0) 
                        == 0) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            this.ChannelLabel.Visibility = ((((this.ChannelLabel.Content == null) 
                        || (this.ChannelLabel.Content.ToString() == "")) 
                        ? 1 : 0) 
                        == 0) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
        }
        
        protected void ShowNullableValue(System.Windows.Controls.Label labelAMostrar, int? valor) {
            if (valor.HasValue) {
                labelAMostrar.Content = valor.Value.ToString();
            }
            labelAMostrar.Visibility = ((valor == null) 
                        ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible);
        }
        
        protected string DescribeMessageType(Core.Modelo.TiposMensajesMIDIEnum tipoMensaje) {
            string tmStr = null;
            if ((tipoMensaje == Core.Modelo.TiposMensajesMIDIEnum.NoteOnOff)) {
                tmStr = "NoteOn";
            }
            else if ((tipoMensaje == Core.Modelo.TiposMensajesMIDIEnum.NoteOff)) {
                tmStr = "NoteOff";
            }
            else if ((tipoMensaje == Core.Modelo.TiposMensajesMIDIEnum.ControlChange)) {
                tmStr = "ControlChange";
            }
            return tmStr;
        }
        
        public virtual bool ModoCompacto {
            get {
                return ((bool)(this.GetValue(ModoCompactoProperty)));
            }
            set {
                this.SetValue(ModoCompactoProperty, value);
            }
        }
    }
}

#pragma warning restore 1591
