#pragma warning disable 1591

namespace App.Midi {
    
    
    public class FullMappingLabelPanel : App.Midi.MappingLabelPanelBase, System.Windows.Markup.IComponentConnector {
        
        
        #line 39 "..\..\..\..\..\..\Controles\ControlMapeadoMensaje.xaml"
        internal System.Windows.Controls.Label PrimaryTypeLabel;
        
        #line default
        #line hidden
        
        
        #line 40 "..\..\..\..\..\..\Controles\ControlMapeadoMensaje.xaml"
        internal System.Windows.Controls.Label PrimaryValueLabel;
        
        #line default
        #line hidden
        
        
        #line 41 "..\..\..\..\..\..\Controles\ControlMapeadoMensaje.xaml"
        internal System.Windows.Controls.Label PrimaryChannelLabel;
        
        #line default
        #line hidden
        
        
        #line 43 "..\..\..\..\..\..\Controles\ControlMapeadoMensaje.xaml"
        internal System.Windows.Controls.Label PrimaryDataLabel;
        
        #line default
        #line hidden
        
        
        #line 45 "..\..\..\..\..\..\Controles\ControlMapeadoMensaje.xaml"
        internal System.Windows.Controls.Label PrimaryStatusLabel;
        
        #line default
        #line hidden
        
        
        #line 47 "..\..\..\..\..\..\Controles\ControlMapeadoMensaje.xaml"
        internal System.Windows.Controls.Label AltTypeLabel;
        
        #line default
        #line hidden
        
        
        #line 48 "..\..\..\..\..\..\Controles\ControlMapeadoMensaje.xaml"
        internal System.Windows.Controls.Label AltValueLabel;
        
        #line default
        #line hidden
        
        
        #line 49 "..\..\..\..\..\..\Controles\ControlMapeadoMensaje.xaml"
        internal System.Windows.Controls.Label AltChannelLabel;
        
        #line default
        #line hidden
        
        
        #line 51 "..\..\..\..\..\..\Controles\ControlMapeadoMensaje.xaml"
        internal System.Windows.Controls.Label AltDataLabel;
        
        #line default
        #line hidden
        
        
        #line 53 "..\..\..\..\..\..\Controles\ControlMapeadoMensaje.xaml"
        internal System.Windows.Controls.Label AltStatusLabel;
        
        #line default
        #line hidden
        
        private bool isInitialized;
        
        public FullMappingLabelPanel() {
            this.InitializeComponent();
            this.TypeLabel = this.PrimaryTypeLabel;
            this.ValueLabel = this.PrimaryValueLabel;
            this.ChannelLabel = this.PrimaryChannelLabel;
            this.DataLabel = this.PrimaryDataLabel;
            this.StatusLabel = this.PrimaryStatusLabel;
        }
        
        public override bool ModoCompacto {
            get {
                return base.ModoCompacto;
            }
            set {
                base.ModoCompacto = value;
                if (value) {
                    this.TypeLabel = this.AltTypeLabel;
                    this.ValueLabel = this.AltValueLabel;
                    this.ChannelLabel = this.AltChannelLabel;
                    this.DataLabel = this.AltDataLabel;
                    this.StatusLabel = this.AltStatusLabel;
                }
                else {
                    this.TypeLabel = this.PrimaryTypeLabel;
                    this.ValueLabel = this.PrimaryValueLabel;
                    this.ChannelLabel = this.PrimaryChannelLabel;
                    this.DataLabel = this.PrimaryDataLabel;
                    this.StatusLabel = this.PrimaryStatusLabel;
                }
                this.RefreshView();
            }
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (this.isInitialized) {
                return;
            }
            this.isInitialized = true;
            System.Uri resourceLocater = new System.Uri("/App.Midi;component/app/midi/controlmapeadomensaje.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\..\..\..\Controles\ControlMapeadoMensaje.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        internal System.Delegate _CreateDelegate(System.Type delegateType, string handler) {
            return System.Delegate.CreateDelegate(delegateType, this, handler);
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.PrimaryTypeLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 2:
            this.PrimaryValueLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 3:
            this.PrimaryChannelLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 4:
            this.PrimaryDataLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 5:
            this.PrimaryStatusLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 6:
            this.AltTypeLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 7:
            this.AltValueLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 8:
            this.AltChannelLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 9:
            this.AltDataLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 10:
            this.AltStatusLabel = ((System.Windows.Controls.Label)(target));
            return;
            }
            this.isInitialized = true;
        }
    }
}

#pragma warning restore 1591
