/*
 * Converts a TEDS thermocouple channel node into a call to its DAQmx Create Channel gvi. The call
 * is built in CreateMethodCall, and ConfigureMethodCallAsync fills a slot-indexed list of terminal
 * identifiers. Only the task pair goes through the merged-cluster wiring helper. The three
 * bottom-edge terminals are recorded directly as mapping entries. The list is registered for
 * InstrumentUse at the end, once that single awaited wiring step is done.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Envoys;
using NationalInstruments.Core;
using NationalInstruments.Conversion.Classic.Converters;

namespace NationalInstruments.DAQmx.Conversion
{
    partial class DaqPluginNodeTransformer
    {
        internal class CreateChannelTEDSAITemperatureThermocoupleNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public CreateChannelTEDSAITemperatureThermocoupleNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// The node is created in Context.VirtualInstrument, and its Target is a qualified name
            /// built from the thermocouple gvi file name. The base class presumably exposes the
            /// returned call as MethodCall.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall vexNodeConverterMethodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                vexNodeConverterMethodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Create Channel (TEDS-AI-Temperature-Thermocouple).gvi");
                return vexNodeConverterMethodCall;
            }

            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = MethodCall;
                // The list is sized to DAQmxTerminalCount, so GetTerminalIndex must return an
                // index below that count. Slots that are never assigned stay null.
                List<string> persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                string terminalIdentifier;

                // Add terminal mapping
                // status? | 0, 0 | 0, 5 |
                // channel | 50,0 | 50, 5 |
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalIdentifier;

                // Add terminal mapping
                // physical channel? | 0, 15 | 0, 45 |
                // name to assign | 50,15 | 50,45 |
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // Physical channel and name to assign move from row 15 to the slots for row 45, on
                // the left and right edges.
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalIdentifier;

                // Add terminal mapping
                // RTD | 0, 25 | 0, 15 |
                // A | 0, 35| 0, 25 |
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                // Each left-edge terminal shifts up one row of 10: (0, 25) goes to slot (0, 15),
                // (0, 35) to (0, 25), and (0, 45) to (0, 35).
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminalIdentifier;

                // Add terminal mapping
                // | 0, 45 | 0, 35 |
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = terminalIdentifier;

                #region Add Wiring

                // task | 15, 0 | 25, 0
                WireableTerminal match = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0)));
                // The two slot indices for (15, 0) and (25, 0) are handed to the helper together
                // with the call's terminal at (15, 0).
                List<int> targetIndices = new List<int>
                {
                    DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0)),
                    DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 0))
                };
                // This is the only awaited wiring step in this method. Everything after it writes
                // to the mapping list without waiting.
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, targetIndices, InstrumentUse, match);

                // The bottom-edge terminal at (15, 50) is stored in the right-edge slot for (50,
                // 15).
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 50))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = terminalIdentifier;

                // The terminal at (25, 50) goes to the slot for (50, 35). The sibling converters
                // wire this slot, but here it is a direct mapping.
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 50))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 35))] = terminalIdentifier;

                // The terminal at (35, 50) keeps its own point as its slot.
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(35, 50))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35, 50))] = terminalIdentifier;

                #endregion

                // The list is registered after all eleven slot writes, pairing InstrumentUse with
                // the new call in Context.TerminalMapping.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }
    }
}
