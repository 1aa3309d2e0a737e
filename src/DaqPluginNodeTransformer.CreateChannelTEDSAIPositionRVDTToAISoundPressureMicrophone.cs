/*
 * Converts old DAQmx create-channel nodes into new method calls that target named .gvi files and
 * carry their wiring across. Each CreateMethodCall adds a MocCommonMethodCall node to the
 * context's virtual instrument and points it at a .gvi by qualified name. Each
 * ConfigureMethodCallAsync reads the terminals of MethodCall and builds a list of new terminal
 * identifiers indexed by the old node's terminal slots. It also joins pairs of old terminals into
 * a single new cluster terminal, then registers the list as the terminal mapping between
 * InstrumentUse and the new call. The classes share only the Context, InstrumentUse and MethodCall
 * members they inherit from DAQmxMethodCallResolution.
 */
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;


namespace NationalInstruments.DAQmx.Conversion
{
    /// <summary>
    /// Transform to use to create the required terminal mappings, method call target,
    /// and other required pieces for the converted diagram.
    /// </summary>
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        // CreateChannelTEDSAIPositionRVDTNodeConverterMethodCallResolution
        internal partial class CreateChannelTEDSAIPositionRVDTNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Reads terminals from MethodCall, so it relies on that node already existing. Every
            /// FirstOrDefault result is dereferenced at once, so if the call has no terminal at a
            /// listed hotspot, a NullReferenceException ends the method before the mapping is
            /// registered.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var newMethodCall = MethodCall;
                // The list is built from a string array, so it starts with DAQmxTerminalCount null
                // entries and can be written by index. A list made with only a capacity would have
                // Count zero, and every indexed write would throw ArgumentOutOfRangeException.
                // Slots that no line fills stay null.
                List<string> persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // Reused for every lookup below; each value is copied into the list before the
                // next lookup overwrites it.
                string terminalIdentifier;

