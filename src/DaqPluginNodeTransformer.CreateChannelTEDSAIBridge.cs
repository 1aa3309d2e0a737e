/*
 * Links each terminal slot of an old DAQmx instrument node to the identifier of the matching
 * terminal on its converted method call, passes two top-edge slots to a merged-cluster wiring
 * helper, and registers the finished table with the conversion context. New terminals are found by
 * hotspot point on a 50-by-50 icon grid. Table slots come from
 * DAQmxConversionHelpers.GetTerminalIndex of an old-node point. The table is filled first and
 * handed to CreateTerminalMappingForNode last.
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
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        internal partial class CreateChannelTEDSAIBridgeNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Reads the Terminals of MethodCall and uses the inherited Context and InstrumentUse.
            /// Every hotspot queried must have a terminal: otherwise FirstOrDefault returns null
            /// and reading TerminalIdentifier throws NullReferenceException.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                // Pre-sized with DAQmxTerminalCount null strings, so slots can be set by index in
                // any order. A slot no step fills stays null. GetTerminalIndex must return an
                // index below the count, or the indexer throws ArgumentOutOfRangeException.
                var persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                string terminalName;
                // Points are a row or column times 10, plus 5. Here (0, 0 * 10 + 5) is (0, 5), the
                // first row on the left edge. x = 50 is the right edge, y = 0 the top and y = 50
                // the bottom.
                terminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 0 * 10 + 5)))
                    .TerminalIdentifier;
                persistedTerminalMapping[
                        DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 0 * 10 + 5))] =
                    terminalName;
                terminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(5 * 10, 0 * 10 + 5)))
                    .TerminalIdentifier;
                persistedTerminalMapping[
                        DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(5 * 10, 0 * 10 + 5))] =
                    terminalName;
                // Edge rows shift from here on. New (0, 15) fills the slot for old (0, 45), and
                // new (50, 15) fills old (50, 45). New left rows 25, 35 and 45 then fill old rows
                // 15, 25 and 35.
                terminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 1 * 10 + 5)))
                    .TerminalIdentifier;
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
                // The helper gets the new terminal at (15, 0) as wireSource, together with the old
                // slots for (15, 0) and (25, 0). This method never fills either of those slots in
                // the table.
                wireSource = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(1 * 10 + 5, 0)));
                var indexes = new List<int>
                {
                    DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(1 * 10 + 5, 0)),
                    DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(2 * 10 + 5, 0))
                };
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, indexes,
                    InstrumentUse, wireSource);
                // Bottom columns 15, 25 and 35 at y = 50 fill the slots for the same old points.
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
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }
    }
}
