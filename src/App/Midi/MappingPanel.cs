/*
 * Builds a WPF panel that holds 66 mapped controls, keeps them in a list in a fixed order, and
 * gives each control a default action mapping when the panel is created. The constructor first
 * calls InitializeComponent, which loads the panel's markup. During that load, the markup loader
 * calls IComponentConnector.Connect once per named element, and Connect stores each element in its
 * matching field. The constructor reads those fields only after that, so the order is fixed: load
 * the markup, then build the list, then apply the mappings. The list is exposed through Controles,
 * and the mappings draw on the actions held by AppRuntime.Settings.
 */
using System;
using System.Windows;
namespace App.Midi {
    /// <summary>
    /// The markup loader works with the panel as an IComponentConnector and binds its named
    /// children by connection id, not by a name lookup. Every internal field below therefore stays
    /// null until InitializeComponent has run and Connect has been called for that field's id.
    /// </summary>
    public class MappingPanel : global::System.Windows.Controls.UserControl, global::System.Windows.Markup.IComponentConnector {
        
        /// <summary>
        /// Ordered list of the 66 mapped controls, with ItemControl01 at index 0 and ItemControl66
        /// at index 65. The constructor sets it once, at the end of its list-building step, and
        /// Controles returns it as is. It stays null when the panel is built in the designer,
        /// because the constructor returns before reaching that step.
        /// </summary>
        private global::System.Collections.Generic.List<ControlBase> controls;
        
        /// <summary>
        /// Bound by Connect for connection id 1. Nothing else in this class reads it.
        /// </summary>
        internal global::System.Windows.Controls.Grid RootGrid;
        
        /// <summary>
        /// Each ItemControlNN field is bound by Connect with id NN+1, so id 2 gives ItemControl01
        /// and id 67 gives ItemControl66. The constructor also adds each one to controls at index
        /// NN-1 and gives it its own default mapping. Adding or removing a control therefore means
        /// changing four places together: the field list, the switch in Connect, the list-building
        /// step and the mapping step.
        /// </summary>
        internal global::App.Midi.MappedControl ItemControl01;
        
        internal global::App.Midi.MappedControl ItemControl02;
        
        internal global::App.Midi.MappedControl ItemControl03;
        
        internal global::App.Midi.MappedControl ItemControl04;
        
        internal global::App.Midi.MappedControl ItemControl05;
        
        internal global::App.Midi.MappedControl ItemControl06;
        
        internal global::App.Midi.MappedControl ItemControl07;
        
        internal global::App.Midi.MappedControl ItemControl08;
        
        internal global::App.Midi.MappedControl ItemControl09;
        
        internal global::App.Midi.MappedControl ItemControl10;
        
        internal global::App.Midi.MappedControl ItemControl11;
        
        internal global::App.Midi.MappedControl ItemControl12;
        
        internal global::App.Midi.MappedControl ItemControl13;
        
        internal global::App.Midi.MappedControl ItemControl14;
        
        internal global::App.Midi.MappedControl ItemControl15;
        
        internal global::App.Midi.MappedControl ItemControl16;
        
        internal global::App.Midi.MappedControl ItemControl17;
        
        internal global::App.Midi.MappedControl ItemControl18;
        
        internal global::App.Midi.MappedControl ItemControl19;
        
        internal global::App.Midi.MappedControl ItemControl20;
        
        internal global::App.Midi.MappedControl ItemControl21;
        
        internal global::App.Midi.MappedControl ItemControl22;
        
        internal global::App.Midi.MappedControl ItemControl23;
        
        internal global::App.Midi.MappedControl ItemControl24;
        
        internal global::App.Midi.MappedControl ItemControl25;
        
        internal global::App.Midi.MappedControl ItemControl26;
        
        internal global::App.Midi.MappedControl ItemControl27;
        
        internal global::App.Midi.MappedControl ItemControl28;
        
        internal global::App.Midi.MappedControl ItemControl29;
        
        internal global::App.Midi.MappedControl ItemControl30;
        
        internal global::App.Midi.MappedControl ItemControl31;
        
        internal global::App.Midi.MappedControl ItemControl32;
        
        internal global::App.Midi.MappedControl ItemControl33;
        
        internal global::App.Midi.MappedControl ItemControl34;
        
        internal global::App.Midi.MappedControl ItemControl35;
        
        internal global::App.Midi.MappedControl ItemControl36;
        
