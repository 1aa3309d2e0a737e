/*
 * Builds replacement method calls for DAQmx create-channel InstrumentUse nodes. Each nested
 * resolution creates a MocCommonMethodCall whose Target names a DAQmx Create Channel .gvi. Its
 * ConfigureMethodCallAsync finds each terminal of that call by hotspot point and stores the
 * terminal's identifier in a fixed-size list. The list is indexed by
 * DAQmxConversionHelpers.GetTerminalIndex of a point that is sometimes different from the
 * terminal's own hotspot. Groups of slots that feed one terminal are wired through
 * WireTogetherMergedClusterAsync instead of being listed. The filled list is then registered
 * through Context.TerminalMapping with a PersistedNameTerminalMapper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.Composition;
using NationalInstruments.Conversion.Classic;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.Core;
using System.Threading.Tasks;

namespace NationalInstruments.DAQmx.Conversion
{
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        internal partial class CreateChannelAIStrainStrainGageNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Fills the slot list in three stages: seven single terminals first, then the awaited
            /// task-name merge, then three more single terminals. The mapping is registered only
            /// after all of that, so the mapper receives the completed list.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = this.MethodCall;

                // Copying a new array gives a list whose Count already equals DAQmxTerminalCount,
                // with every entry null. The indexer assignments below depend on that, because
                // List indexing at or past Count throws.
                List<string> persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                string persistedTerminalName;
                // Each pair finds the call's terminal whose Hotspot equals a point and stores its
                // TerminalIdentifier in the slot GetTerminalIndex gives for a point. If no
                // terminal has that hotspot, FirstOrDefault yields null and reading
                // TerminalIdentifier throws NullReferenceException.
                persistedTerminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                // Here both points are (0,5), so the terminal takes the slot of its own position;
                // the same holds for (50,5) next.
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = persistedTerminalName;
                persistedTerminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = persistedTerminalName;
                persistedTerminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // From here the points differ: the terminal at (0,15) is stored in the slot for
                // (0,45), and the next one at (50,15) in the slot for (50,45).
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = persistedTerminalName;
                persistedTerminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = persistedTerminalName;
                persistedTerminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                // Left-side terminals each move one slot up: hotspot (0,25) goes to slot (0,15),
                // (0,35) to (0,25), and (0,45) to (0,35).
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = persistedTerminalName;
                persistedTerminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = persistedTerminalName;
                persistedTerminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = persistedTerminalName;
                // Single terminal that the two task-name slots below are merged into.
                // FirstOrDefault returns null if no terminal has hotspot (15,0), and the value is
                // passed along as is.
                var taskNameMergedTerminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0)));
                // Slot indices for points (15,0) and (25,0). They are not written into
                // persistedTerminalMapping but handed to the merge helper together with the
                // terminal above.
                List<int> taskNameMappings = new List<int>() { DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0)),
                                                   DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25,0))};
                // Awaited before the remaining lookups, so this merge completes before the later
                // mappings and the final CreateTerminalMappingForNode call run.
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(this.Context, taskNameMappings, this.InstrumentUse, taskNameMergedTerminal);

                // After the merge, the terminal at hotspot (25,0) is recorded under slot (25,50),
                // while the terminals at (15,50) and (35,50) keep the slots at their own points.
                persistedTerminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 0))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 50))] = persistedTerminalName;
                persistedTerminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 50))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 50))] = persistedTerminalName;
                persistedTerminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(35, 50))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35, 50))] = persistedTerminalName;

                // Registers the finished slot list for this InstrumentUse and its new method call;
                // any slot not filled above is passed as null.
                Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }

        /// <summary>
        /// Uses the same slot scheme as the strain-gage resolution, limited to the seven single
        /// terminals, with no merged clusters.
        /// </summary>
        internal class CreateChannelAITemperatureBuiltinSensorNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Passes the context and the InstrumentUse to the base class unchanged; the
            /// constructor keeps no state of its own.
            /// </summary>
            public CreateChannelAITemperatureBuiltinSensorNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            { }

            /// <summary>
            /// Creates the node on Context.VirtualInstrument and points it at the built-in sensor
            /// .gvi, whose qualified name GVIMethodCallTargetCreator builds from the file name.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCall = this.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName(@"DAQmx Create Channel (AI-Temperature-Built-in Sensor).gvi");
                return methodCall;
            }

            /// <summary>
            /// Uses the same seven hotspot-to-slot pairs as the strain-gage version: (0,15) lands
            /// in slot (0,45), and (0,25) through (0,45) each move up one slot. Nothing here is
            /// awaited.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = this.MethodCall;

                List<string> persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                string persistedTerminalName;
                persistedTerminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = persistedTerminalName;
                persistedTerminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = persistedTerminalName;
                persistedTerminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = persistedTerminalName;
                persistedTerminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = persistedTerminalName;
                persistedTerminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = persistedTerminalName;
                persistedTerminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = persistedTerminalName;
                persistedTerminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = persistedTerminalName;

                // Slots outside these seven stay null when the mapper is built.
                Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }

        /// <summary>
        /// Adds a second merged cluster: besides the task-name pair, two more slots are wired into
        /// one terminal after the single terminals are placed.
        /// </summary>
        internal class CreateChannelAITemperatureRTDNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public CreateChannelAITemperatureRTDNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            { }

            /// <summary>
            /// Same construction as the other resolutions; only the .gvi file name differs.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCall = this.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName(@"DAQmx Create Channel (AI-Temperature-RTD).gvi");
                return methodCall;
            }

            /// <summary>
            /// Runs in four steps: seven shared single mappings, the task-name merge, three
            /// relocated single terminals, then a second merge. The mapping is registered last.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = this.MethodCall;

                List<string> persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                string persistedTerminalName;
                persistedTerminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = persistedTerminalName;
                persistedTerminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = persistedTerminalName;
                persistedTerminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = persistedTerminalName;
                persistedTerminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = persistedTerminalName;
                persistedTerminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = persistedTerminalName;
                persistedTerminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = persistedTerminalName;
                persistedTerminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = persistedTerminalName;
                // Task-name merge as in the strain-gage resolution: slots (15,0) and (25,0) go
                // into the terminal at hotspot (15,0).
                var taskNameMergedTerminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0)));
                List<int> taskNameMappings = new List<int>() { DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0)),
                                                   DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25,0))};
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(this.Context, taskNameMappings, this.InstrumentUse, taskNameMergedTerminal);

                // Unlike the strain-gage case, all three of these terminals move to other slots:
                // (25,0) to slot (35,0), (35,0) to slot (50,15), and (15,50) to slot (35,50).
                persistedTerminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 0))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35, 0))] = persistedTerminalName;
                persistedTerminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(35, 0))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = persistedTerminalName;
                persistedTerminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 50))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35, 50))] = persistedTerminalName;
                // The second merge targets the terminal object at hotspot (35,50). That is
                // separate from list slot (35,50), which was just given the identifier of the
                // terminal at (15,50).
                var rtdTypeMergedTerminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(35, 50)));
                // Slots for points (25,50) and (50,35) are merged into that terminal; neither slot
                // is assigned in persistedTerminalMapping.
                List<int> rtdTypeMappings = new List<int>() { DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 50)),
                                                   DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50,35))};
                // Awaited before the mapping is registered, so both merges have completed when
                // CreateTerminalMappingForNode runs.
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(this.Context, rtdTypeMappings, this.InstrumentUse, rtdTypeMergedTerminal);

                // Registers the list with the seven shared slots and the three relocated slots
                // filled; merged-cluster slots and all others remain null.
                Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }

        internal partial class CreateChannelAITemperatureThermistorIexNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public CreateChannelAITemperatureThermistorIexNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            { }

            /// <summary>
            /// Builds the node the same way as the other resolutions; only the thermistor Iex .gvi
            /// file name differs.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCall = this.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName(@"DAQmx Create Channel (AI-Temperature-Thermistor-Iex).gvi");
                return methodCall;
            }
        }
    }
}
