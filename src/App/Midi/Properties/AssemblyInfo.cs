[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("App.Midi.Tests")]
