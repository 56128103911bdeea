/*
 * Reads an element's settings text, taken from EntryParser.FindValue and from one attribute of the
 * element, and writes the values it recognises into the caller's Hashtable. ReadElementSettings
 * splits the combined text into parts, splits each part into a key and a value, and sends the
 * value to a reader chosen by the key. The readers share one cursor, passed by ref, and are built
 * from three primitives: MatchWord for whole words from the static tables, ReadNumber for digit
 * runs with a suffix, and ReadValue for marked, prefixed or named values. Each reader stores a
 * value only when something matched, so a part that fails to parse keeps whatever an earlier part
 * wrote.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace App.Midi
{
    /// <summary>
    /// Parses the style text of one element (the EntryParser entry for it plus its inline style
    /// attribute) into the formatting settings ElementParser applies. All state is read-only lookup
    /// lists built once in the static constructor, so a single Hashtable is the only thing a call
    /// changes.
    /// </summary>
    internal static class TemplateParser
    {
        /// <summary>
        /// Words ReadValue tries, in slot order, when the value starts with a letter; a hit is
        /// returned as the word itself.
        /// </summary>
        private static readonly string[] NamedValues;
        /// <summary>
        /// Second list ReadValue tries after NamedValues; any hit here is replaced by the single
        /// string StringTable.Get(1406), so all of these words give the same result.
        /// </summary>
        private static readonly string[] AlternateNamedValues;
        /// <summary>
        /// Words for the key StringTable.Get(112), matched by ReadOptionA; as in every table here,
        /// an earlier slot wins when two entries could match at the cursor.
        /// </summary>
        private static readonly string[] OptionsA;
        /// <summary>
        /// Words for the key StringTable.Get(156), matched by ReadOptionB.
        /// </summary>
        private static readonly string[] OptionsB;
        /// <summary>
        /// Words for the key StringTable.Get(133), matched by ReadOptionC.
        /// </summary>
        private static readonly string[] OptionsC;
        /// <summary>
        /// Suffixes ReadNumber looks for after a digit run; when none matches it appends
        /// StringTable.Get(1382), the same string this table holds at slot constant-1464.
        /// </summary>
        private static readonly string[] NumberSuffixes;
        /// <summary>
        /// Words ParseList stores under StringTable.Get(1420); the last one found in a value is the
        /// one left in settings.
        /// </summary>
        private static readonly string[] ListKeywords;
        /// <summary>
        /// Words ParseList stores under StringTable.Get(1451), tried only when no list keyword
        /// matches at the cursor.
        /// </summary>
        private static readonly string[] ListModifiers;
        /// <summary>
        /// Names ReadFlags turns into settings keys by prefixing StringTable.Get(1523); the entry
        /// StringTable.Get(1567) also serves as the word that stops the flag loop.
        /// </summary>
        private static readonly string[] Flags;
        /// <summary>
        /// Words for the key StringTable.Get(300), matched by ReadOptionD.
        /// </summary>
        private static readonly string[] OptionsD;
        /// <summary>
        /// Words for the key StringTable.Get(383), matched by ReadOptionE.
        /// </summary>
        private static readonly string[] OptionsE;
        /// <summary>
        /// Words for the key StringTable.Get(404), matched by ReadOptionF.
        /// </summary>
        private static readonly string[] OptionsF;
        /// <summary>
        /// Words for the key StringTable.Get(1339), matched by ReadOptionG.
        /// </summary>
        private static readonly string[] OptionsG;
        /// <summary>
        /// Words for the key StringTable.Get(1350), matched by ReadOptionH.
        /// </summary>
        private static readonly string[] OptionsH;
        /// <summary>
        /// Words ReadAlternateValue matches; ReadValueSeries uses them when its key is
        /// StringTable.Get(721).
        /// </summary>
        private static readonly string[] AlternateValues;

        /// <summary>
        /// The runtime runs this once, before the first use of the class. Each table is filled in a
        /// local array and assigned to its field only when complete.
        /// </summary>
        static TemplateParser()
        {
            // The length and every slot index come from ConstantTable; a slot index beyond the
            // length would throw IndexOutOfRangeException while the class initialises, and any
            // slot left unassigned stays null.
            string[] namedValues = new string[ConstantTable.Get(628)];
            namedValues[ConstantTable.Get(632)] = StringTable.Get(1633);
            namedValues[ConstantTable.Get(636)] = StringTable.Get(1652);
            namedValues[ConstantTable.Get(640)] = StringTable.Get(1677);
            namedValues[ConstantTable.Get(644)] = StringTable.Get(1686);
            namedValues[ConstantTable.Get(648)] = StringTable.Get(1707);
            namedValues[ConstantTable.Get(652)] = StringTable.Get(1718);
            namedValues[ConstantTable.Get(656)] = StringTable.Get(1729);
            // StringTable.Get(1406) is also the string ReadValue returns for every
            // AlternateNamedValues hit, so a named match and an alternate match can give the same
            // result.
            namedValues[ConstantTable.Get(660)] = StringTable.Get(1406);
            namedValues[ConstantTable.Get(664)] = StringTable.Get(1742);
            namedValues[ConstantTable.Get(668)] = StringTable.Get(1771);
            namedValues[ConstantTable.Get(672)] = StringTable.Get(1780);
            namedValues[ConstantTable.Get(676)] = StringTable.Get(1801);
            namedValues[ConstantTable.Get(680)] = StringTable.Get(1812);
            namedValues[ConstantTable.Get(684)] = StringTable.Get(1831);
            namedValues[ConstantTable.Get(688)] = StringTable.Get(1850);
            namedValues[ConstantTable.Get(692)] = StringTable.Get(1871);
            namedValues[ConstantTable.Get(696)] = StringTable.Get(1890);
            namedValues[ConstantTable.Get(700)] = StringTable.Get(1901);
            namedValues[ConstantTable.Get(704)] = StringTable.Get(1930);
            namedValues[ConstantTable.Get(708)] = StringTable.Get(1947);
            namedValues[ConstantTable.Get(712)] = StringTable.Get(1962);
            namedValues[ConstantTable.Get(716)] = StringTable.Get(1971);
            namedValues[ConstantTable.Get(720)] = StringTable.Get(1988);
            namedValues[ConstantTable.Get(724)] = StringTable.Get(2005);
            namedValues[ConstantTable.Get(728)] = StringTable.Get(2032);
            namedValues[ConstantTable.Get(732)] = StringTable.Get(2049);
            namedValues[ConstantTable.Get(736)] = StringTable.Get(2068);
            namedValues[ConstantTable.Get(740)] = StringTable.Get(2087);
            namedValues[ConstantTable.Get(744)] = StringTable.Get(2110);
            namedValues[ConstantTable.Get(748)] = StringTable.Get(2139);
            namedValues[ConstantTable.Get(752)] = StringTable.Get(2160);
            namedValues[ConstantTable.Get(756)] = StringTable.Get(2181);
            namedValues[ConstantTable.Get(760)] = StringTable.Get(2196);
            namedValues[ConstantTable.Get(764)] = StringTable.Get(2217);
            namedValues[ConstantTable.Get(768)] = StringTable.Get(2242);
            namedValues[ConstantTable.Get(772)] = StringTable.Get(2269);
            namedValues[ConstantTable.Get(776)] = StringTable.Get(2296);
            namedValues[ConstantTable.Get(780)] = StringTable.Get(2323);
            namedValues[ConstantTable.Get(784)] = StringTable.Get(2344);
            namedValues[ConstantTable.Get(788)] = StringTable.Get(2361);
            namedValues[ConstantTable.Get(792)] = StringTable.Get(2384);
            namedValues[ConstantTable.Get(796)] = StringTable.Get(2399);
            namedValues[ConstantTable.Get(800)] = StringTable.Get(2420);
            namedValues[ConstantTable.Get(804)] = StringTable.Get(2439);
            namedValues[ConstantTable.Get(808)] = StringTable.Get(2462);
            namedValues[ConstantTable.Get(812)] = StringTable.Get(2485);
            namedValues[ConstantTable.Get(816)] = StringTable.Get(2500);
            namedValues[ConstantTable.Get(820)] = StringTable.Get(2519);
            namedValues[ConstantTable.Get(824)] = StringTable.Get(2540);
            namedValues[ConstantTable.Get(828)] = StringTable.Get(2549);
            // StringTable.Get(1397) is also what ReadValue returns after its prefix branch, so
            // that branch and a named match can yield the same string.
            namedValues[ConstantTable.Get(832)] = StringTable.Get(1397);
            namedValues[ConstantTable.Get(836)] = StringTable.Get(2568);
            namedValues[ConstantTable.Get(840)] = StringTable.Get(2579);
            namedValues[ConstantTable.Get(844)] = StringTable.Get(2602);
            namedValues[ConstantTable.Get(848)] = StringTable.Get(2619);
            namedValues[ConstantTable.Get(852)] = StringTable.Get(2634);
            namedValues[ConstantTable.Get(856)] = StringTable.Get(2653);
            namedValues[ConstantTable.Get(860)] = StringTable.Get(2666);
            namedValues[ConstantTable.Get(864)] = StringTable.Get(2677);
            namedValues[ConstantTable.Get(868)] = StringTable.Get(2688);
            namedValues[ConstantTable.Get(872)] = StringTable.Get(2705);
            namedValues[ConstantTable.Get(876)] = StringTable.Get(2732);
            namedValues[ConstantTable.Get(880)] = StringTable.Get(2751);
            namedValues[ConstantTable.Get(884)] = StringTable.Get(2776);
            namedValues[ConstantTable.Get(888)] = StringTable.Get(2795);
            namedValues[ConstantTable.Get(892)] = StringTable.Get(2816);
            namedValues[ConstantTable.Get(896)] = StringTable.Get(2835);
            namedValues[ConstantTable.Get(900)] = StringTable.Get(2876);
            namedValues[ConstantTable.Get(904)] = StringTable.Get(2897);
            namedValues[ConstantTable.Get(908)] = StringTable.Get(2916);
            namedValues[ConstantTable.Get(912)] = StringTable.Get(2935);
            namedValues[ConstantTable.Get(916)] = StringTable.Get(2958);
            namedValues[ConstantTable.Get(920)] = StringTable.Get(2985);
            namedValues[ConstantTable.Get(924)] = StringTable.Get(3010);
            namedValues[ConstantTable.Get(928)] = StringTable.Get(3039);
            namedValues[ConstantTable.Get(932)] = StringTable.Get(3068);
            namedValues[ConstantTable.Get(936)] = StringTable.Get(3091);
            namedValues[ConstantTable.Get(940)] = StringTable.Get(3100);
            namedValues[ConstantTable.Get(944)] = StringTable.Get(3119);
            namedValues[ConstantTable.Get(948)] = StringTable.Get(3130);
            namedValues[ConstantTable.Get(952)] = StringTable.Get(3145);
            namedValues[ConstantTable.Get(956)] = StringTable.Get(3158);
            namedValues[ConstantTable.Get(960)] = StringTable.Get(3191);
            namedValues[ConstantTable.Get(964)] = StringTable.Get(3212);
            namedValues[ConstantTable.Get(968)] = StringTable.Get(3237);
            namedValues[ConstantTable.Get(972)] = StringTable.Get(3262);
            namedValues[ConstantTable.Get(976)] = StringTable.Get(3291);
            namedValues[ConstantTable.Get(980)] = StringTable.Get(3322);
            namedValues[ConstantTable.Get(984)] = StringTable.Get(3357);
            namedValues[ConstantTable.Get(988)] = StringTable.Get(3388);
            namedValues[ConstantTable.Get(992)] = StringTable.Get(3419);
            namedValues[ConstantTable.Get(996)] = StringTable.Get(3444);
            namedValues[ConstantTable.Get(1000)] = StringTable.Get(3463);
            namedValues[ConstantTable.Get(1004)] = StringTable.Get(3482);
            namedValues[ConstantTable.Get(1008)] = StringTable.Get(3499);
            namedValues[ConstantTable.Get(1012)] = StringTable.Get(3522);
            namedValues[ConstantTable.Get(1016)] = StringTable.Get(3531);
            namedValues[ConstantTable.Get(1020)] = StringTable.Get(3546);
            namedValues[ConstantTable.Get(1024)] = StringTable.Get(3557);
            namedValues[ConstantTable.Get(1028)] = StringTable.Get(3576);
            namedValues[ConstantTable.Get(1032)] = StringTable.Get(3589);
            namedValues[ConstantTable.Get(1036)] = StringTable.Get(3608);
            namedValues[ConstantTable.Get(1040)] = StringTable.Get(3621);
            namedValues[ConstantTable.Get(1044)] = StringTable.Get(3648);
            namedValues[ConstantTable.Get(1048)] = StringTable.Get(3667);
            namedValues[ConstantTable.Get(1052)] = StringTable.Get(3694);
            namedValues[ConstantTable.Get(1056)] = StringTable.Get(3721);
            namedValues[ConstantTable.Get(1060)] = StringTable.Get(3742);
            namedValues[ConstantTable.Get(1064)] = StringTable.Get(3761);
            namedValues[ConstantTable.Get(1068)] = StringTable.Get(3770);
            namedValues[ConstantTable.Get(1072)] = StringTable.Get(3779);
            namedValues[ConstantTable.Get(1076)] = StringTable.Get(3788);
            namedValues[ConstantTable.Get(1080)] = StringTable.Get(3809);
            namedValues[ConstantTable.Get(1084)] = StringTable.Get(3822);
            namedValues[ConstantTable.Get(1088)] = StringTable.Get(3829);
            namedValues[ConstantTable.Get(1092)] = StringTable.Get(3848);
            namedValues[ConstantTable.Get(1096)] = StringTable.Get(3867);
            namedValues[ConstantTable.Get(1100)] = StringTable.Get(3890);
            namedValues[ConstantTable.Get(1104)] = StringTable.Get(3903);
            namedValues[ConstantTable.Get(1108)] = StringTable.Get(3924);
            namedValues[ConstantTable.Get(1112)] = StringTable.Get(3941);
            namedValues[ConstantTable.Get(1116)] = StringTable.Get(3958);
            namedValues[ConstantTable.Get(1120)] = StringTable.Get(3971);
            namedValues[ConstantTable.Get(1124)] = StringTable.Get(3984);
            namedValues[ConstantTable.Get(1128)] = StringTable.Get(3999);
            namedValues[ConstantTable.Get(1132)] = StringTable.Get(4018);
            namedValues[ConstantTable.Get(1136)] = StringTable.Get(4037);
            namedValues[ConstantTable.Get(1140)] = StringTable.Get(4046);
            namedValues[ConstantTable.Get(1144)] = StringTable.Get(4069);
            namedValues[ConstantTable.Get(1148)] = StringTable.Get(4088);
            namedValues[ConstantTable.Get(1152)] = StringTable.Get(4095);
            namedValues[ConstantTable.Get(1156)] = StringTable.Get(4104);
            namedValues[ConstantTable.Get(1160)] = StringTable.Get(4119);
            namedValues[ConstantTable.Get(1164)] = StringTable.Get(4132);
            namedValues[ConstantTable.Get(1168)] = StringTable.Get(4151);
            namedValues[ConstantTable.Get(1172)] = StringTable.Get(4164);
            namedValues[ConstantTable.Get(1176)] = StringTable.Get(4175);
            namedValues[ConstantTable.Get(1180)] = StringTable.Get(4186);
            namedValues[ConstantTable.Get(1184)] = StringTable.Get(4207);
            namedValues[ConstantTable.Get(1188)] = StringTable.Get(4220);
            NamedValues = namedValues;

            // Consulted only after NamedValues finds nothing; the matched word itself is never
            // returned.
            string[] alternateNamedValues = new string[ConstantTable.Get(1192)];
            alternateNamedValues[ConstantTable.Get(1196)] = StringTable.Get(4243);
            alternateNamedValues[ConstantTable.Get(1200)] = StringTable.Get(4268);
            alternateNamedValues[ConstantTable.Get(1204)] = StringTable.Get(4295);
            // StringTable.Get(362) here is also the key ReadElementSettings routes to IgnoreValue;
            // the two uses are separate lookups.
            alternateNamedValues[ConstantTable.Get(1208)] = StringTable.Get(362);
            alternateNamedValues[ConstantTable.Get(1212)] = StringTable.Get(4320);
            alternateNamedValues[ConstantTable.Get(1216)] = StringTable.Get(4341);
            alternateNamedValues[ConstantTable.Get(1220)] = StringTable.Get(4372);
            alternateNamedValues[ConstantTable.Get(1224)] = StringTable.Get(4397);
            alternateNamedValues[ConstantTable.Get(1228)] = StringTable.Get(4418);
            alternateNamedValues[ConstantTable.Get(1232)] = StringTable.Get(4441);
            alternateNamedValues[ConstantTable.Get(1236)] = StringTable.Get(4458);
            alternateNamedValues[ConstantTable.Get(1240)] = StringTable.Get(4477);
            alternateNamedValues[ConstantTable.Get(1244)] = StringTable.Get(4504);
            alternateNamedValues[ConstantTable.Get(1248)] = StringTable.Get(4533);
            alternateNamedValues[ConstantTable.Get(1252)] = StringTable.Get(4564);
            alternateNamedValues[ConstantTable.Get(1256)] = StringTable.Get(4603);
            alternateNamedValues[ConstantTable.Get(1260)] = StringTable.Get(4632);
            alternateNamedValues[ConstantTable.Get(1264)] = StringTable.Get(4649);
            alternateNamedValues[ConstantTable.Get(1268)] = StringTable.Get(4658);
            alternateNamedValues[ConstantTable.Get(1272)] = StringTable.Get(4675);
            alternateNamedValues[ConstantTable.Get(1276)] = StringTable.Get(4694);
            alternateNamedValues[ConstantTable.Get(1280)] = StringTable.Get(4727);
            alternateNamedValues[ConstantTable.Get(1284)] = StringTable.Get(4748);
            alternateNamedValues[ConstantTable.Get(1288)] = StringTable.Get(4779);
            alternateNamedValues[ConstantTable.Get(1292)] = StringTable.Get(4814);
            alternateNamedValues[ConstantTable.Get(1296)] = StringTable.Get(4839);
            alternateNamedValues[ConstantTable.Get(1300)] = StringTable.Get(4852);
            alternateNamedValues[ConstantTable.Get(1304)] = StringTable.Get(4875);
            AlternateNamedValues = alternateNamedValues;

            string[] optionsA = new string[ConstantTable.Get(1332)];
            // StringTable.Get(4977) appears in OptionsA, OptionsB and OptionsC alike, so each of
            // those three keys accepts that word.
            optionsA[ConstantTable.Get(1336)] = StringTable.Get(4977);
            optionsA[ConstantTable.Get(1340)] = StringTable.Get(4990);
            optionsA[ConstantTable.Get(1344)] = StringTable.Get(5003);
            OptionsA = optionsA;

            string[] optionsB = new string[ConstantTable.Get(1348)];
            optionsB[ConstantTable.Get(1352)] = StringTable.Get(4977);
            optionsB[ConstantTable.Get(1356)] = StringTable.Get(5018);
            OptionsB = optionsB;

            string[] optionsC = new string[ConstantTable.Get(1360)];
            optionsC[ConstantTable.Get(1364)] = StringTable.Get(4977);
            optionsC[ConstantTable.Get(1368)] = StringTable.Get(5039);
            optionsC[ConstantTable.Get(1372)] = StringTable.Get(5048);
            optionsC[ConstantTable.Get(1376)] = StringTable.Get(5061);
            optionsC[ConstantTable.Get(1380)] = StringTable.Get(5076);
            optionsC[ConstantTable.Get(1384)] = StringTable.Get(5083);
            optionsC[ConstantTable.Get(1388)] = StringTable.Get(5090);
            optionsC[ConstantTable.Get(1392)] = StringTable.Get(5097);
            optionsC[ConstantTable.Get(1396)] = StringTable.Get(5104);
            optionsC[ConstantTable.Get(1400)] = StringTable.Get(5111);
            optionsC[ConstantTable.Get(1404)] = StringTable.Get(5118);
            optionsC[ConstantTable.Get(1408)] = StringTable.Get(5125);
            optionsC[ConstantTable.Get(1412)] = StringTable.Get(5132);
            OptionsC = optionsC;

            // Checked by MatchAny straight after the digits, so entry order decides which of two
            // overlapping suffixes is taken.
            string[] numberSuffixes = new string[ConstantTable.Get(1460)];
            numberSuffixes[ConstantTable.Get(1464)] = StringTable.Get(1382);
            numberSuffixes[ConstantTable.Get(1468)] = StringTable.Get(5266);
            numberSuffixes[ConstantTable.Get(1472)] = StringTable.Get(5271);
            numberSuffixes[ConstantTable.Get(1476)] = StringTable.Get(5276);
            numberSuffixes[ConstantTable.Get(1480)] = StringTable.Get(5281);
            numberSuffixes[ConstantTable.Get(1484)] = StringTable.Get(5286);
            numberSuffixes[ConstantTable.Get(1488)] = StringTable.Get(5291);
            numberSuffixes[ConstantTable.Get(1492)] = StringTable.Get(5296);
            numberSuffixes[ConstantTable.Get(1496)] = StringTable.Get(5301);
            NumberSuffixes = numberSuffixes;

            string[] listKeywords = new string[ConstantTable.Get(1500)];
            listKeywords[ConstantTable.Get(1504)] = StringTable.Get(5304);
            listKeywords[ConstantTable.Get(1508)] = StringTable.Get(5313);
            listKeywords[ConstantTable.Get(1512)] = StringTable.Get(5326);
            listKeywords[ConstantTable.Get(1516)] = StringTable.Get(5339);
            listKeywords[ConstantTable.Get(1520)] = StringTable.Get(5354);
            listKeywords[ConstantTable.Get(1524)] = StringTable.Get(5377);
            listKeywords[ConstantTable.Get(1528)] = StringTable.Get(5400);
            listKeywords[ConstantTable.Get(1532)] = StringTable.Get(5423);
            // StringTable.Get(1567) recurs in Flags, OptionsD, OptionsG, OptionsH and
            // AlternateValues as well.
            listKeywords[ConstantTable.Get(1536)] = StringTable.Get(1567);
            ListKeywords = listKeywords;

            string[] listModifiers = new string[ConstantTable.Get(1540)];
            listModifiers[ConstantTable.Get(1544)] = StringTable.Get(5446);
            listModifiers[ConstantTable.Get(1548)] = StringTable.Get(5459);
            ListModifiers = listModifiers;

            string[] flags = new string[ConstantTable.Get(1552)];
            // This entry is reset with the others in ReadFlags but, when matched in the text, ends
            // the loop instead of setting a flag.
            flags[ConstantTable.Get(1556)] = StringTable.Get(1567);
            flags[ConstantTable.Get(1560)] = StringTable.Get(5474);
            flags[ConstantTable.Get(1564)] = StringTable.Get(5493);
            flags[ConstantTable.Get(1568)] = StringTable.Get(5510);
            flags[ConstantTable.Get(1572)] = StringTable.Get(5535);
            Flags = flags;

            string[] optionsD = new string[ConstantTable.Get(1576)];
            optionsD[ConstantTable.Get(1580)] = StringTable.Get(1567);
            optionsD[ConstantTable.Get(1584)] = StringTable.Get(5546);
            optionsD[ConstantTable.Get(1588)] = StringTable.Get(5567);
            optionsD[ConstantTable.Get(1592)] = StringTable.Get(5586);
            OptionsD = optionsD;

            string[] optionsE = new string[ConstantTable.Get(1596)];
            // StringTable.Get(5605) and StringTable.Get(5614) recur in OptionsG and OptionsH.
            optionsE[ConstantTable.Get(1600)] = StringTable.Get(5605);
            optionsE[ConstantTable.Get(1604)] = StringTable.Get(5614);
            optionsE[ConstantTable.Get(1608)] = StringTable.Get(5625);
            optionsE[ConstantTable.Get(1612)] = StringTable.Get(5638);
            OptionsE = optionsE;

            string[] optionsF = new string[ConstantTable.Get(1616)];
            optionsF[ConstantTable.Get(1620)] = StringTable.Get(5653);
            optionsF[ConstantTable.Get(1624)] = StringTable.Get(5670);
            optionsF[ConstantTable.Get(1628)] = StringTable.Get(5677);
            optionsF[ConstantTable.Get(1632)] = StringTable.Get(5688);
            optionsF[ConstantTable.Get(1636)] = StringTable.Get(5695);
            optionsF[ConstantTable.Get(1640)] = StringTable.Get(5712);
            optionsF[ConstantTable.Get(1644)] = StringTable.Get(5725);
            optionsF[ConstantTable.Get(1648)] = StringTable.Get(5738);
            OptionsF = optionsF;

            string[] optionsG = new string[ConstantTable.Get(1652)];
            optionsG[ConstantTable.Get(1656)] = StringTable.Get(5605);
            optionsG[ConstantTable.Get(1660)] = StringTable.Get(5614);
            optionsG[ConstantTable.Get(1664)] = StringTable.Get(1567);
            OptionsG = optionsG;

            string[] optionsH = new string[ConstantTable.Get(1668)];
            optionsH[ConstantTable.Get(1672)] = StringTable.Get(1567);
            optionsH[ConstantTable.Get(1676)] = StringTable.Get(5605);
            optionsH[ConstantTable.Get(1680)] = StringTable.Get(5614);
            optionsH[ConstantTable.Get(1684)] = StringTable.Get(5761);
            OptionsH = optionsH;

            string[] alternateValues = new string[ConstantTable.Get(1688)];
            alternateValues[ConstantTable.Get(1692)] = StringTable.Get(1567);
            alternateValues[ConstantTable.Get(1696)] = StringTable.Get(5770);
            alternateValues[ConstantTable.Get(1700)] = StringTable.Get(5783);
            alternateValues[ConstantTable.Get(1704)] = StringTable.Get(5796);
            alternateValues[ConstantTable.Get(1708)] = StringTable.Get(5807);
            alternateValues[ConstantTable.Get(1712)] = StringTable.Get(5820);
            alternateValues[ConstantTable.Get(1716)] = StringTable.Get(5833);
            alternateValues[ConstantTable.Get(1720)] = StringTable.Get(5844);
            alternateValues[ConstantTable.Get(1724)] = StringTable.Get(5855);
            AlternateValues = alternateValues;
        }

        /// <summary>
        /// Gathers the settings text for one element and applies each recognised key to settings.
        /// The text found for name through the parser comes first and the attribute text is
        /// appended after it; parts are handled in text order and a later write replaces an earlier
        /// one, so when both set the same key, the attribute's value is the one left. Unknown keys
        /// and malformed parts change nothing, and readers other than ReadFlags write nothing when
        /// their value does not match.
        /// </summary>
        internal static void ReadElementSettings(XmlElement element, string name, EntryParser parser, Hashtable settings, List<XmlElement> elements)
        {
            // May be null; the attribute text is then used alone, and with neither present the
            // method returns without writing.
            string found = parser.FindValue(name, elements);
            // A null result is treated below as no attribute text.
            string attribute = ElementParser.GetAttributeValue(element, StringTable.Get(47));
            string combined = found;
            if (attribute != null)
            {
                // The StringTable.Get(58) separator is inserted only when both texts exist; with
                // one side null the other is used unchanged.
                combined = combined == null ? attribute : string.Concat(combined, StringTable.Get(58), attribute);
            }
            if (combined == null)
            {
                return;
            }
            // The array Split uses holds the constant-60 character at slot constant-56; it cuts
            // the combined text into parts.
            char[] separators = new char[ConstantTable.Get(52)];
            separators[ConstantTable.Get(56)] = (char)ConstantTable.Get(60);
            string[] parts = combined.Split(separators);
            // Parts are processed in the order they appear, which is what lets later parts
            // override earlier ones.
            for (int i = ConstantTable.Get(64); i < parts.Length; i += ConstantTable.Get(404))
            {
                // Built anew for each part; it holds the constant-76 character that divides a key
                // from its value.
                char[] pairSeparators = new char[ConstantTable.Get(68)];
                pairSeparators[ConstantTable.Get(72)] = (char)ConstantTable.Get(76);
                string[] pair = parts[i].Split(pairSeparators);
                // A part that splits into a different number of pieces than constant-80 is skipped
                // whole, so neither its key nor its value is read.
                if (pair.Length != ConstantTable.Get(80))
                {
                    continue;
                }
                // Trimmed and lowercased so the exact comparisons below ignore surrounding spaces
                // and letter case in the key.
                string key = pair[ConstantTable.Get(84)].Trim().ToLower();
                // The value is normalised and then formatted. The readers
                // compare characters exactly against this result.
                string value = ElementParser.Identity(pair[ConstantTable.Get(88)].Trim()).ToLower();
                // Each pair gets a fresh cursor starting at constant-92; readers move it through
                // this value only, so nothing carries over between pairs.
                int index = ConstantTable.Get(92);
                // Keys are tested in this order and the first equal one picks the reader; a key
                // equal to none is ignored. The single-word option readers write under the same
                // StringTable key tested here.
                if (key == StringTable.Get(112))
                {
                    ReadOptionA(value, ref index, settings);
                }
                else if (key == StringTable.Get(133))
                {
                    ReadOptionC(value, ref index, settings);
                }
                else if (key == StringTable.Get(156))
                {
                    ReadOptionB(value, ref index, settings);
                }
                else if (key == StringTable.Get(269))
                {
                    ReadFlags(value, ref index, settings);
                }
                else if (key == StringTable.Get(300))
                {
                    ReadOptionD(value, ref index, settings);
                }
                else if (key == StringTable.Get(329))
                {
                    // Reads one value with ReadValue and stores it under this key only when
                    // ReadValue gives a result.
                    StoreValue(value, ref index, settings, StringTable.Get(329));
                }
                else if (key == StringTable.Get(362))
                {
                    // The key is recognised, yet IgnoreValue has an empty body, so a pair with it
                    // leaves settings as it was.
                    IgnoreValue(value, ref index, settings);
                }
                else if (key == StringTable.Get(383))
                {
                    ReadOptionE(value, ref index, settings);
                }
                else if (key == StringTable.Get(404))
                {
                    ReadOptionF(value, ref index, settings);
                }
                else if (key == StringTable.Get(433))
                {
                    // The relative flag passed to ReadNumber comes from constant-388; the groups
                    // below use constants 392, 396 and 400, so each group can treat a leading
                    // constant-456 character in its own way.
                    StoreNumber(value, ref index, settings, StringTable.Get(433), ConstantTable.Get(388) != 0);
                }
                else if ((key == StringTable.Get(456)) || (key == StringTable.Get(467)))
                {
                    // Either key is stored under its own name, since key itself is passed rather
                    // than a fixed string.
                    StoreNumber(value, ref index, settings, key, ConstantTable.Get(392) != 0);
                }
                else if (key == StringTable.Get(480))
                {
                    // ReadValueSeries picks its reader by comparing key with StringTable.Get(771)
                    // and StringTable.Get(721); any other key is read with ReadNumber.
                    ReadValueSeries(value, ref index, settings, key);
                }
                else if ((key == StringTable.Get(493)) || (key == StringTable.Get(514)) || (key == StringTable.Get(539)) || (key == StringTable.Get(566)))
                {
                    // Four keys share one number reader; each keeps its own name in settings.
                    StoreNumber(value, ref index, settings, key, ConstantTable.Get(396) != 0);
                }
                else if (key == StringTable.Get(589))
                {
                    // Read as up to four values spread over four suffixed keys; ReadValueSeries
                    // describes how the slots fill.
                    ReadValueSeries(value, ref index, settings, key);
                }
                else if ((key == StringTable.Get(604)) || (key == StringTable.Get(627)) || (key == StringTable.Get(654)) || (key == StringTable.Get(683)))
                {
                    // Another four-key number group, with its relative flag taken from
                    // constant-400.
                    StoreNumber(value, ref index, settings, key, ConstantTable.Get(400) != 0);
                }
                else if (key == StringTable.Get(708))
                {
                    // A value holding several series in a row; ReadValueGroups keeps trying the
                    // three series readers on the same cursor.
                    ReadValueGroups(value, ref index, settings);
                }
                else if ((key == StringTable.Get(721)) || (key == StringTable.Get(746)) || (key == StringTable.Get(771)))
                {
                    // Each of these keys gets its own series, and the key itself decides between
                    // ReadValue, ReadAlternateValue and ReadNumber.
                    ReadValueSeries(value, ref index, settings, key);
                }
                else if (key == StringTable.Get(1339))
                {
                    ReadOptionG(value, ref index, settings);
                }
                else if (key == StringTable.Get(1350))
                {
                    ReadOptionH(value, ref index, settings);
                }
                else if (key == StringTable.Get(1361))
                {
                    // ParseList takes no cursor and restarts at constant-592, so index is not used
                    // for this key.
                    ParseList(value, settings);
                }
            }
        }

        /// <summary>
        /// Advances while the character is white space. The length check comes first, so the
        /// cursor never goes past the end of the text.
        /// </summary>
        private static void SkipBlanks(string text, ref int index)
        {
            while (index < text.Length && char.IsWhiteSpace(text[index]))
            {
                index = index + ConstantTable.Get(408);
            }
        }

        /// <summary>
        /// Tests whether word sits at the cursor as a whole token, comparing characters exactly.
        /// After skipping blanks it has three exits: a mismatch or end of text, a letter or digit
        /// right after the word, and success. Only the success exit moves index past the word; the
        /// other two leave it just after the blanks. MatchAny treats a true result as a hit.
        /// </summary>
        private static bool MatchWord(string word, string text, ref int index)
        {
            SkipBlanks(text, ref index);
            int offset = ConstantTable.Get(412);
            while (offset < word.Length)
            {
                // The length check comes first, so a word longer than the remaining text fails
                // instead of reading past the end.
                if (index + offset >= text.Length || word[offset] != text[index + offset])
                {
                    return ConstantTable.Get(416) != 0;
                }
                offset += ConstantTable.Get(420);
            }
            // A word that is only the start of a longer run of letters or digits is rejected: word
            // ab fails in abc but matches in ab-c or at the end of the text.
            if (index + word.Length < text.Length)
            {
                if (char.IsLetterOrDigit(text[index + word.Length]))
                {
                    return ConstantTable.Get(424) != 0;
                }
            }
            // Consumes the matched word so the next read starts right after it.
            index = index + word.Length;
            return ConstantTable.Get(428) != 0;
        }

        /// <summary>
        /// Returns the first table entry, in slot order, that MatchWord accepts at the cursor, or
        /// null. Since the first hit wins, an entry that matches wherever a later one would hides
        /// that later entry.
        /// </summary>
        private static string MatchAny(string[] words, string text, ref int index)
        {
            for (int i = ConstantTable.Get(432); i < words.Length; i += ConstantTable.Get(436))
            {
                if (MatchWord(words[i], text, ref index))
                {
                    return words[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Writes settings[key] only on a match, so an unmatched value keeps any earlier setting
        /// for that key.
        /// </summary>
        private static void StoreMatch(string[] words, string text, ref int index, Hashtable settings, string key)
        {
            string match = MatchAny(words, text, ref index);
            if (match != null)
            {
                settings[key] = match;
            }
        }

        /// <summary>
        /// Accepts an optional leading marker character, then a run of characters that pass
        /// char.IsDigit or equal the constant-452 character. Returns null when no such run
        /// starts at the cursor. The cursor still stays past the blanks and past a lone marker
        /// character.
        /// </summary>
        private static string ReadNumber(string text, ref int index, bool relative)
        {
            SkipBlanks(text, ref index);
            int start = index;
            if (index < text.Length)
            {
                // The marker stays in the returned text, because number is cut from start, which
                // lies before the marker.
                if (text[index] == ConstantTable.Get(440))
                {
                    index = index + ConstantTable.Get(444);
                }
            }
            if (index < text.Length)
            {
                // With no digit right after the blanks and the marker, nothing more is read and
                // null is returned.
                if (char.IsDigit(text[index]))
                {
                    // Digits and the constant-452 character may mix in any order, so a run with
                    // several constant-452 characters is taken whole.
                    while (index < text.Length && (char.IsDigit(text[index]) || text[index] == ConstantTable.Get(452)))
                    {
                        index = index + ConstantTable.Get(448);
                    }
                    string number = text.Substring(start, index - start);
                    // MatchAny skips blanks first, so a suffix separated from the digits by spaces
                    // is still attached to the number.
                    string suffix = MatchAny(NumberSuffixes, text, ref index);
                    if (suffix == null)
                    {
                        // Default used when no suffix follows, so each returned number ends in a
                        // suffix string.
                        suffix = StringTable.Get(1382);
                    }
                    // With relative set and a constant-456 character as the first non-blank, the
                    // digits and suffix are dropped and StringTable.Get(1387) is returned in their
                    // place; the cursor still stands past them.
                    if (relative && text[start] == ConstantTable.Get(456))
                    {
                        return StringTable.Get(1387);
                    }
                    // For the text '  42' with no marker and no suffix match, start is 2, the run
                    // ends at 4, and the result is 42 followed by StringTable.Get(1382).
                    return string.Concat(number, suffix);
                }
            }
            return null;
        }

        /// <summary>
        /// Stores only when ReadNumber finds digits, so an unreadable number keeps any earlier
        /// value for key.
        /// </summary>
        private static void StoreNumber(string text, ref int index, Hashtable settings, string key, bool relative)
        {
            string number = ReadNumber(text, ref index, relative);
            if (number != null)
            {
                settings[key] = number;
            }
        }

        /// <summary>
        /// Chooses how to read by the first non-blank character: the constant-460 character starts
        /// a run checked against two character ranges, a StringTable.Get(1390) prefix starts a span
        /// closed by the constant-500 character, and a letter starts a named lookup. Anything else,
        /// or end of text, gives null with the cursor past the blanks.
        /// </summary>
        private static string ReadValue(string text, ref int index)
        {
            SkipBlanks(text, ref index);
            string result = null;
            if (index < text.Length)
            {
                int start = index;
                char current = text[index];
                if (current == ConstantTable.Get(460))
                {
                    index = index + ConstantTable.Get(464);
                    while (index < text.Length)
                    {
                        current = char.ToUpper(text[index]);
                        // After ToUpper, a character ends the run when it lies outside both the
                        // range constant-468 to constant-472 and the range constant-476 to
                        // constant-480; a character inside either range is consumed.
                        if ((ConstantTable.Get(468) > current || current > ConstantTable.Get(472)) && (ConstantTable.Get(476) > current || current > ConstantTable.Get(480)))
                        {
                            break;
                        }
                        index = index + ConstantTable.Get(484);
                    }
                    // The run, marker included, counts only when its length exceeds constant-488;
                    // a shorter run leaves result null even though index has moved.
                    if (index > start + ConstantTable.Get(488))
                    {
                        result = text.Substring(start, index - start);
                    }
                }
                else if (index + ConstantTable.Get(492) <= text.Length && (text.Substring(index, ConstantTable.Get(492)).ToLower() == StringTable.Get(1390)))
                {
                    // Skips everything up to the closing constant-500 character, which is then
                    // consumed too; without that character the span runs to the end of the text.
                    while (index < text.Length && text[index] != ConstantTable.Get(500))
                    {
                        index = index + ConstantTable.Get(496);
                    }
                    if (index < text.Length)
                    {
                        index = index + ConstantTable.Get(504);
                    }
                    // The contents of the span are discarded; the result is the fixed
                    // StringTable.Get(1397).
                    result = StringTable.Get(1397);
                }
                else if (char.IsLetter(current))
                {
                    // A letter that starts no word in either named table gives null, and MatchWord
                    // has then moved index only past blanks.
                    result = MatchAny(NamedValues, text, ref index);
                    if (result == null)
                    {
                        result = MatchAny(AlternateNamedValues, text, ref index);
                        if (result != null)
                        {
                            // Any alternate hit becomes one fixed string, which the constructor
                            // also places in NamedValues.
                            result = StringTable.Get(1406);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Stores only a non-null ReadValue result, keeping an earlier value for key otherwise.
        /// </summary>
        private static void StoreValue(string text, ref int index, Hashtable settings, string key)
        {
            string value = ReadValue(text, ref index);
            if (value != null)
            {
                settings[key] = value;
            }
        }

        /// <summary>
        /// Matches one OptionsA word and stores it under StringTable.Get(112), the string
        /// ReadElementSettings dispatched on. ReadOptionB to ReadOptionH follow the same pattern
        /// with their own table and key.
        /// </summary>
        private static void ReadOptionA(string text, ref int index, Hashtable settings)
        {
            StoreMatch(OptionsA, text, ref index, settings, StringTable.Get(112));
        }

        private static void ReadOptionB(string text, ref int index, Hashtable settings)
        {
            StoreMatch(OptionsB, text, ref index, settings, StringTable.Get(156));
        }

        private static void ReadOptionC(string text, ref int index, Hashtable settings)
        {
            StoreMatch(OptionsC, text, ref index, settings, StringTable.Get(133));
        }

        /// <summary>
        /// Scans the whole value from its start, taking list keywords and modifiers in any order
        /// and mix. A later keyword or modifier replaces an earlier one under its key. Text after
        /// the first token that neither table matches is not read.
        /// </summary>
        private static void ParseList(string text, Hashtable settings)
        {
            int index = ConstantTable.Get(592);
            // Each pass either consumes a word or reaches the break, because MatchWord advances
            // index only on success.
            while (index < text.Length)
            {
                string keyword = ReadListKeyword(text, ref index);
                if (keyword != null)
                {
                    settings[StringTable.Get(1420)] = keyword;
                    continue;
                }
                // Tried only when no keyword matched at this cursor position.
                string modifier = ReadListModifier(text, ref index);
                if (modifier != null)
                {
                    settings[StringTable.Get(1451)] = modifier;
                    continue;
                }
                string extra = ReadListExtra(text, ref index);
                if (extra == null)
                {
                    break;
                }
                settings[StringTable.Get(1490)] = extra;
            }
        }

        private static string ReadListKeyword(string text, ref int index)
        {
            return MatchAny(ListKeywords, text, ref index);
        }

        private static string ReadListModifier(string text, ref int index)
        {
            return MatchAny(ListModifiers, text, ref index);
        }

        /// <summary>
        /// Returns null, so the loop in ParseList stops at the first token that is neither a
        /// keyword nor a modifier.
        /// </summary>
        private static string ReadListExtra(string text, ref int index)
        {
            return null;
        }

        /// <summary>
        /// Resets every flag key, then sets the flags named in the value. Each Flags entry becomes
        /// a key by prefixing StringTable.Get(1523) and first receives StringTable.Get(1556);
        /// matched words then get StringTable.Get(1576). Unlike the other readers, this one writes
        /// even when the value matches nothing, so a later flags part clears flags an earlier part
        /// set.
        /// </summary>
        private static void ReadFlags(string text, ref int index, Hashtable settings)
        {
            for (int i = ConstantTable.Get(596); i < Flags.Length; i += ConstantTable.Get(600))
            {
                settings[string.Concat(StringTable.Get(1523), Flags[i])] = StringTable.Get(1556);
            }
            // Stops at end of text or at the first word not in Flags; a flag named twice rewrites
            // the same key with the same value.
            while (index < text.Length)
            {
                string flag = MatchAny(Flags, text, ref index);
                if (flag == null)
                {
                    break;
                }
                // This word ends the loop without setting its key, which keeps the reset value;
                // flags written after it in the text are not read.
                if (flag == StringTable.Get(1567))
                {
                    break;
                }
                settings[string.Concat(StringTable.Get(1523), flag)] = StringTable.Get(1576);
            }
        }

        private static void ReadOptionD(string text, ref int index, Hashtable settings)
        {
            StoreMatch(OptionsD, text, ref index, settings, StringTable.Get(300));
        }

        private static void ReadOptionE(string text, ref int index, Hashtable settings)
        {
            StoreMatch(OptionsE, text, ref index, settings, StringTable.Get(383));
        }

        private static void ReadOptionF(string text, ref int index, Hashtable settings)
        {
            StoreMatch(OptionsF, text, ref index, settings, StringTable.Get(404));
        }

        private static void ReadOptionG(string text, ref int index, Hashtable settings)
        {
            StoreMatch(OptionsG, text, ref index, settings, StringTable.Get(1339));
        }

        private static void ReadOptionH(string text, ref int index, Hashtable settings)
        {
            StoreMatch(OptionsH, text, ref index, settings, StringTable.Get(1350));
        }

        /// <summary>
        /// Reads up to four values with one reader and fans them out over four keys made by
        /// appending StringTable.Get(1585), 1594, 1609 and 1622 to key. The first value fills all
        /// four, the second replaces 1609 and 1622, the third replaces 1594, the fourth replaces
        /// 1622. Values a b c d leave the slots, in that order, as a c b d; a b leaves a a b b; a b
        /// c leaves a c b b. A read that finds nothing stops the series and keeps the slots filled
        /// so far.
        /// </summary>
        private static bool ReadValueSeries(string text, ref int index, Hashtable settings, string key)
        {
            // Key StringTable.Get(771) uses ReadValue, key StringTable.Get(721) uses
            // ReadAlternateValue, and any other key uses ReadNumber with a relative flag from
            // constant-604; the later reads repeat this choice with constants 608, 612 and 616.
            string value = (key == StringTable.Get(771)) ? ReadValue(text, ref index) : (key == StringTable.Get(721)) ? ReadAlternateValue(text, ref index) : ReadNumber(text, ref index, ConstantTable.Get(604) != 0);
            if (value != null)
            {
                settings[string.Concat(key, StringTable.Get(1585))] = value;
                settings[string.Concat(key, StringTable.Get(1594))] = value;
                settings[string.Concat(key, StringTable.Get(1609))] = value;
                settings[string.Concat(key, StringTable.Get(1622))] = value;
                value = (key == StringTable.Get(771)) ? ReadValue(text, ref index) : (key == StringTable.Get(721)) ? ReadAlternateValue(text, ref index) : ReadNumber(text, ref index, ConstantTable.Get(608) != 0);
                if (value != null)
                {
                    settings[string.Concat(key, StringTable.Get(1609))] = value;
                    settings[string.Concat(key, StringTable.Get(1622))] = value;
                    value = (key == StringTable.Get(771)) ? ReadValue(text, ref index) : (key == StringTable.Get(721)) ? ReadAlternateValue(text, ref index) : ReadNumber(text, ref index, ConstantTable.Get(612) != 0);
                    if (value != null)
                    {
                        settings[string.Concat(key, StringTable.Get(1594))] = value;
                        value = (key == StringTable.Get(771)) ? ReadValue(text, ref index) : (key == StringTable.Get(721)) ? ReadAlternateValue(text, ref index) : ReadNumber(text, ref index, ConstantTable.Get(616) != 0);
                        if (value != null)
                        {
                            settings[string.Concat(key, StringTable.Get(1622))] = value;
                        }
                    }
                }
                // The result reports only whether a first value was read; ReadValueGroups uses it
                // to decide whether to try the next series key.
                return ConstantTable.Get(620) != 0;
            }
            return ConstantTable.Get(624) != 0;
        }

        /// <summary>
        /// Reads a sequence of series from one value on a shared cursor. Each pass tries the
        /// StringTable.Get(746) series, then StringTable.Get(721), then StringTable.Get(771),
        /// moving to the next only when the previous call returns false. The loop ends on a pass
        /// where all three return false, so this order decides which key claims a token more than
        /// one reader could read.
        /// </summary>
        private static void ReadValueGroups(string text, ref int index, Hashtable settings)
        {
            while (true)
            {
                if (!ReadValueSeries(text, ref index, settings, StringTable.Get(746)))
                {
                    if (!ReadValueSeries(text, ref index, settings, StringTable.Get(721)))
                    {
                        if (!ReadValueSeries(text, ref index, settings, StringTable.Get(771)))
                        {
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first AlternateValues word at the cursor, or null when none matches.
        /// </summary>
        private static string ReadAlternateValue(string text, ref int index)
        {
            return MatchAny(AlternateValues, text, ref index);
        }

        /// <summary>
        /// Accepts the value without reading it, so neither index nor settings changes.
        /// </summary>
        private static void IgnoreValue(string text, ref int index, Hashtable settings)
        {
        }
    }
}
