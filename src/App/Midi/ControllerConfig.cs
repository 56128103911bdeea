using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using SolvoTra.ModeloV1;

namespace App.Midi
{
    /// <summary>
    /// Lista de controladoras de la versión 1 que se pueden convertir en configuraciones. Se lee
    /// del fichero ControllerConfig.xml de la carpeta del programa; sin fichero la lista queda
    /// vacía.
    /// </summary>
    public class ControllerConfig
    {
        private static ControllerConfig current = new ControllerConfig();

        private List<Controladora> items = new List<Controladora>();

        public static ControllerConfig Current
        {
            get { return current; }
        }

        public List<Controladora> Items
        {
            get { return items; }
            set { items = value; }
        }

        public static void Load()
        {
            string path = Path.Combine(AppRuntime.Settings.ExecutablePath, "ControllerConfig.xml");
            ControllerConfig loaded = new ControllerConfig();
            if (File.Exists(path))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(ControllerConfig));
                using (StreamReader reader = new StreamReader(path))
                {
                    loaded = (ControllerConfig)serializer.Deserialize(reader);
                }
            }
            current = loaded;
        }
    }
}
