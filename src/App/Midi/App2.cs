using System.Runtime.CompilerServices;
using System.Windows;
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
            RuntimeHelpers.RunClassConstructor(typeof(StringTable).TypeHandle);
            new SplashScreen(StringTable.Get(19036)).Show(ConstantTable.Get(6668) != 0);
            new App2().Run();
        }
    }
}
