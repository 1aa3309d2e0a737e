/*
 * Converts DAQmx create-channel nodes for the TEDS microphone, strain gage, RTD and thermistor
 * channel types into method calls on the matching .gvi, one nested resolution class per channel
 * type inside the DaqPluginNodeTransformer partial class. Each class's CreateMethodCall builds the
 * new node and names its target; ConfigureMethodCallAsync then works on this.MethodCall. It pairs
 * each terminal found on the new node by hotspot with a slot index that GetTerminalIndex computes
 * from a point, and folds some terminal groups into one new terminal via
 * WireTogetherMergedClusterAsync. Last, it registers the filled slot list for this.InstrumentUse
 * with Context.TerminalMapping. All three configure methods follow this order and differ only in
 * which points they pair and merge.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Core;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;

namespace NationalInstruments.DAQmx.Conversion
{
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {

        internal partial class CreateChannelTEDSAISoundPressureMicrophoneNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Creates the replacement node on the context's virtual instrument and points it at
            /// the microphone create-channel .gvi by qualified name; the returned node is what
            /// ConfigureMethodCallAsync later reads through this.MethodCall.
            /// </summary>
            protected override NationalInstruments.SourceModel.MethodCall CreateMethodCall()
            {
                MocCommonMethodCall node = this.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The target is built from the literal file name, so the string must match the
                // .gvi exactly, including spaces and parentheses, for the call to name the
                // intended routine.
                node.Target =
                    GVIMethodCallTargetCreator.CreateQualifiedName(
                        "DAQmx Create Channel (TEDS-AI-Sound Pressure-Microphone).gvi");
                return node;
            }

            /// <summary>
            /// Builds a 16-slot list of terminal identifiers, wires one merged cluster, and
            /// registers the list as the persisted terminal mapping for this.InstrumentUse; slots
            /// that no line below fills stay null.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                // Marshal the data type into a new method call node
                var methodCall = this.MethodCall;
                // The new terminal mapping to be persisted
                List<string> persistedTerminalMapping = new List<string> { null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null };

                // Each lookup takes .TerminalIdentifier straight off the FirstOrDefault result, so
                // the new node must expose a terminal at every hotspot listed here, and the index
                // from GetTerminalIndex must fall in 0..15 or the List indexer throws
                // ArgumentOutOfRangeException.
                string terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 5f))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 5f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50f, 5f))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 5f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 15f))).TerminalIdentifier;
                // The slot is chosen by the point given to GetTerminalIndex, not by the hotspot
                // looked up: here the new terminal at (0,15) is stored in the slot for (0,45), and
                // the next pair puts (50,15) into the slot for (50,45).
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 45f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50f, 15f))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 45f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 25f))).TerminalIdentifier;
                // Left-edge terminals shift by one step in the same way: (0,25) goes to the (0,15)
                // slot, (0,35) to (0,25), and (0,45) to (0,35), so no two of these pairs write the
                // same slot.
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 15f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 35f))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 25f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 45f))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 35f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15f, 0f))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15f, 0f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25f, 0f))).TerminalIdentifier;
                // The top terminal at (25,0) fills the slot for (35,0) and leaves the (25,0) slot
                // null.
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35f, 0f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15f, 50f))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15f, 50f))] = terminalIdentifier;

                // The slots for points (50,15) and (50,25) are not filled in the list; instead
                // they are handed to WireTogetherMergedClusterAsync with the new terminal at
                // (35,50), so that single terminal takes the place of both.
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(this.Context,
                    new List<int>(new[]
                    {
                        DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50,15)),
                        DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50,25))
                    }),
                    this.InstrumentUse,
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(35f, 50f))));
                
                // Runs after every slot is assigned and the merge has been awaited, so the
                // PersistedNameTerminalMapper is built from the completed list.
                this.Context.TerminalMapping.CreateTerminalMappingForNode(
                    this.InstrumentUse,
                    methodCall,
                    new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }

        /// <summary>
        /// Resolution for the TEDS strain-gage create-channel node, following the same
        /// create-then-configure pattern with its own point pairs and merge.
        /// </summary>
        internal class CreateChannelTEDSAIStrainStrainGageNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Only forwards the conversion context and the node being replaced to the base
            /// resolution.
            /// </summary>
            public CreateChannelTEDSAIStrainStrainGageNodeConverterMethodCallResolution(BasicObjectConversionContext context,
                                                    InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the replacement node on the context's virtual instrument and targets the
            /// strain-gage create-channel .gvi by its literal file name.
            /// </summary>
            protected override NationalInstruments.SourceModel.MethodCall CreateMethodCall()
            {
                MocCommonMethodCall node = this.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                node.Target =
                    GVIMethodCallTargetCreator.CreateQualifiedName(
                        "DAQmx Create Channel (TEDS-AI-Strain-Strain Gage).gvi");
                return node;
            }

            /// <summary>
            /// Fills the same first seven slots as the microphone resolution, then merges the two
            /// top-edge points and fills two more slots, nine assignments in all out of sixteen.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                // Marshal the data type into a new method call node
                var methodCall = this.MethodCall;
                // The new terminal mapping to be persisted
                List<string> persistedTerminalMapping = new List<string> { null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null };
                
                // Each lookup dereferences the match directly, so a terminal must exist at each
                // hotspot named here and each computed index must lie in 0..15.
                string terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 5f))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 5f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50f, 5f))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 5f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 15f))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 45f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50f, 15f))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 45f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 25f))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 15f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 35f))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 25f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 45f))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 35f))] = terminalIdentifier;

                // Unlike the microphone resolution, the new terminal at (15,0) is not written into
                // any slot; it becomes the target that replaces the points (15,0) and (25,0)
                // through the merged cluster.
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(this.Context,
                    new List<int>(new[]
                    {
                        DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15,0)),
                        DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25,0))
                    }),
                    this.InstrumentUse,
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15f, 0f))));

                // After the merge, the new top terminal at (25,0) is stored in the slot for
                // (25,50), a bottom-edge point, while (15,50) keeps its own slot in the next pair.
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25f, 0f))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25f, 50f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15f, 50f))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15f, 50f))] = terminalIdentifier;

                // Registered last so the mapper receives all nine filled slots and the merge has
                // already been awaited.
                this.Context.TerminalMapping.CreateTerminalMappingForNode(
                    this.InstrumentUse,
                    methodCall,
                    new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }

        /// <summary>
        /// Resolution for the TEDS RTD create-channel node; it shares the strain-gage top-edge
        /// merge but adds a second merge on the bottom and right edges.
        /// </summary>
        internal class CreateChannelTEDSAITemperatureRTDNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Only forwards the conversion context and the node being replaced to the base
            /// resolution.
            /// </summary>
            public CreateChannelTEDSAITemperatureRTDNodeConverterMethodCallResolution(BasicObjectConversionContext context,
                                                    InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the replacement node on the context's virtual instrument and targets the RTD
            /// create-channel .gvi by its literal file name.
            /// </summary>
            protected override NationalInstruments.SourceModel.MethodCall CreateMethodCall()
            {
                MocCommonMethodCall node = this.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                node.Target =
                    GVIMethodCallTargetCreator.CreateQualifiedName(
                        "DAQmx Create Channel (TEDS-AI-Temperature-RTD).gvi");
                return node;
            }

            /// <summary>
            /// Fills the shared seven slots, performs two merges, and fills one extra slot, leaving
            /// eight of the sixteen slots set and the rest null.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                // Marshal the data type into a new method call node
                var methodCall = this.MethodCall;
                // The new terminal mapping to be persisted
                List<string> persistedTerminalMapping = new List<string> { null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null };
                
                // Each lookup dereferences the match directly, so the new node must carry a
                // terminal at every hotspot named here.
                string terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 5f))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 5f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50f, 5f))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 5f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 15f))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 45f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50f, 15f))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 45f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 25f))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 15f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 35f))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 25f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 45f))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 35f))] = terminalIdentifier;

                // As in the strain-gage resolution, the points (15,0) and (25,0) are merged into
                // the new terminal at (15,0), which therefore gets no slot of its own.
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(this.Context,
                    new List<int>(new[]
                    {
                        DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15,0)),
                        DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25,0))
                    }),
                    this.InstrumentUse,
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15f, 0f))));

                // The new terminal at (25,0) fills the slot for (35,0), as in the microphone
                // resolution, not the (25,50) slot used for strain gages.
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25f, 0f))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35f, 0f))] = terminalIdentifier;
                // A second merge folds the points (25,50) and (50,35) into the new terminal at
                // (35,50); the await keeps the two merges in sequence before the mapping is
                // registered.
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(this.Context,
                    new List<int>(new[]
                    {
                        DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25,50)),
                        DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50,35))
                    }),
                    this.InstrumentUse,
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(35f, 50f))));
                
                // Registered only after both merges complete, so the mapper is built from the
                // final eight-slot list.
                this.Context.TerminalMapping.CreateTerminalMappingForNode(
                    this.InstrumentUse,
                    methodCall,
                    new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }

        internal partial class CreateChannelTEDSAITemperatureThermistorIexNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Only forwards the conversion context and the node being replaced to the base
            /// resolution of the thermistor resolution.
            /// </summary>
            public CreateChannelTEDSAITemperatureThermistorIexNodeConverterMethodCallResolution(BasicObjectConversionContext context,
                                                    InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the replacement node on the context's virtual instrument and targets the
            /// thermistor (Iex) create-channel .gvi by its literal file name.
            /// </summary>
            protected override NationalInstruments.SourceModel.MethodCall CreateMethodCall()
            {
                MocCommonMethodCall node = this.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                node.Target =
                    GVIMethodCallTargetCreator.CreateQualifiedName(
                        "DAQmx Create Channel (TEDS-AI-Temperature-Thermistor-Iex).gvi");
                return node;
            }
        }
    }
}
