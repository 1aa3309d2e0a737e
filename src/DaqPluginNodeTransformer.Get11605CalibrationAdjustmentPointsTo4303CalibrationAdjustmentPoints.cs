/*
 * Converts classic DAQmx nodes that read calibration adjustment points for several device models
 * into method calls on named .gvi targets in the converted virtual instrument. Seven nested
 * resolution classes derive from DAQmxMethodCallResolution and differ mainly in the target name
 * passed to GVIMethodCallTargetCreator.CreateQualifiedName. Their CreateMethodCall overrides add a
 * MocCommonMethodCall node through Context.VirtualInstrument and set its target. Where a
 * ConfigureMethodCallAsync override is present, it does three things: it reads the terminals of
 * the MethodCall property, finds five of them by hotspot, and writes their identifiers into a slot
 * array indexed by DAQmxConversionHelpers.GetTerminalIndex. It then hands that array to the
 * context's terminal mapping for the old InstrumentUse node.
 */
#region Using directives

using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Core;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;

#endregion

namespace NationalInstruments.DAQmx.Conversion
{
    /// <summary>
    /// Conversion transform for the node conversions.
    /// </summary>
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        #region Method Call

        internal partial class Get11605CalibrationAdjustmentPointsNodeConverterMethodCallResolution :
    DAQmxMethodCallResolution
        {
            /// <summary>
            /// Builds the replacement node for the old instrument use and sets only its target
            /// here. The terminal mapping between old and new node is registered separately, in
            /// ConfigureMethodCallAsync.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                // The node is created through the virtual instrument held by the conversion
                // context, not constructed standalone.
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The qualified name selects which .gvi the call invokes. This literal is the only
                // part of node creation that differs between the resolution classes in this file.
                methodCall.Target =
                    GVIMethodCallTargetCreator.CreateQualifiedName(@"DAQmx Get 11605 Calibration Adjustment Points.gvi");
                // The returned node has its target set but no terminal mapping yet.
                return methodCall;
            }

