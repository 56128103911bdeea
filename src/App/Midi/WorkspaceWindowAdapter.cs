/*
 * Drives a list panel inside a workspace window from control messages. It finds the window's title
 * and item panel in the visual tree, maps the title to a window type, and then acts on the panel's
 * items through the panel's ItemContainerGenerator. ProcessMessage is the entry point. Transport
 * actions render one item to a PNG thumbnail and send it back through the dispatcher to the
 * sender's endpoint. Other actions turn a control's press and release into synthesized mouse
 * events or key shortcuts on the item at the action's index, and LlenarWorkers scrolls the panel
 * when that item's container has not been generated yet.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Core.Modelo;
using SolvoTra.TitanOne;

namespace App.Midi
{
    internal partial class WorkspaceWindowAdapter
    {
        /// <summary>
        /// Shared lookup from a window title text to its window type, filled once by the static
        /// constructor and read by every instance's constructor.
        /// </summary>
        private static Dictionary<string, TiposVentanasWorkspaceEnum> ventanasPorNombre;

        /// <summary>
        /// Window root passed to the constructor; the title and the panel are searched under it,
        /// and its IsLoaded value backs IsAttached.
        /// </summary>
        private FrameworkElement elementoRaiz;
        /// <summary>
        /// Title text read by LeerNombreElemento; when no TextBlock is found it is null, and the
        /// window is then never mapped to a type.
        /// </summary>
        private string nombreElemento;
        /// <summary>
        /// Item panel found under the root; LlenarWorkers searches its visual children and scrolls
        /// it.
        /// </summary>
        private FrameworkElement panel;
        /// <summary>
        /// Runtime type of the panel, kept so LlenarWorkers can look up the panel's scroll methods
        /// by name through reflection.
        /// </summary>
        private Type tipoPanel;
        /// <summary>
        /// Maps between item indexes and their containers. It stays null unless the title is found
        /// in ventanasPorNombre; CollectActiveSlots and ObtenerMiniatura catch the resulting
        /// exception and return their defaults.
        /// </summary>
        private ItemContainerGenerator generador;
        /// <summary>
        /// Pressed state per control, keyed by the control's Describe() text, so a control held at
        /// its maximum triggers one click rather than one per message.
        /// </summary>
        private Dictionary<string, bool> estadoPulsado;
        /// <summary>
        /// Set only in the constructor, and only when the title maps to a window type; otherwise it
        /// keeps its default of false.
        /// </summary>
        private bool activo;
        /// <summary>
        /// Keeps the enum's default value when the title is not mapped. It picks the address
        /// suffix, the flag property CollectActiveSlots reads and which click path ProcessMessage
        /// takes.
        /// </summary>
        private TiposVentanasWorkspaceEnum tipoVentana;
        /// <summary>
        /// Builds and sends thumbnail replies; when it is null, transport actions do nothing.
        /// </summary>
        private OscDispatcher dispatcher;

        /// <summary>
        /// Fills the title table. Assigning a key that is already present replaces its value, so if
        /// two entries resolve to the same title, the later assignment wins.
        /// </summary>
        static WorkspaceWindowAdapter()
        {
            ventanasPorNombre = new Dictionary<string, TiposVentanasWorkspaceEnum>();
            ventanasPorNombre[StringTable.Get(36093)] = (TiposVentanasWorkspaceEnum)ConstantTable.GetInt32(8724);
            ventanasPorNombre[StringTable.Get(36098)] = (TiposVentanasWorkspaceEnum)ConstantTable.GetInt32(8728);
            ventanasPorNombre[StringTable.Get(36103)] = (TiposVentanasWorkspaceEnum)ConstantTable.GetInt32(8732);
            ventanasPorNombre[StringTable.Get(36108)] = (TiposVentanasWorkspaceEnum)ConstantTable.GetInt32(8736);
            ventanasPorNombre[StringTable.Get(36113)] = (TiposVentanasWorkspaceEnum)ConstantTable.GetInt32(8740);
            ventanasPorNombre[StringTable.Get(36128)] = (TiposVentanasWorkspaceEnum)ConstantTable.GetInt32(8744);
            ventanasPorNombre[StringTable.Get(36131)] = (TiposVentanasWorkspaceEnum)ConstantTable.GetInt32(8748);
            ventanasPorNombre[StringTable.Get(36162)] = (TiposVentanasWorkspaceEnum)ConstantTable.GetInt32(8752);
            ventanasPorNombre[StringTable.Get(36177)] = (TiposVentanasWorkspaceEnum)ConstantTable.GetInt32(8756);
            ventanasPorNombre[StringTable.Get(36188)] = (TiposVentanasWorkspaceEnum)ConstantTable.GetInt32(8760);
            ventanasPorNombre[StringTable.Get(36201)] = (TiposVentanasWorkspaceEnum)ConstantTable.GetInt32(8764);
            ventanasPorNombre[StringTable.Get(36222)] = (TiposVentanasWorkspaceEnum)ConstantTable.GetInt32(8768);
            ventanasPorNombre[StringTable.Get(36237)] = (TiposVentanasWorkspaceEnum)ConstantTable.GetInt32(8772);
            ventanasPorNombre[StringTable.Get(36260)] = (TiposVentanasWorkspaceEnum)ConstantTable.GetInt32(8776);
            ventanasPorNombre[StringTable.Get(36277)] = (TiposVentanasWorkspaceEnum)ConstantTable.GetInt32(8780);
            ventanasPorNombre[StringTable.Get(28695)] = (TiposVentanasWorkspaceEnum)ConstantTable.GetInt32(8784);
            ventanasPorNombre[StringTable.Get(36288)] = (TiposVentanasWorkspaceEnum)ConstantTable.GetInt32(8788);
            ventanasPorNombre[StringTable.Get(18733)] = (TiposVentanasWorkspaceEnum)ConstantTable.GetInt32(8792);
            ventanasPorNombre[StringTable.Get(36317)] = (TiposVentanasWorkspaceEnum)ConstantTable.GetInt32(8796);
            ventanasPorNombre[StringTable.Get(36338)] = (TiposVentanasWorkspaceEnum)ConstantTable.GetInt32(8800);
            ventanasPorNombre[StringTable.Get(36353)] = (TiposVentanasWorkspaceEnum)ConstantTable.GetInt32(8804);
            ventanasPorNombre[StringTable.Get(36368)] = (TiposVentanasWorkspaceEnum)ConstantTable.GetInt32(8808);
            ventanasPorNombre[StringTable.Get(36379)] = (TiposVentanasWorkspaceEnum)ConstantTable.GetInt32(8812);
            ventanasPorNombre[StringTable.Get(36406)] = (TiposVentanasWorkspaceEnum)ConstantTable.GetInt32(8816);
            ventanasPorNombre[StringTable.Get(18658)] = (TiposVentanasWorkspaceEnum)ConstantTable.GetInt32(8820);
            ventanasPorNombre[StringTable.Get(36417)] = (TiposVentanasWorkspaceEnum)ConstantTable.GetInt32(8824);
            ventanasPorNombre[StringTable.Get(36434)] = (TiposVentanasWorkspaceEnum)ConstantTable.GetInt32(8828);
            ventanasPorNombre[StringTable.Get(36449)] = (TiposVentanasWorkspaceEnum)ConstantTable.GetInt32(8832);
            ventanasPorNombre[StringTable.Get(36464)] = (TiposVentanasWorkspaceEnum)ConstantTable.GetInt32(8836);
            ventanasPorNombre[StringTable.Get(18733)] = (TiposVentanasWorkspaceEnum)ConstantTable.GetInt32(8840);
            ventanasPorNombre[StringTable.Get(18658)] = (TiposVentanasWorkspaceEnum)ConstantTable.GetInt32(8844);
            ventanasPorNombre[StringTable.Get(18677)] = (TiposVentanasWorkspaceEnum)ConstantTable.GetInt32(8848);
            ventanasPorNombre[StringTable.Get(21654)] = (TiposVentanasWorkspaceEnum)ConstantTable.GetInt32(8852);
            ventanasPorNombre[StringTable.Get(18709)] = (TiposVentanasWorkspaceEnum)ConstantTable.GetInt32(8856);
            ventanasPorNombre[StringTable.Get(21669)] = (TiposVentanasWorkspaceEnum)ConstantTable.GetInt32(8860);
            ventanasPorNombre[StringTable.Get(18733)] = (TiposVentanasWorkspaceEnum)ConstantTable.GetInt32(8864);
            ventanasPorNombre[StringTable.Get(36493)] = (TiposVentanasWorkspaceEnum)ConstantTable.GetInt32(8868);
            ventanasPorNombre[StringTable.Get(36506)] = (TiposVentanasWorkspaceEnum)ConstantTable.GetInt32(8872);
            ventanasPorNombre[StringTable.Get(36517)] = (TiposVentanasWorkspaceEnum)ConstantTable.GetInt32(8876);
            ventanasPorNombre[StringTable.Get(36524)] = (TiposVentanasWorkspaceEnum)ConstantTable.GetInt32(8880);
            ventanasPorNombre[StringTable.Get(36533)] = (TiposVentanasWorkspaceEnum)ConstantTable.GetInt32(8884);
            ventanasPorNombre[StringTable.Get(36546)] = (TiposVentanasWorkspaceEnum)ConstantTable.GetInt32(8888);
            ventanasPorNombre[StringTable.Get(18658)] = (TiposVentanasWorkspaceEnum)ConstantTable.GetInt32(8892);
            ventanasPorNombre[StringTable.Get(28723)] = (TiposVentanasWorkspaceEnum)ConstantTable.GetInt32(8896);
            ventanasPorNombre[StringTable.Get(28708)] = (TiposVentanasWorkspaceEnum)ConstantTable.GetInt32(8900);
            ventanasPorNombre[StringTable.Get(28695)] = (TiposVentanasWorkspaceEnum)ConstantTable.GetInt32(8904);
            ventanasPorNombre[StringTable.Get(28740)] = (TiposVentanasWorkspaceEnum)ConstantTable.GetInt32(8908);
            ventanasPorNombre[StringTable.Get(18733)] = (TiposVentanasWorkspaceEnum)ConstantTable.GetInt32(8912);
            ventanasPorNombre[StringTable.Get(36553)] = (TiposVentanasWorkspaceEnum)ConstantTable.GetInt32(8916);
            ventanasPorNombre[StringTable.Get(36582)] = (TiposVentanasWorkspaceEnum)ConstantTable.GetInt32(8920);
            ventanasPorNombre[StringTable.Get(36603)] = (TiposVentanasWorkspaceEnum)ConstantTable.GetInt32(8924);
            ventanasPorNombre[StringTable.Get(36616)] = (TiposVentanasWorkspaceEnum)ConstantTable.GetInt32(8928);
            ventanasPorNombre[StringTable.Get(36631)] = (TiposVentanasWorkspaceEnum)ConstantTable.GetInt32(8932);
            ventanasPorNombre[StringTable.Get(36662)] = (TiposVentanasWorkspaceEnum)ConstantTable.GetInt32(8936);
        }

        /// <summary>
        /// Resolves everything once: the title, the panel and, when the title maps to a known type,
        /// the window type, active flag, panel type and generator. A null element or a missing
        /// panel leaves the adapter inactive with a null generator instead of throwing.
        /// </summary>
        public WorkspaceWindowAdapter(FrameworkElement elemento, OscDispatcher oscDispatcher)
        {
            estadoPulsado = new Dictionary<string, bool>();
            elementoRaiz = elemento;
            dispatcher = oscDispatcher;
            if (elemento != null)
            {
                LeerNombreElemento();
                // Looks for the panel under a first name and falls back to a second one.
                panel = VisualTreeExtensions.FindChild(elementoRaiz, StringTable.Get(36675));
                if (panel == null)
                {
                    panel = VisualTreeExtensions.FindChild(elementoRaiz, StringTable.Get(36708));
                }
                if (panel != null)
                {
                    if (!string.IsNullOrEmpty(nombreElemento) && ventanasPorNombre.ContainsKey(nombreElemento))
                    {
                        tipoVentana = ventanasPorNombre[nombreElemento];
                        activo = ConstantTable.GetInt32(8940) != 0;
                        tipoPanel = panel.GetType();
                        // The generator is read through a property looked up by name on the
                        // panel's runtime type. If no such property exists, GetProperty returns
                        // null and the GetValue call throws NullReferenceException out of the
                        // constructor.
                        generador = (ItemContainerGenerator)panel.GetType().GetProperty(StringTable.Get(36755)).GetValue(panel, null);
                    }
                }
            }
        }

        /// <summary>
        /// Reports whether the root element is still loaded. A null root throws inside the getter,
        /// and the catch then returns a table constant instead.
        /// </summary>
        public bool IsAttached
        {
            get
            {
                try
                {
                    return elementoRaiz.IsLoaded;
                }
                catch (Exception)
                {
                    return ConstantTable.GetInt32(8520) != 0;
                }
            }
        }

        public bool IsActive
        {
            get { return activo; }
        }

        public string ElementName
        {
            get { return nombreElemento; }
        }

        public TiposVentanasWorkspaceEnum WindowType
        {
            get { return tipoVentana; }
        }

        /// <summary>
        /// The title comes from a TextBlock found by name under the root; an element of any other
        /// type, or no element, gives a null title.
        /// </summary>
        void LeerNombreElemento()
        {
            TextBlock titulo = VisualTreeExtensions.FindChild(elementoRaiz, StringTable.Get(35274)) as TextBlock;
            nombreElemento = titulo == null ? null : titulo.Text;
        }

        /// <summary>
        /// Handles one mapped control message. valor is the raw control value compared against the
        /// control's minimum and maximum, and origen is the sender, used only as the reply target.
        /// </summary>
        public void ProcessMessage(Mapeado m, int valor, object origen)
        {
            if (DefaultActions.IsTransportAction(m.Accion))
            {
                if (dispatcher != null)
                {
                    // The item number is taken from the action's own name: the name is split on
                    // the separator characters built here, and one part, counted back from the end
                    // by a table constant, is parsed. A non-numeric part makes int.Parse throw
                    // FormatException out of this method.
                    string nombreAccion = m.Accion.ToString();
                    char[] separadores = new char[ConstantTable.GetInt32(8524)];
                    separadores[ConstantTable.GetInt32(8528)] = (char)ConstantTable.GetInt32(8532);
                    string[] partes = nombreAccion.Split(separadores);
                    int numero = int.Parse(partes[partes.Length - ConstantTable.GetInt32(8536)]);
                    // The parsed number is shifted by a table constant to get the generator index
                    // before the thumbnail is rendered.
                    ThumbnailFrame miniatura = ObtenerMiniatura(numero - ConstantTable.GetInt32(8540));
                    if (miniatura != null)
                    {
                        // The address is a base string, then a suffix for the window type, then
                        // the formatted thumbnail index. Window types not listed in the switch get
                        // no suffix.
                        string direccion = StringTable.Get(35756);
                        switch (tipoVentana)
                        {
                            case TiposVentanasWorkspaceEnum.Beams:
                                direccion = string.Concat(direccion, StringTable.Get(35791));
                                break;
                            case TiposVentanasWorkspaceEnum.Colors:
                                direccion = string.Concat(direccion, StringTable.Get(35804));
                                break;
                            case TiposVentanasWorkspaceEnum.Groups:
                                direccion = string.Concat(direccion, StringTable.Get(35819));
                                break;
                            case TiposVentanasWorkspaceEnum.Macros:
                                direccion = string.Concat(direccion, StringTable.Get(35834));
                                break;
                            case TiposVentanasWorkspaceEnum.Macros2:
                                direccion = string.Concat(direccion, StringTable.Get(35849));
                                break;
                            case TiposVentanasWorkspaceEnum.Playbacks:
                                direccion = string.Concat(direccion, StringTable.Get(35866));
                                break;
                            case TiposVentanasWorkspaceEnum.Positions:
                                direccion = string.Concat(direccion, StringTable.Get(35887));
                                break;
                        }
                        direccion = string.Concat(direccion, string.Format(StringTable.Get(35908), miniatura.Index));

                        // The payload order is PNG bytes, then width, then height as floats. A
                        // failed render still sends ObtenerMiniatura's default frame, whose
                        // Size.Empty width and height are negative infinity.
                        MessagePacket mensaje = dispatcher.CreateMessage(direccion);
                        mensaje.Write<byte[]>(miniatura.ImageBytes);
                        mensaje.Write<float>((float)miniatura.Size.Width);
                        mensaje.Write<float>((float)miniatura.Size.Height);

                        // Replies go only to a network endpoint; any other origen, including null,
                        // drops the message.
                        IPEndPoint destino = origen as IPEndPoint;
                        if (destino != null)
                        {
                            dispatcher.Send(mensaje, destino, ConstantTable.GetInt32(8544) != 0);
                            return;
                        }
                    }
                }
            }
            else
            {
                // The key identifies the physical control for estadoPulsado. A missing action
                // index becomes 0 through GetValueOrDefault.
                string clave = m.Control.Describe();
                int? indiceAccion = m.Accion.ObtenerIndice();
                int indice = indiceAccion.GetValueOrDefault();

                // A max value fires only on the edge from released to pressed. An unseen control,
                // or one stored as released, triggers the click and records the new state, and the
                // return skips the min check. A repeated max while the control is already pressed
                // falls through to the min check.
                if (m.Control.MatchesMaxValue(valor))
                {
                    if (!estadoPulsado.ContainsKey(clave) || !estadoPulsado[clave])
                    {
                        // One window type, picked by a table constant, is driven through key
                        // shortcuts instead of mouse events.
                        if ((int)tipoVentana == ConstantTable.GetInt32(8548))
                        {
                            IniciarClicConModifiers(indice);
                        }
                        else
                        {
                            IniciarClicEnCanvasSegunWorker(indice, (ClickAction)ConstantTable.GetInt32(8552));
                        }
                        estadoPulsado[clave] = ConstantTable.GetInt32(8556) != 0;
                        return;
                    }
                }

                // For every window type except one picked by a table constant, a min value runs a
                // second click action on the item. The stored pressed state is updated for all
                // types.
                if (m.Control.MatchesMinValue(valor))
                {
                    if ((int)tipoVentana != ConstantTable.GetInt32(8560))
                    {
                        IniciarClicEnCanvasSegunWorker(indice, (ClickAction)ConstantTable.GetInt32(8564));
                    }
                    estadoPulsado[clave] = ConstantTable.GetInt32(8568) != 0;
                }
            }
        }

        /// <summary>
        /// Walks the panel's items in order and returns slot numbers, starting from a table
        /// constant and stepping by another, for items whose flag property is true. Colors windows
        /// read TriggerAuto and all others read Trigger; an item without the property is skipped
        /// but still uses a slot number. The counter is a byte, so the cast wraps past 255, and the
        /// walk stops once the counter reaches a table limit.
        /// </summary>
        public List<byte> CollectActiveSlots()
        {
            List<byte> lista = new List<byte>();

            try
            {
                byte contador = (byte)ConstantTable.GetInt32(8596);
                foreach (var item in generador.Items)
                {
                    string nombre = "Trigger";
                    if (tipoVentana == TiposVentanasWorkspaceEnum.Colors)
                    {
                        nombre += "Auto";
                    }

                    PropertyInfo propiedad = item.GetType().GetProperty(nombre);
                    if (propiedad != null)
                    {
                        // The property value is unboxed as bool. A non-bool value throws
                        // InvalidCastException, and the empty catch then ends the walk and returns
                        // the slots collected so far.
                        if ((bool)propiedad.GetValue(item, null) == true)
                        {
                            lista.Add(contador);
                        }
                    }
                    contador = (byte)(contador + ConstantTable.GetInt32(8600));
                    if (contador >= ConstantTable.GetInt32(8604))
                    {
                        break;
                    }
                }
            }
            catch (Exception)
            {
            }

            return lista;
        }

        /// <summary>
        /// Turns the action index into a container index by subtracting a table constant. If the
        /// generator has no container for it yet, LlenarWorkers scrolls the panel and the lookup is
        /// retried once; if the container is still missing, nothing happens.
        /// </summary>
        void IniciarClicEnCanvasSegunWorker(int indice, ClickAction accionClic)
        {
            DependencyObject btnDestino = generador.ContainerFromIndex(indice - ConstantTable.GetInt32(8608));

            if (btnDestino == null)
            {
                LlenarWorkers(indice - ConstantTable.GetInt32(8612));
                btnDestino = generador.ContainerFromIndex(indice - ConstantTable.GetInt32(8616));
            }

            if (btnDestino != null)
            {
                // Select only presses the item and returns. Any other action, compared against a
                // table constant, finishes a click with the up events.
                if (accionClic == ClickAction.Select)
                {
                    IniciarLongPressPlaybackPool((FrameworkElement)btnDestino);
                    return;
                }
                if ((int)accionClic == ConstantTable.GetInt32(8620))
                {
                    FrameworkElement elementoDestino = (FrameworkElement)btnDestino;
                    // Only Colors windows get a mouse-down before the up events; other window
                    // types receive the up events alone.
                    if (tipoVentana == TiposVentanasWorkspaceEnum.Colors)
                    {
                        PrepararSeleccion(elementoDestino);
                    }
                    IniciarClicEnBotonWorker(elementoDestino);
                }
            }
        }

        /// <summary>
        /// Sends a fixed sequence of shortcuts through Publicar, in this order: a key from a table
        /// constant; a key with Alt and Shift flags set from constants; one shortcut for each
        /// modifier key that Publicar returns for the index; and a closing key. Each shortcut
        /// carries a single key, so the modifiers go out as separate steps between the opening and
        /// closing keys.
        /// </summary>
        void IniciarClicConModifiers(int indice)
        {
            AccionShortcut release = new AccionShortcut();
            release.Key = (Key)ConstantTable.GetInt32(8624);
            Publicar.EjecutarClicDesdeConsoleButton(release, null);

            AccionShortcut accion = new AccionShortcut();
            accion.Key = (Key)ConstantTable.GetInt32(8628);
            accion.Alt = ConstantTable.GetInt32(8632) != 0;
            accion.Shift = ConstantTable.GetInt32(8636) != 0;
            Publicar.EjecutarClicDesdeConsoleButton(accion, null);

            foreach (Key modifier in Publicar.ObtenerModifiersSegunIndice(indice))
            {
                AccionShortcut accionModifier = new AccionShortcut();
                accionModifier.Key = modifier;
                Publicar.EjecutarClicDesdeConsoleButton(accionModifier, null);
            }

            AccionShortcut finalRelease = new AccionShortcut();
            finalRelease.Key = (Key)ConstantTable.GetInt32(8640);
            Publicar.EjecutarClicDesdeConsoleButton(finalRelease, null);
        }

        /// <summary>
        /// Scrolls the panel until the item at indice lies between the first and last visible
        /// containers, or until the attempt budget runs out. Each pass reads the index range of the
        /// visible children found by name and calls one of two reflected panel methods, depending
        /// on whether the target is before or after that range. It then calls UpdateLayout, so the
        /// generator creates the new containers before the next pass reads them. An index at or
        /// past the item count returns at once.
        /// </summary>
        void LlenarWorkers(int indice)
        {
            if (indice >= generador.Items.Count)
            {
                return;
            }

            bool encontrado = ConstantTable.GetInt32(8644) != 0;
            int intentos = ConstantTable.GetInt32(8648);
            do
            {
                List<DependencyObject> visibles = VisualTreeExtensions.FindVisualChildren(panel, StringTable.Get(36035));
                // The first and last entries of the visible list bound the currently generated
                // range, and IndexFromContainer gives their item indexes.
                DependencyObject primero = visibles[ConstantTable.GetInt32(8652)];
                DependencyObject ultimo = visibles[visibles.Count - ConstantTable.GetInt32(8656)];
                int indicePrimero = generador.IndexFromContainer(primero);
                int indiceUltimo = generador.IndexFromContainer(ultimo);

                if (indice < indicePrimero)
                {
                    // The argument array is sized by a table constant and holds only nulls.
                    tipoPanel.GetMethod(StringTable.Get(14954)).Invoke(panel, new object[ConstantTable.GetInt32(8660)]);
                    panel.UpdateLayout();
                }
                else if (indice > indiceUltimo)
                {
                    tipoPanel.GetMethod(StringTable.Get(14922)).Invoke(panel, new object[ConstantTable.GetInt32(8664)]);
                    panel.UpdateLayout();
                }
                else
                {
                    encontrado = ConstantTable.GetInt32(8668) != 0;
                }

                // Each pass spends one unit of the attempt budget, whether it scrolled or found
                // the item.
                intentos -= ConstantTable.GetInt32(8672);
            }
            while (!encontrado && intentos >= ConstantTable.GetInt32(8676));
        }

        /// <summary>
        /// Raises only a preview mouse-down with the element as its source. The press starts, and
        /// nothing in this method ends it with an up event.
        /// </summary>
        void IniciarLongPressPlaybackPool(FrameworkElement targetFE)
        {
            MouseButtonEventArgs mouseDown = new MouseButtonEventArgs(System.Windows.Input.InputManager.Current.PrimaryMouseDevice, Environment.TickCount, (MouseButton)ConstantTable.GetInt32(8680));
            mouseDown.RoutedEvent = Mouse.PreviewMouseDownEvent;
            mouseDown.Source = targetFE;
            targetFE.RaiseEvent(mouseDown);
        }

        /// <summary>
        /// Raises the mouse-down that starts a press on the item, so that the up events raised
        /// next complete a click that selects it.
        /// </summary>
        void PrepararSeleccion(FrameworkElement targetFE)
        {
            MouseButtonEventArgs mouseDown = new MouseButtonEventArgs(System.Windows.Input.InputManager.Current.PrimaryMouseDevice, Environment.TickCount, MouseButton.Left);
            mouseDown.RoutedEvent = Mouse.MouseDownEvent;
            targetFE.RaiseEvent(mouseDown);
        }

        /// <summary>
        /// Raises a preview up-outside-captured-element event and then a mouse-up on the element,
        /// in that order. RaiseEvent runs the handlers synchronously, so both have run before this
        /// method returns.
        /// </summary>
        void IniciarClicEnBotonWorker(FrameworkElement targetFE)
        {
            MouseButtonEventArgs upOutsideCapture = new MouseButtonEventArgs(System.Windows.Input.InputManager.Current.PrimaryMouseDevice, Environment.TickCount, (MouseButton)ConstantTable.GetInt32(8684));
            upOutsideCapture.RoutedEvent = Mouse.PreviewMouseUpOutsideCapturedElementEvent;
            targetFE.RaiseEvent(upOutsideCapture);

            MouseButtonEventArgs mouseUp = new MouseButtonEventArgs(System.Windows.Input.InputManager.Current.PrimaryMouseDevice, Environment.TickCount, (MouseButton)ConstantTable.GetInt32(8688));
            mouseUp.RoutedEvent = Mouse.MouseUpEvent;
            targetFE.RaiseEvent(mouseUp);
        }

        /// <summary>
        /// Builds a default frame first: the index is shifted by a constant, the byte array is
        /// sized by a constant and the size is Size.Empty. That frame is returned whenever the
        /// container can't be found or rendering throws, because the outer catch swallows every
        /// exception, so the method never returns null.
        /// </summary>
        ThumbnailFrame ObtenerMiniatura(int indice)
        {
            ThumbnailFrame resultado = new ThumbnailFrame();
            resultado.Index = indice + ConstantTable.GetInt32(8692);
            resultado.ImageBytes = new byte[ConstantTable.GetInt32(8696)];
            resultado.Size = Size.Empty;

            try
            {
                FrameworkElement contenedor = (FrameworkElement)generador.ContainerFromIndex(indice);
                if (contenedor == null)
                {
                    LlenarWorkers(indice);
                    contenedor = (FrameworkElement)generador.ContainerFromIndex(indice);
                }

                if (contenedor != null)
                {
                    object item = generador.Items[indice];
                    // Before rendering, a property named through the string table is read as an
                    // int and set to a table constant on the data item. The finally block puts the
                    // original value back, so it is restored even when GenerarMiniatura throws.
                    PropertyInfo propiedad = item.GetType().GetProperty(StringTable.Get(36064));
                    int? valorOriginal = null;
                    try
                    {
                        if (propiedad != null)
                        {
                            valorOriginal = Convert.ToInt32(propiedad.GetValue(item));
                            propiedad.SetValue(item, ConstantTable.GetInt32(8700));
                        }
                        resultado = GenerarMiniatura(contenedor, indice);
                    }
                    finally
                    {
                        if (propiedad != null && valorOriginal.HasValue)
                        {
                            propiedad.SetValue(item, valorOriginal);
                        }
                    }
                }
            }
            catch
            {
            }

            return resultado;
        }

        /// <summary>
        /// Renders the container to a PNG. The bitmap's pixel size is the element's ActualWidth and
        /// ActualHeight truncated to integers; for example, 120.7 × 48.2 gives 120 × 48. The DPI is
        /// a table constant scaled by the device transform's X and Y factors.
        /// </summary>
        ThumbnailFrame GenerarMiniatura(FrameworkElement elemento, int indice)
        {
            Size tamano = new Size(elemento.ActualWidth, elemento.ActualHeight);
            // FromVisual returns null for an element that is not shown in a presentation source,
            // and the next line then throws. ObtenerMiniatura's catch turns that into the default
            // frame.
            PresentationSource fuente = PresentationSource.FromVisual(elemento);

            Matrix transformacion = fuente.CompositionTarget.TransformToDevice;
            double dpiX = ConstantTable.GetDouble(8704) * transformacion.M11;
            double dpiY = ConstantTable.GetDouble(8712) * transformacion.M22;

            RenderTargetBitmap bitmap = new RenderTargetBitmap((int)tamano.Width, (int)tamano.Height, dpiX, dpiY, PixelFormats.Pbgra32);
            DrawingVisual visual = new DrawingVisual();
            using (DrawingContext contexto = visual.RenderOpen())
            {
                // Painting the element through a VisualBrush into a rectangle of its own size
                // draws it at the bitmap's origin, whatever its position in the window.
                contexto.DrawRectangle(new VisualBrush(elemento), null, new Rect(new Point(), tamano));
                contexto.Close();
            }
            bitmap.Render(visual);

            BitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));

            using (MemoryStream stream = new MemoryStream())
            {
                encoder.Save(stream);
                byte[] datos = stream.ToArray();
                // The index is shifted by a table constant, and Size is the bitmap's pixel size
                // rather than device-independent units.
                return new ThumbnailFrame
                {
                    Index = indice + ConstantTable.GetInt32(8720),
                    ImageBytes = datos,
                    Size = new Size(bitmap.PixelWidth, bitmap.PixelHeight)
                };
            }
        }

        /// <summary>
        /// Carries a result from ObtenerMiniatura to ProcessMessage: PNG bytes, their pixel size
        /// and the index used in the reply address.
        /// </summary>
        internal class ThumbnailFrame
        {
            public int Index;
            public byte[] ImageBytes;
            public Size Size;
        }

        /// <summary>
        /// Passed to IniciarClicEnCanvasSegunWorker; Select is compared directly there, and other
        /// values are compared against a table constant.
        /// </summary>
        private enum ClickAction
        {
            Select = 0,
            Toggle = 1,
        }
    }
}
