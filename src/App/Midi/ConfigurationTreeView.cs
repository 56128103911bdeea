using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Core.Modelo;

namespace App.Midi
{
    /// <summary>
    /// Hosts the mapping panels of the configuration editor. Its controls show and edit the
    /// mappings of the device selected in the enclosing DeviceListView; ApplyChanges writes them
    /// back into that device of the configuration, and Validate checks the configuration.
    /// </summary>
    public class ConfigurationTreeView : UserControl
    {
        public enum MappedViewMode
        {
            Controllers,
            Actions,
        }

        /// <summary>
        /// Gives, per device, the mappings of the configuration that are bound to a control.
        /// </summary>
        public sealed class MappingIndex
        {
            private readonly Configuracion configuracion;

            internal MappingIndex(Configuracion configuracion)
            {
                this.configuracion = configuracion;
            }

            public List<Mapeado> GetControls(string dispositivo)
            {
                return this.configuracion.FindInputDevice(dispositivo).Mapeados.Where(mapeado => mapeado.Control != null).ToList();
            }
        }

        private Configuracion configuracion;
        private EditorMode modo;
        private string selectedDevice;
        private ControlBase selectedItem;
        private List<ControlBase> items;
        private readonly Dictionary<string, List<string>> details = new Dictionary<string, List<string>>();
        private readonly List<string> errors = new List<string>();
        private readonly List<string> checkedTags = new List<string>();
        private readonly List<string> acceptedTags = new List<string>();

        public event EventHandler ModeChanged;
        public event EventHandler SelectionChanged;
        public event EventHandler ValidationChanged;
        public event EventHandler Modified;

        public ConfigurationTreeView()
        {
            this.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(this.OnItemMouseDown);
        }

        /// <summary>
        /// Set by the enclosing DeviceListView; a new configuration starts with no device shown,
        /// nothing selected and no accepted tags.
        /// </summary>
        public Configuracion Configuracion
        {
            get { return this.configuracion; }
            internal set
            {
                this.configuracion = value;
                this.selectedDevice = null;
                this.acceptedTags.Clear();
                this.SetSelectedItem(null, true);
                this.LoadItems();
            }
        }

        public MappingIndex Mappings
        {
            get { return new MappingIndex(this.configuracion); }
        }

        public EditorMode Modo
        {
            get { return this.modo; }
            set
            {
                this.modo = value;
                EventHandler handler = this.ModeChanged;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            }
        }

        public ControlBase SelectedItem
        {
            get { return this.selectedItem; }
        }

        /// <summary>
        /// The description (Describe()) of the control bound to the selected item, or null.
        /// </summary>
        public string SelectedId
        {
            get
            {
                if (this.selectedItem == null || this.selectedItem.Mapping.Control == null)
                {
                    return null;
                }
                return this.selectedItem.Mapping.Control.Describe();
            }
        }

        /// <summary>
        /// The id of the device whose mappings are shown.
        /// </summary>
        public string SelectedDevice
        {
            get { return this.selectedDevice; }
        }

        public List<string> Errors
        {
            get { return this.errors; }
        }

        public List<string> CheckedTags
        {
            get { return this.checkedTags; }
        }

        public List<string> AcceptedTags
        {
            get { return this.acceptedTags; }
        }

        /// <summary>
        /// The mapping controls of the panels, in tree order; a control inside another one is
        /// not counted.
        /// </summary>
        private List<ControlBase> Items
        {
            get
            {
                if (this.items == null)
                {
                    this.items = new List<ControlBase>();
                    Collect(this, this.items);
                }
                return this.items;
            }
        }

        /// <summary>
        /// Selects the control whose bound control has the given description; null clears the
        /// selection. SelectionChanged is raised only when notify is true.
        /// </summary>
        public void Select(string id, bool notify)
        {
            ControlBase item = null;
            if (id != null)
            {
                item = this.Items.FirstOrDefault(control => control.Mapping.Control != null && control.Mapping.Control.Describe() == id);
            }
            this.SetSelectedItem(item, notify);
        }

        /// <summary>
        /// Writes the controls' bindings into the shown device: an action bound to a control of
        /// this device (or of no device) gets or keeps its mapping, any other action loses it.
        /// </summary>
        public void ApplyChanges()
        {
            DispositivoEntrada device = this.FindDevice(this.selectedDevice);
            if (device == null)
            {
                return;
            }
            foreach (IGrouping<Accion, ControlBase> action in this.Items.GroupBy(item => item.Mapping.Accion))
            {
                if (action.Key == null)
                {
                    continue;
                }
                // The two slots of a toggle's panel each keep a mapping of their own, so the pair
                // reaches the routing (InputMapIndex pairs them by slot); any other action keeps
                // one mapping.
                List<Core.Modelo.Control> controls = action.Select(item => item.Mapping.Control).Where(bound => bound != null && (string.IsNullOrEmpty(bound.IdDispositivo) || bound.IdDispositivo == device.Id)).Take(DefaultActions.IsToggleAction(action.Key) ? 2 : 1).ToList();
                List<Mapeado> mapeados = device.Mapeados.Where(existing => existing.Accion == action.Key).ToList();
                for (int i = 0; i < Math.Max(controls.Count, mapeados.Count); i++)
                {
                    if (i >= controls.Count)
                    {
                        device.Mapeados.Remove(mapeados[i]);
                    }
                    else if (i >= mapeados.Count)
                    {
                        device.Mapeados.Add(new Mapeado(action.Key, controls[i]));
                    }
                    else
                    {
                        mapeados[i].Control = controls[i];
                    }
                }
            }
        }

