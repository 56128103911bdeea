namespace App.Midi {
    using System;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Ink;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;
    
    
    /// <summary>
    /// ConsentWindow
    /// </summary>
    public partial class ConsentWindow : System.Windows.Window, System.Windows.Markup.IComponentConnector {
        
        private string terms;
        
        private string details;
        
        internal System.Windows.Controls.TextBlock TitleText;
        
        internal System.Windows.Controls.Border HeaderBorder;
        
        internal System.Windows.Documents.Span PrefixSpan;
        
        internal System.Windows.Documents.Hyperlink PrivacyLink;
        
        internal System.Windows.Controls.Border FooterBorder;
        
        internal System.Windows.Documents.Span SuffixSpan;
        
        internal System.Windows.Documents.Hyperlink TermsLink;
        
        internal System.Windows.Controls.CheckBox AgreeCheckBox;
        
        internal System.Windows.Controls.Button ContinueButton;
        
        private bool isInitialized;
        
        public ConsentWindow() {
            this.InitializeComponent();
        }
        
        public ConsentWindow(System.Windows.Window ownerWindow, string terms, string details) : 
                this() {
            this.Owner = ownerWindow;
            this.terms = terms;
            this.details = details;
            StaticHolder68.Invoke(this, new System.Windows.RoutedEventHandler(this.OnWindowLoaded));
            this.Closing += new System.ComponentModel.CancelEventHandler(this.OnClosing);
            this.PrivacyLink.Click += new System.Windows.RoutedEventHandler(this.OnLinkClicked);
            this.TermsLink.Click += new System.Windows.RoutedEventHandler(this.OnLinkClicked);
        }
        
        private void OnWindowLoaded(object sender, System.Windows.RoutedEventArgs args) {
            this.ApplyTexts();
        }
        
        private void OnClosing(object sender, System.ComponentModel.CancelEventArgs args) {
            bool? agreed = CheckBoxReader.Call(this.AgreeCheckBox);
            bool expected = ConstantTable.Get(21012) != 0;
            if (((ValueHolder126.Invoke(ref agreed) == expected) 
                        & ValueHolder7.Invoke(ref agreed))) {
                AppRuntime.Settings.AgreedTerms = this.terms;
                AppRuntime.Settings.SaveSettings();
            }
        }
        
        private void OnLinkClicked(object sender, System.Windows.RoutedEventArgs args) {
            ClipboardWriter.Invoke(UriFactory.Invoke(AppRuntime.Settings.Version));
        }
        
        private void ApplyTexts() {
            PathResolver.Invoke(this, StaticHolder60.Call(AppRuntime.Translator.Labels, ConstantTable.Get(21016)));
            Ballast.Call(this.TitleText, StringFormatter.Invoke(StaticHolder60.Call(AppRuntime.Translator.Labels, ConstantTable.Get(21020)), this.terms));
            InlineHelper.Call(((System.Windows.Documents.Run)(InlineCaster.Call(SingletonHolder129.Call(this.PrefixSpan)))), StaticHolder60.Call(AppRuntime.Translator.Labels, ConstantTable.Get(21024)));
            InlineHelper.Call(((System.Windows.Documents.Run)(InlineCaster.Call(SingletonHolder129.Call(this.PrivacyLink)))), AppRuntime.Settings.Version);
            InlineHelper.Call(((System.Windows.Documents.Run)(InlineCaster.Call(SingletonHolder129.Call(this.SuffixSpan)))), StaticHolder60.Call(AppRuntime.Translator.Labels, ConstantTable.Get(21028)));
            InlineHelper.Call(((System.Windows.Documents.Run)(InlineCaster.Call(SingletonHolder129.Call(this.TermsLink)))), AppRuntime.Settings.Version);
            ValueHolder132.Call(this.AgreeCheckBox, StaticHolder60.Call(AppRuntime.Translator.Labels, ConstantTable.Get(21032)));
            ValueHolder132.Call(this.ContinueButton, StaticHolder60.Call(AppRuntime.Translator.Labels, ConstantTable.Get(21036)));
        }
        
        private void OnContinueClicked(object sender, System.Windows.RoutedEventArgs args) {
            this.Close();
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification="Generated Code")]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (this.isInitialized) {
                return;
            }
            this.isInitialized = ConstantTable.Get(21040) != 0;
            System.Uri resourceLocater = new Uri(StringTable.Get(97958), (System.UriKind)ConstantTable.Get(21044));
            Application.LoadComponent(this, resourceLocater);
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification="Generated Code")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId - ConstantTable.Get(21048)) {
            case 0:
                this.TitleText = ((System.Windows.Controls.TextBlock)(target));
                return;
            case 1:
                this.HeaderBorder = ((System.Windows.Controls.Border)(target));
                return;
            case 2:
                this.PrefixSpan = ((System.Windows.Documents.Span)(target));
                return;
            case 3:
                this.PrivacyLink = ((System.Windows.Documents.Hyperlink)(target));
                return;
            case 4:
                this.FooterBorder = ((System.Windows.Controls.Border)(target));
                return;
            case 5:
                this.SuffixSpan = ((System.Windows.Documents.Span)(target));
                return;
            case 6:
                this.TermsLink = ((System.Windows.Documents.Hyperlink)(target));
                return;
            case 7:
                this.AgreeCheckBox = ((System.Windows.Controls.CheckBox)(target));
                return;
            case 8:
                this.ContinueButton = ((System.Windows.Controls.Button)(target));
                this.ContinueButton.Click += new System.Windows.RoutedEventHandler(this.OnContinueClicked);
                return;
            default:
                this.isInitialized = ConstantTable.Get(21052) != 0;
                return;
            }
        }
    }
}
