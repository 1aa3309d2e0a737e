/*
 * Converts several DAQmx calibration-adjustment-point nodes into method calls that target
 * graphical VI files, and carries their terminals across. Each nested resolution builds a
 * MocCommonMethodCall whose Target is a qualified name made from a .gvi file name. Its
 * ConfigureMethodCallAsync then finds terminals on that call by hotspot and stores their
 * identifiers in a list indexed by positions from the old layout. That list is wrapped in a
 * PersistedNameTerminalMapper and registered through Context.TerminalMapping for the InstrumentUse
 * node and the new call. The classes differ only in the file name; each mapping here uses the same
 * five hotspot pairs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.Conversion;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Core;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;

namespace NationalInstruments.DAQmx.Conversion
{
    /// <summary>
    /// Provides conversion for nodes that call into the DAQmx Plugin.
    /// </summary>
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        /// <summary>
        /// Resolution for the Get 9218 Calibration Adjustment Points node.
        /// </summary>
        internal partial class Get9218CalibrationAdjustmentPointsNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <inherit />
            public async override System.Threading.Tasks.Task ConfigureMethodCallAsync()
            {
                // Reads the MethodCall property once. It must already hold the converted node with
                // its terminals, because every hotspot below is looked up on it.
                var methodCall = MethodCall;
                // Creates a list of DAQmxTerminalCount entries, all null at first; any slot not
                // written below stays null. Slot indexes come from GetTerminalIndex on old-layout
                // points, and the values are identifiers of terminals on the new call.
                var PersistedNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // FirstOrDefault yields null when no terminal sits at the hotspot, and reading
                // TerminalIdentifier on null throws NullReferenceException. The new call must
                // therefore expose a terminal at each of the five lookup points.
                var inTerminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                // (0, 5) maps straight across: the identifier found there goes into the slot for
                // the same point.
                PersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 5))] = inTerminal;
                // The same variable is reused for every lookup, so each store must come directly
                // after its own lookup.
                inTerminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                // (50, 5) also keeps its position.
                PersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50, 5))] = inTerminal;
                // From this pair on, the lookup point on the new call and the slot point from the
                // old layout differ.
                inTerminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // Worked example: the terminal found at (0, 15) on the new call is written to the
                // slot GetTerminalIndex returns for (0, 45). The list's (0, 45) entry therefore
                // names the new (0, 15) terminal.
                PersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 45))] = inTerminal;
                // Looks up the terminal at (50, 15) on the new call.
                inTerminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                // Stores the (50, 15) terminal in the slot for (50, 45), the same vertical shift
                // as the previous pair.
                PersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50, 45))] = inTerminal;
                // (50, 15) was a lookup point just above and is a slot index just below. Lookups
                // always run against the new call's hotspots, and indexes always refer to the old
                // layout.
                inTerminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                // The terminal found at (50, 25) fills the (50, 15) slot.
                PersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50, 15))] = inTerminal;
                // Passes the filled list, the InstrumentUse node and the new call to
                // CreateTerminalMappingForNode. Nothing in this method is awaited, so despite
                // async it runs to completion synchronously and returns an already completed task.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(PersistedNames));
            }
        }

        /// <summary>
        /// MethodCall resolution for the Get 9219 Calibration Adjustment Points node.
        /// </summary>
        internal class Get9219CalibrationAdjustmentPointsNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="Get9219CalibrationAdjustmentPointsNodeConverterMethodCallResolution"/> class.
            /// </summary>
            /// <param name="context">The basic object conversion context for the resolution.</param>
            /// /// <param name="oldNode">The old InstrumentUse node that we need to convert.</param>
            public Get9219CalibrationAdjustmentPointsNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <inherit />
            protected override NationalInstruments.SourceModel.MethodCall CreateMethodCall()
            {
                // Creates the replacement node through the context's VirtualInstrument as a
                // MocCommonMethodCall.
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Points the call at its .gvi file through a qualified name. This file name is the
                // only thing that sets this class apart from its siblings.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Get 9219 Calibration Adjustment Points.gvi");
                return methodCall;
            }

            /// <inherit />
            public async override System.Threading.Tasks.Task ConfigureMethodCallAsync()
            {
                // Same five-point mapping as the 9218 resolution, run against the call built for
                // the 9219 file.
                var methodCall = MethodCall;
                // Slots left unwritten remain null.
                var PersistedNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // A terminal must exist at each lookup hotspot, or reading TerminalIdentifier on
                // the null result throws.
                var inTerminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                PersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 5))] = inTerminal;
                inTerminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                PersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50, 5))] = inTerminal;
                // As in the other resolutions, the new (0, 15) terminal is recorded under the old
                // (0, 45) index.
                inTerminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                PersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 45))] = inTerminal;
                // The new (50, 15) terminal goes to the old (50, 45) slot.
                inTerminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                PersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50, 45))] = inTerminal;
                // The new (50, 25) terminal goes to the old (50, 15) slot.
                inTerminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                PersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50, 15))] = inTerminal;
                // Registers the mapping for this InstrumentUse and new call pair, completing
                // synchronously.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(PersistedNames));
            }
        }

        /// <summary>
        /// MethodCall resolution for the Get 9220 Calibration Adjustment Points node.
        /// </summary>
        internal class Get9220CalibrationAdjustmentPointsNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="Get9220CalibrationAdjustmentPointsNodeConverterMethodCallResolution"/> class.
            /// </summary>
            /// <param name="context">The basic object conversion context for the resolution.</param>
            /// /// <param name="oldNode">The old InstrumentUse node that we need to convert.</param>
            public Get9220CalibrationAdjustmentPointsNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <inherit />
            protected override NationalInstruments.SourceModel.MethodCall CreateMethodCall()
            {
                // Builds the replacement node for the 9220 variant.
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Only the .gvi file name in the qualified target differs from the neighbouring
                // resolutions.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Get 9220 Calibration Adjustment Points.gvi");
                return methodCall;
            }

            /// <inherit />
            public async override System.Threading.Tasks.Task ConfigureMethodCallAsync()
            {
                // Repeats the shared terminal mapping for the 9220 call.
                var methodCall = MethodCall;
                // Sized by DAQmxTerminalCount so that any index GetTerminalIndex returns for these
                // points is expected to fall inside the list.
                var PersistedNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // (0, 5) and (50, 5) map to themselves.
                var inTerminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                PersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 5))] = inTerminal;
                inTerminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                PersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50, 5))] = inTerminal;
                // Each of the remaining three pairs moves a terminal from a new hotspot to a
                // different old-layout slot.
                inTerminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                PersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 45))] = inTerminal;
                inTerminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                PersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50, 45))] = inTerminal;
                // The new (50, 25) terminal goes to the old (50, 15) slot, as in every resolution
                // here.
                inTerminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                PersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50, 15))] = inTerminal;
                // Hands the list to the terminal mapping for this node pair.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(PersistedNames));
            }
        }

        /// <summary>
        /// MethodCall resolution for the Get 9221 Calibration Adjustment Points node.
        /// </summary>
        internal class Get9221CalibrationAdjustmentPointsNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="Get9221CalibrationAdjustmentPointsNodeConverterMethodCallResolution"/> class.
            /// </summary>
            /// <param name="context">The basic object conversion context for the resolution.</param>
            /// /// <param name="oldNode">The old InstrumentUse node that we need to convert.</param>
            public Get9221CalibrationAdjustmentPointsNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <inherit />
            protected override NationalInstruments.SourceModel.MethodCall CreateMethodCall()
            {
                // Creates the 9221 replacement node in the context's VirtualInstrument.
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Targets the 9221 .gvi file by qualified name.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Get 9221 Calibration Adjustment Points.gvi");
                return methodCall;
            }

            /// <inherit />
            public async override System.Threading.Tasks.Task ConfigureMethodCallAsync()
            {
                // Same mapping again, applied to the 9221 call's terminals.
                var methodCall = MethodCall;
                // Entries start as null and only five are filled below.
                var PersistedNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // Each lookup depends on a terminal at that exact hotspot being present on the new
                // call.
                var inTerminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                PersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 5))] = inTerminal;
                inTerminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                PersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50, 5))] = inTerminal;
                // Old (0, 45) slot receives the new (0, 15) terminal.
                inTerminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                PersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 45))] = inTerminal;
                // Old (50, 45) slot receives the new (50, 15) terminal.
                inTerminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                PersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50, 45))] = inTerminal;
                // Old (50, 15) slot receives the new (50, 25) terminal.
                inTerminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                PersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50, 15))] = inTerminal;
                // Registers the finished list for this InstrumentUse and call, with no
                // asynchronous step.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(PersistedNames));
            }
        }

        /// <summary>
        /// MethodCall resolution for the Get 9222 Calibration Adjustment Points node.
        /// </summary>
        internal class Get9222CalibrationAdjustmentPointsNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="Get9222CalibrationAdjustmentPointsNodeConverterMethodCallResolution"/> class.
            /// </summary>
            /// <param name="context">The basic object conversion context for the resolution.</param>
            /// /// <param name="oldNode">The old InstrumentUse node that we need to convert.</param>
            public Get9222CalibrationAdjustmentPointsNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <inherit />
            protected override NationalInstruments.SourceModel.MethodCall CreateMethodCall()
            {
                // Creates the 9222 replacement node.
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The 9222 .gvi file name forms the call's qualified target.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Get 9222 Calibration Adjustment Points.gvi");
                return methodCall;
            }

            /// <inherit />
            public async override System.Threading.Tasks.Task ConfigureMethodCallAsync()
            {
                // The 9222 call gets the identical five-point mapping.
                var methodCall = MethodCall;
                // A fixed-size list of nulls that is filled by index rather than appended to.
                var PersistedNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // A missing terminal at any lookup point would throw before the mapping is
                // registered.
                var inTerminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                PersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 5))] = inTerminal;
                inTerminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                PersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50, 5))] = inTerminal;
                // The pairs below shift terminals between hotspots; the mapping is not an
                // identity.
                inTerminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                PersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 45))] = inTerminal;
                inTerminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                PersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50, 45))] = inTerminal;
                // The new (50, 25) terminal lands in the old (50, 15) slot.
                inTerminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                PersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50, 15))] = inTerminal;
                // Creates the mapping for this node pair from the filled list.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(PersistedNames));
            }
        }

        /// <summary>
        /// MethodCall resolution for the Get 9223 Calibration Adjustment Points node.
        /// </summary>
        internal class Get9223CalibrationAdjustmentPointsNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="Get9223CalibrationAdjustmentPointsNodeConverterMethodCallResolution"/> class.
            /// </summary>
            /// <param name="context">The basic object conversion context for the resolution.</param>
            /// /// <param name="oldNode">The old InstrumentUse node that we need to convert.</param>
            public Get9223CalibrationAdjustmentPointsNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <inherit />
            protected override NationalInstruments.SourceModel.MethodCall CreateMethodCall()
            {
                // Creates the 9223 replacement node.
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Targets the 9223 .gvi file.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Get 9223 Calibration Adjustment Points.gvi");
                return methodCall;
            }

            /// <inherit />
            public async override System.Threading.Tasks.Task ConfigureMethodCallAsync()
            {
                // Applies the shared mapping to the 9223 call.
                var methodCall = MethodCall;
                // Only five of the DAQmxTerminalCount entries are set; the rest stay null.
                var PersistedNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // (0, 5) and (50, 5) are found and stored at matching old positions.
                var inTerminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                PersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 5))] = inTerminal;
                inTerminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                PersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50, 5))] = inTerminal;
                // The new (0, 15) terminal is written to the old (0, 45) index.
                inTerminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                PersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 45))] = inTerminal;
                inTerminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                PersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50, 45))] = inTerminal;
                // The new (50, 25) terminal fills the old (50, 15) index, completing the five
                // pairs.
                inTerminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                PersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50, 15))] = inTerminal;
                // Registers the terminal mapping for this InstrumentUse and the new call.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(PersistedNames));
            }
        }

        /// <summary>
        /// MethodCall resolution for the Get 9224 Calibration Adjustment Points node.
        /// </summary>
        internal partial class Get9224CalibrationAdjustmentPointsNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="Get9224CalibrationAdjustmentPointsNodeConverterMethodCallResolution"/> class.
            /// </summary>
            /// <param name="context">The basic object conversion context for the resolution.</param>
            /// /// <param name="oldNode">The old InstrumentUse node that we need to convert.</param>
            public Get9224CalibrationAdjustmentPointsNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <inherit />
            protected override NationalInstruments.SourceModel.MethodCall CreateMethodCall()
            {
                // Creates the 9224 replacement node the same way as its siblings.
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Points the call at the 9224 .gvi file by qualified name.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Get 9224 Calibration Adjustment Points.gvi");
                return methodCall;
            }
        }
    }
}
