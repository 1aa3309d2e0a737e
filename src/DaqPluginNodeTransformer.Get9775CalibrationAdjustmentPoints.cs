/*
 * Converts a classic DAQmx Get 9775 Calibration Adjustment Points node into a MocCommonMethodCall
 * targeting the matching .gvi and registers a terminal mapping for it. CreateMethodCall builds the
 * node and sets its target. ConfigureMethodCallAsync searches the base class's MethodCall
 * terminals at nine fixed hotspots and writes six identifiers into list slots given by
 * DAQmxConversionHelpers.GetTerminalIndex. Four of those slots belong to a different point than
 * the one searched, which moves terminals, including a pair on the x = 0 edge at y 25 and 35.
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
        /// Special-case resolution derived from DAQmxMethodCallResolution; Context is reached
        /// through base.
        /// </summary>
        internal class Get9775CalibrationAdjustmentPointsNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Holds no state; both arguments go unchanged to the base constructor.
            /// </summary>
            public Get9775CalibrationAdjustmentPointsNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            protected override MethodCall CreateMethodCall()
            {
                // The replacement node is created inside the context's VirtualInstrument.
                var methodCall = base.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The call target depends only on this file-name literal.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName(@"DAQmx Get 9775 Calibration Adjustment Points.gvi");
                return methodCall;
            }

            /// <summary>
            /// Every searched hotspot must exist on the node. If one does not, FirstOrDefault
            /// returns null and reading TerminalIdentifier throws, which this async method reports
            /// as a faulted task.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall connectorPane = MethodCall;
                // Starts as DAQmxTerminalCount nulls, so any index from GetTerminalIndex must be
                // below that count.
                var terminalNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // Nine points, two more than the other calibration-point resolutions. The index
                // comments give the numbering the pairings use: lookup→slot 0→0, 1→1, 2→3, 4→5,
                // 6→7, 8→4.
                var terminalLocations = new SMPoint[]
                {
                    new SMPoint(0f, 5f),   //0
                    new SMPoint(50f, 5f),  //1
                    new SMPoint(0f, 15f),  //2
                    new SMPoint(0f, 45f),  //3
                    new SMPoint(50f, 15f), //4
                    new SMPoint(50f, 45f), //5
                    new SMPoint(0f, 25f),  //6
                    new SMPoint(0f, 35f),  //7
                    new SMPoint(50f, 25f)  //8
                };

                // Both: task and error in both have hotspot (0,5)
                String terminalName = connectorPane.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(terminalLocations[0])).TerminalIdentifier;
                // Same point for lookup and slot; no move.
                var terminalIndex = DAQmxConversionHelpers.GetTerminalIndex(terminalLocations[0]);
                terminalNames[terminalIndex] = terminalName;

                // Both: task and error out both have hotspot (50,5)
                terminalName = connectorPane.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(terminalLocations[1])).TerminalIdentifier;
                // No move for (50,5) either.
                terminalIndex = DAQmxConversionHelpers.GetTerminalIndex(terminalLocations[1]);
                terminalNames[terminalIndex] = terminalName;

                terminalName = connectorPane.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(terminalLocations[2])).TerminalIdentifier;
                // Found at (0,15), stored in the slot of (0,45).
                terminalIndex = DAQmxConversionHelpers.GetTerminalIndex(terminalLocations[3]);
                terminalNames[terminalIndex] = terminalName;

                terminalName = connectorPane.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(terminalLocations[4])).TerminalIdentifier;
                // Found at (50,15), stored in the slot of (50,45).
                terminalIndex = DAQmxConversionHelpers.GetTerminalIndex(terminalLocations[5]);
                terminalNames[terminalIndex] = terminalName;

                terminalName = connectorPane.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(terminalLocations[6])).TerminalIdentifier;
                // Found at (0,25), stored in the slot of (0,35). Entry 7 is used only as a slot
                // source, never searched.
                terminalIndex = DAQmxConversionHelpers.GetTerminalIndex(terminalLocations[7]);
                terminalNames[terminalIndex] = terminalName;

                terminalName = connectorPane.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(terminalLocations[8])).TerminalIdentifier;
                // Found at (50,25), stored in the slot of (50,15). Each of the six steps passes a
                // distinct point to GetTerminalIndex.
                terminalIndex = DAQmxConversionHelpers.GetTerminalIndex(terminalLocations[4]);
                terminalNames[terminalIndex] = terminalName;

                // CalPoints
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, connectorPane, new PersistedNameTerminalMapper(terminalNames));
            }
        }
    }
}
