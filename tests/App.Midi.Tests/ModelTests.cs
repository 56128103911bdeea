using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using App.Midi;
using Core.Modelo;
using SolvoTra.ModeloV1;
using Xunit;

namespace App.Midi.Tests
{
    public class ModelTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "ModelTests-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }

        // The store as AppRuntime.BuildModel makes it, with the two types DefaultActions.Bootstrap adds.
        private static ConfigurationStore Store(string path)
        {
            return new ConfigurationStore(path, typeof(Configuraciones), new[]
            {
                typeof(ConfiguracionT1), typeof(MidiControllerT1),
                typeof(AccionShortcut), typeof(ControlMIDI), typeof(ControlTeclado), typeof(ControlXBox),
                typeof(ControlOSC), typeof(Teclado), typeof(ControladorMIDI), typeof(ServidorOSC)
            });
        }

        private static ControlMIDI Cc(string device, int direccion, int shift)
        {
            return new ControlMIDI { IdDispositivo = device, TipoMensajeMIDI = TiposMensajesMIDIEnum.ControlChange, Canal = 1, Direccion = direccion, Shift = shift };
        }

        [Fact]
        public void SaveCreatesTheFolderAndWritesTheKnownTypesSortedByName()
        {
            string path = Path.Combine(folder, "sub", "config.xml");
            var keyboard = new Teclado();
            keyboard.Mapeados.Add(new Mapeado(new AccionShortcut { NombreGUI_CBBox_Actual = "Ctrl + A", Ctrl = true },
                new ControlTeclado { Control = true }));
            var controller = new MidiControllerT1 { Nombre = "pad" };
            controller.Mapeados.Add(new Mapeado(new Accion { NombreGUI_CBBox_Actual = "Play 3" }, Cc(controller.Id, 7, 0)));
            var b = new Configuracion { Nombre = "b" };
            b.DispositivosEntrada.AddRange(new DispositivoEntrada[] { keyboard, controller });
            var removed = new Configuracion { Nombre = "c" };
            var store = Store(path);
            store.AddConfiguration(b);
            store.AddConfiguration(new Configuracion { Nombre = "a" });
            store.AddConfiguration(removed);
            store.RemoveConfiguration(removed);

            store.Save();

            XDocument xml = XDocument.Load(path);
            XNamespace xsi = "http://www.w3.org/2001/XMLSchema-instance";
            Assert.Equal("ArrayOfConfiguracion", xml.Root.Name.LocalName);
            Assert.Equal(Configuraciones.VERSION, (string)xml.Root.Attribute("Version"));
            Assert.Equal(new[] { "a", "b" }, xml.Root.Elements("Configuracion").Select(e => (string)e.Element("Nombre")));
            Assert.Equal(new[] { "a", "b" }, store.Configurations.Select(c => c.Nombre));
            var types = xml.Descendants().Select(e => (string)e.Attribute(xsi + "type")).Where(t => t != null).ToList();
            Assert.Equal(new[] { "Teclado", "AccionShortcut", "ControlTeclado", "ControladorMIDIT1", "ControlMIDI" }, types);
            Assert.Equal(controller.Id, xml.Descendants("IdDispositivo").Select(e => e.Value).Last());
        }

        [Fact]
        public void LoadGivesAnEmptyListForNoFileAndForABadFileAndReadsBackWhatWasSaved()
        {
            string path = Path.Combine(folder, "config.xml");
            var store = Store(path);
            store.Load();
            Assert.Empty(store.Configurations);

            store.AddConfiguration(new Configuracion { Nombre = "z", HabServidorOSCOtrasApps = true });
            store.AddConfiguration(new Configuracion { Nombre = "m" });
            store.Save();
            var reread = Store(path);
            reread.Load();
            Assert.Equal(new[] { "m", "z" }, reread.Configurations.Select(c => c.Nombre));
            Assert.True(reread.Configurations[1].HabServidorOSCOtrasApps);

            File.WriteAllText(path, "not xml");
            Assert.Throws<InvalidOperationException>(() => reread.Load());
            Assert.NotNull(reread.Configurations);
            Assert.Empty(reread.Configurations);
        }