        internal global::App.Midi.MappedControl ItemControl37;
        
        internal global::App.Midi.MappedControl ItemControl38;
        
        internal global::App.Midi.MappedControl ItemControl39;
        
        internal global::App.Midi.MappedControl ItemControl40;
        
        internal global::App.Midi.MappedControl ItemControl41;
        
        internal global::App.Midi.MappedControl ItemControl42;
        
        internal global::App.Midi.MappedControl ItemControl43;
        
        internal global::App.Midi.MappedControl ItemControl44;
        
        internal global::App.Midi.MappedControl ItemControl45;
        
        internal global::App.Midi.MappedControl ItemControl46;
        
        internal global::App.Midi.MappedControl ItemControl47;
        
        internal global::App.Midi.MappedControl ItemControl48;
        
        internal global::App.Midi.MappedControl ItemControl49;
        
        internal global::App.Midi.MappedControl ItemControl50;
        
        internal global::App.Midi.MappedControl ItemControl51;
        
        internal global::App.Midi.MappedControl ItemControl52;
        
        internal global::App.Midi.MappedControl ItemControl53;
        
        internal global::App.Midi.MappedControl ItemControl54;
        
        internal global::App.Midi.MappedControl ItemControl55;
        
        internal global::App.Midi.MappedControl ItemControl56;
        
        internal global::App.Midi.MappedControl ItemControl57;
        
        internal global::App.Midi.MappedControl ItemControl58;
        
        internal global::App.Midi.MappedControl ItemControl59;
        
        internal global::App.Midi.MappedControl ItemControl60;
        
        internal global::App.Midi.MappedControl ItemControl61;
        
        internal global::App.Midi.MappedControl ItemControl62;
        
        internal global::App.Midi.MappedControl ItemControl63;
        
        internal global::App.Midi.MappedControl ItemControl64;
        
        internal global::App.Midi.MappedControl ItemControl65;
        
        /// <summary>
        /// Last mapped field. Connect binds it for id 67, the highest id the switch handles, and it
        /// ends up at index 65 of controls.
        /// </summary>
        internal global::App.Midi.MappedControl ItemControl66;
        
        /// <summary>
        /// Guard flag that only InitializeComponent and the fall-through at the end of Connect read
        /// or write. While it is true, InitializeComponent returns at once, so the markup is not
        /// loaded a second time into the same instance.
        /// </summary>
        private bool isInitialized;
        
