/*
 * Builds the default list of MIDI controller profiles as part of DefaultActions, a SettingsStore
 * subclass, through its Initialize override. Initialize puts a new list in controllerProfiles and
 * appends eight ControllerProfile objects in a fixed order. Each profile is filled from numeric
 * entries read with ConstantTable.GetInt. Its label text comes from either the translator's label
 * table or StringTable. Integers become enum values by cast and flags by comparison with zero, and
 * controllerProfiles is the only field the method writes.
 */
using System;
using System.Text;

using System.Collections.Generic;
namespace App.Midi
{
    using Core;
    using Core.Modelo;
    using System.IO;
    using System.Xml.XPath;
    using System.Windows.Controls;
    partial class DefaultActions : SettingsStore
    {
        public override void Initialize()
        {
            // Assigned before any profile is built, because every Add below targets this
            // collection and would otherwise go into whatever controllerProfiles held before.
            controllerProfiles = new List<ControllerProfile>();
            ControllerProfile profile = new ControllerProfile();
            profile = new ControllerProfile();
            // A cast from int to an enum in C# does not check that the value is defined, so
            // whatever GetInt returns is stored as is in ModelType and ControllerType; the same
            // holds for every profile below.
            profile.ModelType = (Core.Modelo.ModelosControladoresMIDIEnum)ConstantTable.GetInt(5620);
            profile.ControllerType = (Core.Modelo.TiposControladorasMIDIEnum)ConstantTable.GetInt(5624);
            // The first two profiles get a label from the text table and a LabelKey, while the later
            // six use a fixed string as label and set NumeroFaders instead, leaving LabelKey
            // unset.
            profile.Label = AppRuntime.Translator.Labels[ConstantTable.GetInt(5628)];
            // LabelKey is read from its own constant index, separate from the one that picked the
            // label text above, and is wrapped in a Nullable so it holds a definite value for this
            // profile.
            profile.LabelKey = new System.Nullable<System.Int32>(ConstantTable.GetInt(5632));
            // Each flag is a zero test on a table entry: a stored 0 gives false and any other
            // value, such as 1 or 255, gives true.
            profile.Encoders = ConstantTable.GetInt(5636) != 0;
            profile.EncodersEditable = ConstantTable.GetInt(5640) != 0;
            profile.FadersMotorizados = ConstantTable.GetInt(5644) != 0;
            profile.FadersMotorizadosEditable = ConstantTable.GetInt(5648) != 0;
            // IsSoftTakeover is assigned on this first profile only; the other seven keep whatever
            // value ControllerProfile gives them when it is created.
            profile.IsSoftTakeover = ConstantTable.GetInt(5652) != 0;
            // Profiles are appended in the order they are built, so this one sits at index 0.
            controllerProfiles.Add(profile);
            profile = new ControllerProfile();
            profile.ModelType = (Core.Modelo.ModelosControladoresMIDIEnum)ConstantTable.GetInt(5656);
            profile.ControllerType = (Core.Modelo.TiposControladorasMIDIEnum)ConstantTable.GetInt(5660);
            // The second profile repeats the pattern of the first, with its own constant indices,
            // but sets no IsSoftTakeover.
            profile.Label = AppRuntime.Translator.Labels[ConstantTable.GetInt(5664)];
            profile.LabelKey = new System.Nullable<System.Int32>(ConstantTable.GetInt(5668));
            profile.Encoders = ConstantTable.GetInt(5672) != 0;
            profile.EncodersEditable = ConstantTable.GetInt(5676) != 0;
            profile.FadersMotorizados = ConstantTable.GetInt(5680) != 0;
            profile.FadersMotorizadosEditable = ConstantTable.GetInt(5684) != 0;
            controllerProfiles.Add(profile);
            profile = new ControllerProfile();
            profile.ModelType = (Core.Modelo.ModelosControladoresMIDIEnum)ConstantTable.GetInt(5688);
            profile.ControllerType = (Core.Modelo.TiposControladorasMIDIEnum)ConstantTable.GetInt(5692);
            profile.Label = StringTable.GetString(14560);
            // NumeroFaders is set on this profile and on each of the five after it, but never on
            // the first two.
            profile.NumeroFaders = new System.Nullable<System.Int32>(ConstantTable.GetInt(5696));
            profile.Encoders = ConstantTable.GetInt(5700) != 0;
            // From here on EncodersEditable and FadersMotorizadosEditable are not assigned, so these
            // profiles rely on the defaults for both.
            profile.FadersMotorizados = ConstantTable.GetInt(5704) != 0;
            profile.HasKorgModoNativo = ConstantTable.GetInt(5708) != 0;
            // HasKorgModoNativo and KorgModoNativo are set only on this profile and the next one.
            profile.KorgModoNativo = ConstantTable.GetInt(5712) != 0;
            controllerProfiles.Add(profile);
            profile = new ControllerProfile();
            // Third profile of the StringTable group, following the same read order as the one
            // before it.
            profile.ModelType = (Core.Modelo.ModelosControladoresMIDIEnum)ConstantTable.GetInt(5716);
            profile.ControllerType = (Core.Modelo.TiposControladorasMIDIEnum)ConstantTable.GetInt(5720);
            profile.Label = StringTable.GetString(14611);
            profile.NumeroFaders = new System.Nullable<System.Int32>(ConstantTable.GetInt(5724));
            profile.Encoders = ConstantTable.GetInt(5728) != 0;
            profile.FadersMotorizados = ConstantTable.GetInt(5732) != 0;
            profile.HasKorgModoNativo = ConstantTable.GetInt(5736) != 0;
            // This is the last assignment of KorgModoNativo; the remaining profiles do not touch
            // either Korg flag.
            profile.KorgModoNativo = ConstantTable.GetInt(5740) != 0;
            controllerProfiles.Add(profile);
            profile = new ControllerProfile();
            profile.ModelType = (Core.Modelo.ModelosControladoresMIDIEnum)ConstantTable.GetInt(5744);
            profile.ControllerType = (Core.Modelo.TiposControladorasMIDIEnum)ConstantTable.GetInt(5748);
            profile.Label = StringTable.GetString(14654);
            profile.NumeroFaders = new System.Nullable<System.Int32>(ConstantTable.GetInt(5752));
            profile.Encoders = ConstantTable.GetInt(5756) != 0;
            profile.FadersMotorizados = ConstantTable.GetInt(5760) != 0;
            // The last four profiles set only the Encoders and FadersMotorizados defaults among the flags.
            controllerProfiles.Add(profile);
            profile = new ControllerProfile();
            // Like the other StringTable profiles, this one sets ModelType, ControllerType, Label,
            // NumeroFaders, Encoders and FadersMotorizados, in that order.
            profile.ModelType = (Core.Modelo.ModelosControladoresMIDIEnum)ConstantTable.GetInt(5764);
            profile.ControllerType = (Core.Modelo.TiposControladorasMIDIEnum)ConstantTable.GetInt(5768);
            profile.Label = StringTable.GetString(14699);
            profile.NumeroFaders = new System.Nullable<System.Int32>(ConstantTable.GetInt(5772));
            profile.Encoders = ConstantTable.GetInt(5776) != 0;
            profile.FadersMotorizados = ConstantTable.GetInt(5780) != 0;
            controllerProfiles.Add(profile);
            profile = new ControllerProfile();
            profile.ModelType = (Core.Modelo.ModelosControladoresMIDIEnum)ConstantTable.GetInt(5784);
            profile.ControllerType = (Core.Modelo.TiposControladorasMIDIEnum)ConstantTable.GetInt(5788);
            profile.Label = StringTable.GetString(14740);
            profile.NumeroFaders = new System.Nullable<System.Int32>(ConstantTable.GetInt(5792));
            profile.Encoders = ConstantTable.GetInt(5796) != 0;
            profile.FadersMotorizados = ConstantTable.GetInt(5800) != 0;
            controllerProfiles.Add(profile);
            profile = new ControllerProfile();
            profile.ModelType = (Core.Modelo.ModelosControladoresMIDIEnum)ConstantTable.GetInt(5804);
            profile.ControllerType = (Core.Modelo.TiposControladorasMIDIEnum)ConstantTable.GetInt(5808);
            profile.Label = StringTable.GetString(14795);
            profile.NumeroFaders = new System.Nullable<System.Int32>(ConstantTable.GetInt(5812));
            profile.Encoders = ConstantTable.GetInt(5816) != 0;
            profile.FadersMotorizados = ConstantTable.GetInt(5820) != 0;
            // This final Add makes the eighth entry, at index 7, and completes the list.
            controllerProfiles.Add(profile);
        }
    }
}
