/*
 * Converts classic DAQmx calibration nodes into new-model method calls and carries their wire
 * connections over. Each nested resolution class handles one node kind. Its CreateMethodCall adds
 * a MocCommonMethodCall to the context's virtual instrument, aimed at a named .gvi. Its
 * ConfigureMethodCallAsync builds a list of terminal identifiers and registers it through
 * Context.TerminalMapping for the old InstrumentUse and the new call. Each identifier is found on
 * the new call by one hotspot and stored in the slot GetTerminalIndex gives for a second point,
 * which is often a different position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Core;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;

namespace NationalInstruments.DAQmx.Conversion
{
    public partial class DaqPluginNodeTransformer : NationalInstruments.Conversion.Classic.Converters.StandardVITransform
    {
        //AdjustSCXI1520
        internal partial class AdjustSCXI1520CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Collects identifiers for six positions and hands the list to the terminal mapping.
            /// There is no await, so the whole body runs synchronously and the returned task is
            /// already complete when the method returns.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = this.MethodCall;
                // The initializer adds sixteen nulls, so Count is 16 and every indexed write below
                // is in range only if GetTerminalIndex returns 0 to 15. The constructor argument
                // only sets capacity. Slots no pair writes stay null.
                List<string> terminals = new List<string>(DAQmxConversionHelpers.DAQmxTerminalCount) {null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null};
                string terminalName;
                
                // Each step takes the first terminal of the new method call whose hotspot equals
                // the given point. FirstOrDefault yields null when nothing matches, and reading
                // TerminalIdentifier then throws, so every listed hotspot has to exist on the
                // call.
                terminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0f, 5.0f))).TerminalIdentifier;
                // Here the lookup point and the slot point are the same, so the identifier lands
                // in the slot GetTerminalIndex computes for (0, 5). The next pair does the same
                // for (50, 5).
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0f, 5.0f))] = terminalName;

                terminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50.0f, 5.0f))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50.0f, 5.0f))] = terminalName;

                // From here the two points differ. The terminal found at hotspot (0, 15) is stored
                // in the slot for (0, 45), and the next pair moves (50, 15) to the slot for (50,
                // 45).
                terminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0f, 15.0f))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0f, 45.0f))] = terminalName;

                terminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50.0f, 15.0f))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50.0f, 45.0f))] = terminalName;

                // The left column is permuted: hotspot (0, 35) fills the slot for (0, 25), and (0,
                // 45) fills the slot for (0, 35). The six slot points are all distinct. If two
                // ever matched, the later write would silently replace the earlier identifier.
                terminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0f, 35.0f))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0f, 25.0f))] = terminalName;

                terminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0f, 45.0f))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0f, 35.0f))] = terminalName;

                // Registers the list for the old InstrumentUse and the new call. An identifier's
                // slot index, not the order of the writes, is what ties it to a position, and the
                // list is passed with its unused null slots included.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminals));
            }
        }

        //AdjustSCXI1521
        internal class AdjustSCXI1521CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Only forwards the conversion context and the old node to the base resolution. The
            /// class keeps no state of its own.
            /// </summary>
            public AdjustSCXI1521CalibrationNodeConverterMethodCallResolution(NationalInstruments.Conversion.Classic.Converters.BasicObjectConversionContext context, NationalInstruments.Conversion.Classic.Heap.InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates a MocCommonMethodCall node in the context's virtual instrument and sets its
            /// Target to a qualified name built from a .gvi file name, then returns that node.
            /// </summary>
            protected override NationalInstruments.SourceModel.MethodCall CreateMethodCall()
            {
                MocCommonMethodCall mocCommonMethodCall = base.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // This file name is the only thing that sets this CreateMethodCall apart from
                // those of the other resolutions here.
                mocCommonMethodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust SCXI 1521 Calibration.gvi");
                return mocCommonMethodCall;
            }

            /// <summary>
            /// Its six lookup-to-slot pairs match those of the SCXI 1520 and 153x resolutions
            /// exactly, so a mapping change in one leaves the others unchanged unless it is
            /// repeated there.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = this.MethodCall;
                // Sixteen nulls fix the list's Count. Only the six slots written below receive
                // identifiers.
                List<string> terminals = new List<string>(DAQmxConversionHelpers.DAQmxTerminalCount) {null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null};
                string terminalName;

                terminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0f, 5.0f))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0f, 5.0f))] = terminalName;

                terminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50.0f, 5.0f))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50.0f, 5.0f))] = terminalName;

                // Worked example: the terminal whose hotspot is (0, 15) has its identifier written
                // to the slot GetTerminalIndex returns for (0, 45), not to the slot for (0, 15).
                terminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0f, 15.0f))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0f, 45.0f))] = terminalName;

                terminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50.0f, 15.0f))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50.0f, 45.0f))] = terminalName;

                terminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0f, 35.0f))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0f, 25.0f))] = terminalName;

                terminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0f, 45.0f))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0f, 35.0f))] = terminalName;

                // Runs only after all six slots are written. Registering earlier would hand over a
                // list in which those positions were still null.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminals));
            }
        }

        //AdjustSCXI153x
        internal class AdjustSCXI153xCalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Same forwarding constructor as the other resolutions.
            /// </summary>
            public AdjustSCXI153xCalibrationNodeConverterMethodCallResolution(NationalInstruments.Conversion.Classic.Converters.BasicObjectConversionContext context, NationalInstruments.Conversion.Classic.Heap.InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Same construction as the other resolutions. Only the target name passed to
            /// CreateQualifiedName changes.
            /// </summary>
            protected override NationalInstruments.SourceModel.MethodCall CreateMethodCall()
            {
                MocCommonMethodCall mocCommonMethodCall = base.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                mocCommonMethodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust SCXI 153x Calibration.gvi");
                return mocCommonMethodCall;
            }

            /// <summary>
            /// Uses the same six pairs as the SCXI 1520 and 1521 resolutions: (0, 5) and (50, 5)
            /// keep their slots, and the other four move.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = this.MethodCall;
                // Sixteen null slots again, so positions that no pair fills stay null in the
                // registered list.
                List<string> terminals = new List<string>(DAQmxConversionHelpers.DAQmxTerminalCount) {null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null};
                
                string terminalName;
                terminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0f, 5.0f))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0f, 5.0f))] = terminalName;

                terminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50.0f, 5.0f))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50.0f, 5.0f))] = terminalName;

                terminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0f, 15.0f))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0f, 45.0f))] = terminalName;

                terminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50.0f, 15.0f))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50.0f, 45.0f))] = terminalName;

                terminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0f, 35.0f))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0f, 25.0f))] = terminalName;

                terminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0f, 45.0f))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0f, 35.0f))] = terminalName;

                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminals));
            }
        }

        //AdjustSCXI1540
        internal class AdjustSCXI1540CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Same forwarding constructor as the other resolutions.
            /// </summary>
            public AdjustSCXI1540CalibrationNodeConverterMethodCallResolution(NationalInstruments.Conversion.Classic.Converters.BasicObjectConversionContext context, NationalInstruments.Conversion.Classic.Heap.InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            protected override NationalInstruments.SourceModel.MethodCall CreateMethodCall()
            {
                MocCommonMethodCall mocCommonMethodCall = base.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                mocCommonMethodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust SCXI 1540 Calibration.gvi");
                return mocCommonMethodCall;
            }

            /// <summary>
            /// Fills seven slots, one more than the SCXI 1520, 1521 and 153x resolutions. The extra
            /// pair maps hotspot (0, 25) to the slot for (0, 15).
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = this.MethodCall;
                List<string> terminals = new List<string>(DAQmxConversionHelpers.DAQmxTerminalCount) {null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null};
                
                string terminalName;
                terminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0f, 5.0f))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0f, 5.0f))] = terminalName;

                terminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50.0f, 5.0f))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50.0f, 5.0f))] = terminalName;

                // As in the other SCXI resolutions, (0, 15) and (50, 15) go to the slots for (0,
                // 45) and (50, 45). This frees the (0, 15) slot for the pair below.
                terminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0f, 15.0f))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0f, 45.0f))] = terminalName;

                terminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50.0f, 15.0f))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50.0f, 45.0f))] = terminalName;

                // With this pair the left column from (0, 25) down moves up one step of 10: (0,
                // 25) to (0, 15), (0, 35) to (0, 25), (0, 45) to (0, 35). The (0, 15) terminal
                // itself wraps to the (0, 45) slot.
                terminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0f, 25.0f))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0f, 15.0f))] = terminalName;

                terminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0f, 35.0f))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0f, 25.0f))] = terminalName;

                // Last write before registration. Slots for (0, 15), (0, 25) and (0, 35) are each
                // written once, so no identifier overwrites another.
                terminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0f, 45.0f))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0f, 35.0f))] = terminalName;

                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminals));
            }
        }

        //Get9201CalibrationAdjustmentPoints Node
        internal class Get9201CalibrationAdjustmentPointsNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Same forwarding constructor as the other resolutions.
            /// </summary>
            public Get9201CalibrationAdjustmentPointsNodeConverterMethodCallResolution(NationalInstruments.Conversion.Classic.Converters.BasicObjectConversionContext context, NationalInstruments.Conversion.Classic.Heap.InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            protected override NationalInstruments.SourceModel.MethodCall CreateMethodCall()
            {
                MocCommonMethodCall mocCommonMethodCall = base.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                mocCommonMethodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Get 9201 Calibration Adjustment Points.gvi");
                return mocCommonMethodCall;
            }

            /// <summary>
            /// Fills five slots. Unlike the SCXI resolutions it has no left-column pairs below (0,
            /// 15), and it moves a right-column terminal instead.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = this.MethodCall;
                List<string> terminals = new List<string>(DAQmxConversionHelpers.DAQmxTerminalCount) {null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null};
                string terminalName;
                
                terminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0f, 5.0f))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0f, 5.0f))] = terminalName;

                terminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50.0f, 5.0f))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50.0f, 5.0f))] = terminalName;

                // As in the SCXI resolutions, (0, 15) and (50, 15) go to the slots for (0, 45) and
                // (50, 45).
                terminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0f, 15.0f))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0f, 45.0f))] = terminalName;

                terminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50.0f, 15.0f))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50.0f, 45.0f))] = terminalName;

                // The right-column terminal at hotspot (50, 25) takes the slot for (50, 15). The
                // previous pair left that slot free by moving the (50, 15) terminal to (50, 45).
                terminalName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50.0f, 25.0f))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50.0f, 15.0f))] = terminalName;

                // Registers the five-entry mapping. The slots for (0, 25) and (0, 35), filled in
                // the SCXI resolutions, stay null here.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminals));
            }
        }

        //Get9203CalibrationAdjustmentPoints Node
        internal partial class Get9203CalibrationAdjustmentPointsNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Same forwarding constructor as the other resolutions.
            /// </summary>
            public Get9203CalibrationAdjustmentPointsNodeConverterMethodCallResolution(NationalInstruments.Conversion.Classic.Converters.BasicObjectConversionContext context, NationalInstruments.Conversion.Classic.Heap.InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Same construction pattern as the other resolutions, differing only in the target
            /// name.
            /// </summary>
            protected override NationalInstruments.SourceModel.MethodCall CreateMethodCall()
            {
                MocCommonMethodCall mocCommonMethodCall = base.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                mocCommonMethodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Get 9203 Calibration Adjustment Points.gvi");
                return mocCommonMethodCall;
            }
        }
    }
}
