/*
 * Replaces legacy DAQmx plugin nodes (InstrumentUse) with MocCommonMethodCall nodes that call a
 * named .gvi, and carries their wiring across. Each channel resolution creates the new call in
 * CreateMethodCall. ConfigureMethodCallAsync then reads the terminals of the MethodCall property
 * to fill a 16-slot list. The list pairs each old terminal position, through
 * DAQmxConversionHelpers.GetTerminalIndex, with the identifier of the new terminal that should
 * take its wire. Where two old terminals become one clustered input on the new node,
 * WireTogetherMergedClusterAsync joins them before the list is handed to Context.TerminalMapping.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Core;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;


namespace NationalInstruments.DAQmx.Conversion
{
    ///<summary>
    /// Defines conversion for DAQmx LabVIEW plugin
    ///</summary>
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {

        /// <summary>
        /// Resolving instrument usage from DAQmx Create Channel (TEDS-AI-Torque-Bridge).vi.
        /// 2015 SP1 has the above vi which does the exact same operation like the below. Hence we make the old node to point to the above vi.
        /// </summary>
        internal partial class CreateChannelTEDSAITorqueBridgeNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {

            /// <summary>
            /// Mapping old wire to new wire
            /// </summary>
            public async override Task ConfigureMethodCallAsync()
            {
                // This is the new node whose terminals supply every identifier below, so its
                // terminals must already exist when this method runs.
                MethodCall methodCall = MethodCall;
                // Sixteen slots, one per old terminal index, and a slot left null has no new
                // terminal assigned. Every GetTerminalIndex result used below must lie in 0..15,
                // or the list indexer throws ArgumentOutOfRangeException.
                List<string> persistedTerminalMapping = new List<string> { null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null };

                // The index comes from the old node's hotspot and the identifier from the new
                // node's hotspot, and the top corners (0,5) and (50,5) keep their positions.
                // FirstOrDefault returns null when no terminal sits at a hotspot, and the
                // .TerminalIdentifier access then throws NullReferenceException.
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                // From here positions shift: the old terminal at (0,45) goes to the new (0,15),
                // and the next line does the same on the right edge at x = 50.
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                // The remaining left-edge inputs each move down one row of 10: old (0,15) to new
                // (0,25), (0,25) to (0,35), and (0,35) to (0,45).
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;

                // This is the merge target, the new node's single top terminal at (15,0).
                WireableTerminal valueTerminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0)));
                // The two old top terminals at (15,0) and (25,0) are passed by index because their
                // wires are combined into one cluster rather than mapped one to one.
                List<int> sourceTerminals = new List<int> { DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0)), DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 0)) };
                // Awaited so the cluster wiring is finished before CreateTerminalMappingForNode
                // runs on the last line.
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, sourceTerminals, InstrumentUse, valueTerminal);

                // The bottom terminals at y = 50 keep the same x positions on the new node.
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 50))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 50))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 50))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 50))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35, 50))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(35, 50))).TerminalIdentifier;
                // Hands the completed list to the conversion context so each old terminal's wire
                // reconnects to the named new terminal. It runs last because only now are all
                // slots filled.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }

        /// <summary>
        /// Resolving instrument usage from DAQmx Create Channel (TEDS-AI-Voltage-Basic.vi)
        /// 2015 SP1 has the above vi which does the exact same operation like the below. Hence we make the old node to point to the above vi.
        /// </summary>
        internal class CreateChannelTEDSAIVoltageBasicNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {

            /// <summary>
            /// Constructor for CreateChannelTEDSAIVoltageBasicNodeConverterMethodCallResolution
            /// </summary>
            public CreateChannelTEDSAIVoltageBasicNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Create new node instead of old node
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                // Adds the replacement node to the VI being converted.
                MethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // ConfigureMethodCallAsync looks up terminals by hotspot on this target, so the VI
                // named here must expose terminals at every hotspot used there.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Create Channel (TEDS-AI-Voltage-Basic).gvi");
                return methodCall;
            }

            /// <summary>
            /// Mapping old wire to new wire
            /// </summary>
            public async override Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = MethodCall;
                // The 16-slot layout is the same as in the torque bridge mapping above.
                List<string> persistedTerminalMapping = new List<string> { null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null };

                // These seven mappings match the torque bridge conversion: corners are kept and
                // the edge inputs shift down as traced there.
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;

                // The old top terminals (15,0) and (25,0) merge again into the new (15,0).
                WireableTerminal valueTerminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0)));
                List<int> sourceTerminals = new List<int> { DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0)), DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 0)) };
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, sourceTerminals, InstrumentUse, valueTerminal);

                // The old third top terminal at (35,0) shifts 10 units left onto the new (25,0).
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35, 0))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 0))).TerminalIdentifier;
                // Of the bottom terminals, only (15,50) is carried over, unlike the three in the
                // torque bridge mapping.
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 50))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 50))).TerminalIdentifier;

                // Registered after the awaited merge, once every slot this conversion uses has
                // been written.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }


        /// <summary>
        /// Resolving instrument usage from DAQmx Create Channel (TEDS-AI-Voltage-Custom with Excitation.vi)
        /// 2015 SP1 has the above vi which does the exact same operation like the below. Hence we make the old node to point to the above vi.
        /// </summary>
        internal class CreateChannelTEDSAIVoltageCustomWithExcitationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {

            /// <summary>
            /// Constructor for CreateChannelTEDSAIVoltageCustomWithExcitationNodeConverterMethodCallResolution
            /// </summary>
            public CreateChannelTEDSAIVoltageCustomWithExcitationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Create new node instead of old node
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                // This is the same creation step as the Voltage-Basic resolution, with only the
                // target name changed.
                MethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The hotspots looked up in ConfigureMethodCallAsync must exist on this VI's
                // terminals.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Create Channel (TEDS-AI-Voltage-Custom with Excitation).gvi");
                return methodCall;
            }

            /// <summary>
            /// Mapping old wire to new wire
            /// </summary>
            public async override Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = MethodCall;
                List<string> persistedTerminalMapping = new List<string> { null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null };

                // The corner and edge mappings are identical to the Voltage-Basic conversion.
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;

                // This is the same top merge as before: old (15,0) and (25,0) feed the new (15,0).
                WireableTerminal valueTerminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0)));
                List<int> sourceTerminals = new List<int> { DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0)), DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 0)) };
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, sourceTerminals, InstrumentUse, valueTerminal);

                // The same one-step left shift of old (35,0) onto new (25,0) as in Voltage-Basic.
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35, 0))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 0))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 50))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 50))).TerminalIdentifier;

                // In a second merge, the new bottom terminal at (35,50) receives a cluster built
                // from the old bottom terminal (25,50) and the old right-edge terminal (50,35).
                WireableTerminal neValueTerminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(35, 50)));
                List<int> neSourceTerminals = new List<int> { DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 50)), DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 35)) };
                // Awaited after the first merge, so both clusters are wired before the mapping
                // below is registered.
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, neSourceTerminals, InstrumentUse, neValueTerminal);

                // The list holds only one-to-one mappings, and the four merged old terminals are
                // handled by the two cluster calls above.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }


        /// <summary>
        /// Resolving invalid DAQmx Create Task for the cases CR C3E1E080 and CR B139BEAC
        /// </summary>
        internal partial class CreateTaskNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {

            /// <summary>
            /// Constructor for CreateTaskNodeConverterMethodCallResolution
            /// </summary>
            public CreateTaskNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Create new node instead of old node
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                // This is the same creation pattern as the channel resolutions, differing only in
                // the target VI.
                MethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The node is pointed at DAQmx Create Task.gvi by qualified name.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Create Task.gvi");
                return methodCall;
            }
        }
    }
}
