/*
 * Supplies the terminal mapping for the 9265 calibration-points resolution. It looks up terminals
 * on the base class's MethodCall by fixed hotspot and files each identifier in a list slot chosen
 * by DAQmxConversionHelpers.GetTerminalIndex. The finished list goes to Context.TerminalMapping
 * through a PersistedNameTerminalMapper for the old InstrumentUse. Several terminals are filed
 * under another point's slot, which moves them on the connector.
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
        internal partial class Get9265CalibrationAdjustmentPointsNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Requires a terminal at every looked-up hotspot: otherwise FirstOrDefault returns
            /// null and the TerminalIdentifier read throws inside this async method, faulting its
            /// task.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall connectorPane = MethodCall;
                // DAQmxTerminalCount nulls; indices from GetTerminalIndex must stay below that
                // count.
                var terminalNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // Compared with exact equality; pairings by index are 0→0, 1→1, 2→3, 4→5, 6→4.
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
                // Same point for lookup and slot, so position is kept.
                var terminalIndex = DAQmxConversionHelpers.GetTerminalIndex(terminalLocations[0]);
                terminalNames[terminalIndex] = terminalName;

                // Both: task and error out both have hotspot (50,5)
                terminalName = connectorPane.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(terminalLocations[1])).TerminalIdentifier;
                // Position kept for (50,5) as well.
                terminalIndex = DAQmxConversionHelpers.GetTerminalIndex(terminalLocations[1]);
                terminalNames[terminalIndex] = terminalName;

                terminalName = connectorPane.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(terminalLocations[2])).TerminalIdentifier;
                // The identifier found at (0,15) goes to the slot of (0,45).
                terminalIndex = DAQmxConversionHelpers.GetTerminalIndex(terminalLocations[3]);
                terminalNames[terminalIndex] = terminalName;

                terminalName = connectorPane.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(terminalLocations[4])).TerminalIdentifier;
                // The identifier found at (50,15) goes to the slot of (50,45).
                terminalIndex = DAQmxConversionHelpers.GetTerminalIndex(terminalLocations[5]);
                terminalNames[terminalIndex] = terminalName;

                terminalName = connectorPane.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(terminalLocations[6])).TerminalIdentifier;
                // The identifier found at (50,25) goes to the slot of (50,15). That slot is still
                // unwritten here, because the previous step wrote (50,45).
                terminalIndex = DAQmxConversionHelpers.GetTerminalIndex(terminalLocations[4]);
                terminalNames[terminalIndex] = terminalName;

                // CalPoints
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, connectorPane, new PersistedNameTerminalMapper(terminalNames));
            }
        }
    }
}
