/*
 * Converts classic DAQmx calibration-adjust nodes into method calls on the new diagram, one
 * resolution class per device variant. Each CreateMethodCall shown adds a MocCommonMethodCall to
 * the context's virtual instrument and points it at a named .gvi. Each ConfigureMethodCallAsync
 * shown fills a fixed-size list of terminal identifiers from the call's terminals. The slot index
 * comes from one connector position, and the identifier comes from the call's terminal at another
 * position. It then registers that list with the context's terminal mapping, so wires on the old
 * InstrumentUse can be matched to the new call's terminals. Variants differ only in the target
 * .gvi and in how the lower connector positions line up.
 */
using NationalInstruments.Conversion;
using NationalInstruments.Conversion.Classic;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Core;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;

namespace NationalInstruments.DAQmx.Conversion
{
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        internal partial class Adjust4353CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <inheritdoc/>
            public async override Task ConfigureMethodCallAsync()
            {
                // The list has one slot per DAQmx terminal and starts as all nulls; any slot not
                // assigned below stays null in the mapper.
                var terminals = new List<string>(Enumerable.Repeat<string>(null, DAQmxConversionHelpers.DAQmxTerminalCount));

                // Kept in a local because each lookup below reads the same call's terminals.
                MethodCall methodCall = MethodCall;

                // Each assignment takes the slot from the point passed to GetTerminalIndex and the
                // identifier from the call's terminal whose hotspot equals the second point. Every
                // lookup hotspot must exist on the call: if FirstOrDefault finds none it yields
                // null, and reading TerminalIdentifier then throws.
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                // The top row maps to the same positions, but from here the rows shift. The call's
                // terminals at y=15 fill the slots for y=45 on both sides.
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                // The call's left terminal at y=25 goes into the slot for (0,15), and the one at
                // y=35 goes into the slot for (0,25). No slot for (0,35) is filled, so it stays
                // null.
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;

                // Registration happens only after the list is complete, because the mapper is
                // built from the list as it stands at this point.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminals));
            }
        }

        /// <summary>
        /// Targets the 4357 calibration .gvi and uses the same six-terminal layout as the 4353
        /// variant above.
        /// </summary>
        internal class Adjust4357CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public Adjust4357CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            protected override MethodCall CreateMethodCall()
            {
                // The node is created inside the context's virtual instrument, so the call belongs
                // to the diagram being built.
                MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The target is a qualified name made from the .gvi file name. Changing this
                // string changes which routine the converted node calls.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust 4357 Calibration.gvi");
                return methodCall;
            }

            /// <inheritdoc/>
            public async override Task ConfigureMethodCallAsync()
            {
                // Same null-filled list as the other variants, sized by DAQmxTerminalCount.
                var terminals = new List<string>(Enumerable.Repeat<string>(null, DAQmxConversionHelpers.DAQmxTerminalCount));
                
                MethodCall methodCall = MethodCall;

                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                // The y=15 terminals on the call go into the slots for y=45 on the left and right.
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                // As in the 4353 variant, the left terminals at y=25 and y=35 fill the slots for
                // (0,15) and (0,25).
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;

                // Ties the old InstrumentUse to the new call through the filled list.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminals));
            }
        }

        /// <summary>
        /// Points at the SCXI 1102 .gvi. Its lower-left mapping differs from the 4353/4357 layout.
        /// </summary>
        internal class AdjustSCXI1102CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public AdjustSCXI1102CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            protected override MethodCall CreateMethodCall()
            {
                // Created the same way as the other variants. Only the target name below differs.
                MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust SCXI 1102 Calibration.gvi");
                return methodCall;
            }

            /// <inheritdoc/>
            public async override Task ConfigureMethodCallAsync()
            {
                var terminals = new List<string>(Enumerable.Repeat<string>(null, DAQmxConversionHelpers.DAQmxTerminalCount));

                MethodCall methodCall = MethodCall;

                // The top-row and y=15 lookups match the 4357 variant. The difference is in the
                // last two lines.
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                // Here the left terminal at y=35 fills the slot for (0,25), and the one at y=45
                // fills the slot for (0,35). The slot for (0,15) is left null, unlike the
                // 4353/4357 layout.
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;

                // The same registration step as the other variants, using this variant's slot
                // layout.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminals));
            }
        }

        /// <summary>
        /// Shares the SCXI 1102 terminal layout exactly. Only the target .gvi differs.
        /// </summary>
        internal class AdjustSCXI1104CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public AdjustSCXI1104CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Target name for the SCXI 1104 routine.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust SCXI 1104 Calibration.gvi");
                return methodCall;
            }

            /// <inheritdoc/>
            public async override Task ConfigureMethodCallAsync()
            {
                var terminals = new List<string>(Enumerable.Repeat<string>(null, DAQmxConversionHelpers.DAQmxTerminalCount));

                MethodCall methodCall = MethodCall;

                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                // The y=35 and y=45 left terminals fill the slots for (0,25) and (0,35), as in the
                // SCXI 1102 variant.
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;

                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminals));
            }
        }

        /// <summary>
        /// Another variant with the SCXI 1102 layout, targeting the SCXI 1112 .gvi.
        /// </summary>
        internal class AdjustSCXI1112CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public AdjustSCXI1112CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Target name for the SCXI 1112 routine.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust SCXI 1112 Calibration.gvi");
                return methodCall;
            }

            /// <inheritdoc/>
            public async override Task ConfigureMethodCallAsync()
            {
                var terminals = new List<string>(Enumerable.Repeat<string>(null, DAQmxConversionHelpers.DAQmxTerminalCount));

                MethodCall methodCall = MethodCall;

                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                // The call's terminal at (0,15) goes to the slot for (0,45), and the one at
                // (50,15) goes to the slot for (50,45).
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                // The slot for (0,15) stays null here, while slots (0,25) and (0,35) take the
                // terminals at y=35 and y=45.
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;

                // Completes the mapping for the SCXI 1112 call.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminals));
            }
        }

        internal partial class AdjustSCXI1122CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Passes the context and the old node to the base class. No other state is set here.
            /// </summary>
            public AdjustSCXI1122CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            protected override MethodCall CreateMethodCall()
            {
                // As in the other variants, the new call is a MocCommonMethodCall added to the
                // context's virtual instrument.
                MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Target name for the SCXI 1122 routine. The terminal layout for this class is not
                // set in this class body.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust SCXI 1122 Calibration.gvi");
                return methodCall;
            }
        }
    }
}
