using System;
using System.Collections.Generic;
using System.Threading;
namespace App.Midi
{
	/// <summary>
	/// Holds the interface language for the whole program in static state; each instance only maps
	/// languages to their text tables.
	/// </summary>
	internal class Translator
	{
		private static event LanguageChangedHandler LanguageUpdated;
		private Dictionary<InterfaceLanguage, TextBase> labels;
		internal Translator(Dictionary<InterfaceLanguage, TextBase> labels)
		{
			this.labels = labels;
		}
		private static InterfaceLanguage language = InterfaceLanguage.Portuguese;
		internal static event LanguageChangedHandler LanguageChanged
		{
			add
			{
				LanguageChangedHandler eventHandler = Translator.LanguageUpdated;
				LanguageChangedHandler eventHandler2;
				do
				{
					eventHandler2 = eventHandler;
					LanguageChangedHandler value2 = (LanguageChangedHandler)Delegate.Combine(eventHandler2, value);
					// Lock-free subscribe: retry until no other thread changed the handler list
					// between the read and the swap.
					eventHandler = Interlocked.CompareExchange<LanguageChangedHandler>(ref Translator.LanguageUpdated, value2, eventHandler2);
				}
				while (eventHandler != eventHandler2);
			}
			remove
			{
				LanguageChangedHandler eventHandler = Translator.LanguageUpdated;
				LanguageChangedHandler eventHandler2;
				do
				{
					eventHandler2 = eventHandler;
					LanguageChangedHandler value2 = (LanguageChangedHandler)Delegate.Remove(eventHandler2, value);
					eventHandler = Interlocked.CompareExchange<LanguageChangedHandler>(ref Translator.LanguageUpdated, value2, eventHandler2);
				}
				while (eventHandler != eventHandler2);
			}
		}
		internal static InterfaceLanguage CurrentLanguage
		{
			get
			{
				return Translator.language;
			}
			set
			{
				Translator.language = value;
				Translator.RaiseLanguageChanged(Translator.language);
			}
		}
		internal Dictionary<int, string> Labels
		{
			get
			{
				// Throws if the table has no entry for the active language, including Null.
				return this.labels[Translator.language].Textos;
			}
		}
		/// <summary>
		/// Texts looked up by name rather than by number come from the program's resources; an
		/// unknown name gives null.
		/// </summary>
		internal string GetString(string name)
		{
			return Properties.Resources.ResourceManager.GetString(name);
		}
		internal static void RaiseLanguageChanged(InterfaceLanguage language)
		{
			if (Translator.LanguageUpdated != null)
			{
				// The local-copy-free check means a handler removed on another thread between
				// check and call can still race.
				Translator.LanguageUpdated(null, new LanguageChangedEventArgs(language));
			}
		}
		internal static string GetLanguageName()
		{
			string result = null;
			if (Translator.language == InterfaceLanguage.Portuguese)
			{
				result = Strings.PortugueseText;
			}
			else if (Translator.language == InterfaceLanguage.English)
			{
				result = Strings.EnglishText;
			}
			// Returns null for any language other than Portuguese or English.
			return result;
		}
		internal static void SetLanguage(string name)
		{
			InterfaceLanguage language = InterfaceLanguage.Null;
			if (string.Equals(name, Strings.PortugueseText))
			{
				language = InterfaceLanguage.Portuguese;
			}
			else if (string.Equals(name, Strings.EnglishText))
			{
				language = InterfaceLanguage.English;
			}
			// An unmatched name sets InterfaceLanguage.Null and still raises the change.
			Translator.CurrentLanguage = language;
		}
	}
}
