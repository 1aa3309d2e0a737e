/*
 * Converts classic DAQmx instrument-use nodes for several calibration adjustment point readers and
 * a 9218 calibration setup into MocCommonMethodCall nodes that call a named .gvi. Each
 * resolution's CreateMethodCall adds a new node to the context's virtual instrument and sets its
 * Target to the qualified name of one .gvi file. ConfigureMethodCallAsync fills a fixed-length
 * list of terminal identifiers: each slot is chosen by a hotspot on the old node and holds the
 * identifier of the new node's terminal at the same or a shifted hotspot. That list then goes to
 * the context's terminal mapping so the old InstrumentUse can be linked to the new call. The 4303,
 * 4304, 4305 and 4339 mappings are identical, and the 4322 mapping adds one more pair.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Core;
using NationalInstruments.SourceModel;
using NationalInstruments.VI;
using NationalInstruments.Conversion;
using NationalInstruments.MocCommon.SourceModel;
using System.ComponentModel.Composition;
namespace NationalInstruments.DAQmx.Conversion
{
    /// <summary>
    /// Transforms Classic DAQmx instrument use nodes into gmoc method call nodes.
    /// </summary>
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        /// <summary>
        /// A method call resolution for the "Get 4303 Calibration Adjustment Points" node
        /// </summary>
        internal partial class Get4303CalibrationAdjustmentPointsNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Override for MethodCallResolution which configures the method call.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                // The node is not created here but read from MethodCall, and every lookup below
                // searches that node's Terminals by hotspot.
                var newMethodCall = MethodCall;

                //Create the terminal mapping
                var terminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // For the (0,5) and (50,5) pair the old and new hotspots are the same. Each lookup
                // needs a terminal at that hotspot: FirstOrDefault gives null when none matches,
                // and TerminalIdentifier is then read from null. If several terminals match, the
                // first one in Terminals wins.
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = newMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = newMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                // From here on the positions differ. The slot index comes from the old point
                // (0,45), but the search uses the new point (0,15), so a wire on the old node's
                // (0,45) terminal is carried to whichever new terminal sits at (0,15).
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = newMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = newMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                // Together with the (50,45) to (50,15) entry above, this moves the right-side
                // terminals: old (50,15) now takes the new terminal at (50,25). Putting the new
                // hotspot into GetTerminalIndex would write the identifier into the wrong slot.
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = newMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                // Slots that were never assigned keep the null they started with, so those old
                // terminals get no identifier. The list index order must follow GetTerminalIndex,
                // because that is how each slot was picked, and the mapper is created from that
                // list for this InstrumentUse and call.
                Context.TerminalMapping.CreateTerminalMappingForNode(
                    InstrumentUse,
                    newMethodCall,
                    new PersistedNameTerminalMapper(terminalMapping));
            }
        }

        /// <summary>
        /// A method call resolution for the "Get 4304 Calibration Adjustment Points" node
        /// </summary>
        internal class Get4304CalibrationAdjustmentPointsNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="context">The basic object conversion context.</param>
            /// <param name="oldNode">The old node.</param>
            public Get4304CalibrationAdjustmentPointsNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the method call src model node.
            /// </summary>
            /// <returns>MethodCall.</returns>
            protected override MethodCall CreateMethodCall()
            {
                // The call node is created in the context's VirtualInstrument, the same diagram
                // the conversion writes into.
                var methodCall = this.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The qualified name is built from the .gvi file name alone. Changing this string
                // changes which .gvi the call targets, and the hotspots searched in
                // ConfigureMethodCallAsync must exist on that target's terminals.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Get 4304 Calibration Adjustment Points.gvi");
                return methodCall;
            }


            /// <summary>
            /// Override for MethodCallResolution which configures the method call.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                // Same approach as the 4303 resolution: the old slots are keyed by old hotspots
                // and filled from the new node's terminals.
                var newMethodCall = MethodCall;

                //Create the terminal mapping
                var terminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // Hotspots (0,5) and (50,5) map straight across, with the same point on the old
                // and new sides.
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = newMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = newMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                // The old lower-left hotspot (0,45) maps to the new terminal at (0,15), and old
                // (50,45) maps to new (50,15).
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = newMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = newMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                // Old (50,15) takes new (50,25). Because the (50,45) entry already uses new
                // (50,15), the two right-side assignments swap rows rather than collide.
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = newMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                // The finished list, with unassigned slots still null, is the only input the
                // PersistedNameTerminalMapper gets for this node.
                Context.TerminalMapping.CreateTerminalMappingForNode(
                    InstrumentUse,
                    newMethodCall,
                    new PersistedNameTerminalMapper(terminalMapping));
            }
        }

        /// <summary>
        /// A method call resolution for the "Get 4305 Calibration Adjustment Points" node
        /// </summary>
        internal class Get4305CalibrationAdjustmentPointsNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="context">The basic object conversion context.</param>
            /// <param name="oldNode">The old node.</param>
            public Get4305CalibrationAdjustmentPointsNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the method call src model node.
            /// </summary>
            /// <returns>MethodCall.</returns>
            protected override MethodCall CreateMethodCall()
            {
                // Each resolution builds its own node, so the 4305 call is separate from the 4304
                // one even though their mappings match.
                var methodCall = this.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Only the .gvi file name separates this resolution's node from the 4304 one.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Get 4305 Calibration Adjustment Points.gvi");
                return methodCall;
            }


            /// <summary>
            /// Override for MethodCallResolution which configures the method call.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                // The terminal mapping is built from MethodCall in the same way as for the 4303
                // and 4304 nodes.
                var newMethodCall = MethodCall;

                //Create the terminal mapping
                var terminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // The straight-across pair again: old (0,5) and (50,5) map to new terminals at the
                // same points.
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = newMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = newMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                // Lower-left old (0,45) maps to new (0,15), and lower-right old (50,45) maps to
                // new (50,15).
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = newMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = newMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                // Old (50,15) maps to new (50,25). Nothing fills the old (0,15) slot here, so it
                // stays null.
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = newMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                // Registers the mapping between the old InstrumentUse and the new call for this
                // node.
                Context.TerminalMapping.CreateTerminalMappingForNode(
                    InstrumentUse,
                    newMethodCall,
                    new PersistedNameTerminalMapper(terminalMapping));
            }
        }

        /// <summary>
        /// A method call resolution for the "Get 4322 Calibration Adjustment Points" node
        /// </summary>
        internal class Get4322CalibrationAdjustmentPointsNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="context">The basic object conversion context.</param>
            /// <param name="oldNode">The old node.</param>
            public Get4322CalibrationAdjustmentPointsNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the method call src model node.
            /// </summary>
            /// <returns>MethodCall.</returns>
            protected override MethodCall CreateMethodCall()
            {
                // The node is created in the VirtualInstrument, and its Target is set before it is
                // returned.
                var methodCall = this.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The target .gvi for the 4322 node; its terminals must include the six hotspots
                // searched below.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Get 4322 Calibration Adjustment Points.gvi");
                return methodCall;
            }


            /// <summary>
            /// Override for MethodCallResolution which configures the method call.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                // This mapping has six entries instead of five, because the left side is shifted
                // as well as the right.
                var newMethodCall = MethodCall;

                //Create the terminal mapping
                var terminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // The top pair (0,5) and (50,5) keeps the same points on old and new nodes.
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = newMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = newMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                // Old (0,45) maps to new (0,15) and old (50,45) maps to new (50,15), as for the
                // other readers.
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = newMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = newMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                // This entry is what sets 4322 apart: old (0,15) takes the new terminal at (0,25),
                // which mirrors the right-side shift on the left. The (0,45) entry already used
                // new (0,15), so no new terminal is mapped twice.
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = newMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = newMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                // Unlike the other readers, the old (0,15) slot is filled here when the list is
                // handed over.
                Context.TerminalMapping.CreateTerminalMappingForNode(
                    InstrumentUse,
                    newMethodCall,
                    new PersistedNameTerminalMapper(terminalMapping));
            }
        }

        /// <summary>
        /// A method call resolution for the "Get 4339 Calibration Adjustment Points" node
        /// </summary>
        internal class Get4339CalibrationAdjustmentPointsNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="context">The basic object conversion context.</param>
            /// <param name="oldNode">The old node.</param>
            public Get4339CalibrationAdjustmentPointsNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the method call src model node.
            /// </summary>
            /// <returns>MethodCall.</returns>
            protected override MethodCall CreateMethodCall()
            {
                // The new node is created in the conversion context's VirtualInstrument.
                var methodCall = this.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The target .gvi for the 4339 node, identified by file name only.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Get 4339 Calibration Adjustment Points.gvi");
                return methodCall;
            }


            /// <summary>
            /// Override for MethodCallResolution which configures the method call.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                // The mapping matches the 4303, 4304 and 4305 layout with five entries.
                var newMethodCall = MethodCall;

                //Create the terminal mapping
                var terminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // Top-left and top-right map to the same hotspots on the new node.
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = newMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = newMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                // Old (0,45) maps to new (0,15), and old (50,45) maps to new (50,15).
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = newMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = newMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                // Old (50,15) maps to new (50,25), and the old (0,15) slot stays null.
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = newMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                // Registers this node's terminal mapping with the context, keyed to the old
                // InstrumentUse.
                Context.TerminalMapping.CreateTerminalMappingForNode(
                    InstrumentUse,
                    newMethodCall,
                    new PersistedNameTerminalMapper(terminalMapping));
            }
        }

        /// <summary>
        /// A method call resolution for the "Setup 9218 Calibration" node
        /// </summary>
        internal partial class Setup9218CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="context">The basic object conversion context.</param>
            /// <param name="oldNode">The old node.</param>
            public Setup9218CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the method call src model node.
            /// </summary>
            /// <returns>MethodCall.</returns>
            protected override MethodCall CreateMethodCall()
            {
                // The Setup 9218 node is created in the same VirtualInstrument as the readers.
                var methodCall = this.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The target is the "DAQmx Setup 9218 Calibration.gvi" file, built the same way as
                // the reader targets.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Setup 9218 Calibration.gvi");
                return methodCall;
            }
        }
    }
}
