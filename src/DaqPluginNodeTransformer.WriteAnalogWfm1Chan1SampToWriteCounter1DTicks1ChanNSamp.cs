/*
 * Converts old DAQmx write nodes into method calls on the new diagram, with one resolution class
 * per write variant. Each CreateMethodCall adds a MocCommonMethodCall node to the target VI and
 * sets its Target to a qualified name built from a .gvi file name. Each ConfigureMethodCallAsync
 * reads that node back through the MethodCall property, so the node and its terminals must exist
 * before it runs. It then collects terminal identifiers by hotspot position into a 16-slot list
 * indexed by DAQmxConversionHelpers.GetTerminalIndex. Finally it registers that list, wrapped in a
 * PersistedNameTerminalMapper, with Context.TerminalMapping against the old InstrumentUse.
 */
using NationalInstruments.Conversion.Classic;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using NationalInstruments.Conversion;
using NationalInstruments.MocCommon;
using NationalInstruments.MocCommon.SourceModel;
using System.Collections.Generic;
using NationalInstruments.SourceModel;
using System.Linq;
using NationalInstruments.Core;
using System;

namespace NationalInstruments.DAQmx.Conversion
{
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        internal partial class WriteAnalogWfm1Chan1SampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Builds the terminal mapping in three stages: find eight terminals by hotspot, drop
            /// each identifier into the slot GetTerminalIndex gives for a point, then hand the
            /// filled list to the context. There is no await, so the work runs synchronously and
            /// the returned task is already complete.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                // The cast gives access to Terminals, which every lookup below uses; a cast like
                // this throws if the property holds an object of another type.
                MethodCall methodCall = (MethodCall)MethodCall;
                // Sixteen null slots let the code write by index without calling Add; any slot
                // that no point maps to stays null in the finished mapping.
                List<String> terminalIdentifiers = new List<String>(new String[] { null, null, null, null, null, null, null, null, null, null, null, null,
                                                                                   null, null, null, null });
                // Scratch variable reused by every lookup; it only ever holds the identifier from
                // the most recent one.
                string currentIdentifier;

