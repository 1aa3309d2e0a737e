/*
 * Converts classic DAQmx calibration-adjust nodes into method calls, with one nested resolution
 * class per node kind. The CreateMethodCall overrides add a MocCommonMethodCall to the context's
 * virtual instrument and target it at a named .gvi by qualified name. ConfigureMethodCallAsync
 * reads the created node back through MethodCall and finds its terminals by exact hotspot
 * position. It stores their identifiers in a fixed-length list whose slots come from
 * DAQmxConversionHelpers.GetTerminalIndex, then registers that list for the pair of old
 * InstrumentUse and new node. The method therefore expects MethodCall to already hold the created
 * node.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Core;
using NationalInstruments.Conversion.Classic;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;


namespace NationalInstruments.DAQmx.Conversion
{
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        internal partial class AdjustDSAAICalibrationWithGainAndCouplingNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Maps seven terminals. The two at y=5 keep their own slots, and (0,15) and (50,15) go
            /// to the slots for (0,45) and (50,45). The left hotspots (0,25), (0,35) and (0,45)
            /// each move ten units up, to the slots for (0,15), (0,25) and (0,35).
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var newNode = MethodCall;
                // Building the list from a string array gives it DAQmxTerminalCount null entries
                // up front. A List made with only a capacity would be empty, and the indexed
                // assignments below would throw ArgumentOutOfRangeException. Any slot that no line
                // assigns stays null.
                var terminalMappings = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                
                // FirstOrDefault returns null when no terminal sits exactly at the point, and
                // reading TerminalIdentifier would then throw NullReferenceException. Every
                // hotspot searched here must therefore exist on the created node.
                var terminal = newNode.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0, 5)))
                        .TerminalIdentifier;
                terminalMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminal;
                terminal = newNode.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50, 5)))
                        .TerminalIdentifier;
                terminalMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminal;
                terminal = newNode.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0, 15)))
                        .TerminalIdentifier;
                // The slot is computed from (0,45), not from the searched hotspot (0,15). The
                // terminal found at (0,15) lands at GetTerminalIndex(0,45), and the next pair does
                // the same on the right edge with (50,15) and (50,45).
                terminalMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminal;
                terminal = newNode.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50, 15)))
                        .TerminalIdentifier;
                terminalMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminal;
                terminal = newNode.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0, 25)))
                        .TerminalIdentifier;
                // From here the left edge shifts up by ten. Hotspot (0,25) fills the slot for
                // (0,15), (0,35) fills (0,25), and (0,45) fills (0,35).
                terminalMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = terminal;
                terminal = newNode.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0, 35)))
                        .TerminalIdentifier;
                terminalMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminal;
                terminal = newNode.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0, 45)))
                        .TerminalIdentifier;
                terminalMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = terminal;

                // Links the old InstrumentUse, cast to the heap Node type, to the new method call
                // through a PersistedNameTerminalMapper over the filled list. It has to come after
                // every slot assignment above.
                this.Context.TerminalMapping.CreateTerminalMappingForNode(
                    (NationalInstruments.Conversion.Classic.Heap.Node)InstrumentUse,
                    (NationalInstruments.SourceModel.Node)newNode,
                    (INodeTerminalMapper)new PersistedNameTerminalMapper(terminalMappings)); 
            }
        }

        /// <summary>
        /// Resolution for the DSA AO calibration node. It uses the same seven-terminal layout as
        /// the AI class, plus three terminals with y of 0 or 50 that keep their own slots.
        /// </summary>
        internal class AdjustDSAAOCalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Only forwards the conversion context and the classic node being replaced to the base
            /// constructor.
            /// </summary>
            public AdjustDSAAOCalibrationNodeConverterMethodCallResolution(
              BasicObjectConversionContext context,
              InstrumentUse oldNode)
              : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the replacement node inside the virtual instrument under conversion and
            /// points it at the DSA AO calibration .gvi. The cast matches the return type the base
            /// override declares.
            /// </summary>
            protected override NationalInstruments.SourceModel.MethodCall CreateMethodCall()
            {
                var mocCommonMethodCall = this.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                mocCommonMethodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust DSA AO Calibration.gvi");
                return (NationalInstruments.SourceModel.MethodCall)mocCommonMethodCall;
            }

            public override async Task ConfigureMethodCallAsync()
            {
                // The hotspot-to-slot pairs below repeat those of the AI class exactly for the
                // first seven terminals. Changing one class's layout does not change the others,
                // because each class keeps its own copy.
                var newNode = MethodCall;
                var terminalMappings = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                var terminal = newNode.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0, 5)))
                        .TerminalIdentifier;

                terminalMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminal;
                terminal = newNode.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50, 5)))
                        .TerminalIdentifier;
                terminalMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminal;
                terminal = newNode.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0, 15)))
                        .TerminalIdentifier;
                // Same swap as in the AI class: the terminal at hotspot (0,15) is stored in the
                // slot for (0,45), and (50,15) goes to (50,45) next.
                terminalMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminal;
                terminal = newNode.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50, 15)))
                        .TerminalIdentifier;
                terminalMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminal;
                terminal = newNode.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0, 25)))
                        .TerminalIdentifier;
                // The left edge shifts up by ten again: (0,25), (0,35) and (0,45) fill the slots
                // for (0,15), (0,25) and (0,35).
                terminalMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = terminal;
                terminal = newNode.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0, 35)))
                        .TerminalIdentifier;
                terminalMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminal;
                terminal = newNode.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0, 45)))
                        .TerminalIdentifier;
                terminalMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = terminal;
                // Hotspots (15,0), (25,0) and (15,50) each map to the slot for the same point,
                // unlike the shifted left-edge group above.
                terminal = newNode.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(15, 0)))
                        .TerminalIdentifier;
                terminalMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] = terminal;
                terminal = newNode.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(25, 0)))
                        .TerminalIdentifier;
                terminalMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 0))] = terminal;
                terminal = newNode.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(15, 50)))
                        .TerminalIdentifier;
                terminalMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 50))] = terminal;
                
                // Registers the ten-entry mapping for the old and new node pair, after all slots
                // have been set.
                this.Context.TerminalMapping.CreateTerminalMappingForNode(
                    (NationalInstruments.Conversion.Classic.Heap.Node)InstrumentUse,
                    (NationalInstruments.SourceModel.Node)newNode,
                    (INodeTerminalMapper)new PersistedNameTerminalMapper(terminalMappings)); 
            }
        }

        /// <summary>
        /// Resolution for the DSA AO timebase calibration node, which maps six terminals.
        /// </summary>
        internal class AdjustDSAAOTimebaseCalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public AdjustDSAAOTimebaseCalibrationNodeConverterMethodCallResolution(
                BasicObjectConversionContext context,
                InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Same creation pattern as the other classes; only the qualified .gvi name differs.
            /// </summary>
            protected override NationalInstruments.SourceModel.MethodCall CreateMethodCall()
            {
                var mocCommonMethodCall = this.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                mocCommonMethodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust DSA AO Timebase Calibration.gvi");
                return (NationalInstruments.SourceModel.MethodCall)mocCommonMethodCall;
            }

            public override async Task ConfigureMethodCallAsync()
            {
                // Layout: (0,5), (50,5) and (0,25) keep their slots, and (0,15) and (50,15) go to
                // the slots for (0,45) and (50,45). (50,25) moves into the right-hand slot for
                // (50,15), which nothing else fills.
                var newNode = MethodCall;
                var terminalMappings = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                
                var terminal = newNode.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0, 5)))
                        .TerminalIdentifier;
                terminalMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminal;
                terminal = newNode.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50, 5)))
                        .TerminalIdentifier;
                terminalMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminal;
                terminal = newNode.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0, 15)))
                        .TerminalIdentifier;
                terminalMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminal;
                terminal = newNode.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50, 15)))
                        .TerminalIdentifier;
                terminalMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminal;
                terminal = newNode.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0, 25)))
                        .TerminalIdentifier;
                // Unlike the calibration classes, (0,25) stays in its own slot here. No line
                // writes GetTerminalIndex(0,15), so that slot stays null.
                terminalMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminal;
                terminal = newNode.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50, 25)))
                        .TerminalIdentifier;
                // Worked case: the terminal found at hotspot (50,25) is written to
                // GetTerminalIndex(50,15), while the one found at (50,15) was already written to
                // GetTerminalIndex(50,45).
                terminalMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = terminal;

                this.Context.TerminalMapping.CreateTerminalMappingForNode(
                (NationalInstruments.Conversion.Classic.Heap.Node)InstrumentUse,
                (NationalInstruments.SourceModel.Node)newNode,
                (INodeTerminalMapper)new PersistedNameTerminalMapper(terminalMappings)); 
            }
        }

        /// <summary>
        /// Resolution for the DSA timebase calibration node, which maps five terminals.
        /// </summary>
        internal class AdjustDSATimebaseCalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public AdjustDSATimebaseCalibrationNodeConverterMethodCallResolution(
                BasicObjectConversionContext context,
                InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Targets the DSA timebase calibration .gvi.
            /// </summary>
            protected override NationalInstruments.SourceModel.MethodCall CreateMethodCall()
            {
                var mocCommonMethodCall = this.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                mocCommonMethodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust DSA Timebase Calibration.gvi");
                return (NationalInstruments.SourceModel.MethodCall)mocCommonMethodCall;
            }

            public override async Task ConfigureMethodCallAsync()
            {
                // Layout: (0,5), (50,5) and (0,25) keep their slots, and (0,15) and (50,15) go to
                // the slots for (0,45) and (50,45). The slots for (0,15) and (50,15) receive
                // nothing and stay null.
                var newNode = MethodCall;
                var terminalMappings = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                var terminal = newNode.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0, 5)))
                        .TerminalIdentifier;

                terminalMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminal;
                terminal = newNode.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50, 5)))
                        .TerminalIdentifier;
                terminalMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminal;
                terminal = newNode.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0, 15)))
                        .TerminalIdentifier;
                terminalMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminal;
                terminal = newNode.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50, 15)))
                        .TerminalIdentifier;
                terminalMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminal;
                terminal = newNode.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0, 25)))
                        .TerminalIdentifier;
                terminalMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminal;

                // Registers the five filled slots; every other entry in the list is null.
                this.Context.TerminalMapping.CreateTerminalMappingForNode(
                (NationalInstruments.Conversion.Classic.Heap.Node)InstrumentUse,
                (NationalInstruments.SourceModel.Node)newNode,
                (INodeTerminalMapper)new PersistedNameTerminalMapper(terminalMappings)); 
            }
        }

        /// <summary>
        /// Resolution for the 11601 calibration node. Its layout matches the AI class but stops
        /// before hotspot (0,45), so six terminals are mapped.
        /// </summary>
        internal class Adjust11601CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public Adjust11601CalibrationNodeConverterMethodCallResolution(
                BasicObjectConversionContext context,
                InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Targets the 11601 calibration .gvi.
            /// </summary>
            protected override NationalInstruments.SourceModel.MethodCall CreateMethodCall()
            {
                var mocCommonMethodCall = this.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                mocCommonMethodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust 11601 Calibration.gvi");
                return (NationalInstruments.SourceModel.MethodCall)mocCommonMethodCall;
            }

            public override async Task ConfigureMethodCallAsync()
            {
                // Layout: (0,5) and (50,5) keep their slots, and (0,15) and (50,15) go to (0,45)
                // and (50,45). (0,25) and (0,35) fill the slots for (0,15) and (0,25).
                var newNode = MethodCall;
                var terminalMappings = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                var terminal = newNode.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0, 5)))
                        .TerminalIdentifier;
                terminalMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminal;
                terminal = newNode.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50, 5)))
                        .TerminalIdentifier;
                terminalMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminal;
                terminal = newNode.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0, 15)))
                        .TerminalIdentifier;
                terminalMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminal;
                terminal = newNode.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50, 15)))
                        .TerminalIdentifier;
                terminalMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminal;
                terminal = newNode.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0, 25)))
                        .TerminalIdentifier;
                // No hotspot (0,45) is searched here, so the slot for (0,35) stays null, unlike in
                // the AI and AO classes.
                terminalMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = terminal;
                terminal = newNode.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0, 35)))
                        .TerminalIdentifier;
                terminalMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminal;
                
                // Registers the mapping once all six slots are set.
                this.Context.TerminalMapping.CreateTerminalMappingForNode(
                    (NationalInstruments.Conversion.Classic.Heap.Node)InstrumentUse,
                    (NationalInstruments.SourceModel.Node)newNode,
                    (INodeTerminalMapper)new PersistedNameTerminalMapper(terminalMappings)); 
            }
        }

        internal partial class Adjust11603CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Only forwards the conversion context and the classic node being replaced to the base
            /// constructor.
            /// </summary>
            public Adjust11603CalibrationNodeConverterMethodCallResolution(
                 BasicObjectConversionContext context,
                 InstrumentUse oldNode)
                 : base(context, oldNode)
            {
            }
        }
    }
}
