using System.Collections.Generic;
using System.Windows;
using Core.Modelo;
using SolvoTra.TitanOne;

namespace App.Midi
{
    /// <summary>
    /// Keeps the workspace windows that MidiWorkspace found in the host's visual tree and reaches
    /// each through its own WorkspaceWindowAdapter: the slot states sent in the OSC snapshot and the
    /// mapped actions meant for the workspace.
    /// </summary>
    internal class WorkspaceWindowTracker
    {
        private OscDispatcher dispatcher;
        private List<FrameworkElement> trackedElements;
        private Dictionary<FrameworkElement, WorkspaceWindowAdapter> adapters;

        /// <summary>
        /// The context read from the host's resources is accepted as handed over; the adapters
        /// find everything they need in the tracked elements themselves.
        /// </summary>
        public WorkspaceWindowTracker(object context, OscDispatcher oscDispatcher)
        {
            dispatcher = oscDispatcher;
            trackedElements = new List<FrameworkElement>();
            adapters = new Dictionary<FrameworkElement, WorkspaceWindowAdapter>();
        }

        public List<FrameworkElement> TrackedElements
        {
            get { return trackedElements; }
        }

        /// <summary>
        /// Active slots of each workspace window currently shown, by window type.
        /// </summary>
        public Dictionary<TiposVentanasWorkspaceEnum, List<byte>> GetWorkspaceStates()
        {
            Dictionary<TiposVentanasWorkspaceEnum, List<byte>> states = new Dictionary<TiposVentanasWorkspaceEnum, List<byte>>();
            foreach (FrameworkElement element in trackedElements)
            {
                WorkspaceWindowAdapter adapter = GetAdapter(element);
                if (adapter.IsAttached && adapter.IsActive)
                {
                    states[adapter.WindowType] = adapter.CollectActiveSlots();
                }
            }
            return states;
        }

        /// <summary>
        /// Hands a mapped action on to every workspace window currently shown.
        /// </summary>
        public void ProcessMessage(Mapeado mapping, int value, object origin)
        {
            foreach (FrameworkElement element in trackedElements)
            {
                WorkspaceWindowAdapter adapter = GetAdapter(element);
                if (adapter.IsAttached && adapter.IsActive)
                {
                    adapter.ProcessMessage(mapping, value, origin);
                }
            }
        }

        /// <summary>
        /// An adapter keeps the press state of its window, so it is reused; one that could not
        /// bind to its window yet (not shown when it was made) is made again.
        /// </summary>
        private WorkspaceWindowAdapter GetAdapter(FrameworkElement element)
        {
            WorkspaceWindowAdapter adapter;
            if (!adapters.TryGetValue(element, out adapter) || !adapter.IsActive)
            {
                adapter = new WorkspaceWindowAdapter(element, dispatcher);
                adapters[element] = adapter;
            }
            return adapter;
        }
    }
}