                // FirstOrDefault picks the first terminal whose Hotspot equals (0, 5), and its
                // TerminalIdentifier is read straight off it.
                currentIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = currentIdentifier;
                // Same pattern for the terminal at (50, 5), stored in the slot for that same
                // point.
                currentIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = currentIdentifier;
                currentIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = currentIdentifier;
                currentIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = currentIdentifier;
                // The terminal at (0, 25) goes into the slot for (0, 25).
                currentIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = currentIdentifier;
                currentIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = currentIdentifier;
                // The terminal at (15, 0) goes into the slot for (15, 0).
                currentIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] = currentIdentifier;
                // The terminal at (50, 35) goes into the slot for (50, 35); this is the last of
                // eight assignments.
                currentIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 35))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 35))] = currentIdentifier;
                // The mapper gets the whole list, null slots included. If two points ever gave the
                // same index, the later assignment would already have replaced the earlier one
                // here.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalIdentifiers));
            }
        }
        /// <summary>
        /// Resolution for the Analog Wfm 1Chan NSamp write. It creates its own method call node and
        /// maps terminals with the same eight hotspot-to-slot pairs as its neighbours.
        /// </summary>
        internal class WriteAnalogWfm1ChanNSampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Only forwards the conversion context and the old node to the base class; the class
            /// keeps no state of its own.
            /// </summary>
            public WriteAnalogWfm1ChanNSampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the replacement node in the VI being built and returns it. The node's
            /// terminals are read later by ConfigureMethodCallAsync.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                // CreateNode places the new node in Context.VirtualInstrument, the same VI the
                // conversion context targets.
                var methodCallNode = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // This file name is the only thing that sets which VI the node calls; changing the
                // string retargets the node.
                methodCallNode.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Write (Analog Wfm 1Chan NSamp).gvi");

                // Returns the node with only its Target set; terminal wiring is left to
                // ConfigureMethodCallAsync.
                return methodCallNode;
            }

            /// <summary>
            /// The hotspot pairs and slot order here are the same as in the class above. Because
            /// each class has its own copy, a change to one list has to be made in every class that
            /// should follow it.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = (MethodCall)MethodCall;
                // The same 16-slot, null-filled layout as the other resolutions, so the indexes
                // from GetTerminalIndex mean the same thing across all of them.
                List<String> terminalIdentifiers = new List<String>(new String[] { null, null, null, null, null, null, null, null, null, null, null, null,
                                                                                   null, null, null, null });
                string currentIdentifier;

                // Each lookup scans Terminals from the start, so eight points cost eight passes
                // over the collection.
                currentIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = currentIdentifier;
                currentIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = currentIdentifier;
                currentIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = currentIdentifier;
                currentIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = currentIdentifier;
                currentIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = currentIdentifier;
                currentIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = currentIdentifier;
                currentIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] = currentIdentifier;
                currentIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 35))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 35))] = currentIdentifier;
                // Registration ties the old InstrumentUse to the new node through the mapper; this
                // is the step that produces this method's result.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalIdentifiers));
            }
        }
        /// <summary>
        /// Resolution for the Counter 1D Frequency 1Chan NSamp write. It differs from the analog
        /// resolutions only in the .gvi name it targets.
        /// </summary>
        internal class WriteCounter1DFrequency1ChanNSampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Passes the context and old node through to the base, like the other constructors
            /// here.
            /// </summary>
            public WriteCounter1DFrequency1ChanNSampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            protected override MethodCall CreateMethodCall()
            {
                var methodCallNode = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Targets the frequency write VI for one channel and many samples, by file name.
                methodCallNode.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Write (Counter 1D Frequency 1Chan NSamp).gvi");

                return methodCallNode;
            }

            /// <summary>
            /// Reuses the analog layout unchanged, so this node's terminals are matched by the same
            /// eight positions.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = (MethodCall)MethodCall;
                List<String> terminalIdentifiers = new List<String>(new String[] { null, null, null, null, null, null, null, null, null, null, null, null,
                                                                                   null, null, null, null });
                string currentIdentifier;

                // The first lookup sets up the slot for (0, 5), as in every resolution in this
                // file.
                currentIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = currentIdentifier;
                currentIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = currentIdentifier;
                currentIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = currentIdentifier;
                currentIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = currentIdentifier;
                currentIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = currentIdentifier;
                currentIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = currentIdentifier;
                currentIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] = currentIdentifier;
                currentIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 35))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 35))] = currentIdentifier;
                // Registers the mapping for this node under its own InstrumentUse, so each
                // converted node gets a separate entry.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalIdentifiers));
            }
        }
        /// <summary>
        /// Resolution for the Counter 1D Frequency NChan 1Samp write; only its Target name sets it
        /// apart from the 1Chan NSamp class.
        /// </summary>
        internal class WriteCounter1DFrequencyNChan1SampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// No extra setup beyond what the base constructor does with the context and old node.
            /// </summary>
            public WriteCounter1DFrequencyNChan1SampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            protected override MethodCall CreateMethodCall()
            {
                var methodCallNode = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Targets the multi-channel, single-sample frequency write VI by file name.
                methodCallNode.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Write (Counter 1D Frequency NChan 1Samp).gvi");

                return methodCallNode;
            }

            /// <summary>
            /// Same eight-point mapping as the other resolutions, even though this variant writes
            /// many channels and one sample rather than one channel and many samples.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = (MethodCall)MethodCall;
                List<String> terminalIdentifiers = new List<String>(new String[] { null, null, null, null, null, null, null, null, null, null, null, null,
                                                                                   null, null, null, null });
                string currentIdentifier;

                // Starts filling the slots in the same order as the other copies, so they stay
                // easy to compare side by side.
                currentIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = currentIdentifier;
                currentIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = currentIdentifier;
                currentIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = currentIdentifier;
                currentIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = currentIdentifier;
                currentIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = currentIdentifier;
                currentIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = currentIdentifier;
                currentIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] = currentIdentifier;
                currentIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 35))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 35))] = currentIdentifier;
                // Ends like every other ConfigureMethodCallAsync here, with one mapping registered
                // for the node.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalIdentifiers));
            }
        }
        internal partial class WriteCounter1DTicks1ChanNSampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Forwards the context and old node to the base; this class declares no
            /// ConfigureMethodCallAsync of its own.
            /// </summary>
            public WriteCounter1DTicks1ChanNSampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the node for the Counter 1D Ticks 1Chan NSamp write, following the same
            /// steps as the other CreateMethodCall overrides.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                // The new node lands in the VI that Context is building.
                var methodCallNode = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Targets the ticks write VI for one channel and many samples by file name.
                methodCallNode.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Write (Counter 1D Ticks 1Chan NSamp).gvi");

                // Returns the node with only its Target assigned.
                return methodCallNode;
            }
        }
    }
}
