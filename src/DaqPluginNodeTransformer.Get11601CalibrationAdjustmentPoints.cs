/*
 * Converts a classic DAQmx Get 11601 Calibration Adjustment Points node into a MocCommonMethodCall
 * that targets the matching .gvi, then registers how the old node's terminals map onto the new
 * call. CreateMethodCall builds the node and sets its target. ConfigureMethodCallAsync finds
 * terminals on the base class's MethodCall by exact hotspot and files each identifier into a list
 * slot chosen by DAQmxConversionHelpers.GetTerminalIndex. Some identifiers are filed under the
 * slot of a different hotspot, so terminals are moved to new positions rather than copied one to
 * one.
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
        /// Nested special case built on DAQmxMethodCallResolution; Context is reached through base.
        /// </summary>
        internal class Get11601CalibrationAdjustmentPointsNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Adds no state of its own; both arguments go unchanged to the base constructor.
            /// </summary>
            public Get11601CalibrationAdjustmentPointsNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            protected override MethodCall CreateMethodCall()
            {
                // The replacement node is created inside the VirtualInstrument held by the
                // conversion context.
                var methodCall = base.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The target comes only from this literal file name, so editing the string changes
                // which routine the new node calls.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName(@"DAQmx Get 11601 Calibration Adjustment Points.gvi");
                return methodCall;
            }

            /// <summary>
            /// Every looked-up hotspot must exist on the node: FirstOrDefault otherwise yields null
            /// and reading TerminalIdentifier throws, and because the method is async that
            /// exception surfaces as a faulted task.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall connectorPane = MethodCall;
                // Holds DAQmxTerminalCount null entries, so GetTerminalIndex must return an index
                // below that count or the indexer throws.
                var terminalNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // Points are matched by exact float equality with each terminal's Hotspot; every
                // step below uses one entry to find a terminal and one, sometimes different, to
                // pick its slot.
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
                // Lookup and slot both use (0,5), so this terminal keeps its own position.
                var terminalIndex = DAQmxConversionHelpers.GetTerminalIndex(terminalLocations[0]);
                terminalNames[terminalIndex] = terminalName;

                // Both: task and error out both have hotspot (50,5)
                terminalName = connectorPane.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(terminalLocations[1])).TerminalIdentifier;
                // Same identity pairing for (50,5).
                terminalIndex = DAQmxConversionHelpers.GetTerminalIndex(terminalLocations[1]);
                terminalNames[terminalIndex] = terminalName;

                // The terminal found at (0,15)...
                terminalName = connectorPane.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(terminalLocations[2])).TerminalIdentifier;
                // ...is filed under the slot of (0,45); no step passes (0,15) itself to
                // GetTerminalIndex.
                terminalIndex = DAQmxConversionHelpers.GetTerminalIndex(terminalLocations[3]);
                terminalNames[terminalIndex] = terminalName;

                terminalName = connectorPane.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(terminalLocations[4])).TerminalIdentifier;
                // The terminal at (50,15) is filed under the slot of (50,45).
                terminalIndex = DAQmxConversionHelpers.GetTerminalIndex(terminalLocations[5]);
                terminalNames[terminalIndex] = terminalName;

                terminalName = connectorPane.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(terminalLocations[6])).TerminalIdentifier;
                // The terminal at (50,25) takes the slot of (50,15), the point whose terminal the
                // previous step moved away. Each step passes a different point to
                // GetTerminalIndex.
                terminalIndex = DAQmxConversionHelpers.GetTerminalIndex(terminalLocations[4]);
                terminalNames[terminalIndex] = terminalName;

                // CalPoints
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, connectorPane, new PersistedNameTerminalMapper(terminalNames));
            }
        }
    }
}
