namespace App.Midi {
    
    
    /// <summary>
    /// App
    /// </summary>
    public class App2 : System.Windows.Application {
        
        public App2() {
        }
        
        protected override void OnStartup(System.Windows.StartupEventArgs e) {
            base.OnStartup(e);
            DefaultActions.Bootstrap(ConstantTable.Get(6664) != 0);
        }
        
        /// <summary>
        /// Application Entry Point.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.STAThreadAttribute()]
        public static void Main() {
            StartupInitializer.Run();
            StartupGuard.Invoke(Organizer.Call(StringTable.Get(19036)), ConstantTable.Get(6668) != 0);
            SingletonHolder126.Invoke(new App2());
        }
    }
}
