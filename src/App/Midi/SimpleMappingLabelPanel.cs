#pragma warning disable 1591

namespace App.Midi {
    
    
    public class SimpleMappingLabelPanel : App.Midi.MappingLabelPanelBase, System.Windows.Markup.IComponentConnector {
        
        
        #line 85 "..\..\..\..\..\..\Controles\ControlMapeadoMensajeProduccion.xaml"
        internal System.Windows.Controls.Label SimpleTypeLabel;
        
        #line default
        #line hidden
        
        
        #line 86 "..\..\..\..\..\..\Controles\ControlMapeadoMensajeProduccion.xaml"
        internal System.Windows.Controls.Label SimpleValueLabel;
        
        #line default
        #line hidden
        
        
        #line 87 "..\..\..\..\..\..\Controles\ControlMapeadoMensajeProduccion.xaml"
        internal System.Windows.Controls.Label SimpleChannelLabel;
        
        #line default
        #line hidden
        
        
        #line 89 "..\..\..\..\..\..\Controles\ControlMapeadoMensajeProduccion.xaml"
        internal System.Windows.Controls.Label SimpleDataLabel;
        
        #line default
        #line hidden
        
        
        #line 91 "..\..\..\..\..\..\Controles\ControlMapeadoMensajeProduccion.xaml"
        internal System.Windows.Controls.Label SimpleStatusLabel;
        
        #line default
        #line hidden
        
        private bool isInitialized;
        
        public SimpleMappingLabelPanel() {
            this.InitializeComponent();
            this.TypeLabel = this.SimpleTypeLabel;
            this.ValueLabel = this.SimpleValueLabel;
            this.ChannelLabel = this.SimpleChannelLabel;
            this.DataLabel = this.SimpleDataLabel;
            this.StatusLabel = this.SimpleStatusLabel;
            this.RefreshView();
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (this.isInitialized) {
                return;
            }
            this.isInitialized = true;
            System.Uri resourceLocater = new System.Uri("/App.Midi;component/app/midi/controlmapeadomensajeproduccion.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\..\..\..\Controles\ControlMapeadoMensajeProduccion.xaml"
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
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.SimpleTypeLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 2:
            this.SimpleValueLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 3:
            this.SimpleChannelLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 4:
            this.SimpleDataLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 5:
            this.SimpleStatusLabel = ((System.Windows.Controls.Label)(target));
            return;
            }
            this.isInitialized = true;
        }
    }
}

#pragma warning restore 1591
