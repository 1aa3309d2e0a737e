/*
 * Converts a classic DAQmx Get 9266 Calibration Adjustment Points node into a MocCommonMethodCall
 * that targets the matching .gvi, then records a terminal mapping for the old node.
 * CreateMethodCall builds the node and sets its target. ConfigureMethodCallAsync locates terminals
 * on the base class's MethodCall by exact hotspot and writes each identifier into a slot computed
 * by DAQmxConversionHelpers.GetTerminalIndex. Some of those slots belong to a different hotspot
 * than the one searched, so terminals change position.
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
        /// Special-case resolution deriving from DAQmxMethodCallResolution; Context is accessed via
        /// base.
        /// </summary>
        internal class Get9266CalibrationAdjustmentPointsNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// No own state; arguments are forwarded unchanged.
            /// </summary>
            public Get9266CalibrationAdjustmentPointsNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            protected override MethodCall CreateMethodCall()
            {
                // The new node is created in the VirtualInstrument owned by the conversion
                // context.
                var methodCall = base.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Only this literal file name determines the call target.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName(@"DAQmx Get 9266 Calibration Adjustment Points.gvi");
                return methodCall;
            }

            /// <summary>
            /// A missing hotspot makes FirstOrDefault return null, so TerminalIdentifier throws.
            /// Since the method is async, that shows up as a faulted task.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall connectorPane = MethodCall;
                // A list of DAQmxTerminalCount nulls; unwritten slots remain null, and an index at
                // or past the count throws.
                var terminalNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // Matched exactly against Hotspot. The steps pair entries 0→0, 1→1, 2→3, 4→5, 6→4
                // (lookup→slot).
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
                // Identity pairing: (0,5) is both searched and used for the slot.
                var terminalIndex = DAQmxConversionHelpers.GetTerminalIndex(terminalLocations[0]);
                terminalNames[terminalIndex] = terminalName;

                // Both: task and error out both have hotspot (50,5)
                terminalName = connectorPane.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(terminalLocations[1])).TerminalIdentifier;
                // Identity pairing for (50,5).
                terminalIndex = DAQmxConversionHelpers.GetTerminalIndex(terminalLocations[1]);
                terminalNames[terminalIndex] = terminalName;

                terminalName = connectorPane.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(terminalLocations[2])).TerminalIdentifier;
                // The terminal at (0,15) is written to the slot of (0,45).
                terminalIndex = DAQmxConversionHelpers.GetTerminalIndex(terminalLocations[3]);
                terminalNames[terminalIndex] = terminalName;

                terminalName = connectorPane.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(terminalLocations[4])).TerminalIdentifier;
                // The terminal at (50,15) is written to the slot of (50,45).
                terminalIndex = DAQmxConversionHelpers.GetTerminalIndex(terminalLocations[5]);
                terminalNames[terminalIndex] = terminalName;

                terminalName = connectorPane.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(terminalLocations[6])).TerminalIdentifier;
                // The terminal at (50,25) is written to the slot of (50,15). Each step hands
                // GetTerminalIndex a different point.
                terminalIndex = DAQmxConversionHelpers.GetTerminalIndex(terminalLocations[4]);
                terminalNames[terminalIndex] = terminalName;

                // CalPoints
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, connectorPane, new PersistedNameTerminalMapper(terminalNames));
            }
        }
    }
}
