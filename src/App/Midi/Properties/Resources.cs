namespace App.Midi.Properties {
    
    
    /// <summary>
    /// Named texts of the program: the licence window's texts, read through the properties
    /// below, and the texts other windows look up by name through Translator.GetString. The
    /// resource name follows the file's folder under the project's root namespace.
    /// </summary>
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("App.Midi.App.Midi.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        

        internal static string UpdateWindowTitle {
            get {
                return ResourceManager.GetString("UpdateWindowTitle", resourceCulture);
            }
        }

        internal static string UpdateWindowHeader {
            get {
                return ResourceManager.GetString("UpdateWindowHeader", resourceCulture);
            }
        }

        internal static string UpdateWindowDetail {
            get {
                return ResourceManager.GetString("UpdateWindowDetail", resourceCulture);
            }
        }

        internal static string UpdateWindowHint {
            get {
                return ResourceManager.GetString("UpdateWindowHint", resourceCulture);
            }
        }

        internal static string UpdateWindowCheck {
            get {
                return ResourceManager.GetString("UpdateWindowCheck", resourceCulture);
            }
        }

        internal static string UpdateWindowClose {
            get {
                return ResourceManager.GetString("UpdateWindowClose", resourceCulture);
            }
        }

        internal static string UpdateWindowChecking {
            get {
                return ResourceManager.GetString("UpdateWindowChecking", resourceCulture);
            }
        }

        internal static string UpdateWindowNoLicense {
            get {
                return ResourceManager.GetString("UpdateWindowNoLicense", resourceCulture);
            }
        }

        internal static string UpdateWindowOffline {
            get {
                return ResourceManager.GetString("UpdateWindowOffline", resourceCulture);
            }
        }

        internal static string UpdateWindowFailed {
            get {
                return ResourceManager.GetString("UpdateWindowFailed", resourceCulture);
            }
        }

        internal static string UpdateWindowDownloaded {
            get {
                return ResourceManager.GetString("UpdateWindowDownloaded", resourceCulture);
            }
        }
    }
}
