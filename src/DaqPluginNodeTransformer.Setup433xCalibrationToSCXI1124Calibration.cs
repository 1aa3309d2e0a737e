/*
 * Converts classic DAQmx calibration-setup nodes into method calls on matching "DAQmx Setup ...
 * Calibration.gvi" targets, with one resolution class per module family. Each resolution builds
 * its new node in CreateMethodCall. ConfigureMethodCallAsync then reads terminal identifiers from
 * the node's terminals by hotspot position and stores them in a slot list indexed by
 * DAQmxConversionHelpers.GetTerminalIndex. That list is wrapped in a PersistedNameTerminalMapper
 * and registered with Context.TerminalMapping for InstrumentUse. Several hotspots are stored under
 * another position's slot, so the positional layout shifts during conversion.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;

namespace NationalInstruments.DAQmx.Conversion
{
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        internal partial class Setup433xCalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Collects six terminal identifiers by hotspot and registers the mapping. The node's
            /// terminals must already exist when this runs, because each lookup reads
            /// TerminalIdentifier straight from the match. If no terminal sits at a requested
            /// hotspot, FirstOrDefault yields null and that read throws a NullReferenceException.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall nodeToConvert = MethodCall;
                // The list starts with DAQmxTerminalCount null entries so the indexer can assign
                // any slot directly without growing the list. Slots that no line below writes stay
                // null in the list handed to the mapper.
                List<string> terminalNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                string currentTerminalName;

                // The top-row pair (0,5) and (50,5) use their own positions as slot indexes, so
                // these terminals keep their place.
                currentTerminalName = nodeToConvert.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 5))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 5))] = currentTerminalName;
                currentTerminalName = nodeToConvert.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(50, 5))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50, 5))] = currentTerminalName;
                // From here the source hotspot and the slot position differ. The terminal found at
                // (0,15) is stored in the slot for (0,45), and the terminal at (50,15) goes to the
                // slot for (50,45).
                currentTerminalName = nodeToConvert.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 15))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 45))] = currentTerminalName;
                currentTerminalName = nodeToConvert.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(50, 15))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50, 45))] = currentTerminalName;
                // Left-column terminals shift up one row in slot terms: (0,25) fills the slot for
                // (0,15), and (0,35) fills the slot for (0,25). The (0,15) slot is written here,
                // not by the (0,15) hotspot. Changing one pair therefore means checking the others
                // so that two terminals do not collide in one slot.
                currentTerminalName = nodeToConvert.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 25))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 15))] = currentTerminalName;
                currentTerminalName = nodeToConvert.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 35))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 25))] = currentTerminalName;

                // The mapper is created only after every slot assignment above, so it receives the
                // full remapped list for this node.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, nodeToConvert, new PersistedNameTerminalMapper(terminalNames));
            }

        }

        /// <summary>
        /// Resolution for the SCXI 1102 calibration setup. CreateMethodCall picks the target, and
        /// ConfigureMethodCallAsync applies the same six-terminal remapping as the 433x resolution.
        /// </summary>
        internal class SetupSCXI1102CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public SetupSCXI1102CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates a new MocCommonMethodCall in the context's virtual instrument. It then
            /// points the node at the 1102 calibration-setup target, which
            /// GVIMethodCallTargetCreator turns into a qualified name.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall newNode = this.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                newNode.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Setup SCXI 1102 Calibration.gvi");
                return newNode;
            }
            /// <summary>
            /// Uses the same hotspot-to-slot table as the 433x resolution: (0,5) and (50,5)
            /// unchanged, (0,15) to (0,45), (50,15) to (50,45), (0,25) to (0,15), and (0,35) to
            /// (0,25). A hotspot with no terminal throws at its lookup.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall nodeToConvert = MethodCall;
                // Each unwritten slot stays null, exactly as in the other resolutions.
                List<string> terminalNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                string currentTerminalName;

                currentTerminalName = nodeToConvert.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 5))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 5))] = currentTerminalName;
                currentTerminalName = nodeToConvert.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(50, 5))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50, 5))] = currentTerminalName;
                currentTerminalName = nodeToConvert.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 15))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 45))] = currentTerminalName;
                currentTerminalName = nodeToConvert.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(50, 15))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50, 45))] = currentTerminalName;
                currentTerminalName = nodeToConvert.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 25))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 15))] = currentTerminalName;
                currentTerminalName = nodeToConvert.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 35))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 25))] = currentTerminalName;

                // Registration follows all six assignments, so the mapper sees the finished list.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, nodeToConvert, new PersistedNameTerminalMapper(terminalNames));
            }
        }

        /// <summary>
        /// Resolution for the SCXI 1104 calibration setup. It maps five terminals and leaves out
        /// the (0,35) hotspot that the 1102 and 1122 resolutions carry.
        /// </summary>
        internal class SetupSCXI1104CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public SetupSCXI1104CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            protected override MethodCall CreateMethodCall()
            {
                // Builds the node and sets its target to the 1104 calibration-setup .gvi by
                // qualified name.
                MocCommonMethodCall newNode = this.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                newNode.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Setup SCXI 1104 Calibration.gvi");
                return newNode;
            }
            /// <summary>
            /// Reads five hotspots instead of six, so a node here needs no terminal at (0,35).
            /// Every hotspot it does read must still be present, or the lookup throws.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall nodeToConvert = MethodCall;
                List<string> terminalNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                string currentTerminalName;

                currentTerminalName = nodeToConvert.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 5))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 5))] = currentTerminalName;
                currentTerminalName = nodeToConvert.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(50, 5))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50, 5))] = currentTerminalName;
                currentTerminalName = nodeToConvert.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 15))).TerminalIdentifier;
                // (0,15) and (50,15) land in the (0,45) and (50,45) slots, as in the other
                // resolutions.
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 45))] = currentTerminalName;
                currentTerminalName = nodeToConvert.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(50, 15))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50, 45))] = currentTerminalName;
                // Only (0,25) moves to the (0,15) slot here. The slot for (0,25) receives nothing
                // and stays null when the mapper is built.
                currentTerminalName = nodeToConvert.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 25))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 15))] = currentTerminalName;

                // Registers the five-entry mapping for this node against InstrumentUse.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, nodeToConvert, new PersistedNameTerminalMapper(terminalNames));
            }
        }

        /// <summary>
        /// Resolution for the SCXI 1112 calibration setup, using the same five-terminal layout as
        /// the 1104 resolution.
        /// </summary>
        internal class SetupSCXI1112CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public SetupSCXI1112CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            protected override MethodCall CreateMethodCall()
            {
                // Creates the node in the current virtual instrument and aims it at the 1112
                // calibration-setup target.
                MocCommonMethodCall newNode = this.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                newNode.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Setup SCXI 1112 Calibration.gvi");
                return newNode;
            }
            /// <summary>
            /// Maps (0,5) and (50,5) to themselves, (0,15) and (50,15) to the (0,45) and (50,45)
            /// slots, and (0,25) to the (0,15) slot. No (0,35) lookup is made.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall nodeToConvert = MethodCall;
                List<string> terminalNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                string currentTerminalName;

                currentTerminalName = nodeToConvert.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 5))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 5))] = currentTerminalName;
                currentTerminalName = nodeToConvert.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(50, 5))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50, 5))] = currentTerminalName;
                currentTerminalName = nodeToConvert.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 15))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 45))] = currentTerminalName;
                currentTerminalName = nodeToConvert.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(50, 15))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50, 45))] = currentTerminalName;
                currentTerminalName = nodeToConvert.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 25))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 15))] = currentTerminalName;

                // The mapping is created once all five slots are filled.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, nodeToConvert, new PersistedNameTerminalMapper(terminalNames));
            }
        }

        /// <summary>
        /// Resolution for the SCXI 1122 calibration setup, using the same six-terminal layout as
        /// the 1102 and 433x resolutions.
        /// </summary>
        internal class SetupSCXI1122CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public SetupSCXI1122CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            protected override MethodCall CreateMethodCall()
            {
                // Creates the node and sets its target to the 1122 calibration-setup .gvi.
                MocCommonMethodCall newNode = this.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                newNode.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Setup SCXI 1122 Calibration.gvi");
                return newNode;
            }
            /// <summary>
            /// Performs the six lookups in the same order as the 1102 resolution. The blank line
            /// separates the right-side shifts from the left-column shifts but changes nothing.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall nodeToConvert = MethodCall;
                List<string> terminalNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                string currentTerminalName;

                currentTerminalName = nodeToConvert.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 5))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 5))] = currentTerminalName;
                currentTerminalName = nodeToConvert.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(50, 5))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50, 5))] = currentTerminalName;
                currentTerminalName = nodeToConvert.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 15))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 45))] = currentTerminalName;
                currentTerminalName = nodeToConvert.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(50, 15))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50, 45))] = currentTerminalName;

                // Left-column shift: (0,25) goes to the (0,15) slot, and on the next pair (0,35)
                // goes to the (0,25) slot.
                currentTerminalName = nodeToConvert.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 25))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 15))] = currentTerminalName;
                currentTerminalName = nodeToConvert.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 35))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 25))] = currentTerminalName;

                // Registers the six-entry mapping for InstrumentUse after every assignment.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, nodeToConvert, new PersistedNameTerminalMapper(terminalNames));
            }
        }

        internal partial class SetupSCXI1124CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Constructor for the SCXI 1124 resolution. It passes the conversion context and the
            /// old node to the base class unchanged, as the sibling resolutions do.
            /// </summary>
            public SetupSCXI1124CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates a fresh node in the context's virtual instrument for the 1124 conversion.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall newNode = this.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Points the node at the 1124 calibration-setup target by qualified name,
                // following the same pattern as the other resolutions.
                newNode.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Setup SCXI 1124 Calibration.gvi");
                return newNode;
            }
        }
    }
}
