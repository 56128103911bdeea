using System;
using System.Collections.Generic;
using System.IO;
using App.Midi;
using Xunit;

namespace App.Midi.Tests
{
    public class StartupTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "startup-tests-" + Guid.NewGuid().ToString("N"));
        private readonly string licenceFile;
        private readonly UpdateClient client;

        public StartupTests()
        {
            Directory.CreateDirectory(folder);
            licenceFile = Path.Combine(folder, "updates.xml");
            // As AppRuntime.Initialize builds it (product, version, channel, data folder), over a temp folder.
            client = new UpdateClient("product", "1.0", "channel", folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        [Fact]
        public void WithoutALicenceFileTheClientIsNotActivatedAndSynchronizeSkipsTheServer()
        {
            LicenseInfo licence;
            Assert.Equal(ToggleState.NotActivated, client.TryLoadState(out licence));
            Assert.Null(licence);

            // The start-up decision (AppRuntime.VerifyAccess) calls Synchronize first.
            Assert.Equal(Option41.Skipped, client.Synchronize(out licence));
            Assert.Null(licence);
        }

        [Fact]
        public void ADamagedLicenceFileIsCorruptAndDeleted()
        {
            File.WriteAllText(licenceFile, "this is not Base64 !");

            LicenseInfo licence;
            Assert.Equal(ToggleState.Corrupt, client.TryLoadState(out licence));
            Assert.Null(licence);
            Assert.False(File.Exists(licenceFile));
        }

        [Fact]
        public void ResetStateDeletesTheLicenceFile()
        {
            File.WriteAllText(licenceFile, "x");
            client.ResetState();
            Assert.False(File.Exists(licenceFile));

            // A data folder that does not exist makes the delete fail; the reset stays silent.
            new UpdateClient("product", "1.0", "channel", Path.Combine(folder, "missing")).ResetState();
        }

        [Fact]
        public void TranslatorReadsNamedTextsFromTheResources()
        {
            // As DefaultActions joins it: ResourceTexts as the table of a language.
            var labels = new Translator(new Dictionary<InterfaceLanguage, TextBase> { { Translator.CurrentLanguage, new ResourceTexts() } });

            // Names the licence options window and the configuration picker read.
            Assert.False(string.IsNullOrEmpty(labels.GetString("Sequencer.Options.ProductProtected")));
            Assert.False(string.IsNullOrEmpty(labels.GetString("EjecucionConfiguracionesDialogo.Btn.SeleccionarTodo")));
        }
    }
}
