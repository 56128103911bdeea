using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Core.Modelo;

namespace App.Midi
{
    /// <summary>
    /// Lists the input devices of a configuration beside the configuration trees it holds. The
    /// trees show the mappings of the device selected in the list.
    /// </summary>
    public class DeviceListView : DockPanel
    {
        public class DeviceSelectionEventArgs : EventArgs
        {
        }

        private readonly ListBox deviceList = new ListBox();
        private Configuracion configuracion;

        public event EventHandler<DeviceSelectionEventArgs> DeviceSelected;

        public DeviceListView()
        {
            DockPanel.SetDock(this.deviceList, Dock.Left);
            this.deviceList.SelectionChanged += new SelectionChangedEventHandler(this.OnDeviceListSelectionChanged);
            this.Children.Add(this.deviceList);
        }

        /// <summary>
        /// Hands the configuration to the trees, lists its devices and selects the first one;
        /// null empties the list.
        /// </summary>
        public Configuracion Configuracion
        {
            get { return this.configuracion; }
            set
            {
                this.configuracion = value;
                foreach (ConfigurationTreeView tree in this.Children.OfType<ConfigurationTreeView>())
                {
                    tree.Configuracion = value;
                }
                this.deviceList.Items.Clear();
                if (value != null)
                {
                    foreach (DispositivoEntrada device in value.DispositivosEntrada)
                    {
                        this.deviceList.Items.Add(new ListBoxItem { Content = device.Nombre, Tag = device });
                    }
                    this.deviceList.SelectedIndex = value.DispositivosEntrada.Count > 0 ? 0 : -1;
                }
            }
        }

        /// <summary>
        /// The id of the selected device, or null.
        /// </summary>
        protected string SelectedDeviceId
        {
            get
            {
                ListBoxItem item = this.deviceList.SelectedItem as ListBoxItem;
                return item == null ? null : ((DispositivoEntrada)item.Tag).Id;
            }
        }

        public void SelectDevice(string id)
        {
            this.deviceList.SelectedItem = this.deviceList.Items.Cast<ListBoxItem>().FirstOrDefault(item => ((DispositivoEntrada)item.Tag).Id == id);
        }

        /// <summary>
        /// Greys out the devices marked true, by device name.
        /// </summary>
        public void SetInactiveDevices(Dictionary<string, bool> inactiveDevices)
        {
            foreach (ListBoxItem item in this.deviceList.Items)
            {
                bool inactive;
                inactiveDevices.TryGetValue(((DispositivoEntrada)item.Tag).Nombre, out inactive);
                if (inactive)
                {
                    item.Foreground = Brushes.Gray;
                }
                else
                {
                    item.ClearValue(ListBoxItem.ForegroundProperty);
                }
            }
        }

        /// <summary>
        /// Shows in bold the devices marked true, by device name.
        /// </summary>
        public void SetDeviceUsage(Dictionary<string, bool> deviceUsage)
        {
            foreach (ListBoxItem item in this.deviceList.Items)
            {
                bool used;
                deviceUsage.TryGetValue(((DispositivoEntrada)item.Tag).Nombre, out used);
                item.FontWeight = used ? FontWeights.Bold : FontWeights.Normal;
            }
        }

        private void OnDeviceListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            foreach (ConfigurationTreeView tree in this.Children.OfType<ConfigurationTreeView>())
            {
                tree.ShowDevice(this.SelectedDeviceId);
            }
            EventHandler<DeviceSelectionEventArgs> handler = this.DeviceSelected;
            if (handler != null)
            {
                handler(this, new DeviceSelectionEventArgs());
            }
        }
    }
}
