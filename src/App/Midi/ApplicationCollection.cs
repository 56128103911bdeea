using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Data;

namespace App.Midi
{
    /// <summary>
    /// The application list ProcessMonitor keeps: a view over its list, and the state of the last
    /// refresh.
    /// </summary>
    internal class ApplicationCollection
    {
        public ApplicationCollection(List<ManagedApplicationInfo> applications)
        {
            Items = CollectionViewSource.GetDefaultView(applications);
        }

        public ICollectionView Items { get; private set; }

        public LoadState State { get; set; }
    }
}