            /// <summary>
            /// Configures the method call as part of the conversion of the <see name="InstrumentUse"/>.</summary>
            public override async Task ConfigureMethodCallAsync()
            {
                // Copies the MethodCall property into a local so that all five terminal lookups
                // below read the same node.
                MethodCall methodCall = MethodCall;
                // Holds one slot per DAQmx terminal position,
                // DAQmxConversionHelpers.DAQmxTerminalCount in all. Slots this method never
                // assigns stay null, so only the five positions written below carry a terminal
                // name into the mapper.
                var inputAndOutputTerminalName = new string[DAQmxConversionHelpers.DAQmxTerminalCount];
                // Finds the first terminal whose Hotspot equals (0, 5). FirstOrDefault returns
                // null when none matches, and reading TerminalIdentifier then throws a
                // NullReferenceException. The target .gvi therefore has to expose a terminal at
                // every hotspot probed here.
                var terminalName = methodCall.Terminals.
                    FirstOrDefault(
                        t => t.Hotspot.Equals(new SMPoint(0, 5)))
                        .TerminalIdentifier;
                // The slot comes from GetTerminalIndex applied to the same point (0, 5), so the
                // identifier lands at whatever position that helper assigns to this hotspot.
                inputAndOutputTerminalName[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] =
                terminalName;

                // Repeats the lookup for the hotspot at (50, 5) and writes the result to the slot
                // GetTerminalIndex gives that same point.
                terminalName = methodCall.Terminals.
                    FirstOrDefault(
                        t => t.Hotspot.Equals(new SMPoint(50, 5)))
                        .TerminalIdentifier;
                inputAndOutputTerminalName[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] =
                terminalName;

                // From here on, the probed hotspot and the point passed to GetTerminalIndex
                // differ. The terminal found at (0, 15) is stored in the slot for (0, 45).
                terminalName = methodCall.Terminals.
                    FirstOrDefault(
                        t => t.Hotspot.Equals(new SMPoint(0, 15)))
                        .TerminalIdentifier;
                // The slot index is computed from (0, 45), not from the (0, 15) used in the lookup
                // just above.
                inputAndOutputTerminalName[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] =
                terminalName;

                // Likewise, the terminal found at (50, 15) is stored in the slot that
                // GetTerminalIndex returns for (50, 45).
                terminalName = methodCall.Terminals.
                    FirstOrDefault(
                        t => t.Hotspot.Equals(new SMPoint(50, 15)))
                        .TerminalIdentifier;
                // Changing either point here moves the (50, 15) terminal's name to a different
                // slot of the array the mapper receives.
                inputAndOutputTerminalName[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] =
                terminalName;

                // Looks up the terminal at (50, 25) and writes it to the slot for (50, 15). The
                // (50, 15) terminal itself went to the (50, 45) slot above, so the points handed
                // to GetTerminalIndex stay distinct across all five assignments.
                terminalName = methodCall.Terminals.
                    FirstOrDefault(
                        t => t.Hotspot.Equals(new SMPoint(50, 25)))
                        .TerminalIdentifier;
                // Because the array is built by position, the order of these five statements does
                // not affect the result as long as the indexes differ.
                inputAndOutputTerminalName[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] =
                terminalName;

                // Links the old InstrumentUse to the new method call, using a
                // PersistedNameTerminalMapper built from the filled slot array. This call comes
                // last so the mapper is constructed after all five identifiers have been written.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall,
                    new PersistedNameTerminalMapper(inputAndOutputTerminalName));
            }
        }

        /// <summary>
        /// Resolution for the 11613 variant. Apart from the .gvi name, its node creation and
        /// terminal configuration repeat the 11605 steps above hotspot by hotspot.
        /// </summary>
        internal class Get11613CalibrationAdjustmentPointsNodeConverterMethodCallResolution :
    DAQmxMethodCallResolution
        {
            /// <summary>
            /// Adds no state of its own; the conversion context and the old node go straight to the
            /// DAQmxMethodCallResolution constructor.
            /// </summary>
            public Get11613CalibrationAdjustmentPointsNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode) { }

            /// <summary>
            /// Adds a MocCommonMethodCall through the context's virtual instrument and points it at
            /// the 11613 .gvi by qualified name.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target =
                    GVIMethodCallTargetCreator.CreateQualifiedName(@"DAQmx Get 11613 Calibration Adjustment Points.gvi");
                return methodCall;
            }

            /// <summary>
            /// Configures the method call as part of the conversion of the <see name="InstrumentUse"/>.</summary>
            public override async Task ConfigureMethodCallAsync()
            {
                // The five hotspot probes and slot assignments that follow match the 11605 class
                // exactly, so the same precondition applies: a terminal must exist at each probed
                // point.
                MethodCall methodCall = MethodCall;
                var inputAndOutputTerminalName = new string[DAQmxConversionHelpers.DAQmxTerminalCount];
                var terminalName = methodCall.Terminals.
                    FirstOrDefault(
                        t => t.Hotspot.Equals(new SMPoint(0, 5)))
                        .TerminalIdentifier;
                inputAndOutputTerminalName[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] =
                terminalName;

                terminalName = methodCall.Terminals.
                    FirstOrDefault(
                        t => t.Hotspot.Equals(new SMPoint(50, 5)))
                        .TerminalIdentifier;
                inputAndOutputTerminalName[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] =
                terminalName;

                terminalName = methodCall.Terminals.
                    FirstOrDefault(
                        t => t.Hotspot.Equals(new SMPoint(0, 15)))
                        .TerminalIdentifier;
                inputAndOutputTerminalName[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] =
                terminalName;

                terminalName = methodCall.Terminals.
                    FirstOrDefault(
                        t => t.Hotspot.Equals(new SMPoint(50, 15)))
                        .TerminalIdentifier;
                inputAndOutputTerminalName[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] =
                terminalName;

                terminalName = methodCall.Terminals.
                    FirstOrDefault(
                        t => t.Hotspot.Equals(new SMPoint(50, 25)))
                        .TerminalIdentifier;
                inputAndOutputTerminalName[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] =
                terminalName;

                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall,
                    new PersistedNameTerminalMapper(inputAndOutputTerminalName));
            }
        }

        /// <summary>
        /// Resolution for the 11614 variant, built with the same constructor pattern and the same
        /// five-terminal mapping.
        /// </summary>
        internal class Get11614CalibrationAdjustmentPointsNodeConverterMethodCallResolution :
    DAQmxMethodCallResolution
        {
            public Get11614CalibrationAdjustmentPointsNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode) { }

            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Only the target string differs from the neighbouring CreateMethodCall overrides.
                methodCall.Target =
                    GVIMethodCallTargetCreator.CreateQualifiedName(@"DAQmx Get 11614 Calibration Adjustment Points.gvi");
                return methodCall;
            }

            /// <summary>
            /// Configures the method call as part of the conversion of the <see name="InstrumentUse"/>.</summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = MethodCall;
                var inputAndOutputTerminalName = new string[DAQmxConversionHelpers.DAQmxTerminalCount];
                var terminalName = methodCall.Terminals.
                    FirstOrDefault(
                        t => t.Hotspot.Equals(new SMPoint(0, 5)))
                        .TerminalIdentifier;
                inputAndOutputTerminalName[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] =
                terminalName;

                terminalName = methodCall.Terminals.
                    FirstOrDefault(
                        t => t.Hotspot.Equals(new SMPoint(50, 5)))
                        .TerminalIdentifier;
                inputAndOutputTerminalName[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] =
                terminalName;

                terminalName = methodCall.Terminals.
                    FirstOrDefault(
                        t => t.Hotspot.Equals(new SMPoint(0, 15)))
                        .TerminalIdentifier;
                inputAndOutputTerminalName[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] =
                terminalName;

                terminalName = methodCall.Terminals.
                    FirstOrDefault(
                        t => t.Hotspot.Equals(new SMPoint(50, 15)))
                        .TerminalIdentifier;
                inputAndOutputTerminalName[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] =
                terminalName;

                terminalName = methodCall.Terminals.
                    FirstOrDefault(
                        t => t.Hotspot.Equals(new SMPoint(50, 25)))
                        .TerminalIdentifier;
                inputAndOutputTerminalName[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] =
                terminalName;

                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall,
                    new PersistedNameTerminalMapper(inputAndOutputTerminalName));
            }
        }

        /// <summary>
        /// Resolution for the 11634 variant. Its ConfigureMethodCallAsync maps the hotspots (0, 5),
        /// (50, 5), (0, 15), (50, 15) and (50, 25) to the slots for (0, 5), (50, 5), (0, 45), (50,
        /// 45) and (50, 15), in that order.
        /// </summary>
        internal class Get11634CalibrationAdjustmentPointsNodeConverterMethodCallResolution :
    DAQmxMethodCallResolution
        {
            public Get11634CalibrationAdjustmentPointsNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode) { }

            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target =
                    GVIMethodCallTargetCreator.CreateQualifiedName(@"DAQmx Get 11634 Calibration Adjustment Points.gvi");
                return methodCall;
            }

            /// <summary>
            /// Configures the method call as part of the conversion of the <see name="InstrumentUse"/>.</summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = MethodCall;
                var inputAndOutputTerminalName = new string[DAQmxConversionHelpers.DAQmxTerminalCount];
                var terminalName = methodCall.Terminals.
                    FirstOrDefault(
                        t => t.Hotspot.Equals(new SMPoint(0, 5)))
                        .TerminalIdentifier;
                inputAndOutputTerminalName[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] =
                terminalName;

                terminalName = methodCall.Terminals.
                    FirstOrDefault(
                        t => t.Hotspot.Equals(new SMPoint(50, 5)))
                        .TerminalIdentifier;
                inputAndOutputTerminalName[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] =
                terminalName;

                terminalName = methodCall.Terminals.
                    FirstOrDefault(
                        t => t.Hotspot.Equals(new SMPoint(0, 15)))
                        .TerminalIdentifier;
                inputAndOutputTerminalName[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] =
                terminalName;

                terminalName = methodCall.Terminals.
                    FirstOrDefault(
                        t => t.Hotspot.Equals(new SMPoint(50, 15)))
                        .TerminalIdentifier;
                inputAndOutputTerminalName[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] =
                terminalName;

                terminalName = methodCall.Terminals.
                    FirstOrDefault(
                        t => t.Hotspot.Equals(new SMPoint(50, 25)))
                        .TerminalIdentifier;
                inputAndOutputTerminalName[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] =
                terminalName;

                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall,
                    new PersistedNameTerminalMapper(inputAndOutputTerminalName));
            }
        }

        /// <summary>
        /// Resolution for the 11637 variant, with the same target-naming pattern and the same
        /// terminal slot assignments.
        /// </summary>
        internal class Get11637CalibrationAdjustmentPointsNodeConverterMethodCallResolution :
    DAQmxMethodCallResolution
        {
            public Get11637CalibrationAdjustmentPointsNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode) { }

            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target =
                    GVIMethodCallTargetCreator.CreateQualifiedName(@"DAQmx Get 11637 Calibration Adjustment Points.gvi");
                return methodCall;
            }

            /// <summary>
            /// Configures the method call as part of the conversion of the <see name="InstrumentUse"/>.</summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = MethodCall;
                var inputAndOutputTerminalName = new string[DAQmxConversionHelpers.DAQmxTerminalCount];
                var terminalName = methodCall.Terminals.
                    FirstOrDefault(
                        t => t.Hotspot.Equals(new SMPoint(0, 5)))
                        .TerminalIdentifier;
                inputAndOutputTerminalName[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] =
                terminalName;

                terminalName = methodCall.Terminals.
                    FirstOrDefault(
                        t => t.Hotspot.Equals(new SMPoint(50, 5)))
                        .TerminalIdentifier;
                inputAndOutputTerminalName[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] =
                terminalName;

                terminalName = methodCall.Terminals.
                    FirstOrDefault(
                        t => t.Hotspot.Equals(new SMPoint(0, 15)))
                        .TerminalIdentifier;
                inputAndOutputTerminalName[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] =
                terminalName;

                terminalName = methodCall.Terminals.
                    FirstOrDefault(
                        t => t.Hotspot.Equals(new SMPoint(50, 15)))
                        .TerminalIdentifier;
                inputAndOutputTerminalName[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] =
                terminalName;

                terminalName = methodCall.Terminals.
                    FirstOrDefault(
                        t => t.Hotspot.Equals(new SMPoint(50, 25)))
                        .TerminalIdentifier;
                inputAndOutputTerminalName[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] =
                terminalName;

                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall,
                    new PersistedNameTerminalMapper(inputAndOutputTerminalName));
            }
        }

        /// <summary>
        /// Resolution for the 4302 variant. Like the 116xx classes, it builds the call node and
        /// maps five terminals by hotspot.
        /// </summary>
        internal class Get4302CalibrationAdjustmentPointsNodeConverterMethodCallResolution :
    DAQmxMethodCallResolution
        {
            public Get4302CalibrationAdjustmentPointsNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode) { }

            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target =
                    GVIMethodCallTargetCreator.CreateQualifiedName(@"DAQmx Get 4302 Calibration Adjustment Points.gvi");
                return methodCall;
            }

            /// <summary>
            /// Configures the method call as part of the conversion of the <see name="InstrumentUse"/>.</summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = MethodCall;
                var inputAndOutputTerminalName = new string[DAQmxConversionHelpers.DAQmxTerminalCount];
                var terminalName = methodCall.Terminals.
                    FirstOrDefault(
                        t => t.Hotspot.Equals(new SMPoint(0, 5)))
                        .TerminalIdentifier;
                inputAndOutputTerminalName[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] =
                terminalName;

                terminalName = methodCall.Terminals.
                    FirstOrDefault(
                        t => t.Hotspot.Equals(new SMPoint(50, 5)))
                        .TerminalIdentifier;
                inputAndOutputTerminalName[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] =
                terminalName;

                terminalName = methodCall.Terminals.
                    FirstOrDefault(
                        t => t.Hotspot.Equals(new SMPoint(0, 15)))
                        .TerminalIdentifier;
                inputAndOutputTerminalName[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] =
                terminalName;

                terminalName = methodCall.Terminals.
                    FirstOrDefault(
                        t => t.Hotspot.Equals(new SMPoint(50, 15)))
                        .TerminalIdentifier;
                inputAndOutputTerminalName[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] =
                terminalName;

                terminalName = methodCall.Terminals.
                    FirstOrDefault(
                        t => t.Hotspot.Equals(new SMPoint(50, 25)))
                        .TerminalIdentifier;
                inputAndOutputTerminalName[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] =
                terminalName;

                // As in the other classes, the old node and the new call are linked through the
                // context only after every slot has been written.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall,
                    new PersistedNameTerminalMapper(inputAndOutputTerminalName));
            }
        }

        internal partial class Get4303CalibrationAdjustmentPointsNodeConverterMethodCallResolution :
    DAQmxMethodCallResolution
        {
            /// <summary>
            /// Forwards the conversion context and the old instrument use to the base class without
            /// storing anything itself.
            /// </summary>
            public Get4303CalibrationAdjustmentPointsNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode) { }

            /// <summary>
            /// Creates the method call for the 4303 variant through the same virtual-instrument
            /// factory used by the other resolutions.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The qualified name is the only input this class gives
                // GVIMethodCallTargetCreator, so the chosen .gvi depends solely on this literal.
                methodCall.Target =
                    GVIMethodCallTargetCreator.CreateQualifiedName(@"DAQmx Get 4303 Calibration Adjustment Points.gvi");
                return methodCall;
            }
        }

        #endregion Method Call
    }
}
