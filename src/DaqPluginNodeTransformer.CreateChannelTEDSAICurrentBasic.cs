/*
 * Replaces an old DAQmx instrument node with a method call aimed at a .gvi target. It then links
 * the old terminal slots to the new call's terminal identifiers, found by hotspot.
 * CreateMethodCall builds and targets the node. ConfigureMethodCallAsync fills a table indexed by
 * DAQmxConversionHelpers.GetTerminalIndex, awaits the merged-cluster wiring helper for two
 * top-edge slots, and maps the remaining top and bottom terminals. It then passes the table to
 * CreateTerminalMappingForNode.
 */
using System.Threading.Tasks;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.SourceModel;
using NationalInstruments.MocCommon.SourceModel;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Core;

namespace NationalInstruments.DAQmx.Conversion
{
    public partial class DaqPluginNodeTransformer
    {
        /// <summary>
        /// The conversion context and the old InstrumentUse are handed to the base class.
        /// </summary>
        internal class CreateChannelTEDSAICurrentBasicNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <param name="context">The <see cref="BasicObjectConversionContext"/> of the transformation.</param>
            /// <param name="oldNode">The <see cref="Node"/> to transform to the new style diagram.</param>
            public CreateChannelTEDSAICurrentBasicNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode) { }
            /// <summary>
            /// Create the new-style node.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                // The node is created in the context's VirtualInstrument, and its Target is then
                // set from the .gvi file name.
                var newNode = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();

                newNode.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Create Channel (TEDS-AI-Current-Basic).gvi");
                return newNode;
            }
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                // One string slot per DAQmxTerminalCount, all null at first. Unfilled slots stay
                // null, and an index at or past the count makes the indexer throw
                // ArgumentOutOfRangeException.
                var persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                // A coordinate of n * 10 + 5 is the center of row or column n. So (0, 5) is the
                // first left-edge row and (50, 5) the first right-edge row. A hotspot with no
                // terminal makes FirstOrDefault return null, and the TerminalIdentifier read then
                // throws.
                var terminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 0 * 10 + 5)))
                    .TerminalIdentifier;
                persistedTerminalMapping[
                        DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 0 * 10 + 5))] =
                    terminalName;
                terminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(5 * 10, 0 * 10 + 5)))
                    .TerminalIdentifier;
                persistedTerminalMapping[
                        DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(5 * 10, 0 * 10 + 5))] =
                    terminalName;
                terminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 1 * 10 + 5)))
                    .TerminalIdentifier;
                // Rows shift here. New (0, 15) and (50, 15) fill old (0, 45) and (50, 45). New
                // left rows 25, 35 and 45 then fill old rows 15, 25 and 35.
                persistedTerminalMapping[
                        DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 4 * 10 + 5))] =
                    terminalName;
                terminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(5 * 10, 1 * 10 + 5)))
                    .TerminalIdentifier;
                persistedTerminalMapping[
                        DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(5 * 10, 4 * 10 + 5))] =
                    terminalName;
                terminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 2 * 10 + 5)))
                    .TerminalIdentifier;
                persistedTerminalMapping[
                        DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 1 * 10 + 5))] =
                    terminalName;
                terminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 3 * 10 + 5)))
                    .TerminalIdentifier;
                persistedTerminalMapping[
                        DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 2 * 10 + 5))] =
                    terminalName;
                terminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 4 * 10 + 5)))
                    .TerminalIdentifier;
                persistedTerminalMapping[
                        DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 3 * 10 + 5))] =
                    terminalName;

                WireableTerminal wireSource;
                // The wiring helper gets the new terminal at (15, 0) plus the old slots for (15,
                // 0) and (25, 0). It is awaited before the top and bottom mappings below.
                wireSource = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(1 * 10 + 5, 0)));
                var indexes = new List<int>
                {
                DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(1 * 10 + 5, 0)),
                DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(2 * 10 + 5, 0))
                };
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, indexes,
                    InstrumentUse, wireSource);

                // The new top terminal at (25, 0) is stored in the slot for old point (35, 0). The
                // old (25, 0) slot is only passed to the helper and stays null here.
                terminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(2 * 10 + 5, 0)))
                    .TerminalIdentifier;
                persistedTerminalMapping[
                        DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(3 * 10 + 5, 0))] =
                    terminalName;
                // Bottom column 15 maps straight to old (15, 50).
                terminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(1 * 10 + 5, 5 * 10)))
                    .TerminalIdentifier;
                persistedTerminalMapping[
                        DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(1 * 10 + 5, 5 * 10))] =
                    terminalName;
                terminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(2 * 10 + 5, 5 * 10)))
                    .TerminalIdentifier;
                // New bottom column 25 fills old (35, 50). The next step sends new column 35 to
                // old (50, 25) on the right edge, so old (25, 50) stays null.
                persistedTerminalMapping[
                        DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(3 * 10 + 5, 5 * 10))] =
                    terminalName;
                terminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(3 * 10 + 5, 5 * 10)))
                    .TerminalIdentifier;
                persistedTerminalMapping[
                        DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(5 * 10, 2 * 10 + 5))] =
                    terminalName;

                // The mapping is registered for InstrumentUse and methodCall only after every slot
                // above has been set.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }
    }
}
