/*
 * Converts DAQmx SCXI calibration-adjust nodes into method calls on the new diagram, with one
 * resolution class per node kind. Each CreateMethodCall shown adds a MocCommonMethodCall to the
 * context's virtual instrument and sets its target to a qualified .gvi name. Each
 * ConfigureMethodCallAsync reads the terminals of the resolution's MethodCall and builds a table
 * of terminal identifiers indexed by connector position. It then wraps that table in a
 * PersistedNameTerminalMapper and registers it with the context's terminal mapping for the
 * InstrumentUse. Five configuration bodies appear: four fill the same six slots, and the 1503
 * current one differs in two of them.
 */
using NationalInstruments.Conversion;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Core;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace NationalInstruments.DAQmx.Conversion
{
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        internal partial class AdjustSCXI1142CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Builds the terminal table for the 1142 node; the 1143, 1502 and 1503 classes below
            /// repeat these six assignments exactly.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = MethodCall;
                // The array has DAQmxTerminalCount slots and is indexed by GetTerminalIndex of a
                // connector point; any slot not assigned below stays null.
                string[] terminalMapping = new string[DAQmxConversionHelpers.DAQmxTerminalCount];
                // Finds the call's terminal whose Hotspot equals the point and stores its
                // TerminalIdentifier; that hotspot must exist, because FirstOrDefault gives null
                // on a miss and reading TerminalIdentifier from null throws.
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 5f))] = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 5f))).TerminalIdentifier;
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 5f))] = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 5f))).TerminalIdentifier;
                // From here the rows shift: slot (0,45) receives the terminal at hotspot (0,15),
                // and the next line gives slot (50,45) the one at (50,15).
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 45f))] = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 15f))).TerminalIdentifier;
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 45f))] = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 15f))).TerminalIdentifier;
                // Slot (0,25) takes hotspot (0,35) and slot (0,35) takes hotspot (0,45), so on the
                // left side only (0,5) maps to its own point.
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 25f))] = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 35f))).TerminalIdentifier;
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 35f))] = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 45f))).TerminalIdentifier;
                // The mapper is built from the finished array, so all six lookups must run before
                // this registration ties the InstrumentUse to the new call.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalMapping));
            }
        }

        internal class AdjustSCXI1143CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Passes the context and the old node straight to the base resolution; the constructor
            /// does no other work.
            /// </summary>
            public AdjustSCXI1143CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the replacement node for the 1143 kind and returns it with its target
            /// already set.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The qualified name built from the file name selects which .gvi the call runs.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust SCXI 1143 Calibration.gvi");
                return methodCall;
            }

            /// <summary>
            /// Uses the same slot-to-hotspot table as the 1142 resolution: (0,45)←(0,15),
            /// (50,45)←(50,15), (0,25)←(0,35), (0,35)←(0,45), and (0,5) and (50,5) unchanged.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = MethodCall;
                // Unfilled slots stay null in the array handed to the mapper.
                string[] terminalMapping = new string[DAQmxConversionHelpers.DAQmxTerminalCount];
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 5f))] = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 5f))).TerminalIdentifier;
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 5f))] = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 5f))).TerminalIdentifier;
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 45f))] = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 15f))).TerminalIdentifier;
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 45f))] = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 15f))).TerminalIdentifier;
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 25f))] = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 35f))).TerminalIdentifier;
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 35f))] = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 45f))).TerminalIdentifier;
                // Registers the finished table for this node and its call.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalMapping));
            }
        }

        internal class AdjustSCXI1502CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Forwards the conversion context and the old node to the base resolution.
            /// </summary>
            public AdjustSCXI1502CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the 1502 replacement node in the context's virtual instrument.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The .gvi file name chooses the subroutine this call invokes.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust SCXI 1502 Calibration.gvi");
                return methodCall;
            }

            /// <summary>
            /// Fills the same six slots from the same hotspots as the 1142 and 1143 tables.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = MethodCall;
                string[] terminalMapping = new string[DAQmxConversionHelpers.DAQmxTerminalCount];
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 5f))] = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 5f))).TerminalIdentifier;
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 5f))] = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 5f))).TerminalIdentifier;
                // Slot (0,45) again takes hotspot (0,15), and each hotspot looked up must exist on
                // the call.
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 45f))] = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 15f))).TerminalIdentifier;
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 45f))] = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 15f))).TerminalIdentifier;
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 25f))] = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 35f))).TerminalIdentifier;
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 35f))] = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 45f))).TerminalIdentifier;
                // Hands the completed array to the mapper and registers it for this node.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalMapping));
            }
        }

        internal class AdjustSCXI1503CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Forwards the context and old node to the base resolution.
            /// </summary>
            public AdjustSCXI1503CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the 1503 replacement node and sets its target before returning it.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust SCXI 1503 Calibration.gvi");
                return methodCall;
            }

            /// <summary>
            /// Uses the same table as the 1142, 1143 and 1502 resolutions.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = MethodCall;
                string[] terminalMapping = new string[DAQmxConversionHelpers.DAQmxTerminalCount];
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 5f))] = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 5f))).TerminalIdentifier;
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 5f))] = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 5f))).TerminalIdentifier;
                // As in those tables, the lower-row slots at y 45 take the terminals whose
                // hotspots are at y 15.
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 45f))] = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 15f))).TerminalIdentifier;
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 45f))] = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 15f))).TerminalIdentifier;
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 25f))] = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 35f))).TerminalIdentifier;
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 35f))] = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 45f))).TerminalIdentifier;
                // Registers the table once all six slots are filled.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalMapping));
            }
        }

        internal class AdjustSCXI1503CurrentCalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Forwards the context and old node to the base resolution.
            /// </summary>
            public AdjustSCXI1503CurrentCalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the node for the 1503 current adjustment, a separate .gvi from the plain
            /// 1503 one.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust SCXI 1503 Current Calibration.gvi");
                return methodCall;
            }

            /// <summary>
            /// Shares the first four assignments with the other tables but fills slot (0,15) rather
            /// than (0,35).
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = MethodCall;
                string[] terminalMapping = new string[DAQmxConversionHelpers.DAQmxTerminalCount];
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 5f))] = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 5f))).TerminalIdentifier;
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 5f))] = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 5f))).TerminalIdentifier;
                // The two lower-row slots at y 45 take the terminals at y 15, as in the other
                // tables.
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 45f))] = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 15f))).TerminalIdentifier;
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 45f))] = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 15f))).TerminalIdentifier;
                // Slot (0,15) takes hotspot (0,25); no other table shown fills this slot, and here
                // slot (0,35) stays null.
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 15f))] = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 25f))).TerminalIdentifier;
                // Slot (0,25) takes hotspot (0,35), the one assignment this table shares with the
                // others' last two.
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 25f))] = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 35f))).TerminalIdentifier;
                // Registers this table, which differs from the others in its last two slots.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalMapping));
            }
        }

        internal partial class AdjustSCXI1520CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Forwards the context and old node to the base resolution.
            /// </summary>
            public AdjustSCXI1520CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the 1520 replacement node and returns it with its target set.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The call's target is the 1520 calibration .gvi, named by qualified file name.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust SCXI 1520 Calibration.gvi");
                return methodCall;
            }
        }
    }
}
