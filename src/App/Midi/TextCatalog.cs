/*
 * Builds a fixed table of 257 integer-keyed strings and exposes it through the overridden Textos
 * property. After the base constructor runs, the constructor fills a local Dictionary, each line
 * pairing a key from ConstantTable.Get with a text from StringTable.Get. Only at the end does it
 * store that dictionary in Textos. No other member in this class touches the table, so its whole
 * content comes from that one sequence of Add calls. The only state shared with callers is the
 * dictionary reference held by Textos.
 */
using System.Collections.Generic;

namespace App.Midi
{
    /// <summary>
    /// Message table for the application: built once in the constructor and set as this
    /// catalog's Textos.
    /// </summary>
    class TextCatalog : TextBase
    {
        /// <summary>
        /// Auto-implemented override: the getter returns the reference last given to the setter,
        /// with no copy and no null check. The constructor's last step stores its own staging
        /// dictionary here. A caller that adds, removes or changes entries through this property
        /// therefore changes the catalog's table itself, and a caller that assigns a new dictionary
        /// replaces it outright. Because the setter is public, the table is only fixed for as long
        /// as no caller assigns it.
        /// </summary>
        public override Dictionary<int, string> Textos { get; set; }

        /// <summary>
        /// The base constructor runs first, so the base part is in place before Textos is set at
        /// the end of the constructor.
        /// </summary>
        internal TextCatalog()
            : base()
        {
            // Staging table, set as Textos once every entry is added.
            Dictionary<int, string> textos = new Dictionary<int, string>();

            // Each entry pairs a key from ConstantTable.Get with a text from StringTable.Get. The
            // key arguments rise by 4 on every line, from 12460 here to 13484 on the last, giving
            // (13484 - 12460) / 4 + 1 = 257 entries. Dictionary.Add, unlike the indexer, throws
            // ArgumentException when the key is already present. If two of these calls yield the
            // same int, construction stops at that entry, and the exception leaves the constructor
            // because nothing here catches it.
            textos.Add(ConstantTable.Get(12460), StringTable.Get(63045));
            // The key type is int, so a key can never be null, and Add's null-key check cannot
            // fire. A null text from StringTable.Get is stored as it is, since a Dictionary
            // accepts null values.
            textos.Add(ConstantTable.Get(12464), StringTable.Get(63056));
            textos.Add(ConstantTable.Get(12468), StringTable.Get(63065));
            textos.Add(ConstantTable.Get(12472), StringTable.Get(63112));
            // The text argument 63187 is passed again for the keys built from 12584 and 13456. A
            // Dictionary requires only distinct keys, so repeated values are accepted, and all
            // three keys get whatever that call returns.
            textos.Add(ConstantTable.Get(12476), StringTable.Get(63187));
            textos.Add(ConstantTable.Get(12480), StringTable.Get(63202));
            textos.Add(ConstantTable.Get(12484), StringTable.Get(63243));
            textos.Add(ConstantTable.Get(12488), StringTable.Get(63282));
            textos.Add(ConstantTable.Get(12492), StringTable.Get(63297));
            textos.Add(ConstantTable.Get(12496), StringTable.Get(63324));
            textos.Add(ConstantTable.Get(12500), StringTable.Get(63371));
            textos.Add(ConstantTable.Get(12504), StringTable.Get(63410));
            // The text argument 40356 lies outside the mostly rising run of arguments around it.
            // Nothing depends on that run, because entries are found by key and not by position,
            // so the argument order carries no meaning for lookups.
            textos.Add(ConstantTable.Get(12508), StringTable.Get(40356));
            textos.Add(ConstantTable.Get(12512), StringTable.Get(63439));
            textos.Add(ConstantTable.Get(12516), StringTable.Get(63504));
            textos.Add(ConstantTable.Get(12520), StringTable.Get(64458));
            textos.Add(ConstantTable.Get(12524), StringTable.Get(64505));
            textos.Add(ConstantTable.Get(12528), StringTable.Get(64528));
            textos.Add(ConstantTable.Get(12532), StringTable.Get(64551));
            textos.Add(ConstantTable.Get(12536), StringTable.Get(64632));
            textos.Add(ConstantTable.Get(12540), StringTable.Get(64715));
            textos.Add(ConstantTable.Get(12544), StringTable.Get(64838));
            textos.Add(ConstantTable.Get(12548), StringTable.Get(64959));
            textos.Add(ConstantTable.Get(12552), StringTable.Get(65060));
            textos.Add(ConstantTable.Get(12556), StringTable.Get(65175));
            textos.Add(ConstantTable.Get(12560), StringTable.Get(65214));
            // The text arguments 65273 and then 60464, on this entry and the next, recur in the
            // same order under the keys built from 12616/12620, 12720/12724, 12788/12792 and
            // 13468/13472. Each key still gets its own entry, whatever those calls return.
            textos.Add(ConstantTable.Get(12564), StringTable.Get(65273));
            textos.Add(ConstantTable.Get(12568), StringTable.Get(60464));
            textos.Add(ConstantTable.Get(12572), StringTable.Get(65288));
            textos.Add(ConstantTable.Get(12576), StringTable.Get(65347));
            textos.Add(ConstantTable.Get(12580), StringTable.Get(65386));
            textos.Add(ConstantTable.Get(12584), StringTable.Get(63187));
            textos.Add(ConstantTable.Get(12588), StringTable.Get(65427));
            textos.Add(ConstantTable.Get(12592), StringTable.Get(65452));
            textos.Add(ConstantTable.Get(12596), StringTable.Get(65467));
            textos.Add(ConstantTable.Get(12600), StringTable.Get(65502));
            textos.Add(ConstantTable.Get(12604), StringTable.Get(65539));
            textos.Add(ConstantTable.Get(12608), StringTable.Get(65598));
            textos.Add(ConstantTable.Get(12612), StringTable.Get(65649));
            textos.Add(ConstantTable.Get(12616), StringTable.Get(65273));
            textos.Add(ConstantTable.Get(12620), StringTable.Get(60464));
            textos.Add(ConstantTable.Get(12624), StringTable.Get(65716));
            textos.Add(ConstantTable.Get(12628), StringTable.Get(65797));
            textos.Add(ConstantTable.Get(12632), StringTable.Get(65999));
            textos.Add(ConstantTable.Get(12636), StringTable.Get(66149));
            textos.Add(ConstantTable.Get(12640), StringTable.Get(66297));
            textos.Add(ConstantTable.Get(12644), StringTable.Get(66390));
            textos.Add(ConstantTable.Get(12648), StringTable.Get(66894));
            textos.Add(ConstantTable.Get(12652), StringTable.Get(66959));
            textos.Add(ConstantTable.Get(12656), StringTable.Get(67054));
            // 67306 is passed again under the key built from 13328, and 67370 two entries below is
            // passed again under 13344. Changing the argument here changes only this key's text,
            // not the later one.
            textos.Add(ConstantTable.Get(12660), StringTable.Get(67306));
            textos.Add(ConstantTable.Get(12664), StringTable.Get(67335));
            textos.Add(ConstantTable.Get(12668), StringTable.Get(67370));
            textos.Add(ConstantTable.Get(12672), StringTable.Get(67403));
            textos.Add(ConstantTable.Get(12676), StringTable.Get(67418));
            textos.Add(ConstantTable.Get(12680), StringTable.Get(67453));
            textos.Add(ConstantTable.Get(12684), StringTable.Get(67466));
            textos.Add(ConstantTable.Get(12688), StringTable.Get(44042));
            textos.Add(ConstantTable.Get(12692), StringTable.Get(44071));
            textos.Add(ConstantTable.Get(12696), StringTable.Get(44092));
            textos.Add(ConstantTable.Get(12700), StringTable.Get(67483));
            // 67552 is reused seven entries later, for the key built from 12732. The same holds
            // for 68059 below, used for 12760 and again for 12772 three entries later.
            textos.Add(ConstantTable.Get(12704), StringTable.Get(67552));
            textos.Add(ConstantTable.Get(12708), StringTable.Get(67573));
            textos.Add(ConstantTable.Get(12712), StringTable.Get(67594));
            textos.Add(ConstantTable.Get(12716), StringTable.Get(67613));
            textos.Add(ConstantTable.Get(12720), StringTable.Get(65273));
            textos.Add(ConstantTable.Get(12724), StringTable.Get(60464));
            textos.Add(ConstantTable.Get(12728), StringTable.Get(67626));
            textos.Add(ConstantTable.Get(12732), StringTable.Get(67552));
            textos.Add(ConstantTable.Get(12736), StringTable.Get(67637));
            textos.Add(ConstantTable.Get(12740), StringTable.Get(67706));
            textos.Add(ConstantTable.Get(12744), StringTable.Get(67749));
            textos.Add(ConstantTable.Get(12748), StringTable.Get(67812));
            textos.Add(ConstantTable.Get(12752), StringTable.Get(67853));
            textos.Add(ConstantTable.Get(12756), StringTable.Get(67970));
            textos.Add(ConstantTable.Get(12760), StringTable.Get(68059));
            textos.Add(ConstantTable.Get(12764), StringTable.Get(68148));
            textos.Add(ConstantTable.Get(12768), StringTable.Get(68237));
            textos.Add(ConstantTable.Get(12772), StringTable.Get(68059));
            textos.Add(ConstantTable.Get(12776), StringTable.Get(68296));
            textos.Add(ConstantTable.Get(12780), StringTable.Get(68373));
            textos.Add(ConstantTable.Get(12784), StringTable.Get(68456));
            textos.Add(ConstantTable.Get(12788), StringTable.Get(65273));
            textos.Add(ConstantTable.Get(12792), StringTable.Get(60464));
            textos.Add(ConstantTable.Get(12796), StringTable.Get(68539));
            textos.Add(ConstantTable.Get(12800), StringTable.Get(69371));
            textos.Add(ConstantTable.Get(12804), StringTable.Get(70213));
            textos.Add(ConstantTable.Get(12808), StringTable.Get(70389));
            textos.Add(ConstantTable.Get(12812), StringTable.Get(70539));
            textos.Add(ConstantTable.Get(12816), StringTable.Get(70809));
            textos.Add(ConstantTable.Get(12820), StringTable.Get(70878));
            textos.Add(ConstantTable.Get(12824), StringTable.Get(70977));
            textos.Add(ConstantTable.Get(12828), StringTable.Get(71096));
            textos.Add(ConstantTable.Get(12832), StringTable.Get(71177));
            textos.Add(ConstantTable.Get(12836), StringTable.Get(71248));
            textos.Add(ConstantTable.Get(12840), StringTable.Get(71265));
            textos.Add(ConstantTable.Get(12844), StringTable.Get(71332));
            textos.Add(ConstantTable.Get(12848), StringTable.Get(71462));
            // The text arguments 32198 here and 32834 two entries below are far below their
            // neighbours. StringTable.Get receives them like any other argument; this constructor
            // checks neither argument's range.
            textos.Add(ConstantTable.Get(12852), StringTable.Get(32198));
            textos.Add(ConstantTable.Get(12856), StringTable.Get(71513));
            textos.Add(ConstantTable.Get(12860), StringTable.Get(32834));
            textos.Add(ConstantTable.Get(12864), StringTable.Get(71604));
            // 71265 repeats the argument used for 12840 just above. The two keys share an argument
            // but remain separate entries, so updating one through Textos leaves the other
            // unchanged.
            textos.Add(ConstantTable.Get(12868), StringTable.Get(71265));
            textos.Add(ConstantTable.Get(12872), StringTable.Get(71621));
            textos.Add(ConstantTable.Get(12876), StringTable.Get(71712));
            textos.Add(ConstantTable.Get(12880), StringTable.Get(71789));
            textos.Add(ConstantTable.Get(12884), StringTable.Get(71810));
            textos.Add(ConstantTable.Get(12888), StringTable.Get(72148));
            textos.Add(ConstantTable.Get(12892), StringTable.Get(72452));
            textos.Add(ConstantTable.Get(12896), StringTable.Get(72650));
            textos.Add(ConstantTable.Get(12900), StringTable.Get(72840));
            textos.Add(ConstantTable.Get(12904), StringTable.Get(73144));
            textos.Add(ConstantTable.Get(12908), StringTable.Get(73398));
            textos.Add(ConstantTable.Get(12912), StringTable.Get(73517));
            textos.Add(ConstantTable.Get(12916), StringTable.Get(74057));
            textos.Add(ConstantTable.Get(12920), StringTable.Get(74645));
            textos.Add(ConstantTable.Get(12924), StringTable.Get(74825));
            textos.Add(ConstantTable.Get(12928), StringTable.Get(75001));
            textos.Add(ConstantTable.Get(12932), StringTable.Get(75293));
            textos.Add(ConstantTable.Get(12936), StringTable.Get(75709));
            textos.Add(ConstantTable.Get(12940), StringTable.Get(75822));
            textos.Add(ConstantTable.Get(12944), StringTable.Get(75847));
            textos.Add(ConstantTable.Get(12948), StringTable.Get(75872));
            textos.Add(ConstantTable.Get(12952), StringTable.Get(75905));
            textos.Add(ConstantTable.Get(12956), StringTable.Get(76993));
            textos.Add(ConstantTable.Get(12960), StringTable.Get(77026));
            textos.Add(ConstantTable.Get(12964), StringTable.Get(77166));
            textos.Add(ConstantTable.Get(12968), StringTable.Get(76993));
            // Here 60464 appears without 65273 just before it, and under 13364 it follows 60417
            // instead. The 65273/60464 pairing seen elsewhere is therefore not a rule this
            // constructor keeps; each entry stands alone.
            textos.Add(ConstantTable.Get(12972), StringTable.Get(60464));
            textos.Add(ConstantTable.Get(12976), StringTable.Get(77199));
            textos.Add(ConstantTable.Get(12980), StringTable.Get(77258));
            textos.Add(ConstantTable.Get(12984), StringTable.Get(77327));
            textos.Add(ConstantTable.Get(12988), StringTable.Get(77370));
            textos.Add(ConstantTable.Get(12992), StringTable.Get(77429));
            textos.Add(ConstantTable.Get(12996), StringTable.Get(77667));
            textos.Add(ConstantTable.Get(13000), StringTable.Get(77792));
            textos.Add(ConstantTable.Get(13004), StringTable.Get(78108));
            textos.Add(ConstantTable.Get(13008), StringTable.Get(78143));
            textos.Add(ConstantTable.Get(13012), StringTable.Get(78160));
            textos.Add(ConstantTable.Get(13016), StringTable.Get(78294));
            textos.Add(ConstantTable.Get(13020), StringTable.Get(78329));
            textos.Add(ConstantTable.Get(13024), StringTable.Get(78386));
            // 34009 is the text argument for three keys: this one, 13096 and 13132. Any of the
            // three can be given a different argument without affecting the others.
            textos.Add(ConstantTable.Get(13028), StringTable.Get(34009));
            textos.Add(ConstantTable.Get(13032), StringTable.Get(78445));
            textos.Add(ConstantTable.Get(13036), StringTable.Get(78516));
            textos.Add(ConstantTable.Get(13040), StringTable.Get(78609));
            textos.Add(ConstantTable.Get(13044), StringTable.Get(78694));
            textos.Add(ConstantTable.Get(13048), StringTable.Get(78866));
            textos.Add(ConstantTable.Get(13052), StringTable.Get(79002));
            textos.Add(ConstantTable.Get(13056), StringTable.Get(78516));
            textos.Add(ConstantTable.Get(13060), StringTable.Get(79049));
            textos.Add(ConstantTable.Get(13064), StringTable.Get(79116));
            textos.Add(ConstantTable.Get(13068), StringTable.Get(79205));
            textos.Add(ConstantTable.Get(13072), StringTable.Get(79228));
            textos.Add(ConstantTable.Get(13076), StringTable.Get(79370));
            textos.Add(ConstantTable.Get(13080), StringTable.Get(79636));
            textos.Add(ConstantTable.Get(13084), StringTable.Get(79659));
            // 75872 was already used for the key built from 12948. 78143 is likewise used for both
            // 13008 and 13176, and 82053 for both 13168 and 13392.
            textos.Add(ConstantTable.Get(13088), StringTable.Get(75872));
            textos.Add(ConstantTable.Get(13092), StringTable.Get(80087));
            textos.Add(ConstantTable.Get(13096), StringTable.Get(34009));
            textos.Add(ConstantTable.Get(13100), StringTable.Get(80229));
            textos.Add(ConstantTable.Get(13104), StringTable.Get(80290));
            textos.Add(ConstantTable.Get(13108), StringTable.Get(80367));
            textos.Add(ConstantTable.Get(13112), StringTable.Get(81005));
            textos.Add(ConstantTable.Get(13116), StringTable.Get(81054));
            textos.Add(ConstantTable.Get(13120), StringTable.Get(81167));
            textos.Add(ConstantTable.Get(13124), StringTable.Get(81321));
            textos.Add(ConstantTable.Get(13128), StringTable.Get(33970));
            textos.Add(ConstantTable.Get(13132), StringTable.Get(34009));
            textos.Add(ConstantTable.Get(13136), StringTable.Get(81809));
            // 81926 is passed for the keys built from 13140, 13256 and 13284, and 81941 on the
            // next entry is passed again under 13276. These reuses again change nothing about the
            // one-entry-per-key rule.
            textos.Add(ConstantTable.Get(13140), StringTable.Get(81926));
            textos.Add(ConstantTable.Get(13144), StringTable.Get(81941));
            textos.Add(ConstantTable.Get(13148), StringTable.Get(81952));
            textos.Add(ConstantTable.Get(13152), StringTable.Get(81977));
            textos.Add(ConstantTable.Get(13156), StringTable.Get(82040));
            textos.Add(ConstantTable.Get(13160), StringTable.Get(58186));
            textos.Add(ConstantTable.Get(13164), StringTable.Get(58201));
            textos.Add(ConstantTable.Get(13168), StringTable.Get(82053));
            textos.Add(ConstantTable.Get(13172), StringTable.Get(39690));
            textos.Add(ConstantTable.Get(13176), StringTable.Get(78143));
            textos.Add(ConstantTable.Get(13180), StringTable.Get(82064));
            textos.Add(ConstantTable.Get(13184), StringTable.Get(82093));
            textos.Add(ConstantTable.Get(13188), StringTable.Get(82132));
            textos.Add(ConstantTable.Get(13192), StringTable.Get(82177));
            // 82220 is passed here and again two entries below for 13216. In the same way, 82748
            // serves 13228 and 13236, and 83850 serves 13280 and 13292.
            textos.Add(ConstantTable.Get(13196), StringTable.Get(82220));
            textos.Add(ConstantTable.Get(13200), StringTable.Get(82235));
            textos.Add(ConstantTable.Get(13204), StringTable.Get(82250));
            textos.Add(ConstantTable.Get(13208), StringTable.Get(82488));
            textos.Add(ConstantTable.Get(13212), StringTable.Get(82648));
            textos.Add(ConstantTable.Get(13216), StringTable.Get(82220));
            textos.Add(ConstantTable.Get(13220), StringTable.Get(29951));
            textos.Add(ConstantTable.Get(13224), StringTable.Get(82675));
            textos.Add(ConstantTable.Get(13228), StringTable.Get(82748));
            textos.Add(ConstantTable.Get(13232), StringTable.Get(82841));
            textos.Add(ConstantTable.Get(13236), StringTable.Get(82748));
            textos.Add(ConstantTable.Get(13240), StringTable.Get(83005));
            textos.Add(ConstantTable.Get(13244), StringTable.Get(83167));
            textos.Add(ConstantTable.Get(13248), StringTable.Get(83226));
            textos.Add(ConstantTable.Get(13252), StringTable.Get(83484));
            textos.Add(ConstantTable.Get(13256), StringTable.Get(81926));
            // 65347, 65175 and, a few entries later, 65386 repeat arguments first used for keys
            // near the start of the table (12576, 12556 and 12580). This shows that later keys can
            // point back to earlier text arguments.
            textos.Add(ConstantTable.Get(13260), StringTable.Get(65347));
            textos.Add(ConstantTable.Get(13264), StringTable.Get(65175));
            textos.Add(ConstantTable.Get(13268), StringTable.Get(83760));
            textos.Add(ConstantTable.Get(13272), StringTable.Get(83805));
            textos.Add(ConstantTable.Get(13276), StringTable.Get(81941));
            textos.Add(ConstantTable.Get(13280), StringTable.Get(83850));
            textos.Add(ConstantTable.Get(13284), StringTable.Get(81926));
            textos.Add(ConstantTable.Get(13288), StringTable.Get(83877));
            textos.Add(ConstantTable.Get(13292), StringTable.Get(83850));
            textos.Add(ConstantTable.Get(13296), StringTable.Get(65386));
            textos.Add(ConstantTable.Get(13300), StringTable.Get(83892));
            textos.Add(ConstantTable.Get(13304), StringTable.Get(83949));
            textos.Add(ConstantTable.Get(13308), StringTable.Get(83994));
            textos.Add(ConstantTable.Get(13312), StringTable.Get(84025));
            textos.Add(ConstantTable.Get(13316), StringTable.Get(84056));
            textos.Add(ConstantTable.Get(13320), StringTable.Get(84081));
            textos.Add(ConstantTable.Get(13324), StringTable.Get(39109));
            textos.Add(ConstantTable.Get(13328), StringTable.Get(67306));
            // 84106 is passed again under the key built from 13356, three entries later. 67370 on
            // the line after next repeats the argument first given for 12668.
            textos.Add(ConstantTable.Get(13332), StringTable.Get(84106));
            textos.Add(ConstantTable.Get(13336), StringTable.Get(84135));
            textos.Add(ConstantTable.Get(13340), StringTable.Get(84178));
            textos.Add(ConstantTable.Get(13344), StringTable.Get(67370));
            textos.Add(ConstantTable.Get(13348), StringTable.Get(84428));
            textos.Add(ConstantTable.Get(13352), StringTable.Get(84481));
            textos.Add(ConstantTable.Get(13356), StringTable.Get(84106));
            textos.Add(ConstantTable.Get(13360), StringTable.Get(60417));
            textos.Add(ConstantTable.Get(13364), StringTable.Get(60464));
            textos.Add(ConstantTable.Get(13368), StringTable.Get(84514));
            textos.Add(ConstantTable.Get(13372), StringTable.Get(84613));
            textos.Add(ConstantTable.Get(13376), StringTable.Get(84708));
            textos.Add(ConstantTable.Get(13380), StringTable.Get(84803));
            textos.Add(ConstantTable.Get(13384), StringTable.Get(84902));
            textos.Add(ConstantTable.Get(13388), StringTable.Get(85106));
            textos.Add(ConstantTable.Get(13392), StringTable.Get(82053));
            textos.Add(ConstantTable.Get(13396), StringTable.Get(85260));
            // The text arguments in this stretch rise steadily. Nothing in the constructor depends
            // on that, because each Add is independent apart from the distinct-key requirement.
            textos.Add(ConstantTable.Get(13400), StringTable.Get(86554));
            textos.Add(ConstantTable.Get(13404), StringTable.Get(86643));
            textos.Add(ConstantTable.Get(13408), StringTable.Get(86718));
            textos.Add(ConstantTable.Get(13412), StringTable.Get(86755));
            textos.Add(ConstantTable.Get(13416), StringTable.Get(86782));
            textos.Add(ConstantTable.Get(13420), StringTable.Get(86795));
            textos.Add(ConstantTable.Get(13424), StringTable.Get(86820));
            textos.Add(ConstantTable.Get(13428), StringTable.Get(86833));
            textos.Add(ConstantTable.Get(13432), StringTable.Get(86844));
            textos.Add(ConstantTable.Get(13436), StringTable.Get(86857));
            textos.Add(ConstantTable.Get(13440), StringTable.Get(86874));
            textos.Add(ConstantTable.Get(13444), StringTable.Get(86959));
            textos.Add(ConstantTable.Get(13448), StringTable.Get(87024));
            textos.Add(ConstantTable.Get(13452), StringTable.Get(87059));
            // 63187 appears a third time, matching the entries for 12476 and 12584. All three keys
            // therefore get the result of the same call.
            textos.Add(ConstantTable.Get(13456), StringTable.Get(63187));
            textos.Add(ConstantTable.Get(13460), StringTable.Get(87096));
            textos.Add(ConstantTable.Get(13464), StringTable.Get(87123));
            // The last recurrence of the 65273/60464 pair, this time under the keys built from
            // 13468 and 13472.
            textos.Add(ConstantTable.Get(13468), StringTable.Get(65273));
            textos.Add(ConstantTable.Get(13472), StringTable.Get(60464));
            textos.Add(ConstantTable.Get(13476), StringTable.Get(87138));
            textos.Add(ConstantTable.Get(13480), StringTable.Get(87219));
            // The final entry, ending the step-by-4 run at 13484. A new entry added after it must
            // produce a key not yet in the table; otherwise Add throws at that line and the
            // constructor fails before Textos is set.
            textos.Add(ConstantTable.Get(13484), StringTable.Get(87288));
            // The dictionary is assigned only after all 257 Add calls succeed. As a result, no
            // read through Textos ever sees a partly filled table from this constructor. If any
            // Add throws, this line never runs and the constructor leaves Textos unassigned.
            this.Textos = textos;
        }
    }
}
