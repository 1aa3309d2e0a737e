/*
 * Converts an InstrumentUse into a MocCommonMethodCall that targets a module-numbered DAQmx
 * calibration-adjustment-points .gvi, one nested resolution class per module number.
 * CreateMethodCall makes the node on the context's virtual instrument and sets its qualified
 * target name. ConfigureMethodCallAsync reads the node held in MethodCall and looks up its
 * terminals by hotspot. It writes their identifiers into a fixed-size list indexed through
 * DAQmxConversionHelpers.GetTerminalIndex, then registers that list, wrapped in a
 * PersistedNameTerminalMapper, as the terminal mapping between InstrumentUse and the call. The
 * classes differ only in target name and in which hotspots feed which slots.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Core;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.VI.SourceModel;

namespace NationalInstruments.DAQmx.Conversion
{
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        internal partial class Get9213CalibrationAdjustmentPointsNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Builds the terminal table for the 9213 resolution from seven hotspots, the most of
            /// any class here, including the two top-edge points (15,0) and (25,0). It has no
            /// await, so it finishes synchronously and returns a completed task.
            /// </summary>
            public override async System.Threading.Tasks.Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                // Starts with DAQmxTerminalCount null entries so each slot can be set by index.
                // Any slot not assigned below stays null in the mapper.
                var nodeTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // FirstOrDefault returns null when no terminal has this hotspot, and reading
                // TerminalIdentifier then throws NullReferenceException. The node in MethodCall
                // must therefore expose every hotspot looked up here.
                var terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                nodeTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                nodeTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // The slot written need not be the hotspot read. The terminal found at (0,15)
                // fills the slot GetTerminalIndex gives for (0,45), and likewise (50,15) fills
                // (50,45) on the next step.
                nodeTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                nodeTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalIdentifier;
                // Both top-edge terminals keep their own positions: (15,0) fills the (15,0) slot
                // and (25,0) fills the (25,0) slot.
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0))).TerminalIdentifier;
                nodeTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 0))).TerminalIdentifier;
                nodeTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 0))] = terminalIdentifier;
                // The terminal at (50,25) is stored in the (50,15) slot. That slot is distinct
                // from the (50,45) slot, which the (50,15) terminal filled earlier, so no entry is
                // overwritten.
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                nodeTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = terminalIdentifier;
                // Registers the finished table for this InstrumentUse and method call. It runs
                // last so the mapper sees every assigned slot.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(nodeTerminalMapping));
            }
        }

        /// <summary>
        /// Resolution for module 9214. Unlike 9213 it reads no top-edge hotspots, but it maps an
        /// extra left-side terminal at (0,25).
        /// </summary>
        internal class Get9214CalibrationAdjustmentPointsNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Passes the conversion context and the node being converted to the base resolution;
            /// this class adds no state of its own.
            /// </summary>
            public Get9214CalibrationAdjustmentPointsNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the replacement node inside the context's virtual instrument and points it
            /// at the 9214 .gvi by qualified name.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Get 9214 Calibration Adjustment Points.gvi");
                return methodCall;
            }

            /// <summary>
            /// Fills six slots: (0,5) and (50,5) map to themselves, (0,15)→(0,45), (50,15)→(50,45),
            /// (0,25)→(0,15) and (50,25)→(50,15).
            /// </summary>
            public override async System.Threading.Tasks.Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                var nodeTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                var terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                nodeTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                nodeTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                nodeTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                nodeTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalIdentifier;
                // Left side mirrors the right: the (0,25) terminal fills the (0,15) slot, just as
                // (50,25) fills (50,15) below. The (0,15) slot is separate from the (0,45) slot
                // written above.
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                nodeTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                nodeTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = terminalIdentifier;
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(nodeTerminalMapping));
            }
        }

        /// <summary>
        /// Resolution for module 9215. It has the same shape as 9214 but maps only five terminals.
        /// </summary>
        internal class Get9215CalibrationAdjustmentPointsNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public Get9215CalibrationAdjustmentPointsNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Targets the 9215 .gvi; apart from the name string this is identical to the other
            /// CreateMethodCall overrides.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Get 9215 Calibration Adjustment Points.gvi");
                return methodCall;
            }

            /// <summary>
            /// Fills five slots: (0,5) and (50,5) to themselves, (0,15)→(0,45), (50,15)→(50,45) and
            /// (50,25)→(50,15). The (0,15) slot stays null here.
            /// </summary>
            public override async System.Threading.Tasks.Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                var nodeTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                var terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                nodeTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                nodeTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                nodeTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                nodeTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalIdentifier;
                // The (50,25) terminal lands in the (50,15) slot, matching the right-side shift
                // used for 9213 and 9214.
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                nodeTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = terminalIdentifier;
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(nodeTerminalMapping));
            }
        }

        /// <summary>
        /// Resolution for module 9216. Its terminal table is the same five-entry layout as 9215,
        /// only the target differs.
        /// </summary>
        internal class Get9216CalibrationAdjustmentPointsNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public Get9216CalibrationAdjustmentPointsNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Qualified name of the 9216 .gvi that the new call invokes.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Get 9216 Calibration Adjustment Points.gvi");
                return methodCall;
            }

            /// <summary>
            /// Same five hotspot-to-slot pairs as the 9215 version. A change to one of these
            /// layouts must be repeated in each copy that should stay in step.
            /// </summary>
            public override async System.Threading.Tasks.Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                var nodeTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                var terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                nodeTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                nodeTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                nodeTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                nodeTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                nodeTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = terminalIdentifier;
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(nodeTerminalMapping));
            }
        }

        /// <summary>
        /// Resolution for module 9217, sharing the five-terminal layout of 9215 and 9216.
        /// </summary>
        internal class Get9217CalibrationAdjustmentPointsNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public Get9217CalibrationAdjustmentPointsNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Qualified name of the 9217 .gvi that the new call invokes.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Get 9217 Calibration Adjustment Points.gvi");
                return methodCall;
            }

            /// <summary>
            /// Reads hotspots (0,5), (50,5), (0,15), (50,15) and (50,25) and stores them under
            /// slots (0,5), (50,5), (0,45), (50,45) and (50,15) respectively.
            /// </summary>
            public override async System.Threading.Tasks.Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                var nodeTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                var terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                nodeTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                nodeTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                nodeTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                nodeTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                nodeTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = terminalIdentifier;
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(nodeTerminalMapping));
            }
        }

        internal partial class Get9218CalibrationAdjustmentPointsNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Hands the context and the converted node to the base resolution, as the other
            /// constructors do.
            /// </summary>
            public Get9218CalibrationAdjustmentPointsNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the call node in the context's virtual instrument for the 9218 resolution.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The target is the 9218 .gvi, so the node created here invokes the
                // module-specific 9218 routine.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Get 9218 Calibration Adjustment Points.gvi");
                return methodCall;
            }
        }
    }
}
