/*
 * Converts old DAQmx timing, terminal-routing and cDAQ sync nodes into new method calls, with one
 * resolution class per node kind. Each class's CreateMethodCall creates a MocCommonMethodCall on
 * the context's virtual instrument and points it at a .gvi target by qualified name.
 * ConfigureMethodCallAsync reads that node back through the inherited MethodCall property and
 * walks its Terminals, so it expects the node to be created already. It fills a 16-slot list in
 * which each slot, chosen by an old hotspot position, holds the identifier of the new terminal at
 * the position that connection moved to. It then registers that list with the context's terminal
 * mapping for the old InstrumentUse.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using Classic = NationalInstruments.Conversion.Classic;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Core;
using NationalInstruments.SourceModel;
using NationalInstruments.VI.SourceModel;
using NationalInstruments.MocCommon.SourceModel;

namespace NationalInstruments.DAQmx.Conversion
{
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        internal partial class CreateTimingSourceDigitalEdgeUsingCounterNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Builds the old-to-new terminal table for the counter-based digital edge timing
            /// source. The left column moves down one 10-unit step: old (0,15) goes to new (0,25),
            /// (0,25) to (0,35) and (0,35) to (0,45). Old (0,45) wraps to new (0,15). On the right,
            /// old (50,45) wraps to new (50,15) and old (50,15) goes to (50,25). Top (15,0) and
            /// bottom (15,50) stay where they are.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                // Reads the inherited property once, so every lookup below works on the same node.
                var methodCall = MethodCall;
                // The initializer adds exactly 16 nulls, so Count is 16 whatever
                // DAQmxTerminalCount is, and the constant only sets capacity. Each index
                // GetTerminalIndex returns below must be 0 to 15, or the list indexer throws
                // ArgumentOutOfRangeException. Slots that are never assigned stay null.
                List<string> terminalMappings = new List<string>(DAQmxConversionHelpers.DAQmxTerminalCount)
                {
                    null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null
                };
                // Each pair of lines first finds the new node's terminal whose hotspot equals the
                // point exactly, then stores its identifier in the slot for the old point. Here
                // the new (0,15) terminal fills the old (0,45) slot. If no terminal sits at the
                // point, FirstOrDefault returns null and the TerminalIdentifier access throws
                // NullReferenceException, so the target must have a terminal at every point looked
                // up.
                var terminalIdentifier0_15 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 15f))).TerminalIdentifier;
                terminalMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 45f))] = terminalIdentifier0_15;
                // The right side wraps the same way as the left: the new (50,15) terminal fills
                // the old (50,45) slot.
                var terminalIdentifier50_15 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50f, 15f))).TerminalIdentifier;
                terminalMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 45f))] = terminalIdentifier50_15;
                // The shift starts here: the new (0,25) terminal fills the old (0,15) slot, one
                // step lower than before.
                var terminalIdentifier0_25 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 25f))).TerminalIdentifier;
                terminalMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 15f))] = terminalIdentifier0_25;
                var terminalIdentifier0_35 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 35f))).TerminalIdentifier;
                terminalMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 25f))] = terminalIdentifier0_35;
                var terminalIdentifier0_45 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 45f))).TerminalIdentifier;
                terminalMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 35f))] = terminalIdentifier0_45;
                // Top (15,0) does not move, so the lookup point and the slot point are the same.
                var terminalIdentifier15_0 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15f, 0f))).TerminalIdentifier;
                terminalMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15f, 0f))] = terminalIdentifier15_0;
                // Bottom (15,50) also maps to itself. Of the resolutions here, only this one maps
                // a bottom terminal.
                var terminalIdentifier15_50 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15f, 50f))).TerminalIdentifier;
                terminalMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15f, 50f))] = terminalIdentifier15_50;
                // Together with the (50,15) lookup above, this moves both right-side terminals:
                // new (50,25) takes the old (50,15) slot.
                var terminalIdentifier50_25 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50f, 25f))).TerminalIdentifier;
                terminalMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 15f))] = terminalIdentifier50_25;
                // Registers the finished table for the old node and its replacement. The mapper
                // gets the list as built, so each slot's position decides which old terminal its
                // identifier stands in for.
                this.Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalMappings));
            }
        }
        /// <summary>
        /// Replaces the frequency timing source node. Its table is the same as the digital edge one
        /// except that it leaves out the bottom (15,50) terminal, so that slot stays null.
        /// </summary>
        internal class CreateTimingSourceFrequencyNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Only passes the conversion context and old node to the base class, where
            /// ConfigureMethodCallAsync reads them back as Context and InstrumentUse.
            /// </summary>
            public CreateTimingSourceFrequencyNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }
            /// <summary>
            /// The terminals that ConfigureMethodCallAsync looks up belong to the node created
            /// here, so changing the target also changes which hotspots exist.
            /// </summary>
            protected override NationalInstruments.SourceModel.MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Create Timing Source (Frequency).gvi");
                return methodCall;
            }
            /// <summary>
            /// Maps old (0,45) to new (0,15), old (0,15) to (0,25), old (0,25) to (0,35), old
            /// (0,35) to (0,45), old (50,45) to (50,15), old (50,15) to (50,25), and keeps (15,0)
            /// in place.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                // Same fixed 16 null slots. Old positions with no entry below stay null.
                List<string> terminalMappings = new List<string>(DAQmxConversionHelpers.DAQmxTerminalCount)
                {
                    null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null
                };
                // The bottom-left wrap comes first: the new (0,15) terminal fills the old (0,45)
                // slot.
                var terminalIdentifier0_15 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 15f))).TerminalIdentifier;
                terminalMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 45f))] = terminalIdentifier0_15;
                var terminalIdentifier50_15 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50f, 15f))).TerminalIdentifier;
                terminalMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 45f))] = terminalIdentifier50_15;
                var terminalIdentifier0_25 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 25f))).TerminalIdentifier;
                terminalMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 15f))] = terminalIdentifier0_25;
                var terminalIdentifier0_35 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 35f))).TerminalIdentifier;
                // As with the left-side shift used elsewhere in this file, old (0,25) moves to
                // new (0,35) and old (0,35) moves to new (0,45).
                terminalMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 25f))] = terminalIdentifier0_35;
                var terminalIdentifier0_45 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 45f))).TerminalIdentifier;
                terminalMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 35f))] = terminalIdentifier0_45;
                // Top (15,0) keeps its place.
                var terminalIdentifier15_0 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15f, 0f))).TerminalIdentifier;
                terminalMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15f, 0f))] = terminalIdentifier15_0;
                // Completes the right-side move: new (50,25) fills the old (50,15) slot.
                var terminalIdentifier50_25 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50f, 25f))).TerminalIdentifier;
                terminalMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 15f))] = terminalIdentifier50_25;
                this.Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalMappings));
            }
        }
        /// <summary>
        /// Replaces the connect-terminals node. Only the left column and the bottom-right terminal
        /// are mapped: old (0,15), (0,25) and (0,35) each move down one step, old (0,45) wraps to
        /// new (0,15), and old (50,45) wraps to new (50,15). All other slots stay null.
        /// </summary>
        internal class ConnectTerminalsNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public ConnectTerminalsNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }
            /// <summary>
            /// Targets the connect-terminals .gvi, whose hotspots must include every point the
            /// table looks up.
            /// </summary>
            protected override NationalInstruments.SourceModel.MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Connect Terminals.gvi");
                return methodCall;
            }
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                List<string> terminalMappings = new List<string>(DAQmxConversionHelpers.DAQmxTerminalCount)
                {
                    null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null
                };
                // Bottom-left wrap: new (0,15) fills the old (0,45) slot.
                var terminalIdentifier0_15 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 15f))).TerminalIdentifier;
                terminalMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 45f))] = terminalIdentifier0_15;
                // Bottom-right wrap: new (50,15) fills the old (50,45) slot. No terminal is looked
                // up at (50,25) here.
                var terminalIdentifier50_15 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50f, 15f))).TerminalIdentifier;
                terminalMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 45f))] = terminalIdentifier50_15;
                var terminalIdentifier0_25 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 25f))).TerminalIdentifier;
                terminalMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 15f))] = terminalIdentifier0_25;
                var terminalIdentifier0_35 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 35f))).TerminalIdentifier;
                terminalMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 25f))] = terminalIdentifier0_35;
                // Last step of the left-column shift: new (0,45) fills the old (0,35) slot.
                var terminalIdentifier0_45 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 45f))).TerminalIdentifier;
                terminalMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 35f))] = terminalIdentifier0_45;
                this.Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalMappings));
            }
        }
        /// <summary>
        /// Replaces the disconnect-terminals node. It maps the same terminals as connect, except
        /// that the shift stops at old (0,25) to new (0,35), so the old (0,35) slot stays null.
        /// </summary>
        internal class DisconnectTerminalsNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public DisconnectTerminalsNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }
            /// <summary>
            /// Targets the disconnect-terminals .gvi, which has no terminal at (0,45) to look up.
            /// </summary>
            protected override NationalInstruments.SourceModel.MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Disconnect Terminals.gvi");
                return methodCall;
            }
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                List<string> terminalMappings = new List<string>(DAQmxConversionHelpers.DAQmxTerminalCount)
                {
                    null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null
                };
                var terminalIdentifier0_15 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 15f))).TerminalIdentifier;
                terminalMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 45f))] = terminalIdentifier0_15;
                var terminalIdentifier50_15 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50f, 15f))).TerminalIdentifier;
                terminalMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 45f))] = terminalIdentifier50_15;
                var terminalIdentifier0_25 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 25f))).TerminalIdentifier;
                terminalMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 15f))] = terminalIdentifier0_25;
                // Last mapping for this node: new (0,35) fills the old (0,25) slot.
                var terminalIdentifier0_35 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 35f))).TerminalIdentifier;
                terminalMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 25f))] = terminalIdentifier0_35;
                this.Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalMappings));
            }
        }
        /// <summary>
        /// Replaces the tristate-output node with three mappings: the left and right wraps from old
        /// (0,45) and (50,45) to new (0,15) and (50,15), and (0,25), which keeps its place.
        /// </summary>
        internal class TristateOutputTerminalNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public TristateOutputTerminalNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }
            /// <summary>
            /// Targets the tristate output .gvi, which needs terminals at (0,15), (50,15) and
            /// (0,25).
            /// </summary>
            protected override NationalInstruments.SourceModel.MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Tristate Output Terminal.gvi");
                return methodCall;
            }
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                List<string> terminalMappings = new List<string>(DAQmxConversionHelpers.DAQmxTerminalCount)
                {
                    null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null
                };
                var terminalIdentifier0_15 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 15f))).TerminalIdentifier;
                terminalMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 45f))] = terminalIdentifier0_15;
                var terminalIdentifier50_15 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50f, 15f))).TerminalIdentifier;
                terminalMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 45f))] = terminalIdentifier50_15;
                // Unlike the shifted left column in the other resolutions, the lookup point and
                // slot point are both (0,25), so this terminal does not move.
                var terminalIdentifier0_25 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 25f))).TerminalIdentifier;
                terminalMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 25f))] = terminalIdentifier0_25;
                this.Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalMappings));
            }
        }
        /// <summary>
        /// Replaces the add-cDAQ-sync-connection node. It maps old (0,45) to new (0,15), old
        /// (50,45) to new (50,15), and old (0,5) to new (0,25).
        /// </summary>
        internal class AddCDAQSyncConnectionNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public AddCDAQSyncConnectionNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }
            /// <summary>
            /// Targets the add cDAQ sync connection .gvi.
            /// </summary>
            protected override NationalInstruments.SourceModel.MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Add cDAQ Sync Connection.gvi");
                return methodCall;
            }
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                List<string> terminalMappings = new List<string>(DAQmxConversionHelpers.DAQmxTerminalCount)
                {
                    null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null
                };
                var terminalIdentifier0_15 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 15f))).TerminalIdentifier;
                terminalMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 45f))] = terminalIdentifier0_15;
                var terminalIdentifier50_15 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50f, 15f))).TerminalIdentifier;
                terminalMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 45f))] = terminalIdentifier50_15;
                var terminalIdentifier0_25 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 25f))).TerminalIdentifier;
                // Old (0,5) moves two steps down to new (0,25). It is the only slot filled from an
                // old (0,5) position here.
                terminalMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 5f))] = terminalIdentifier0_25;
                // Registers the three-entry table. Every other slot is passed to the mapper as
                // null.
                this.Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalMappings));
            }
        }
        internal partial class RemoveCDAQSyncConnectionNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Only passes the conversion context and old node to the base class.
            /// </summary>
            public RemoveCDAQSyncConnectionNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }
            /// <summary>
            /// Creates the replacement node and targets the remove cDAQ sync connection .gvi by
            /// qualified name.
            /// </summary>
            protected override NationalInstruments.SourceModel.MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Remove cDAQ Sync Connection.gvi");
                return methodCall;
            }
        }
    }
}
