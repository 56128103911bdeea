using System.Collections.Generic;

namespace App.Midi
{
    /// <summary>
    /// A table of texts for one language, keyed by number. The table starts empty; a derived
    /// table fills it or replaces it.
    /// </summary>
    internal class TextBase
    {
        public TextBase()
        {
            Textos = new Dictionary<int, string>();
        }

        public virtual Dictionary<int, string> Textos { get; set; }
    }
}
