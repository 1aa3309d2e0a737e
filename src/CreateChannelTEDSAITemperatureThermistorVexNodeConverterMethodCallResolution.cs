/*
 * Converts a TEDS thermistor node that uses voltage excitation into a call to the matching DAQmx
 * Create Channel gvi. CreateMethodCall builds the MocCommonMethodCall that the base exposes as
 * MethodCall. ConfigureMethodCallAsync then maps each of the call's terminals to a slot index
 * derived from a point, wires the task and error-in pairs through DAQmxConversionHelpers, and
 * registers the finished list for InstrumentUse. The order matters: mapping slots and wiring are
 * all done before CreateTerminalMappingForNode consumes the list.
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
        internal class CreateChannelTEDSAITemperatureThermistorVexNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public CreateChannelTEDSAITemperatureThermistorVexNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the new node inside the context's VirtualInstrument, so it belongs to the
            /// diagram being converted. Its Target is the qualified name that
            /// GVIMethodCallTargetCreator builds from the gvi file name.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall vexNodeConverterMethodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                vexNodeConverterMethodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Create Channel (TEDS-AI-Temperature-Thermistor-Vex).gvi");
                return vexNodeConverterMethodCall;
            }

            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = MethodCall;
                // Each index in this list is a slot from GetTerminalIndex, and each value is a
                // terminal identifier from the new call. Any entry that is never assigned stays
                // null.
                List<string> persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                string terminalIdentifier;

                // Add terminal mapping
                // status? | 0, 0 | 0, 5 |
                // channel | 50,0 | 50, 5 |
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                // For status and channel, the hotspot and the slot point are equal, so these
                // terminals keep their position.
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalIdentifier;

                // Add terminal mapping
                // physical channel? | 0, 15 | 0, 45 |
                // name to assign | 50,15 | 50,45 |
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // Example of a shift: the terminal at (0, 15) lands in the slot GetTerminalIndex
                // gives for (0, 45).
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalIdentifier;

                // Add terminal mapping
                // RTD | 0, 25 | 0, 15 |
                // A | 0, 35| 0, 25 |
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                // The left-edge terminals at (0, 25), (0, 35) and (0, 45) each move up by 10, into
                // the slots for (0, 15), (0, 25) and (0, 35).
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
                List<int> targetIndices = new List<int>
                {
                    DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0)),
                    DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 0))
                };

                // This is awaited, so the task wiring is finished before the error-in wiring below
                // starts.
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, targetIndices, InstrumentUse, match);

                // | 25, 0 | 35, 0
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 0))).TerminalIdentifier;
                // The terminal read at (25, 0) is one of the points in the wiring above, and it is
                // also persisted in the slot for (35, 0).
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35, 0))] = terminalIdentifier;

                // task out | 35, 0 | 35, 50
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(35, 0))).TerminalIdentifier;
                // Here a top-edge terminal goes to a bottom-edge slot: (35, 0) maps to (35, 50).
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35, 50))] = terminalIdentifier;

                // error in| 25, 50 | 35, 50
                match = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(35, 50)));
                // The match terminal comes from (35, 50), while the targets are the slots for (25,
                // 50) and (50, 35) on the right edge.
                targetIndices = new List<int>
                {
                    DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 50)),
                    DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 35))
                };
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, targetIndices, InstrumentUse, match);

                #endregion

                // This must come after every write to persistedTerminalMapping, because the mapper
                // is built from the list as it stands here.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }
    }
}
