/*
 * Builds a method call aimed at a .gvi target for an old DAQmx instrument node, then links old
 * terminal slots to the new call's identifiers, found by hotspot. ConfigureMethodCallAsync maps
 * the left and right edges, awaits the merged-cluster wiring helper for two top-edge slots, and
 * maps the bottom edge. The filled table then goes to CreateTerminalMappingForNode.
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
        /// Passes the conversion context and the old InstrumentUse to the base class.
        /// </summary>
        internal class CreateChannelTEDSAIForceBridgeNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <param name="context">The <see cref="BasicObjectConversionContext"/> of the transformation.</param>
            /// <param name="oldNode">The <see cref="Node"/> to transform to the new style diagram.</param>
            public CreateChannelTEDSAIForceBridgeNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode) { }
            /// <summary>
            /// Create the new-style node.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                // Created in the context's VirtualInstrument, then targeted by qualified name from
                // the .gvi file name.
                var newNode = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();

                newNode.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Create Channel (TEDS-AI-Force-Bridge).gvi");
                return newNode;
            }
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                // Pre-sized with DAQmxTerminalCount nulls so slots can be set in any order. Unset
                // slots stay null. An index past the count makes the indexer throw
                // ArgumentOutOfRangeException.
                var persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                // Hotspots sit at n * 10 + 5: (0, 5) is the first left row and (50, 5) the first
                // right row. A missing terminal makes FirstOrDefault return null, so reading
                // TerminalIdentifier throws.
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
                // The new terminal at (15, 0) is the wireSource for the old slots at (15, 0) and
                // (25, 0). Neither of those slots is set in the table here.
                wireSource = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(1 * 10 + 5, 0)));
                var indexes = new List<int>
                {
                DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(1 * 10 + 5, 0)),
                DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(2 * 10 + 5, 0))
                };
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, indexes,
                    InstrumentUse, wireSource);

                // Bottom columns 15, 25 and 35 at y = 50 map one to one to the same old points.
                terminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(1 * 10 + 5, 5 * 10)))
                    .TerminalIdentifier;
                persistedTerminalMapping[
                        DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(1 * 10 + 5, 5 * 10))] =
                    terminalName;
                terminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(2 * 10 + 5, 5 * 10)))
                    .TerminalIdentifier;
                persistedTerminalMapping[
                        DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(2 * 10 + 5, 5 * 10))] =
                    terminalName;
                terminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(3 * 10 + 5, 5 * 10)))
                    .TerminalIdentifier;
                persistedTerminalMapping[
                        DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(3 * 10 + 5, 5 * 10))] =
                    terminalName;

                // Registered last, once every slot above is set.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }
    }
}
