/*
 * Converts DAQmx create-channel nodes into method calls that target named .gvi files, and for the
 * LVDT and RVDT cases remaps terminals from the converted InstrumentUse onto the new call.
 * CreateMethodCall builds a MocCommonMethodCall node in the context's virtual instrument and sets
 * its Target, while ConfigureMethodCallAsync works on the MethodCall property. Configuration looks
 * up the call's terminals by hotspot and stores each identifier in a fixed-size list, at the slot
 * that GetTerminalIndex gives for a chosen point. It also hands three pairs of slots to
 * WireTogetherMergedClusterAsync, each pair with one target terminal. The list goes to a
 * PersistedNameTerminalMapper only after all three merge awaits finish.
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
using NationalInstruments.VI;

namespace NationalInstruments.DAQmx.Conversion
{
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        internal partial class CreateChannelAIPositionLVDTNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Builds the identifier list by pairing a hotspot on the method call with a slot
            /// point, which is often a different position. For example, the terminal at (0,15) is
            /// stored in the slot for (0,45), and the terminal at (35,0) is stored in the slot for
            /// (50,35). The method then merges three slot pairs and registers the mapping for
            /// InstrumentUse.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = MethodCall;
                // Sized to DAQmxTerminalCount with every entry null. Slots that no lookup writes,
                // including those passed only to the merge calls, are still null when the list
                // reaches the mapper.
                List<string> persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // Each lookup takes the first terminal whose hotspot equals the point. If none
                // matches, FirstOrDefault yields null and reading TerminalIdentifier throws
                // NullReferenceException, so the method call must expose a terminal at every point
                // looked up here.
                string id = methodCall.Terminals.FirstOrDefault(delegate(WireableTerminal t)
                {
                    SMPoint hotspot = t.Hotspot;
                    return hotspot.Equals(new SMPoint(0f, 5f));
                }).TerminalIdentifier;
                // The top-left (0,5) and top-right (50,5) terminals keep the same position, so
                // their slots match their hotspots.
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 5f))] = id;
                id = methodCall.Terminals.FirstOrDefault(delegate(WireableTerminal t)
                {
                    SMPoint hotspot = t.Hotspot;
                    return hotspot.Equals(new SMPoint(50f, 5f));
                }).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 5f))] = id;
                id = methodCall.Terminals.FirstOrDefault(delegate(WireableTerminal t)
                {
                    SMPoint hotspot = t.Hotspot;
                    return hotspot.Equals(new SMPoint(0f, 15f));
                }).TerminalIdentifier;
                // The left column shifts here: (0,15) goes to the bottom slot (0,45), and the
                // three terminals below it each move up 10 units, to the slots for (0,15), (0,25)
                // and (0,35).
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 45f))] = id;
                id = methodCall.Terminals.FirstOrDefault(delegate(WireableTerminal t)
                {
                    SMPoint hotspot = t.Hotspot;
                    return hotspot.Equals(new SMPoint(50f, 15f));
                }).TerminalIdentifier;
                // The right-edge terminal at (50,15) likewise goes to the bottom slot (50,45).
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 45f))] = id;
                id = methodCall.Terminals.FirstOrDefault(delegate(WireableTerminal t)
                {
                    SMPoint hotspot = t.Hotspot;
                    return hotspot.Equals(new SMPoint(0f, 25f));
                }).TerminalIdentifier;
                // Second step of the left-column shift: (0,25) fills the slot for (0,15), which
                // the terminal at (0,15) left free.
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 15f))] = id;
                id = methodCall.Terminals.FirstOrDefault(delegate(WireableTerminal t)
                {
                    SMPoint hotspot = t.Hotspot;
                    return hotspot.Equals(new SMPoint(0f, 35f));
                }).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 25f))] = id;
                id = methodCall.Terminals.FirstOrDefault(delegate(WireableTerminal t)
                {
                    SMPoint hotspot = t.Hotspot;
                    return hotspot.Equals(new SMPoint(0f, 45f));
                }).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 35f))] = id;
                // The terminal object is kept instead of its identifier because it becomes the
                // merge target. A missing terminal yields null here rather than an exception.
                WireableTerminal terminalOut = methodCall.Terminals.FirstOrDefault(delegate(WireableTerminal t)
                {
                    SMPoint hotspot = t.Hotspot;
                    return hotspot.Equals(new SMPoint(15f, 0f));
                });
                // Slot indices for (15,0) and (25,0), passed together with the terminal found at
                // (15,0).
                List<int> terminalsToWireTogether = new List<int>
                {
                    DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15f, 0f)),
                    DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25f, 0f))
                };
                // Awaited before the next lookup, so each merge completes before the following
                // terminal search and before the mapping is created.
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, terminalsToWireTogether, InstrumentUse, terminalOut);
                id = methodCall.Terminals.FirstOrDefault(delegate(WireableTerminal t)
                {
                    SMPoint hotspot = t.Hotspot;
                    return hotspot.Equals(new SMPoint(25f, 0f));
                }).TerminalIdentifier;
                // The top edge shifts right: the terminal at (25,0) takes the slot for (35,0).
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35f, 0f))] = id;
                id = methodCall.Terminals.FirstOrDefault(delegate(WireableTerminal t)
                {
                    SMPoint hotspot = t.Hotspot;
                    return hotspot.Equals(new SMPoint(35f, 0f));
                }).TerminalIdentifier;
                // The terminal at (35,0) moves to the right edge, into the slot for (50,35).
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 35f))] = id;
                id = methodCall.Terminals.FirstOrDefault(delegate(WireableTerminal t)
                {
                    SMPoint hotspot = t.Hotspot;
                    return hotspot.Equals(new SMPoint(15f, 50f));
                }).TerminalIdentifier;
                // The bottom terminal at (15,50) keeps its position.
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15f, 50f))] = id;
                // Target terminal for the second merge, at the bottom (25,50).
                terminalOut = methodCall.Terminals.FirstOrDefault(delegate(WireableTerminal t)
                {
                    SMPoint hotspot = t.Hotspot;
                    return hotspot.Equals(new SMPoint(25f, 50f));
                });
                // Pairs the bottom slots (25,50) and (35,50) with the terminal at (25,50).
                terminalsToWireTogether = new List<int>()
                {
                    DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25f, 50f)),
                    DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35f, 50f))
                };
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, terminalsToWireTogether, InstrumentUse, terminalOut);
                
                // The third merge target is the bottom terminal at (35,50), while the slots it
                // receives lie on the right edge.
                terminalOut = methodCall.Terminals.FirstOrDefault(t =>
                    t.Hotspot.Equals(new SMPoint(35f, 50f)));
                // The right-edge slots (50,15) and (50,25) are routed to the bottom terminal at
                // (35,50), not to a terminal at their own points.
                terminalsToWireTogether = new List<int>
                {
                    DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 15f)),
                    DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 25f))
                };
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, terminalsToWireTogether, InstrumentUse, terminalOut);

                // Registers the collected identifiers for InstrumentUse against the new method
                // call. It comes last so the mapper receives the list after every assignment and
                // merge above.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));
                return;
            }
        }

        /// <summary>
        /// Converts the RVDT node. Its ConfigureMethodCallAsync repeats the LVDT lookups, slot
        /// choices and merges line for line, so a layout change made to one class does not reach
        /// the other.
        /// </summary>
        internal class CreateChannelAIPositionRVDTNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Passes the conversion context and the InstrumentUse being replaced to the base class
            /// unchanged.
            /// </summary>
            public CreateChannelAIPositionRVDTNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the replacement node only. Terminal wiring and mapping happen in
            /// ConfigureMethodCallAsync, which reads the call through the MethodCall property.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                // The node is created inside the context's virtual instrument, so it belongs to
                // that diagram rather than being free-standing.
                MocCommonMethodCall mocCommonMethodCall = base.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Target is a qualified name built from the RVDT .gvi file name.
                mocCommonMethodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Create Channel (AI-Position-RVDT).gvi");
                return mocCommonMethodCall;
            }

            /// <summary>
            /// Uses the same hotspot-to-slot layout as the LVDT version. For example, the terminal
            /// at (0,45) fills the slot for (0,35), and the terminal at (25,0) fills the slot for
            /// (35,0).
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = MethodCall;
                // Starts with every slot null. Only the ten lookups below write to it.
                List<string> persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                string id = methodCall.Terminals.FirstOrDefault(delegate(WireableTerminal t)
                {
                    SMPoint hotspot = t.Hotspot;
                    return hotspot.Equals(new SMPoint(0f, 5f));
                }).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 5f))] = id;
                id = methodCall.Terminals.FirstOrDefault(delegate(WireableTerminal t)
                {
                    SMPoint hotspot = t.Hotspot;
                    return hotspot.Equals(new SMPoint(50f, 5f));
                }).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 5f))] = id;
                id = methodCall.Terminals.FirstOrDefault(delegate(WireableTerminal t)
                {
                    SMPoint hotspot = t.Hotspot;
                    return hotspot.Equals(new SMPoint(0f, 15f));
                }).TerminalIdentifier;
                // Left-column shift: (0,15) goes to the bottom slot (0,45), and (0,25), (0,35) and
                // (0,45) each move up 10 units in the next three steps.
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 45f))] = id;
                id = methodCall.Terminals.FirstOrDefault(delegate(WireableTerminal t)
                {
                    SMPoint hotspot = t.Hotspot;
                    return hotspot.Equals(new SMPoint(50f, 15f));
                }).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 45f))] = id;
                id = methodCall.Terminals.FirstOrDefault(delegate(WireableTerminal t)
                {
                    SMPoint hotspot = t.Hotspot;
                    return hotspot.Equals(new SMPoint(0f, 25f));
                }).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 15f))] = id;
                id = methodCall.Terminals.FirstOrDefault(delegate(WireableTerminal t)
                {
                    SMPoint hotspot = t.Hotspot;
                    return hotspot.Equals(new SMPoint(0f, 35f));
                }).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 25f))] = id;
                id = methodCall.Terminals.FirstOrDefault(delegate(WireableTerminal t)
                {
                    SMPoint hotspot = t.Hotspot;
                    return hotspot.Equals(new SMPoint(0f, 45f));
                }).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 35f))] = id;
                // Merge target at (15,0). A missing terminal gives null here rather than throwing.
                WireableTerminal terminalOut = methodCall.Terminals.FirstOrDefault(t =>
                    t.Hotspot.Equals(new SMPoint(15f, 0f)));
                List<int> terminalsToWireTogether = new List<int>
                {
                    DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15f, 0f)),
                    DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25f, 0f))
                };
                // The three merges run one at a time, and each finishes before the next lookup.
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, terminalsToWireTogether, InstrumentUse, terminalOut);
                id = methodCall.Terminals.FirstOrDefault(delegate(WireableTerminal t)
                {
                    SMPoint hotspot = t.Hotspot;
                    return hotspot.Equals(new SMPoint(25f, 0f));
                }).TerminalIdentifier;
                // The top edge shifts: (25,0) goes to the slot for (35,0), and next (35,0) goes to
                // the right-edge slot (50,35).
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35f, 0f))] = id;
                id = methodCall.Terminals.FirstOrDefault(delegate(WireableTerminal t)
                {
                    SMPoint hotspot = t.Hotspot;
                    return hotspot.Equals(new SMPoint(35f, 0f));
                }).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 35f))] = id;
                id = methodCall.Terminals.FirstOrDefault(delegate(WireableTerminal t)
                {
                    SMPoint hotspot = t.Hotspot;
                    return hotspot.Equals(new SMPoint(15f, 50f));
                }).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15f, 50f))] = id;
                terminalOut = methodCall.Terminals.FirstOrDefault(delegate(WireableTerminal t)
                {
                    SMPoint hotspot = t.Hotspot;
                    return hotspot.Equals(new SMPoint(25f, 50f));
                });
                terminalsToWireTogether = new List<int>()
                {
                    DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25f, 50f)),
                    DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35f, 50f))
                };
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, terminalsToWireTogether, InstrumentUse, terminalOut);
                
                // The right-edge slots (50,15) and (50,25) are merged into the bottom terminal at
                // (35,50).
                terminalOut = methodCall.Terminals.FirstOrDefault(t =>
                    t.Hotspot.Equals(new SMPoint(35f, 50f)));
                terminalsToWireTogether = new List<int>
                {
                    DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 15f)),
                    DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 25f))
                };
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, terminalsToWireTogether, InstrumentUse, terminalOut);

                // Runs after all awaits, so the mapper sees the final list, including the slots
                // that were left null.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));
                return;
            }
        }

        internal partial class CreateChannelAIPressureBridgePolynomialNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Passes the context and the InstrumentUse being replaced straight to the base class.
            /// </summary>
            public CreateChannelAIPressureBridgePolynomialNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Builds the Pressure-Bridge-Polynomial call node in the context's virtual instrument.
            /// This class defines no terminal configuration of its own.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall mocCommonMethodCall = base.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Target is a qualified name built from the Pressure-Bridge-Polynomial .gvi file
                // name.
                mocCommonMethodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Create Channel (AI-Pressure-Bridge-Polynomial).gvi");
                return mocCommonMethodCall;
            }
        }
    }
}
