/*
 * Builds method-call nodes that call DAQmx create-channel .gvi files and links each new terminal
 * to a terminal position on the old InstrumentUse node. CreateMethodCall adds a
 * MocCommonMethodCall to the current virtual instrument and sets its target by file name.
 * ConfigureMethodCallAsync reads the terminals of that call through MethodCall, so a call node
 * must already exist when it runs. It fills a slot list indexed by old-node hotspot with new
 * terminal identifiers, merges clustered inputs through DAQmxConversionHelpers, and registers the
 * finished list as the node's terminal mapping.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.Core;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.MocCommon;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.VI.SourceModel;

namespace NationalInstruments.DAQmx.Conversion
{
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {        
        internal partial class CreateChannelTEDSAIForceIEPESensorNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Looks up each terminal on the new call by its hotspot and writes its
            /// TerminalIdentifier into the slot for the matching old-node hotspot. Positions on the
            /// two nodes do not always match, so each pair has to be read side by side.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                // Holds one slot per DAQmx terminal position, all null at first. Slots that no
                // line assigns stay null when the list is passed to the mapper.
                var persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // FirstOrDefault returns null when no terminal has this hotspot. The next line's
                // TerminalIdentifier access then throws, so every hotspot searched here must exist
                // on the new call.
                var terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5)));
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0,5))] = terminal.TerminalIdentifier;
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5)));
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50,5))] = terminal.TerminalIdentifier;
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15)));
                // Here the positions differ: the new terminal at (0,15) fills the slot for old
                // hotspot (0,45). In the same way, new (0,25), (0,35) and (0,45) fill old (0,15),
                // (0,25) and (0,35).
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0,45))] = terminal.TerminalIdentifier;
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15)));
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50,45))] = terminal.TerminalIdentifier;
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25)));
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0,15))] = terminal.TerminalIdentifier;
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35)));
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0,25))] = terminal.TerminalIdentifier;
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45)));
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0,35))] = terminal.TerminalIdentifier;

                // wire together merged clusters
                var mergedCluster0 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0)));
                // Two old-node terminals feed the one new terminal found at (15,0), so they are
                // passed as a list of slot indices rather than as single mapping entries.
                List<Int32> mergedClusterTerminals0 = new List<Int32>()
                {
                    DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0)), // timeout
                    DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 0)), // error in
                };
                // Takes the old node, the old slot indices and the single new terminal, and wires
                // the two old inputs into that new terminal. It is awaited, so the merge finishes
                // before more slots are filled.
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, mergedClusterTerminals0, InstrumentUse, mergedCluster0);
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 0)));
                // The new terminal at (25,0) takes the slot for old hotspot (35,0), which is one
                // step to the right of its old place.
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35,0))] = terminal.TerminalIdentifier;
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 50)));
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15,50))] = terminal.TerminalIdentifier;

                // wire together merged clusters
                var mergedCluster1 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(35, 50)));
                // This second merge joins the two old terminals at (50,15) and (50,25) into the
                // new terminal at (35,50), using the same helper as the first merge.
                List<Int32> mergedClusterTerminals1 = new List<Int32>()
                {
                    DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15)), // error out
                    DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 25)), // error in (no error)
                };
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, mergedClusterTerminals1, InstrumentUse, mergedCluster1);

                // Registers the mapping for the old node and the new call only after every slot
                // has been assigned and both merges have been awaited.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }

        /// <summary>
        /// Same resolution pattern as the classes around it. Its terminal layout adds one more pair
        /// on top of the ForceIEPESensor mapping.
        /// </summary>
        internal class CreateChannelTEDSAIPositionLVDTNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Passes the conversion context and the InstrumentUse being replaced to the base
            /// class, which exposes them as Context and InstrumentUse.
            /// </summary>
            public CreateChannelTEDSAIPositionLVDTNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the new node inside Context.VirtualInstrument, so it becomes part of the
            /// diagram being built.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The target is a qualified name built from the .gvi file name. The resolved
                // call's terminals are what ConfigureMethodCallAsync later searches by hotspot.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName(@"DAQmx Create Channel (TEDS-AI-Position-LVDT).gvi");
                return methodCall;
            }

            /// <summary>
            /// Follows the same steps and slot pairs as the ForceIEPESensor method, with one extra
            /// pair before the last single mapping.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                var persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                var terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5)));
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0,5))] = terminal.TerminalIdentifier;
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5)));
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50,5))] = terminal.TerminalIdentifier;
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15)));
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0,45))] = terminal.TerminalIdentifier;
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15)));
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50,45))] = terminal.TerminalIdentifier;
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25)));
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0,15))] = terminal.TerminalIdentifier;
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35)));
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0,25))] = terminal.TerminalIdentifier;
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45)));
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0,35))] = terminal.TerminalIdentifier;

                // wire together merged clusters
                var mergedCluster0 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0)));
                List<Int32> mergedClusterTerminals0 = new List<Int32>()
                {
                    DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0)), // timeout
                    DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 0)), // error in
                };
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, mergedClusterTerminals0, InstrumentUse, mergedCluster0);
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 0)));
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35,0))] = terminal.TerminalIdentifier;
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(35, 0)));
                // This is the only extra pair in this class: the new terminal at (35,0) fills the
                // slot for old hotspot (50,35). Without this line, that old position stays
                // unmapped.
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50,35))] = terminal.TerminalIdentifier;
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 50)));
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15,50))] = terminal.TerminalIdentifier;

                // wire together merged clusters
                var mergedCluster1 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(35, 50)));
                List<Int32> mergedClusterTerminals1 = new List<Int32>()
                {
                    DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15)), // error out
                    DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 25)), // error in (no error)
                };
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, mergedClusterTerminals1, InstrumentUse, mergedCluster1);

                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }

        internal partial class CreateChannelTEDSAIPositionRVDTNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Forwards the context and the old node to the base class with no extra setup.
            /// </summary>
            public CreateChannelTEDSAIPositionRVDTNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Adds the node to the virtual instrument and points it at the RVDT .gvi.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName(@"DAQmx Create Channel (TEDS-AI-Position-RVDT).gvi");
                return methodCall;
            }
        }
    }
}