                // Each pair of lines reads the identifier of the new terminal at one hotspot. It
                // stores that identifier in the slot GetTerminalIndex gives for an old-node
                // hotspot. The two points are equal for these first two pairs, but not for all of
                // them.
                terminalIdentifier = newMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 5))] = terminalIdentifier;
                terminalIdentifier = newMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(50, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50, 5))] = terminalIdentifier;
                // Here the points differ. The new terminal at (0,15) fills the slot of old point
                // (0,45), and new (50,15) fills old (50,45).
                terminalIdentifier = newMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 45))] = terminalIdentifier;
                terminalIdentifier = newMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(50, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50, 45))] = terminalIdentifier;
                // The remaining left-edge terminals move up by one: new (0,25), (0,35) and (0,45)
                // fill the old slots (0,15), (0,25) and (0,35).
                terminalIdentifier = newMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 25))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 15))] = terminalIdentifier;
                terminalIdentifier = newMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 35))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 25))] = terminalIdentifier;
                terminalIdentifier = newMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 45))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 35))] = terminalIdentifier;

                // The new terminal at (15,0) takes over both old terminals at (15,0) and (25,0).
                // The helper receives their slot indices, not the list, so those two slots are
                // never filled in persistedTerminalMapping.
                var mergedClusterTerminal = newMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(15, 0)));
                List<int> mergedTerminalIndices = new List<int> { DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(15, 0)), DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(25, 0)) };
                // Awaited before continuing, so the first merge completes before the second merge
                // starts.
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, mergedTerminalIndices, InstrumentUse, mergedClusterTerminal);
                
                // After the merge, the top edge shifts. New (25,0) takes old slot (35,0), and new
                // (35,0) takes old slot (50,35), which moves a right-edge old terminal onto the
                // top edge.
                terminalIdentifier = newMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(25, 0))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(35, 0))] = terminalIdentifier;
                terminalIdentifier = newMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(35, 0))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50, 35))] = terminalIdentifier;
                // The bottom-left terminal keeps the same point in old and new layouts.
                terminalIdentifier = newMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(15, 50))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(15, 50))] = terminalIdentifier;
                
                // The second merge joins old terminals (50,15) and (50,25) into the new terminal
                // at (35,50). Their slots also stay null in the list.
                var mergedClusterTerminal2 = newMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(35, 50)));
                List<int> mergedTerminalIndices2 = new List<int> { DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50, 15)), DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50, 25)) };
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, mergedTerminalIndices2, InstrumentUse, mergedClusterTerminal2);

                // Registers the finished list, keyed by old slot, as the mapping for InstrumentUse
                // and the new call. Every slot write and both awaited merges complete before this
                // line.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, newMethodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }

        // CreateChannelTEDSAIPressureBridgeNodeConverterMethodCallResolution
        internal class CreateChannelTEDSAIPressureBridgeNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Only forwards the context and the old node to the base constructor; nothing else is
            /// stored here.
            /// </summary>
            public CreateChannelTEDSAIPressureBridgeNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {}

            /// <summary>
            /// Adds a MocCommonMethodCall to the context's virtual instrument and sets its target
            /// to the pressure-bridge .gvi by qualified name. The node is cast to MethodCall for
            /// the base class.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var methodcall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodcall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Create Channel (TEDS-AI-Pressure-Bridge).gvi");
                return (MethodCall)methodcall;
            }
            /// <summary>
            /// The left edge, right edge and first top-edge merge use the same slot layout as the
            /// RVDT form. Here, however, the bottom terminals map one to one and there is only one
            /// merged cluster.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var newMethodCall = MethodCall;
                List<string> persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                string terminalIdentifier;

                // Identity mapping for the first left-edge and right-edge terminals.
                terminalIdentifier = newMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 5))] = terminalIdentifier;
                terminalIdentifier = newMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(50, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50, 5))] = terminalIdentifier;
                // Same shift as the RVDT form: new (0,15) fills old (0,45), new (50,15) fills old
                // (50,45), and the later left-edge terminals fill the slot one step above.
                terminalIdentifier = newMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 45))] = terminalIdentifier;
                terminalIdentifier = newMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(50, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50, 45))] = terminalIdentifier;
                terminalIdentifier = newMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 25))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 15))] = terminalIdentifier;
                terminalIdentifier = newMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 35))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 25))] = terminalIdentifier;
                terminalIdentifier = newMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 45))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 35))] = terminalIdentifier;
                
                // Old terminals (15,0) and (25,0) feed the single new terminal at (15,0); their
                // two slots stay null in the list.
                var mergedClusterTerminal = newMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(15, 0)));
                List<int> mergedTerminalIndices = new List<int> { DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(15, 0)), DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(25, 0)) };
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, mergedTerminalIndices, InstrumentUse, mergedClusterTerminal);

                // Each of the three bottom terminals, (15,50), (25,50) and (35,50), keeps its own
                // old slot. With no second merge, (35,50) is a plain terminal here.
                terminalIdentifier = newMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(15, 50))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(15, 50))] = terminalIdentifier;
                terminalIdentifier = newMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(25, 50))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(25, 50))] = terminalIdentifier;
                terminalIdentifier = newMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(35, 50))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(35, 50))] = terminalIdentifier;

                // Registers the mapping once all slot writes and the single merge are done.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, newMethodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));

            }

        }
        // CreateChannelTEDSAIResistanceNodeConverterMethodCallResolution
        internal class CreateChannelTEDSAIResistanceNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Only forwards the context and the old node to the base constructor.
            /// </summary>
            public CreateChannelTEDSAIResistanceNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {}
            /// <summary>
            /// Same node creation as the pressure-bridge form, but the target is the resistance
            /// .gvi.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var methodcall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodcall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Create Channel (TEDS-AI-Resistance).gvi");
                return (MethodCall)methodcall;
            }
            /// <summary>
            /// The left edge, right edge, first merge and top shift match the RVDT form. The
            /// difference is the second merge, which takes one bottom-edge and one right-edge old
            /// terminal.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var newMethodCall = MethodCall;
                List<string> persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                string terminalIdentifier;

                // Identity mapping for the first terminal on each side.
                terminalIdentifier = newMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 5))] = terminalIdentifier;
                terminalIdentifier = newMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(50, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50, 5))] = terminalIdentifier;
                // New (0,15) and (50,15) fill old slots (0,45) and (50,45). The remaining
                // left-edge terminals fill the slot one step above.
                terminalIdentifier = newMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 45))] = terminalIdentifier;
                terminalIdentifier = newMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(50, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50, 45))] = terminalIdentifier;
                terminalIdentifier = newMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 25))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 15))] = terminalIdentifier;
                terminalIdentifier = newMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 35))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 25))] = terminalIdentifier;
                terminalIdentifier = newMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 45))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 35))] = terminalIdentifier;
                // First merge: old (15,0) and (25,0) go into the new terminal at (15,0), leaving
                // both slots null.
                var mergedClusterTerminal = newMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(15, 0)));
                List<int> mergedTerminalIndices = new List<int> { DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(15, 0)), DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(25, 0)) };
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, mergedTerminalIndices, InstrumentUse, mergedClusterTerminal);

                // New (25,0) fills old slot (35,0), the same top-edge shift as the RVDT form.
                terminalIdentifier = newMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(25, 0))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(35, 0))] = terminalIdentifier;
                // The bottom-left terminal keeps its point.
                terminalIdentifier = newMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(15, 50))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(15, 50))] = terminalIdentifier;

                // Unlike the RVDT form, this merge joins old (25,50) from the bottom edge with old
                // (50,35) from the right edge into the new terminal at (35,50).
                var mergedClusterTerminal2 = newMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(35, 50)));
                List<int> mergedTerminalIndices2 = new List<int> { DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(25, 50)), DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50, 35)) };
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, mergedTerminalIndices2, InstrumentUse, mergedClusterTerminal2);

                // Registers the mapping after both awaited merges have finished.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, newMethodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }
        // CreateChannelTEDSAISoundPressureMicrophoneNodeConverterMethodCallResolution
        internal partial class CreateChannelTEDSAISoundPressureMicrophoneNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Only forwards the context and the old node to the base constructor.
            /// </summary>
            public CreateChannelTEDSAISoundPressureMicrophoneNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {}
        }
    }
}
