using System;
using System.Collections.Generic;
using System.Threading;
namespace App.Midi
{
	/// <summary>
	/// Holds the interface language for the whole program in static state; each instance only maps
	/// languages to their text tables.
	/// </summary>
	internal class StateLabels
	{
		private static event NotifyHandler LanguageUpdated;
		private Dictionary<ReleaseChannel, TextBase> labels;
		internal StateLabels(Dictionary<ReleaseChannel, TextBase> labels)
		{
			this.labels = labels;
		}
		private static ReleaseChannel language = ReleaseChannel.Portuguese;
		internal static event NotifyHandler StateChanged
		{
			add
			{
				NotifyHandler eventHandler = StateLabels.LanguageUpdated;
				NotifyHandler eventHandler2;
				do
				{
					eventHandler2 = eventHandler;
					NotifyHandler value2 = (NotifyHandler)Delegate.Combine(eventHandler2, value);
					// Lock-free subscribe: retry until no other thread changed the handler list
					// between the read and the swap.
					eventHandler = Interlocked.CompareExchange<NotifyHandler>(ref StateLabels.LanguageUpdated, value2, eventHandler2);
				}
				while (eventHandler != eventHandler2);
			}
			remove
			{
				NotifyHandler eventHandler = StateLabels.LanguageUpdated;
				NotifyHandler eventHandler2;
				do
				{
					eventHandler2 = eventHandler;
					NotifyHandler value2 = (NotifyHandler)Delegate.Remove(eventHandler2, value);
					eventHandler = Interlocked.CompareExchange<NotifyHandler>(ref StateLabels.LanguageUpdated, value2, eventHandler2);
				}
				while (eventHandler != eventHandler2);
			}
		}
		internal static ReleaseChannel State
		{
			get
			{
				return StateLabels.language;
			}
			set
			{
				StateLabels.language = value;
				StateLabels.RaiseStateChanged(StateLabels.language);
			}
		}
		internal Dictionary<int, string> Labels
		{
			get
			{
				// Throws if the table has no entry for the active language, including Null.
				return this.labels[StateLabels.language].Textos;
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
		internal static void RaiseStateChanged(ReleaseChannel comand)
		{
			if (StateLabels.LanguageUpdated != null)
			{
				// The local-copy-free check means a handler removed on another thread between
				// check and call can still race.
				StateLabels.LanguageUpdated(null, new NotifyArgs(comand));
			}
		}
		internal static string GetCurrentLabel()
		{
			string result = null;
			if (StateLabels.language == ReleaseChannel.Portuguese)
			{
				result = Strings.PortugueseText;
			}
			else if (StateLabels.language == ReleaseChannel.English)
			{
				result = Strings.EnglishText;
			}
			// Returns null for any language other than Portuguese or English.
			return result;
		}
		internal static void SetState(string comand)
		{
			ReleaseChannel language = ReleaseChannel.Null;
			if (string.Equals(comand, Strings.PortugueseText))
			{
				language = ReleaseChannel.Portuguese;
			}
			else if (string.Equals(comand, Strings.EnglishText))
			{
				language = ReleaseChannel.English;
			}
			// An unmatched name sets ReleaseChannel.Null and still raises the change.
			StateLabels.State = language;
		}
	}
}