        [Fact]
        public void DevicesAreFoundByIdAndByType()
        {
            var keyboard = new Teclado();
            var controller = new ControladorMIDI();
            var configuracion = new Configuracion();
            Assert.False(configuracion.HasKeyboard);
            configuracion.DispositivosEntrada.AddRange(new DispositivoEntrada[] { controller, keyboard });

            Assert.Same(controller, configuracion.FindInputDevice(controller.Id));
            Assert.Same(keyboard, configuracion.FindInputDevice(new ControlTeclado().IdDispositivo));
            Assert.Null(configuracion.FindInputDevice("none"));
            Assert.Equal(new[] { keyboard }, configuracion.GetDevicesOfType<Teclado>());
            Assert.Equal(2, configuracion.GetDevicesOfType<DispositivoEntrada>().Count);
            Assert.True(configuracion.HasKeyboard && configuracion.HasMidiController && !configuracion.HasOscServer);
            Assert.Equal(Mode.ControladorMIDI, controller.TipoDispositivo);
        }

        [Fact]
        public void ResetMappingsClearsEveryControlAndKeepsTheActions()
        {
            var controller = new ControladorMIDI();
            var accion = new Accion { NombreGUI_CBBox_Actual = "Play 1" };
            controller.Mapeados.Add(new Mapeado(accion, Cc(controller.Id, 7, 0)));
            controller.Mapeados.Add(new Mapeado(accion, Cc(controller.Id, 8, 0)));
            var configuracion = new Configuracion();
            configuracion.DispositivosEntrada.Add(controller);

            configuracion.ResetMappings();

            Assert.All(controller.Mapeados, m => Assert.Null(m.Control));
            Assert.All(controller.Mapeados, m => Assert.Same(accion, m.Accion));
        }

        [Fact]
        public void CheckMappingsReportsEachRepeatedControlOncePerDevice()
        {
            var accion = new Accion { NombreGUI_CBBox_Actual = "Play 1" };
            var controller = new ControladorMIDI();
            controller.Mapeados.Add(new Mapeado(accion, Cc(controller.Id, 7, 0)));
            controller.Mapeados.Add(new Mapeado(accion, Cc(controller.Id, 7, 1)));
            controller.Mapeados.Add(new Mapeado(accion, Cc(controller.Id, 8, 0)));
            controller.Mapeados.Add(new Mapeado(accion, Cc(controller.Id, 8, 0)));
            controller.Mapeados.Add(new Mapeado(accion, Cc(controller.Id, 8, 0)));
            var keyboard = new Teclado();
            keyboard.Mapeados.Add(new Mapeado(accion, new ControlTeclado { Alt = true }));
            keyboard.Mapeados.Add(new Mapeado(accion, new ControlTeclado { Alt = true }));
            keyboard.Mapeados.Add(new Mapeado(accion, null));
            var configuracion = new Configuracion();
            configuracion.DispositivosEntrada.AddRange(new DispositivoEntrada[] { controller, keyboard });
            var details = new Dictionary<string, List<string>> { { "old", new List<string>() } };
            var errors = new List<string> { "old" };
            var alerts = new List<string> { "old" };

            configuracion.CheckMappings(details, errors, alerts);

            // The same CC on another shift is a different control; the same one repeated is listed once.
            Assert.Equal(new[] { Cc(controller.Id, 8, 0).Describe() }, details[controller.Id]);
            Assert.Equal(new[] { new ControlTeclado { Alt = true }.Describe() }, details[keyboard.Id]);
            Assert.Equal(2, details.Count);
            Assert.Empty(errors);
            Assert.Empty(alerts);
        }

        [Theory]
        [InlineData(52, 0)]
        [InlineData(53, 1)]
        public void CheckMappingsGivesOneErrorWhenADeviceRepeatsMoreThan52Controls(int repeated, int expectedErrors)
        {
            var accion = new Accion { NombreGUI_CBBox_Actual = "Play 1" };
            var configuracion = new Configuracion();
            for (int d = 0; d < 2; d++)
            {
                var controller = new ControladorMIDI();
                for (int i = 0; i < repeated; i++)
                {
                    controller.Mapeados.Add(new Mapeado(accion, Cc(controller.Id, i, 0)));
                    controller.Mapeados.Add(new Mapeado(accion, Cc(controller.Id, i, 0)));
                }
                configuracion.DispositivosEntrada.Add(controller);
            }
            var errors = new List<string>();

            configuracion.CheckMappings(new Dictionary<string, List<string>>(), errors, new List<string>());

            Assert.Equal(Enumerable.Repeat(Configuracion.TagEnvioActivoAsumiendoControles, expectedErrors), errors);
        }

