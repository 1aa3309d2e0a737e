/*
 * Converts legacy DaqPlugin instrument nodes for four force-measurement Create Channel functions
 * into method calls on the matching DAQmx Create Channel .gvi. Each nested resolution class gets
 * the old InstrumentUse and the conversion context through its constructor, and CreateMethodCall
 * places a MocCommonMethodCall in the VI being converted, pointed at its .gvi. The
 * Two-Point-Linear, Table and Polynomial classes also override ConfigureMethodCallAsync. That
 * method reads the already created MethodCall and builds a position-indexed list of the new node's
 * terminal identifiers. It routes the merged cluster terminals through a shared helper and then
 * registers the mapping so wires on the old node can be reattached to the new one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.Core;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;

namespace NationalInstruments.DAQmx.Conversion
{
    /// <summary>
    /// Translates legacy DaqPlugin nodes to new DAQmx API nodes
    /// </summary>
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        #region IP 300728 - Create Channel (AI-Force-Bridge-Two-Point-Linear)
        /// <summary>
        /// Represents the method call functionality for converting Create Channel (AI-Force-Bridge-Two-Point-Linear)
        /// </summary>
        internal class CreateChannelAIForceBridgeTwoPointLinearNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="context">Context for the conversion</param>
            /// <param name="oldNode">Node that is being converted</param>
            public CreateChannelAIForceBridgeTwoPointLinearNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the new method call
            /// </summary>
            /// <returns>The new method call</returns>
            protected override MethodCall CreateMethodCall()
            {
                // The node is created inside Context.VirtualInstrument, the VI under conversion,
                // so it belongs to the same diagram the old InstrumentUse came from.
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Only the call target is set here; terminal wiring waits for
                // ConfigureMethodCallAsync, which needs this node and its Terminals collection to
                // already exist.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName(@"DAQmx Create Channel (AI-Force-Bridge-Two-Point-Linear).gvi");
                
                // The returned node becomes the MethodCall property that ConfigureMethodCallAsync
                // reads back.
                return methodCall;
            }

            /// <summary>
            /// Configures the method call terminals and settings
            /// </summary>
            /// <returns>Task</returns>
            public async override Task ConfigureMethodCallAsync()
            {
                // get everything into local variables to reduce typing errors
                var methodCall = MethodCall;

                // configure terminal mapping
                var persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // The list starts with DAQmxTerminalCount null entries, one slot per
                // connector-pane position, and each line fills the slot chosen by the first point
                // with the identifier of the new node's terminal at the second point. Here both
                // points match, so the top-left terminal stays where it was. Each lookup needs a
                // terminal at the given hotspot; if none exists, FirstOrDefault yields null and
                // reading TerminalIdentifier throws a NullReferenceException.
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                // The top-right terminal also keeps its hotspot, (50, 5) on both sides.
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                // Here the points differ: the slot for position (0, 45) takes the new terminal at
                // (0, 15), so whatever was wired to the lower-left corner is reattached 30 units
                // higher on the new node.
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // The right-hand counterpart of the previous line: slot (50, 45) maps to the new
                // terminal at (50, 15).
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                // The left column from here down moves 10 units lower on the new node: slot (0,
                // 15) goes to (0, 25), then (0, 25) to (0, 35), then (0, 35) to (0, 45). This
                // fills the space freed by moving the corner pair up.
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;

                // The new node's terminal at (15, 0) is passed to the merge helper as the single
                // terminal that stands in for the merged cluster.
                var tempTerminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0)));
                // The slots for positions (15, 0) and (25, 0) are never assigned in
                // persistedTerminalMapping, so they stay null in the list. Their connections are
                // handed to WireTogetherMergedClusterAsync instead of the persisted-name mapping.
                var terminalIndicies = new List<int>() { DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0)), DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 0)) };
                // This is awaited before the mapping is registered, so the merged wiring for both
                // slots is finished by the time CreateTerminalMappingForNode runs.
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, terminalIndicies, InstrumentUse, tempTerminal); // make sure the outputs of inside nodes are wired to cluster output
                // With positions (15, 0) and (25, 0) merged, slot (35, 0) moves left by 10 to the
                // new terminal at (25, 0).
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35, 0))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 0))).TerminalIdentifier;
                
                // The two bottom terminals keep their hotspots, (15, 50) and (35, 50).
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 50))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 50))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35, 50))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(35, 50))).TerminalIdentifier;

                // The mapping is registered last, after every slot it uses is filled. It ties the
                // old InstrumentUse to the new method call through a mapper built from this list.
                // Any slot left null, including the two merged ones, has no entry in the list.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }
        #endregion IP 300728 - Create Channel (AI-Force-Bridge-Two-Point-Linear)

        #region IP 300731 - Create Channel (AI-Force-Bridge-Table)
        /// <summary>
        /// Represents the method call functionality for converting Create Channel (AI-Force-Bridge-Table)
        /// </summary>
        internal class CreateChannelAIForceBridgeTableNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="context">Context for the conversion</param>
            /// <param name="oldNode">Node that is being converted</param>
            public CreateChannelAIForceBridgeTableNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the new method call
            /// </summary>
            /// <returns>The new method call</returns>
            protected override MethodCall CreateMethodCall()
            {
                // The same node creation as the Two-Point-Linear converter, but aimed at the Table
                // variant's .gvi.
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Only the target differs from the Two-Point-Linear converter; the terminal layout
                // configured below is the same.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName(@"DAQmx Create Channel (AI-Force-Bridge-Table).gvi");

                // The returned node is what ConfigureMethodCallAsync later reads through
                // MethodCall.
                return methodCall;
            }

            /// <summary>
            /// Configures the method call terminals and settings
            /// </summary>
            /// <returns>Task</returns>
            public async override Task ConfigureMethodCallAsync()
            {
                // get everything into local variables to reduce typing errors
                var methodCall = MethodCall;

                // configure terminal mapping
                var persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // The same position mapping as the Two-Point-Linear converter: unchanged corners
                // at (0, 5) and (50, 5) and corner slots at y 45 moving to y 15. Each lookup needs
                // a terminal at the hotspot on the new node, or the TerminalIdentifier read fails
                // on a null result.
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                // The left-column slots at y 15, 25 and 35 each move 10 units down, to new
                // terminals at y 25, 35 and 45.
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;

                // The new (15, 0) terminal again stands in for the merged cluster passed to the
                // helper.
                var tempTerminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0)));
                // These two slots are left null in the list because the merge helper wires them.
                var terminalIndicies = new List<int>() { DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0)), DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 0)) };
                // Awaited so the cluster wiring is finished before the mapping below is created.
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, terminalIndicies, InstrumentUse, tempTerminal); // make sure the outputs of inside nodes are wired to cluster output
                // Slot (35, 0) shifts 10 left to the new (25, 0) terminal, the same as in the
                // Two-Point-Linear converter.
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35, 0))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 0))).TerminalIdentifier;

                // The bottom terminals map to identical hotspots.
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 50))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 50))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35, 50))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(35, 50))).TerminalIdentifier;

                // The mapping is registered from the completed list; unassigned slots stay null.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }
        #endregion IP 300731 - Create Channel (AI-Force-Bridge-Table)

        #region IP 300730 - Create Channel (AI-Force-IEPE Sensor)
        /// <summary>
        /// Represents the method call functionality for converting Create Channel (AI-Force-IEPE Sensor)
        /// </summary>
        internal partial class CreateChannelAIForceIEPESensorNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="context">Context for the conversion</param>
            /// <param name="oldNode">Node that is being converted</param>
            public CreateChannelAIForceIEPESensorNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the new method call
            /// </summary>
            /// <returns>The new method call</returns>
            protected override MethodCall CreateMethodCall()
            {
                // The IEPE Sensor converter creates its node in the VI under conversion, in the
                // same way as the bridge converters.
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The target names the IEPE Sensor .gvi; no terminal mapping is configured in this
                // class here.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName(@"DAQmx Create Channel (AI-Force-IEPE Sensor).gvi");

                // The returned node becomes the MethodCall property for this resolution.
                return methodCall;
            }
        }
        #endregion IP 300730 - Create Channel (AI-Force-IEPE Sensor)

        #region IP 300729 - Create Channel (AI-Force-Bridge-Polynomial)
        /// <summary>
        /// Represents the method call functionality for converting Create Channel (AI-Force-Bridge-Polynomial)
        /// </summary>
        internal partial class CreateChannelAIForceBridgePolynomialNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Configures the method call terminals and settings
            /// </summary>
            /// <returns>Task</returns>
            public async override Task ConfigureMethodCallAsync()
            {
                // get everything into local variables to reduce typing errors
                var methodCall = MethodCall;

                // configure terminal mapping
                var persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // The Polynomial converter builds the same position mapping as the
                // Two-Point-Linear and Table converters. Unmoved corners at (0, 5) and (50, 5)
                // come first.
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                // The lower corner slots at y 45 move up to new terminals at y 15.
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                // The left slots at y 15, 25 and 35 move 10 units down, to y 25, 35 and 45.
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;
                // The new (15, 0) terminal is passed to the merge helper.
                var tempTerminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0)));
                // Slots (15, 0) and (25, 0) are left null in the list and are wired by the merge
                // helper.
                var terminalIndicies = new List<int>() { DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0)), DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 0)) };
                // Awaited before the remaining slots and the mapping, keeping the same order as
                // the other two converters.
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, terminalIndicies, InstrumentUse, tempTerminal); // make sure the outputs of inside nodes are wired to cluster output
                // Slot (35, 0) goes to the new (25, 0) terminal, 10 units to the left.
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35, 0))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 0))).TerminalIdentifier;
                // The bottom pair keeps hotspots (15, 50) and (35, 50).
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 50))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 50))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35, 50))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(35, 50))).TerminalIdentifier;

                // Registration comes last and takes the finished list. It ties the legacy node's
                // wires to the Polynomial method call through persisted terminal names.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }
        #endregion IP 300729 - Create Channel (AI-Force-Bridge-Polynomial)
    }
}
