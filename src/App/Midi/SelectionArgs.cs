using System;

namespace App.Midi
{
    /// <summary>
    /// Carries the selected control id and the name of the view that raised the selection.
    /// </summary>
    public class SelectionArgs : EventArgs
    {
        public SelectionArgs(string id, string name)
        {
            this.Id = id;
            this.Name = name;
        }

        public string Id { get; private set; }

        public string Name { get; private set; }
    }
}
