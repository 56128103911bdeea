using System;

namespace App.Midi
{
    /// <summary>
    /// Element-name tests of the XML converter. The names are the ones the converter itself
    /// dispatches on: IsBlockName holds the names ElementParser.ProcessNode builds as blocks,
    /// IsInlineName the names that get inline settings in ElementParser.ParseElement or are copied
    /// as inline content by ElementParser.CopyNode.
    /// </summary>
    internal static class SpecialNameChecks
    {
        private static readonly string[] BlockNames =
        {
            StringTable.Get(8225), StringTable.Get(9818), StringTable.Get(9858), StringTable.Get(9870), StringTable.Get(9914),
            StringTable.Get(9797), StringTable.Get(9827), StringTable.Get(5625), StringTable.Get(9842),
            StringTable.Get(9543), StringTable.Get(9879), StringTable.Get(9884), StringTable.Get(9889), StringTable.Get(9894),
            StringTable.Get(9899), StringTable.Get(9904), StringTable.Get(12830), StringTable.Get(9932), StringTable.Get(9528),
            StringTable.Get(9865), StringTable.Get(9533), StringTable.Get(9949),
            StringTable.Get(9909), StringTable.Get(9954), StringTable.Get(9851), StringTable.Get(4649),
            StringTable.Get(9538),
        };

        private static readonly string[] InlineNames =
        {
            StringTable.Get(9594), StringTable.Get(9689), StringTable.Get(4990), StringTable.Get(5291), StringTable.Get(9636),
            StringTable.Get(5039), StringTable.Get(9767), StringTable.Get(9682), StringTable.Get(9787), StringTable.Get(5474),
            StringTable.Get(61), StringTable.Get(9736),
        };

        /// <summary>
        /// True for a name that is built as a block of its own.
        /// </summary>
        internal static bool IsBlockName(string name)
        {
            return Array.IndexOf(BlockNames, name) >= 0;
        }

        /// <summary>
        /// True for a name whose content is copied as inline content.
        /// </summary>
        internal static bool IsInlineName(string name)
        {
            return Array.IndexOf(InlineNames, name) >= 0;
        }
    }
}
