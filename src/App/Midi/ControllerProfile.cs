using Core.Modelo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace App.Midi
{
    /// <summary>
    /// Describes one supported controller model and the default behaviour flags applied to
    /// controllers of that model when a configuration is loaded.
    /// </summary>
    public class ControllerProfile
    {
        public ModelosControladoresMIDIEnum ModelType;
        public TiposControladorasMIDIEnum ControllerType;
        public string Label;
        public int? Number;
        public int? SecondaryNumber;
        public bool HasInput;
        public bool HasOutput;
        public bool IsRelative;
        public bool IsInverted;
        public bool SendsFeedback;
        public bool ReceivesFeedback;
        public bool UsesMapping;
        public bool IsDisabled;
        public bool UsesLedState;
        public bool IsLocked;
        public bool UsesPitch;
        public bool IsHidden;
        public bool IsEnabled;
        public int? Offset;
        public byte Channel;
        public bool IsSoftTakeover;
        public bool IsAbsolute;
        public bool IsToggle;

        /// <summary>
        /// Every new profile starts enabled or not, and on a channel, according to fixed table
        /// values, so deserialized profiles without those fields keep these defaults.
        /// </summary>
        public ControllerProfile()
        {
            IsEnabled = ConstantTable.Get(20196) != 0;
            Channel = (byte)ConstantTable.Get(20200);
        }

        public static List<ControllerProfile> Profiles
        {
            get { return AppRuntime.Settings.Commands; }
        }

        /// <summary>
        /// Returns the first profile whose model matches, or null when none does; when several
        /// share a model, list order decides.
        /// </summary>
        public static ControllerProfile FindProfile(ModelosControladoresMIDIEnum model)
        {
            ControllerProfile.ProfileModelFilter filter = new ControllerProfile.ProfileModelFilter();
            filter.ModelFilterValue = model;
            return System.Linq.Enumerable.FirstOrDefault<ControllerProfile>(System.Linq.Enumerable.Where<ControllerProfile>((IEnumerable<ControllerProfile>)ControllerProfile.Profiles, new Func<ControllerProfile, bool>(filter.MatchesModel)));
        }

        /// <summary>
        /// Profiles with a Number are shown through the translated controller format; otherwise the
        /// plain Label is shown, which may be null.
        /// </summary>
        public override string ToString()
        {
            if (!NullableHasValue.Call(ref Number))
                return Label;
            return StaticHolder60.Invoke(AppRuntime.Translator.Labels, ValueHolder762.Call(ref Number));
        }

        private sealed class ProfileModelFilter
        {
            public ModelosControladoresMIDIEnum ModelFilterValue;

            public ProfileModelFilter()
            {
            }

            internal bool MatchesModel(ControllerProfile profile)
            {
                return profile.ModelType == ModelFilterValue;
            }
        }
    }
}
