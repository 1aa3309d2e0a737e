/*
 * Converts a classic DAQmx Get 11603 Calibration Adjustment Points node into a MocCommonMethodCall
 * aimed at the matching .gvi and records a terminal mapping for it. CreateMethodCall makes the
 * node and sets its target. ConfigureMethodCallAsync then scans the terminals of the base class's
 * MethodCall for fixed hotspots and writes each identifier into a slot given by
 * DAQmxConversionHelpers.GetTerminalIndex. Three of the five pairings send a terminal to the slot
 * of a different point.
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
        /// Per-node special case derived from DAQmxMethodCallResolution; the context is read
        /// through base.
        /// </summary>
        internal class Get11603CalibrationAdjustmentPointsNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Stores nothing itself and passes both arguments straight to the base class.
            /// </summary>
            public Get11603CalibrationAdjustmentPointsNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            protected override MethodCall CreateMethodCall()
            {
                // The new node belongs to the VirtualInstrument of the current conversion context.
                var methodCall = base.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The target is built purely from this file-name literal.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName(@"DAQmx Get 11603 Calibration Adjustment Points.gvi");
                return methodCall;
            }

            /// <summary>
            /// Each hotspot looked up below must be present on the node. If one is missing,
            /// FirstOrDefault gives null, the TerminalIdentifier read throws, and the async method
            /// returns a faulted task instead of throwing directly.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall connectorPane = MethodCall;
                // Starts as DAQmxTerminalCount nulls. Slots that are not written stay null, and
                // any index from GetTerminalIndex at or above the count would throw.
                var terminalNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // Entries are compared exactly against terminal hotspots. The steps below pair
                // them by array index: 0→0, 1→1, 2→3, 4→5, 6→4.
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
                // Uses the same point for lookup and slot, giving an identity mapping.
                var terminalIndex = DAQmxConversionHelpers.GetTerminalIndex(terminalLocations[0]);
                terminalNames[terminalIndex] = terminalName;

                // Both: task and error out both have hotspot (50,5)
                terminalName = connectorPane.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(terminalLocations[1])).TerminalIdentifier;
                // Identity mapping again, this time for (50,5).
                terminalIndex = DAQmxConversionHelpers.GetTerminalIndex(terminalLocations[1]);
                terminalNames[terminalIndex] = terminalName;

                terminalName = connectorPane.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(terminalLocations[2])).TerminalIdentifier;
                // The identifier found at (0,15) lands in the slot computed from (0,45).
                terminalIndex = DAQmxConversionHelpers.GetTerminalIndex(terminalLocations[3]);
                terminalNames[terminalIndex] = terminalName;

                terminalName = connectorPane.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(terminalLocations[4])).TerminalIdentifier;
                // The identifier found at (50,15) lands in the slot computed from (50,45).
                terminalIndex = DAQmxConversionHelpers.GetTerminalIndex(terminalLocations[5]);
                terminalNames[terminalIndex] = terminalName;

                terminalName = connectorPane.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(terminalLocations[6])).TerminalIdentifier;
                // The identifier found at (50,25) lands in the slot computed from (50,15). No two
                // steps pass the same point to GetTerminalIndex.
                terminalIndex = DAQmxConversionHelpers.GetTerminalIndex(terminalLocations[4]);
                terminalNames[terminalIndex] = terminalName;

                // CalPoints
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, connectorPane, new PersistedNameTerminalMapper(terminalNames));
            }
        }
    }
}
