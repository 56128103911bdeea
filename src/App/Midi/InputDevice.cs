/*
 * Defines the common shape of an input driver. Subclasses implement Initialize and Stop and set
 * the protected key, deviceType and isActive fields. They report incoming values by calling
 * RaiseControlChanged, which passes them to ControlChanged subscribers as ControlChangedEventArgs
 * holding the control, its integer value and optional extra data.
 */
using System;
using Core.Modelo;

namespace App.Midi
{
    public abstract class InputDevice
    {
        abstract public bool Initialize();
        abstract public void Stop();

        public event EventHandler<ControlChangedEventArgs> ControlChanged;

        protected string key;
        public virtual string Label { get { return key; } }


        protected Mode deviceType;
        public Mode DeviceType { get { return deviceType; } }

        protected bool? enabled;
        public bool? Enabled { get { return enabled; } set { enabled = value; } }

        protected bool isActive;
        public bool IsActive { get { return isActive; } }


        /// <summary>
        /// Any exception thrown by a subscriber is discarded here, so a failing handler never
        /// propagates back into the driver that reported the value.
        /// </summary>
        protected virtual void RaiseControlChanged(object sender, ControlChangedEventArgs e)
        {
            try
            {
                if (ControlChanged != null)
                    ControlChanged(sender, e);
            }
            catch (Exception) { }
        }

        public class ControlChangedEventArgs : EventArgs
        {
            private Core.Modelo.Control _Control;
            private int _Valor;
            private object _Data;
            private bool _Handled;

            public ControlChangedEventArgs(Core.Modelo.Control c, int valor, object data = null)
            {
                Control = c;
                Valor = valor;
                Data = data;
            }
            public Core.Modelo.Control Control { get { return _Control; } set { _Control = value; } }
            public int Valor { get { return _Valor; } set { _Valor = value; } }
            public object Data { get { return _Data; } set { _Data = value; } }
            public bool Handled { get { return _Handled; } set { _Handled = value; } }
        }
    }



}