        [Fact]
        public void ValidateActionRejectsAnActionOfTheSameDeviceTypeAsTheControlsDevice()
        {
            var keyboard = new Teclado();
            var controller = new ControladorMIDI();
            var configuracion = new Configuracion();
            configuracion.DispositivosEntrada.AddRange(new DispositivoEntrada[] { keyboard, controller });
            var control = new ControlTeclado { Shift = true };
            string marks, result;
            Core.TipoResultadosProceso kind;

            Assert.True(configuracion.ValidateAction(new Accion(), control, out marks, out result, out kind));
            Assert.True(configuracion.ValidateAction(new Accion { DispositivoEntrada = controller }, control, out marks, out result, out kind));
            Assert.False(configuracion.ValidateAction(new Accion { DispositivoEntrada = keyboard }, control, out marks, out result, out kind));
            Assert.Equal(Core.TipoResultadosProceso.procesado, kind);
            Assert.Null(marks);
            Assert.Null(result);
        }

        [Fact]
        public void KeyboardControlsAreEqualByKeyAndModifiersOnly()
        {
            var reserved = new Dictionary<ControlTeclado, string> { { new ControlTeclado { Control = true, Shift = true }, "save" } };

            Assert.True(reserved.ContainsKey(new ControlTeclado { Shift = true, Control = true, IdDispositivo = "other" }));
            Assert.False(reserved.ContainsKey(new ControlTeclado { Control = true }));
            Assert.False(reserved.ContainsKey(new ControlTeclado { Control = true, Shift = true, Alt = true }));
            Assert.False(reserved.ContainsKey(new ControlTeclado { Alt = true, Shift = true }));
        }

        [Theory]
        [InlineData("pitchbend3", "pitchbend", true, 3)]
        [InlineData("Play 12", "Play {0}", true, 12)]
        [InlineData("Set 2 Up", "Set {0} Up", true, 2)]
        [InlineData("aftertouchcontrol5", "control", false, 0)]
        [InlineData("Play", "Play {0}", false, 0)]
        [InlineData("Play x", "Play {0}", false, 0)]
        public void AnActionNameGivesTheNumberInItsFormat(string name, string format, bool matches, int number)
        {
            int found;
            Assert.Equal(matches, Accion.Comprueba(new Accion { NombreGUI_CBBox_Actual = name }, format, out found));
            Assert.Equal(number, found);
        }

        [Fact]
        public void LegacyControllerRulesOnAlternateControlsAndRepeatedAddresses()
        {
            Func<TiposMensajesMIDI, int, SolvoTra.ModeloV1.Control> alternate = (tipo, controlador) => new SolvoTra.ModeloV1.Control
            {
                IsAlternate = true, TipoMensaje = tipo, Nota = 0, Controlador = controlador,
                MessageAddress = new ParTipoMensajeDireccion { TipoMensaje = tipo, Direccion = controlador }
            };
            var controladora = new Controladora();
            List<ParTipoMensajeDireccion> repeated;

            controladora.Controles.Add(alternate(TiposMensajesMIDI.NoDefinido, -1));
            controladora.Controles.Add(alternate(TiposMensajesMIDI.NoDefinido, -1));
            Assert.Equal(Controladora.eErrorValidacion.SinErrores, controladora.ValidateMappings());
            Assert.True(controladora.TryGetConflictingKeys(out repeated));

            controladora.Controles = new List<SolvoTra.ModeloV1.Control> { alternate(TiposMensajesMIDI.ControlChange, 128) };
            Assert.Equal(Controladora.eErrorValidacion.ControladorFueraRangos, controladora.ValidateMappings());
            controladora.Controles = new List<SolvoTra.ModeloV1.Control> { alternate(TiposMensajesMIDI.NoDefinido, 5) };
            Assert.Equal(Controladora.eErrorValidacion.SinEventoMIDI, controladora.ValidateMappings());
            controladora.Controles = new List<SolvoTra.ModeloV1.Control> { alternate(TiposMensajesMIDI.ControlChange, 5), alternate(TiposMensajesMIDI.ControlChange, 6) };
            Assert.Equal(Controladora.eErrorValidacion.ControlesRepetidos, controladora.ValidateMappings());

            controladora.Controles = new List<SolvoTra.ModeloV1.Control> { alternate(TiposMensajesMIDI.ControlChange, 5), alternate(TiposMensajesMIDI.ControlChange, 5) };
            Assert.False(controladora.TryGetConflictingKeys(out repeated));
            Assert.Equal(new[] { new ParTipoMensajeDireccion { TipoMensaje = TiposMensajesMIDI.ControlChange, Direccion = 5 } }, repeated);
        }
    }
}
