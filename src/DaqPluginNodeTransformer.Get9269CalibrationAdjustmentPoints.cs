/*
 * Converts a classic DAQmx Get 9269 Calibration Adjustment Points node into a MocCommonMethodCall
 * pointing at the matching .gvi and registers how its terminals map. CreateMethodCall creates the
 * node and sets its target. ConfigureMethodCallAsync then searches the base class's MethodCall
 * terminals at fixed hotspots and stores each identifier at the slot
 * DAQmxConversionHelpers.GetTerminalIndex gives for a chosen point. For three lookups that point
 * differs from the searched one, so those terminals are relocated.
 */
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Core;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;

namespace NationalInstruments.DAQmx.Conversion
{
    /// <summary>
    /// Use for specific cases that common can't handle.
    /// </summary>
    public partial class DaqPluginNodeTransformer
    {
        /// <summary>
        /// Special-case resolution on top of DAQmxMethodCallResolution; Context is read through
        /// base.
        /// </summary>
        internal class Get9269CalibrationAdjustmentPointsNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Adds nothing; both parameters pass straight to the base constructor.
            /// </summary>
            public Get9269CalibrationAdjustmentPointsNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            protected override MethodCall CreateMethodCall()
            {
                // The node is created in the context's VirtualInstrument.
                var methodCall = base.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The target is derived solely from this file-name literal.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName(@"DAQmx Get 9269 Calibration Adjustment Points.gvi");
                return methodCall;
            }

            /// <summary>
            /// Assumes every searched hotspot has a terminal. Without one, FirstOrDefault yields
            /// null, the TerminalIdentifier read throws, and the async method's task faults.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall connectorPane = MethodCall;
                // DAQmxTerminalCount null entries. Slots not written below stay null, and
                // GetTerminalIndex results must be under the count.
                var terminalNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // Exact-equality hotspots. Lookup→slot pairings below are 0→0, 1→1, 2→3, 4→5, 6→4.
                var terminalLocations = new SMPoint[]
                {
                    new SMPoint(0f, 5f),
                    new SMPoint(50f, 5f),
                    new SMPoint(0f, 15f),
                    new SMPoint(0f, 45f),
                    new SMPoint(50f, 15f),
                    new SMPoint(50f, 45f),
                    new SMPoint(50f, 25f)
                };

                // Both: task and error in both have hotspot (0,5)
                String terminalName = connectorPane.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(terminalLocations[0])).TerminalIdentifier;
                // (0,5) serves as both lookup and slot, so this terminal stays in place.
                var terminalIndex = DAQmxConversionHelpers.GetTerminalIndex(terminalLocations[0]);
                terminalNames[terminalIndex] = terminalName;

                // Both: task and error out both have hotspot (50,5)
                terminalName = connectorPane.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(terminalLocations[1])).TerminalIdentifier;
                // (50,5) likewise stays in place.
                terminalIndex = DAQmxConversionHelpers.GetTerminalIndex(terminalLocations[1]);
                terminalNames[terminalIndex] = terminalName;

                terminalName = connectorPane.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(terminalLocations[2])).TerminalIdentifier;
                // The identifier at (0,15) is placed in the slot for (0,45).
                terminalIndex = DAQmxConversionHelpers.GetTerminalIndex(terminalLocations[3]);
                terminalNames[terminalIndex] = terminalName;

                terminalName = connectorPane.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(terminalLocations[4])).TerminalIdentifier;
                // The identifier at (50,15) is placed in the slot for (50,45).
                terminalIndex = DAQmxConversionHelpers.GetTerminalIndex(terminalLocations[5]);
                terminalNames[terminalIndex] = terminalName;

                terminalName = connectorPane.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(terminalLocations[6])).TerminalIdentifier;
                // The identifier at (50,25) is placed in the slot for (50,15), which no earlier
                // step wrote.
                terminalIndex = DAQmxConversionHelpers.GetTerminalIndex(terminalLocations[4]);
                terminalNames[terminalIndex] = terminalName;

                // CalPoints
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, connectorPane, new PersistedNameTerminalMapper(terminalNames));
            }
        }
    }
}
