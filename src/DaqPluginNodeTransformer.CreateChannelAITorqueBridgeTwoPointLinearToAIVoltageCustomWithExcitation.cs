/*
 * Converts older DAQmx Create Channel nodes (InstrumentUse) into new method-call nodes, with one
 * nested resolution class per channel variant. Each class's CreateMethodCall builds a
 * MocCommonMethodCall in the context's virtual instrument and sets its target to a named .gvi.
 * ConfigureMethodCallAsync then looks up that MethodCall's terminals by hotspot and writes their
 * identifiers into a fixed-size list. The list slot comes from
 * DAQmxConversionHelpers.GetTerminalIndex on a hotspot that is not always the one used for the
 * lookup. Some pairs of slots are wired into one cluster terminal instead, and the finished list
 * is registered for the InstrumentUse being replaced.
 */
using NationalInstruments.Conversion;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using System.ComponentModel.Composition;
using NationalInstruments.SourceModel;
using System.Linq;
using NationalInstruments.Core;
using System.Collections.Generic;
using NationalInstruments.MocCommon.SourceModel;
using System.Threading.Tasks;

namespace NationalInstruments.DAQmx.Conversion
{
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        internal partial class CreateChannelAITorqueBridgeTwoPointLinearNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Fills ten slots directly and merges the two top-edge slots at (15, 0) and (25, 0)
            /// into one cluster terminal. The mapping is registered only after the merge has been
            /// awaited.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                // The list starts with DAQmxTerminalCount null entries so any slot can be set by
                // index. Slots that are never assigned stay null in the mapping passed on at the
                // end.
                var persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // FirstOrDefault returns null when no terminal sits at the hotspot, and reading
                // TerminalIdentifier on it then throws NullReferenceException. Every lookup below
                // therefore needs the target node to have a terminal at that exact point.
                var terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminal;
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminal;
                // From here the slot differs from the lookup point. The terminal at (0, 15) fills
                // the slot for (0, 45), and the terminals at (0, 25), (0, 35) and (0, 45) fill the
                // slots for (0, 15), (0, 25) and (0, 35). In effect, the bottom-left terminal
                // moves to the top of the left edge. The right edge does the same: (50, 15) goes
                // to the slot for (50, 45).
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminal;
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminal;
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = terminal;
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminal;
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = terminal;
                // The slots for (15, 0) and (25, 0) get no list entries. Instead they are handed
                // to WireTogetherMergedClusterAsync together with the terminal found at (15, 0).
                // Unlike the other lookups, this one passes the terminal object itself, which is
                // null when nothing sits there.
                var clusterTerminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0)));
                var indexes = new List<int> { DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0)), DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 0)) };
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, indexes, InstrumentUse, clusterTerminal);
                // The terminal at (25, 0) is stored in the slot for (35, 0), not in its own slot,
                // which is part of the merged pair above.
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 0))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35, 0))] = terminal;
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 50))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 50))] = terminal;
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(35, 50))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35, 50))] = terminal;

                // Registers the collected identifiers, null gaps included, as the terminal mapping
                // between this InstrumentUse and the new method call.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }

        /// <summary>
        /// Handles the AI-Velocity-IEPE Sensor variant. It uses the same left, right and top
        /// mapping as the torque class, but fills only (15, 50) on the bottom edge and adds two
        /// more merged pairs.
        /// </summary>
        internal class CreateChannelAIVelocityIEPESensorNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public CreateChannelAIVelocityIEPESensorNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode) { }

            /// <summary>
            /// Creates the replacement node in the context's virtual instrument and sets its target
            /// to the qualified name of the AI-Velocity-IEPE Sensor .gvi.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Create Channel (AI-Velocity-IEPE Sensor).gvi");
                return methodCall;
            }

            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                var persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                var terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminal;
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminal;
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminal;
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminal;
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = terminal;
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminal;
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = terminal;
                var clusterTerminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0)));
                var indexes = new List<int> { DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0)), DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 0)) };
                // Each merge is awaited in turn, so the three merges run one after another and all
                // finish before the mapping is registered.
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, indexes, InstrumentUse, clusterTerminal);
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 0))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35, 0))] = terminal;
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 50))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 50))] = terminal;
                // Second merge: the slots for (25, 50) and (35, 50) are joined into the cluster
                // terminal found at (25, 50).
                clusterTerminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 50)));
                indexes = new List<int> { DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 50)), DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35, 50)) };
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, indexes, InstrumentUse, clusterTerminal);
                // Third merge: the slots for (50, 15) and (50, 25) are wired to the terminal at
                // (35, 50), whose hotspot matches neither slot. Neither slot has a list entry,
                // because the right edge fills only the slots for (50, 5) and (50, 45).
                clusterTerminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(35, 50)));
                indexes = new List<int> { DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15)), DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 25)) };
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, indexes, InstrumentUse, clusterTerminal);

                // Registers the nine direct entries. The six slots handled by the three merges are
                // left null in this list.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }

        /// <summary>
        /// Handles the AI-Voltage-Basic variant. Its mapping matches the torque class except that
        /// the bottom-edge slot for (35, 50) is never filled.
        /// </summary>
        internal class CreateChannelAIVoltageBasicNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public CreateChannelAIVoltageBasicNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode) { }

            /// <summary>
            /// Creates the replacement node and sets its target to the qualified name of the
            /// AI-Voltage-Basic .gvi.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Create Channel (AI-Voltage-Basic).gvi");
                return methodCall;
            }

            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                var persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                var terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminal;
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminal;
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminal;
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminal;
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = terminal;
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminal;
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = terminal;
                var clusterTerminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0)));
                var indexes = new List<int> { DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0)), DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 0)) };
                // This is the only merge for this variant: the top-edge pair at (15, 0) and (25,
                // 0) goes into the cluster terminal found at (15, 0).
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, indexes, InstrumentUse, clusterTerminal);
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 0))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35, 0))] = terminal;
                // The bottom edge maps only (15, 50), so the slot for (35, 50) stays null in the
                // registered mapping.
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 50))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 50))] = terminal;

                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }

        internal partial class CreateChannelAIVoltageCustomWithExcitationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Passes the conversion context and the InstrumentUse being replaced to the base
            /// resolution.
            /// </summary>
            public CreateChannelAIVoltageCustomWithExcitationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode) { }

            /// <summary>
            /// Creates the replacement node in the context's virtual instrument and sets its target
            /// to the qualified name of the AI-Voltage-Custom with Excitation .gvi.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Create Channel (AI-Voltage-Custom with Excitation).gvi");
                return methodCall;
            }
        }
    }
}
