/*
 * Builds a fixed table that maps integer keys to text entries and exposes it through the Textos
 * property, which overrides the base type's. The constructor fills a local dictionary and only
 * then assigns it to the field. Keys fall in two ranges: 1001 to 1041 and 2001 to 2004.
 */
using System.Collections.Generic;


namespace App.Midi
{
    /// <summary>
    /// Subclass of TextBase whose entries are all set in code by its constructor.
    /// </summary>
    internal class ResourceTexts : TextBase
    {


        
        /// <summary>
        /// Backing field for Textos. It stays null until the constructor's last step, and the
        /// setter replaces it outright.
        /// </summary>
        private Dictionary<int, string> _Textos;

        public ResourceTexts()
        {
            // Dictionary.Add throws ArgumentException when a key is already present, so a repeated
            // key below makes construction of this class fail.
            Dictionary<int, string> Textos = new Dictionary<int, string>();
            Textos.Add(1001, "u increaser1");
            Textos.Add(1002, "u increaser2");
            Textos.Add(1003, "u closeApp");
            Textos.Add(1004, "u nextMessage");
            Textos.Add(1005, "orden");
            Textos.Add(1006, "u manualAjuda");
            Textos.Add(1007, "u across");
            Textos.Add(1008, "u increaser3");
            Textos.Add(1009, "u showmesb");
            Textos.Add(1010, "u closeProgram");
            Textos.Add(1011, "u guardarsalir");

            Textos.Add(1012, "u labelT1");
            Textos.Add(1013, "u labelT2");
            Textos.Add(1014, "u aboutApp");
            Textos.Add(1015, "u textTapBytes");
            Textos.Add(1016, "u MIDITextBoxTexto");
            // In a C# literal the "&#xA;" sequences stay as plain characters. They become line
            // breaks only if something later parses the text as XML.
            Textos.Add(1017, "u likePetertje&#xA;&#xA;La disponibilidad del agua potable limitada puede causar conflictos, porque el agua es a menudo manejado por diferentes grupos con intereses divergentes. Escasez de agua potable puede surgir no sólo de la falta de recursos, pero también a partir de la pobreza o la ineficiencia en el uso o en forma de asignaciones políticas de agua a diferentes usuarios. Según las N:. 90% de todos los conflictos relacionados con el agua se deben a la gestión ineficaz de recursos.&#xA;");
            Textos.Add(1018, "u calcula");
            Textos.Add(1019, "u reset");
            Textos.Add(1020, "u OK");
            Textos.Add(1021, "u borrarSolvoTra");
            Textos.Add(1022, "u borrarProgramaDlg");
            Textos.Add(1023, "u ProgArchivosProgFiles");
            Textos.Add(1024, "u Meunnombrén");
            Textos.Add(1025, "u Descargasn");
            Textos.Add(1026, "u Escritorion");
            Textos.Add(1027, "u Vídeosn");
            Textos.Add(1028, "u Detallesn");
            Textos.Add(1029, "u compilarArquivosUsuarioCancelar");
            Textos.Add(1030, "u compilarArquivosUsuarioAceptar");
            Textos.Add(1031, "u borrarArquivosUsuario");
            Textos.Add(1032, "u yourfilesApp");
            Textos.Add(1033, "u workshopApp");
            Textos.Add(1034, "u borrarArquivosUsuarioCancelar");
            Textos.Add(1035, "u borrarArquivosUsuarioAceptar");
            Textos.Add(1036, "u arquivosUsuarioBorrados");
            Textos.Add(1037, "u imposibleBorrarArquivosUsuario");
            Textos.Add(1038, "u userFilesCompStart");
            Textos.Add(1039, "u userFilesCompleted");
            Textos.Add(1040, "u AsioStarted");
            Textos.Add(1041, "u AsioEnd");

            // A second block of keys starts at 2001. Keys 1042 to 2000 get no entry, so lookups of
            // them find nothing.
            Textos.Add(2001, "u hardtips1");
            Textos.Add(2002, "u hardtips2");
            Textos.Add(2003, "u hardtips3");
            Textos.Add(2004, "u hardtips4");
            // The field is set only after every entry has been added.
            _Textos = Textos;

        }
       
        public override Dictionary<int, string> Textos
        {
            get
            {
                return _Textos;
            }
            // The setter stores the given dictionary as is, including null. Later reads return
            // that same instance rather than the table built in the constructor.
            set
            {
                _Textos = value;
            }

        }

      
    }
}