        /// <summary>
        /// Applies the controls and checks the configuration, filling Errors and CheckedTags.
        /// With accept, the tags found are accepted, so they are no longer shown as warnings.
        /// </summary>
        public void Validate(bool accept)
        {
            this.ApplyChanges();
            this.configuracion.CheckMappings(this.details, this.errors, this.checkedTags);
            if (accept)
            {
                this.DismissMessages();
            }
            else
            {
                this.OnValidationChanged();
            }
        }

        /// <summary>
        /// Accepts the warnings shown, without saving.
        /// </summary>
        public void DismissMessages()
        {
            foreach (string tag in this.checkedTags)
            {
                if (!this.acceptedTags.Contains(tag))
                {
                    this.acceptedTags.Add(tag);
                }
            }
            this.OnValidationChanged();
        }

        public void ExpandAll()
        {
            List<Expander> expanders = new List<Expander>();
            Collect(this, expanders);
            foreach (Expander expander in expanders)
            {
                expander.IsExpanded = true;
            }
        }

        /// <summary>
        /// Unbinds every control of the configuration, on all devices.
        /// </summary>
        public void ResetMappings()
        {
            this.configuracion.ResetMappings();
            foreach (ControlBase item in this.Items)
            {
                item.Mapping.Control = null;
                this.ShowItem(item);
            }
            this.Validate(false);
        }

        /// <summary>
        /// Shows an edited control's binding, also on the other controls of the same action,
        /// checks the configuration again and reports the change.
        /// </summary>
        public void RefreshItem(ControlBase item)
        {
            foreach (ControlBase other in this.Items)
            {
                if (other != item && item.Mapping.Accion != null && other.Mapping.Accion == item.Mapping.Accion)
                {
                    other.Mapping.Control = item.Mapping.Control;
                    this.ShowItem(other);
                }
            }
            this.ShowItem(item);
            this.Validate(false);
            EventHandler handler = this.Modified;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Shows the control again in the tree that holds it, if any, as an incoming value does in
        /// run mode; the configuration is neither checked nor marked as changed.
        /// </summary>
        public static void Refresh(ControlBase item)
        {
            ConfigurationTreeView tree = VisualTreeExtensions.FindAncestor<ConfigurationTreeView>(item);
            if (tree != null)
            {
                tree.ShowItem(item);
            }
        }

        /// <summary>
        /// Called by the enclosing DeviceListView: keeps the edits of the device shown so far and
        /// shows the mappings of the device with the given id.
        /// </summary>
        internal void ShowDevice(string id)
        {
            this.ApplyChanges();
            this.selectedDevice = id;
            this.LoadItems();
            if (this.configuracion != null)
            {
                this.Validate(false);
            }
        }

        private void LoadItems()
        {
            DispositivoEntrada device = this.FindDevice(this.selectedDevice);
            foreach (ControlBase item in this.Items)
            {
                Mapeado mapeado = null;
                if (device != null && item.Mapping.Accion != null)
                {
                    // The second slot of a toggle's panel shows the action's second mapping.
                    int slot = DefaultActions.IsToggleAction(item.Mapping.Accion) ? this.Items.Where(other => other.Mapping.Accion == item.Mapping.Accion).ToList().IndexOf(item) : 0;
                    mapeado = device.Mapeados.Where(existing => existing.Accion == item.Mapping.Accion).ElementAtOrDefault(slot);
                }
                item.Mapping.Control = mapeado == null ? null : mapeado.Control;
                this.ShowItem(item);
            }
        }

        private void ShowItem(ControlBase item)
        {
            if (item.Mapping.Control == null)
            {
                item.ResetState(false);
            }
            else
            {
                item.ApplyColor(this.configuracion.GetDeviceColor(item.Mapping.Control.IdDispositivo));
            }
        }

        private DispositivoEntrada FindDevice(string id)
        {
            if (this.configuracion == null || id == null)
            {
                return null;
            }
            return this.configuracion.DispositivosEntrada.FirstOrDefault(device => device.Id == id);
        }

        private void SetSelectedItem(ControlBase item, bool notify)
        {
            MappedControl previous = this.selectedItem as MappedControl;
            if (previous != null)
            {
                previous.SetHighlight(false);
            }
            this.selectedItem = item;
            MappedControl current = item as MappedControl;
            if (current != null)
            {
                current.SetHighlight(true);
            }
            EventHandler handler = this.SelectionChanged;
            if (notify && handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void OnValidationChanged()
        {
            EventHandler handler = this.ValidationChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// A click inside one of the controls selects it.
        /// </summary>
        private void OnItemMouseDown(object sender, MouseButtonEventArgs e)
        {
            DependencyObject source = (DependencyObject)e.OriginalSource;
            ControlBase item = source as ControlBase ?? VisualTreeExtensions.FindAncestor<ControlBase>(source);
            while (item != null && !this.Items.Contains(item))
            {
                item = VisualTreeExtensions.FindAncestor<ControlBase>(item);
            }
            if (item != null)
            {
                this.SetSelectedItem(item, true);
            }
        }

        /// <summary>
        /// Adds the logical descendants of type T to found, without looking inside them.
        /// </summary>
        private static void Collect<T>(DependencyObject parent, List<T> found) where T : DependencyObject
        {
            foreach (object child in LogicalTreeHelper.GetChildren(parent))
            {
                T match = child as T;
                if (match != null)
                {
                    found.Add(match);
                }
                else if (child is DependencyObject)
                {
                    Collect((DependencyObject)child, found);
                }
            }
        }
    }
}
