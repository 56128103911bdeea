using System.Collections.Generic;
using System.Windows;
using Core.Modelo;
using SolvoTra.TitanOne;

namespace App.Midi
{
    /// <summary>
    /// Keeps the workspace windows that MidiWorkspace found in the host's visual tree and reaches
    /// each through its own WorkspaceThumbnail: the slot states sent in the OSC snapshot and the
    /// mapped actions meant for the workspace.
    /// </summary>
    internal class PointerTracker
    {
        private OscDispatcher dispatcher;
        private List<FrameworkElement> trackedElements;
        private Dictionary<FrameworkElement, WorkspaceThumbnail> thumbnails;

        /// <summary>
        /// The context read from the host's resources is accepted as handed over; the thumbnails
        /// find everything they need in the tracked elements themselves.
        /// </summary>
        public PointerTracker(object context, OscDispatcher oscDispatcher)
        {
            dispatcher = oscDispatcher;
            trackedElements = new List<FrameworkElement>();
            thumbnails = new Dictionary<FrameworkElement, WorkspaceThumbnail>();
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
                WorkspaceThumbnail thumbnail = GetThumbnail(element);
                if (thumbnail.IsAttached && thumbnail.IsActive)
                {
                    states[thumbnail.WindowType] = thumbnail.CollectActiveSlots();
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
                WorkspaceThumbnail thumbnail = GetThumbnail(element);
                if (thumbnail.IsAttached && thumbnail.IsActive)
                {
                    thumbnail.ProcessMessage(mapping, value, origin);
                }
            }
        }

        /// <summary>
        /// A thumbnail keeps the press state of its window, so it is reused; one that could not
        /// bind to its window yet (not shown when it was made) is made again.
        /// </summary>
        private WorkspaceThumbnail GetThumbnail(FrameworkElement element)
        {
            WorkspaceThumbnail thumbnail;
            if (!thumbnails.TryGetValue(element, out thumbnail) || !thumbnail.IsActive)
            {
                thumbnail = new WorkspaceThumbnail(element, dispatcher);
                thumbnails[element] = thumbnail;
            }
            return thumbnail;
        }
    }
}
