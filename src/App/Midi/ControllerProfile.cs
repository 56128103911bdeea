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
        public int? LabelKey;
        public int? NumeroFaders;
        public bool Encoders;
        public bool EncodersEditable;
        public bool FadersMotorizados;
        public bool FadersMotorizadosEditable;
        public bool AssignmentDisplay;
        public bool AssignmentDisplayEditable;
        public bool LCDs;
        public bool LCDsEditable;
        public bool TimecodeDisplay;
        public bool TimecodeDisplayEditable;
        public bool Meters;
        public bool MetersEditable;
        public bool IsEnabled;
        public int? FaderTimerPeriod;
        public byte Channel;
        public bool IsSoftTakeover;
        public bool HasKorgModoNativo;
        public bool KorgModoNativo;

        /// <summary>
        /// Every new profile starts enabled or not, and on a channel, according to fixed table
        /// values, so profiles that do not set those fields keep these defaults.
        /// </summary>
        public ControllerProfile()
        {
            IsEnabled = ConstantTable.Get(20196) != 0;
            Channel = (byte)ConstantTable.Get(20200);
        }

        public static List<ControllerProfile> Profiles
        {
            get { return AppRuntime.Settings.ControllerProfiles; }
        }

        /// <summary>
        /// Returns the first profile whose model matches, or null when none does; when several
        /// share a model, list order decides.
        /// </summary>
        public static ControllerProfile FindProfile(ModelosControladoresMIDIEnum model)
        {
            ControllerProfile.ProfileModelFilter filter = new ControllerProfile.ProfileModelFilter();
            filter.ModelFilterValue = model;
            return System.Linq.Enumerable.FirstOrDefault<ControllerProfile>(System.Linq.Enumerable.Where<ControllerProfile>(ControllerProfile.Profiles, new Func<ControllerProfile, bool>(filter.MatchesModel)));
        }

        /// <summary>
        /// Profiles with a LabelKey are shown through the translated controller format; otherwise the
        /// plain Label is shown, which may be null.
        /// </summary>
        public override string ToString()
        {
            if (!LabelKey.HasValue)
                return Label;
            return AppRuntime.Translator.Labels[LabelKey.Value];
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