        /// <summary>
        /// Loads the markup, collects the controls and applies the default mappings, in that order.
        /// Precondition outside design mode: AppRuntime.Settings must be a DefaultActions instance.
        /// If it is not, the as cast below yields null and the first read of defaults.Actions
        /// throws NullReferenceException out of the constructor, after controls has already been
        /// assigned.
        /// </summary>
        public MappingPanel() {
            // This call must come first. Connect fills ItemControl01 through ItemControl66 while
            // this call loads the markup, and until then every field is null, so the list and the
            // Map calls below would hold or receive null.
            this.InitializeComponent();
            // In the designer the constructor stops here, leaving controls null and applying no
            // mappings, so design-time rendering never reads AppRuntime.Settings. Code that reads
            // Controles has to allow for null in that case.
            if (global::System.ComponentModel.DesignerProperties.GetIsInDesignMode(this)) {
                return;
            }
            // The controls are gathered in a local list and assigned to the field only once the
            // list is complete, so controls never refers to a partly filled list. The order of the
            // Add calls fixes each control's index, and callers that index into Controles depend
            // on that order.
            global::System.Collections.Generic.List<ControlBase> items = new global::System.Collections.Generic.List<ControlBase>();
            items.Add(ItemControl01);
            items.Add(ItemControl02);
            items.Add(ItemControl03);
            items.Add(ItemControl04);
            items.Add(ItemControl05);
            items.Add(ItemControl06);
            items.Add(ItemControl07);
            items.Add(ItemControl08);
            items.Add(ItemControl09);
            items.Add(ItemControl10);
            items.Add(ItemControl11);
            items.Add(ItemControl12);
            items.Add(ItemControl13);
            items.Add(ItemControl14);
            items.Add(ItemControl15);
            items.Add(ItemControl16);
            items.Add(ItemControl17);
            items.Add(ItemControl18);
            items.Add(ItemControl19);
            items.Add(ItemControl20);
            items.Add(ItemControl21);
            items.Add(ItemControl22);
            items.Add(ItemControl23);
            items.Add(ItemControl24);
            items.Add(ItemControl25);
            items.Add(ItemControl26);
            items.Add(ItemControl27);
            items.Add(ItemControl28);
            items.Add(ItemControl29);
            items.Add(ItemControl30);
            items.Add(ItemControl31);
            items.Add(ItemControl32);
            items.Add(ItemControl33);
            items.Add(ItemControl34);
            items.Add(ItemControl35);
            items.Add(ItemControl36);
            items.Add(ItemControl37);
            items.Add(ItemControl38);
            items.Add(ItemControl39);
            items.Add(ItemControl40);
            items.Add(ItemControl41);
            items.Add(ItemControl42);
            items.Add(ItemControl43);
            items.Add(ItemControl44);
            items.Add(ItemControl45);
            items.Add(ItemControl46);
            items.Add(ItemControl47);
            items.Add(ItemControl48);
            items.Add(ItemControl49);
            items.Add(ItemControl50);
            items.Add(ItemControl51);
            items.Add(ItemControl52);
            items.Add(ItemControl53);
            items.Add(ItemControl54);
            items.Add(ItemControl55);
            items.Add(ItemControl56);
            items.Add(ItemControl57);
            items.Add(ItemControl58);
            items.Add(ItemControl59);
            items.Add(ItemControl60);
            items.Add(ItemControl61);
            items.Add(ItemControl62);
            items.Add(ItemControl63);
            items.Add(ItemControl64);
            items.Add(ItemControl65);
            // Final Add. The list now holds 66 entries, one for each ItemControl field and each at
            // the index one below its suffix.
            items.Add(ItemControl66);
            // From here on, Controles returns this very list instance. Callers get the list
            // itself, not a copy, so any changes they make to it are also seen through this panel.
            this.controls = items;
            // The as cast yields null instead of throwing when Settings has some other type. That
            // null only shows up on the next line, at the first read of defaults.Actions.
            DefaultActions defaults = AppRuntime.Settings as DefaultActions;
            // Every mapping line follows the same steps. StringTable.Get turns a numeric id into a
            // key, and ActionLookup.Find looks that key up in defaults.Actions. The result becomes
            // the first argument of a new Mapeado whose second argument is null, and
            // ControlMapper.Map attaches that Mapeado to the control. Each control has its own id,
            // so when lines are moved, added or removed, the id must stay paired with its control.
            ControlMapper.Map(ItemControl01, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(15003)), null));
            // These calls keep no result and pass nothing from one line to the next. In this code
            // each mapping depends only on its own control, its own id and the shared
            // defaults.Actions.
            ControlMapper.Map(ItemControl02, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(15029)), null));
            ControlMapper.Map(ItemControl03, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(15055)), null));
            ControlMapper.Map(ItemControl04, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(15073)), null));
            ControlMapper.Map(ItemControl05, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(15111)), null));
            ControlMapper.Map(ItemControl06, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(15137)), null));
            ControlMapper.Map(ItemControl07, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(15163)), null));
            ControlMapper.Map(ItemControl08, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(15193)), null));
            ControlMapper.Map(ItemControl09, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(15223)), null));
            ControlMapper.Map(ItemControl10, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(15245)), null));
            ControlMapper.Map(ItemControl11, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(15267)), null));
            ControlMapper.Map(ItemControl12, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(15285)), null));
            ControlMapper.Map(ItemControl13, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(15303)), null));
            ControlMapper.Map(ItemControl14, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(15321)), null));
            ControlMapper.Map(ItemControl15, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(15339)), null));
            ControlMapper.Map(ItemControl16, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(15353)), null));
            ControlMapper.Map(ItemControl17, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(15361)), null));
            ControlMapper.Map(ItemControl18, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(15391)), null));
            ControlMapper.Map(ItemControl19, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(7111)), null));
            ControlMapper.Map(ItemControl20, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(15419)), null));
            ControlMapper.Map(ItemControl21, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(15422)), null));
            ControlMapper.Map(ItemControl22, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(15425)), null));
            ControlMapper.Map(ItemControl23, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(15439)), null));
            ControlMapper.Map(ItemControl24, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(15461)), null));
            ControlMapper.Map(ItemControl25, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(15479)), null));
            ControlMapper.Map(ItemControl26, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(15482)), null));
            ControlMapper.Map(ItemControl27, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(15485)), null));
            ControlMapper.Map(ItemControl28, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(15488)), null));
            ControlMapper.Map(ItemControl29, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(15510)), null));
            ControlMapper.Map(ItemControl30, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(15528)), null));
            ControlMapper.Map(ItemControl31, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(15554)), null));
            ControlMapper.Map(ItemControl32, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(15557)), null));
            ControlMapper.Map(ItemControl33, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(15560)), null));
            ControlMapper.Map(ItemControl34, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(15563)), null));
            ControlMapper.Map(ItemControl35, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(15585)), null));
            ControlMapper.Map(ItemControl36, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(15607)), null));
            ControlMapper.Map(ItemControl37, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(15621)), null));
            ControlMapper.Map(ItemControl38, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(1387)), null));
            ControlMapper.Map(ItemControl39, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(15639)), null));
            ControlMapper.Map(ItemControl40, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(15661)), null));
            ControlMapper.Map(ItemControl41, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(15668)), null));
            ControlMapper.Map(ItemControl42, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(15682)), null));
            ControlMapper.Map(ItemControl43, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(15712)), null));
            ControlMapper.Map(ItemControl44, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(15736)), null));
            ControlMapper.Map(ItemControl45, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(15758)), null));
            ControlMapper.Map(ItemControl46, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(15792)), null));
            ControlMapper.Map(ItemControl47, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(15830)), null));
            ControlMapper.Map(ItemControl48, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(15852)), null));
            ControlMapper.Map(ItemControl49, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(15874)), null));
            ControlMapper.Map(ItemControl50, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(15892)), null));
            ControlMapper.Map(ItemControl51, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(15922)), null));
            ControlMapper.Map(ItemControl52, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(15948)), null));
            ControlMapper.Map(ItemControl53, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(15986)), null));
            ControlMapper.Map(ItemControl54, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(7436)), null));
            ControlMapper.Map(ItemControl55, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(7439)), null));
            ControlMapper.Map(ItemControl56, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(16024)), null));
            ControlMapper.Map(ItemControl57, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(16027)), null));
            ControlMapper.Map(ItemControl58, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(16030)), null));
            ControlMapper.Map(ItemControl59, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(16068)), null));
            ControlMapper.Map(ItemControl60, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(7433)), null));
            ControlMapper.Map(ItemControl61, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(16106)), null));
            ControlMapper.Map(ItemControl62, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(16109)), null));
            ControlMapper.Map(ItemControl63, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(16112)), null));
            ControlMapper.Map(ItemControl64, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(16117)), null));
            ControlMapper.Map(ItemControl65, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(16131)), null));
            // Last mapping. Once it returns, ControlMapper.Map has been called exactly once for
            // each of the 66 controls, in the same order as the list.
            ControlMapper.Map(ItemControl66, new global::Core.Modelo.Mapeado(ActionLookup.Find(defaults.Actions, StringTable.Get(16149)), null));
        }
        
        /// <summary>
        /// Returns the field directly, without copying it. The value is null in design mode;
        /// otherwise it is the 66-element list the constructor built, in order from ItemControl01
        /// to ItemControl66.
        /// </summary>
        public global::System.Collections.Generic.List<ControlBase> Controles {
            get {
                return this.controls;
            }
        }
        
        /// <summary>
        /// Loads this panel's markup at most once per instance while the guard holds. If
        /// isInitialized is already true, it returns without doing anything. Otherwise it first
        /// sets the flag from a constant-table value, then builds the resource Uri from a
        /// string-table entry and a UriKind taken from another constant. It passes both to
        /// Application.LoadComponent, which parses the markup into this instance and calls Connect
        /// for each named element. Because the flag is set before loading, a re-entrant call made
        /// during the load sees the value just stored.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (this.isInitialized) {
                return;
            }
            this.isInitialized = ConstantTable.GetInt(6920) != 0;
            global::System.Uri resourceLocator = new Uri(StringTable.Get(19465), ((global::System.UriKind)(ConstantTable.GetInt(6924))));
            Application.LoadComponent(this, resourceLocator);
        }

        /// <summary>
        /// This resolves a named handler from markup into a delegate of the requested type, bound
        /// to this panel. All of the work is done by Delegate.CreateDelegate.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal global::System.Delegate CreateEventDelegate(global::System.Type delegateType, string handler) {
            // Passing this panel as the target binds the handler to an instance method of this
            // class. The method name is matched case-sensitively. If no method with that name and
            // a signature compatible with the delegate exists, this overload throws
            // ArgumentException instead of returning null.
            return global::System.Delegate.CreateDelegate(delegateType, this, handler);
        }
        
        /// <summary>
        /// The markup loader calls this during Application.LoadComponent, once per named element,
        /// passing that element's connection id and the created object. It is an explicit interface
        /// implementation, so it can only be reached through an IComponentConnector reference.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void global::System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            // Ids map to fields one to one: id 1 is RootGrid, and each id n from 2 to 67 is
            // ItemControl(n-1). For example, id 40 sets ItemControl39. Each cast throws
            // InvalidCastException if the loader passes an object of another type for that id, and
            // every matched case returns at once.
            switch (connectionId) {
                case 1:
                    // The only case that casts to Grid; every other id expects a MappedControl.
                    this.RootGrid = ((global::System.Windows.Controls.Grid)(target));
                    return;
                case 2:
                    // This control lands at index 0 of controls once the constructor builds the
                    // list.
                    this.ItemControl01 = ((global::App.Midi.MappedControl)(target));
                    return;
                case 3:
                    this.ItemControl02 = ((global::App.Midi.MappedControl)(target));
                    return;
                case 4:
                    this.ItemControl03 = ((global::App.Midi.MappedControl)(target));
                    return;
                case 5:
                    this.ItemControl04 = ((global::App.Midi.MappedControl)(target));
                    return;
                case 6:
                    this.ItemControl05 = ((global::App.Midi.MappedControl)(target));
                    return;
                case 7:
                    this.ItemControl06 = ((global::App.Midi.MappedControl)(target));
                    return;
                case 8:
                    this.ItemControl07 = ((global::App.Midi.MappedControl)(target));
                    return;
                case 9:
                    this.ItemControl08 = ((global::App.Midi.MappedControl)(target));
                    return;
                case 10:
                    this.ItemControl09 = ((global::App.Midi.MappedControl)(target));
                    return;
                case 11:
                    this.ItemControl10 = ((global::App.Midi.MappedControl)(target));
                    return;
                case 12:
                    this.ItemControl11 = ((global::App.Midi.MappedControl)(target));
                    return;
                case 13:
                    this.ItemControl12 = ((global::App.Midi.MappedControl)(target));
                    return;
                case 14:
                    this.ItemControl13 = ((global::App.Midi.MappedControl)(target));
                    return;
                case 15:
                    this.ItemControl14 = ((global::App.Midi.MappedControl)(target));
                    return;
                case 16:
                    this.ItemControl15 = ((global::App.Midi.MappedControl)(target));
                    return;
                case 17:
                    this.ItemControl16 = ((global::App.Midi.MappedControl)(target));
                    return;
                case 18:
                    this.ItemControl17 = ((global::App.Midi.MappedControl)(target));
                    return;
                case 19:
                    this.ItemControl18 = ((global::App.Midi.MappedControl)(target));
                    return;
                case 20:
                    this.ItemControl19 = ((global::App.Midi.MappedControl)(target));
                    return;
                case 21:
                    this.ItemControl20 = ((global::App.Midi.MappedControl)(target));
                    return;
                // Case labels stay one ahead of the field suffix all the way down, because
                // RootGrid takes id 1. Keep that offset when inserting or removing a control.
                case 22:
                    this.ItemControl21 = ((global::App.Midi.MappedControl)(target));
                    return;
                case 23:
                    this.ItemControl22 = ((global::App.Midi.MappedControl)(target));
                    return;
                case 24:
                    this.ItemControl23 = ((global::App.Midi.MappedControl)(target));
                    return;
                case 25:
                    this.ItemControl24 = ((global::App.Midi.MappedControl)(target));
                    return;
                case 26:
                    this.ItemControl25 = ((global::App.Midi.MappedControl)(target));
                    return;
                case 27:
                    this.ItemControl26 = ((global::App.Midi.MappedControl)(target));
                    return;
                case 28:
                    this.ItemControl27 = ((global::App.Midi.MappedControl)(target));
                    return;
                case 29:
                    this.ItemControl28 = ((global::App.Midi.MappedControl)(target));
                    return;
                case 30:
                    this.ItemControl29 = ((global::App.Midi.MappedControl)(target));
                    return;
                case 31:
                    this.ItemControl30 = ((global::App.Midi.MappedControl)(target));
                    return;
                case 32:
                    this.ItemControl31 = ((global::App.Midi.MappedControl)(target));
                    return;
                case 33:
                    this.ItemControl32 = ((global::App.Midi.MappedControl)(target));
                    return;
                case 34:
                    this.ItemControl33 = ((global::App.Midi.MappedControl)(target));
                    return;
                case 35:
                    this.ItemControl34 = ((global::App.Midi.MappedControl)(target));
                    return;
                case 36:
                    this.ItemControl35 = ((global::App.Midi.MappedControl)(target));
                    return;
                case 37:
                    this.ItemControl36 = ((global::App.Midi.MappedControl)(target));
                    return;
                case 38:
                    this.ItemControl37 = ((global::App.Midi.MappedControl)(target));
                    return;
                case 39:
                    this.ItemControl38 = ((global::App.Midi.MappedControl)(target));
                    return;
                case 40:
                    this.ItemControl39 = ((global::App.Midi.MappedControl)(target));
                    return;
                case 41:
                    this.ItemControl40 = ((global::App.Midi.MappedControl)(target));
                    return;
                case 42:
                    this.ItemControl41 = ((global::App.Midi.MappedControl)(target));
                    return;
                case 43:
                    this.ItemControl42 = ((global::App.Midi.MappedControl)(target));
                    return;
                case 44:
                    this.ItemControl43 = ((global::App.Midi.MappedControl)(target));
                    return;
                case 45:
                    this.ItemControl44 = ((global::App.Midi.MappedControl)(target));
                    return;
                case 46:
                    this.ItemControl45 = ((global::App.Midi.MappedControl)(target));
                    return;
                case 47:
                    this.ItemControl46 = ((global::App.Midi.MappedControl)(target));
                    return;
                case 48:
                    this.ItemControl47 = ((global::App.Midi.MappedControl)(target));
                    return;
                case 49:
                    this.ItemControl48 = ((global::App.Midi.MappedControl)(target));
                    return;
                case 50:
                    this.ItemControl49 = ((global::App.Midi.MappedControl)(target));
                    return;
                case 51:
                    this.ItemControl50 = ((global::App.Midi.MappedControl)(target));
                    return;
                case 52:
                    this.ItemControl51 = ((global::App.Midi.MappedControl)(target));
                    return;
                case 53:
                    this.ItemControl52 = ((global::App.Midi.MappedControl)(target));
                    return;
                case 54:
                    this.ItemControl53 = ((global::App.Midi.MappedControl)(target));
                    return;
                case 55:
                    this.ItemControl54 = ((global::App.Midi.MappedControl)(target));
                    return;
                case 56:
                    this.ItemControl55 = ((global::App.Midi.MappedControl)(target));
                    return;
                case 57:
                    this.ItemControl56 = ((global::App.Midi.MappedControl)(target));
                    return;
                case 58:
                    this.ItemControl57 = ((global::App.Midi.MappedControl)(target));
                    return;
                case 59:
                    this.ItemControl58 = ((global::App.Midi.MappedControl)(target));
                    return;
                case 60:
                    this.ItemControl59 = ((global::App.Midi.MappedControl)(target));
                    return;
                case 61:
                    this.ItemControl60 = ((global::App.Midi.MappedControl)(target));
                    return;
                case 62:
                    this.ItemControl61 = ((global::App.Midi.MappedControl)(target));
                    return;
                case 63:
                    this.ItemControl62 = ((global::App.Midi.MappedControl)(target));
                    return;
                case 64:
                    this.ItemControl63 = ((global::App.Midi.MappedControl)(target));
                    return;
                case 65:
                    this.ItemControl64 = ((global::App.Midi.MappedControl)(target));
                    return;
                case 66:
                    this.ItemControl65 = ((global::App.Midi.MappedControl)(target));
                    return;
                case 67:
                    // Highest id handled. Any id above 67 or below 1 matches none of the cases.
                    this.ItemControl66 = ((global::App.Midi.MappedControl)(target));
                    return;
            }
            // Reached only for ids that match no case, since every case returns before this line.
            // It reassigns isInitialized from a constant-table value, which decides whether a
            // later InitializeComponent call on this instance returns early or loads the markup
            // again.
            this.isInitialized = ConstantTable.GetInt(6932) != 0;
        }
    }
}
