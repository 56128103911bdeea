using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;
using Core.Modelo;

namespace App.Midi
{
    internal static class ValueHolder74
    {
        internal static void Call(MainWindow5 panel)
        {
            panel.InitializeComponent();
        }
    }

    internal static class SingletonHolder90
    {
        internal static bool Call(MainWindow5 panel)
        {
            return DesignerProperties.GetIsInDesignMode(panel);
        }

        internal static bool Invoke(MappingPanel panel)
        {
            return DesignerProperties.GetIsInDesignMode(panel);
        }
    }

    internal static class Timer2
    {
        internal static void Apply(TabItem tab, string header)
        {
            tab.Header = header;
        }
    }

    internal static class ComponentInitializer
    {
        internal static void Call(MidiSliderView view)
        {
            view.InitializeComponent();
        }
    }

    internal static class SingletonHolder21
    {
        internal static void Call(MidiSliderAltView view)
        {
            view.InitializeComponent();
        }
    }

    internal static class SingletonHolder101
    {
        internal static void Invoke(MappingPanel panel)
        {
            panel.InitializeComponent();
        }
    }

    internal static class ValueHolder79
    {
        internal static Delegate Invoke(Type delegateType, object target, string handler)
        {
            return Delegate.CreateDelegate(delegateType, target, handler);
        }
    }

    internal static class ControlListBuilder
    {
        internal static void Add(List<ControlBase> list, ControlBase control)
        {
            list.Add(control);
        }
    }

    internal static class SingletonHolder76
    {
        internal static Core.Modelo.Control Invoke(Mapeado mapeado)
        {
            return mapeado.Control;
        }
    }

    internal static class HostMappingSetter
    {
        internal static void Invoke(ControlPanelBase panel, Mapeado mapeado)
        {
            panel.Mapeado = mapeado;
        }
    }

    /// <summary>
    /// Call stands for the base ControlBase.Valor setter (the overrides call it without virtual
    /// dispatch), Invoke for the virtual one.
    /// </summary>
    internal static class StaticHolder27
    {
        internal static void Call(ControlBase control, int? valor)
        {
            control.SetValue(ControlBase.ValorProperty, valor);
        }

        internal static void Invoke(ControlBase control, int? valor)
        {
            control.Valor = valor;
        }
    }

    /// <summary>
    /// Stands for the base ControlBase.Valor getter, read without virtual dispatch.
    /// </summary>
    internal static class StaticHolder71
    {
        internal static int? Call(ControlBase control)
        {
            return (int?)control.GetValue(ControlBase.ValorProperty);
        }
    }

    internal static class SliderValueSetter
    {
        internal static void Invoke(Slider slider, double value)
        {
            slider.Value = value;
        }
    }

    internal static class SliderMinimumSetter
    {
        internal static void Invoke(Slider slider, double value)
        {
            slider.Minimum = value;
        }
    }

    internal static class Delve
    {
        internal static void Invoke(Slider slider, double value)
        {
            slider.Maximum = value;
        }
    }
}
