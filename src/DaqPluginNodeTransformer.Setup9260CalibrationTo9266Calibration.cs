/*
 * Converts classic DAQmx calibration-setup nodes for the 9260 and 9262 through 9266 modules into
 * method calls on the new diagram. The 9262 to 9266 classes here create a MocCommonMethodCall on
 * Context.VirtualInstrument whose target is a qualified .gvi name that differs only by model
 * number. The 9260 to 9265 classes here then, in ConfigureMethodCallAsync, read the terminals
 * already present on MethodCall, build a terminal-name array, and register it with
 * Context.TerminalMapping against the old InstrumentUse. Those five configure bodies share one
 * identical hotspot table, so a change to one mapping usually has to be copied to the others.
 */
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Core;
using NationalInstruments.InstrumentFramework.DAQmx;
using NationalInstruments.Linking;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.ComponentModel.Composition;

namespace NationalInstruments.DAQmx.Conversion
{
    /// <summary>
    /// This exported class defines how to convert Calibration Classic Nodes to XNodes
    /// </summary>
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        /// <summary>
        /// The node converter that handles 9260 Calibrations.
        /// It converts a classic Daq node into an XNode that calls
        /// the DAQmx 9260 Setup Calibration VI.
        /// </summary>
        internal partial class Setup9260CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Builds a sparse array of DAQmxTerminalCount entries in which the slot is chosen by
            /// DAQmxConversionHelpers.GetTerminalIndex for one point, and the stored identifier is
            /// read from the terminal sitting at a possibly different hotspot on the new call. For
            /// example, the terminal found at (0, 15) is written into the slot for (0, 45), and the
            /// one at (0, 25) into the slot for (0, 15). The body has no await, so the returned
            /// task is already complete when the method returns.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                // Local alias used only for the final registration; the lookups below read the
                // MethodCall property directly, which gives the same object.
                var methodCall = MethodCall;
                //MethodCall->Inputs
                string[] terminals = new string[DAQmxConversionHelpers.DAQmxTerminalCount]; // length of terminal names
                // N channels
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = MethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                // ind0
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = MethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                // slots0
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = MethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // ind1
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = MethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                // slots1
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = MethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                // slots2
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = MethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;

                // Hands the filled array to the terminal mapping for this node pair; slots never
                // assigned above stay null in the array. Every one of the six hotspots must exist
                // on the call, since a missing one makes FirstOrDefault yield null and the
                // TerminalIdentifier access throw before this line runs.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminals));
            }
        }

        /// <summary>
        /// The node converter that handles 9262 Calibrations.
        /// It converts a classic Daq node into an XNode that calls
        /// the DAQmx 9262 Setup Calibration VI.
        /// </summary>
        internal class Setup9262CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Keeps no state of its own; the conversion context and the classic node are passed
            /// straight to the base resolution.
            /// </summary>
            public Setup9262CalibrationNodeConverterMethodCallResolution(
            BasicObjectConversionContext context,
            InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Produces the replacement node that stands in for the classic 9262 node; only the
            /// target is set here.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                // Creating the node through Context.VirtualInstrument places it in the diagram
                // currently being converted.
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The target is built from the .gvi file name alone, so renaming that file means
                // changing this string.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Setup 9262 Calibration.gvi");
                // Terminal wiring is not done here; ConfigureMethodCallAsync later looks terminals
                // up on the MethodCall property.
                return methodCall;
            }

            /// <summary>
            /// Uses the same six-entry hotspot table as the 9260 converter. Only the two top points
            /// map to the same position: (0, 5) and (50, 5) are stored under their own indices,
            /// while the remaining four are shifted, such as (50, 15) going to the slot for (50,
            /// 45).
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                // Same alias pattern as the other converters; it is only read again in the
                // registration call.
                var methodCall = MethodCall;
                //MethodCall->Inputs
                string[] terminals = new string[DAQmxConversionHelpers.DAQmxTerminalCount]; // length of terminal names
                // N channels
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = MethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                // ind0
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = MethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                // slots0
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = MethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // ind1
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = MethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                // slots1
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = MethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                // slots2
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = MethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;

                // Registers the 9262 mapping; without this call the old node's terminals have no
                // link to the new call's terminals.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminals));
            }
        }

        /// <summary>
        /// The node converter that handles 9263 Calibrations.
        /// It converts a classic Daq node into an XNode that calls
        /// the DAQmx 9263 Setup Calibration VI.
        /// </summary>
        internal class Setup9263CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Forwards the context and the classic node to the base resolution without extra
            /// setup.
            /// </summary>
            public Setup9263CalibrationNodeConverterMethodCallResolution(
            BasicObjectConversionContext context,
            InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the 9263 call node; it differs from the 9262 version only in the file name
            /// it targets.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                // The node is added to the virtual instrument held by the conversion context.
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The qualified name points at the 9263 setup file; a typo here yields a call to a
                // different target.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Setup 9263 Calibration.gvi");
                // Returned with its target set, but its terminals are mapped only once
                // ConfigureMethodCallAsync runs.
                return methodCall;
            }

            /// <summary>
            /// Fills the same index layout as the other converters: six lookups by exact hotspot
            /// equality, with the terminal at (0, 35) written into the slot for (0, 25).
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                // Kept for the final registration below.
                var methodCall = MethodCall;
                //MethodCall->Inputs
                string[] terminals = new string[DAQmxConversionHelpers.DAQmxTerminalCount]; // length of terminal names
                // N channels
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = MethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                // ind0
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = MethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                // slots0
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = MethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // ind1
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = MethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                // slots1
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = MethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                // slots2
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = MethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;

                // Links the 9263 call to the old InstrumentUse through a
                // PersistedNameTerminalMapper built over the sparse array.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminals));
            }
        }

        /// <summary>
        /// The node converter that handles 9264 Calibrations.
        /// It converts a classic Daq node into an XNode that calls
        /// the DAQmx 9264 Setup Calibration VI.
        /// </summary>
        internal class Setup9264CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// No extra state; everything needed later comes from the base resolution's context and
            /// old node.
            /// </summary>
            public Setup9264CalibrationNodeConverterMethodCallResolution(
            BasicObjectConversionContext context,
            InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the node that replaces the classic 9264 calibration node.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                // The conversion context's virtual instrument owns the new node.
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Only the model number in this file name distinguishes this target from the 9262,
                // 9263, 9265 and 9266 versions.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Setup 9264 Calibration.gvi");
                // The caller receives a call with only its target set.
                return methodCall;
            }

            /// <summary>
            /// Repeats the shared hotspot table; any point missing from the 9264 call's terminals
            /// makes the matching lookup throw, because FirstOrDefault returns null.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                // Alias used again only at the registration step.
                var methodCall = MethodCall;
                //MethodCall->Inputs
                string[] terminals = new string[DAQmxConversionHelpers.DAQmxTerminalCount]; // length of terminal names
                // N channels
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = MethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                // ind0
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = MethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                // slots0
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = MethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // ind1
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = MethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                // slots1
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = MethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                // slots2
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = MethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;

                // Stores the 9264 mapping so the classic node's wires can be attached to the new
                // call.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminals));
            }
        }

        /// <summary>
        /// The node converter that handles 9265 Calibrations.
        /// It converts a classic Daq node into an XNode that calls
        /// the DAQmx 9265 Setup Calibration VI.
        /// </summary>
        internal class Setup9265CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Passes the context and the classic node to the base resolution unchanged.
            /// </summary>
            public Setup9265CalibrationNodeConverterMethodCallResolution(
            BasicObjectConversionContext context,
            InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the node for the classic 9265 calibration node.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                // Added to the virtual instrument from the conversion context.
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Targets the 9265 setup file by its qualified name.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Setup 9265 Calibration.gvi");
                // Terminals are resolved later, in ConfigureMethodCallAsync.
                return methodCall;
            }

            /// <summary>
            /// Same six lookups as the other converters; the slot index and the searched hotspot
            /// agree only for (0, 5) and (50, 5).
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                // Reused in the registration call at the end.
                var methodCall = MethodCall;
                //MethodCall->Inputs
                string[] terminals = new string[DAQmxConversionHelpers.DAQmxTerminalCount]; // length of terminal names
                // N channels
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = MethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                // ind0
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = MethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                // slots0
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = MethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // ind1
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = MethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                // slots1
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = MethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                // slots2
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = MethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;

                // Registers the 9265 terminal mapping for this node pair.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminals));
            }
        }

        /// <summary>
        /// The node converter that handles 9266 Calibrations.
        /// It converts a classic Daq node into an XNode that calls
        /// the DAQmx 9266 Setup Calibration VI.
        /// </summary>
        internal partial class Setup9266CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Forwards the context and the classic node to the base resolution.
            /// </summary>
            public Setup9266CalibrationNodeConverterMethodCallResolution(
            BasicObjectConversionContext context,
            InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the node for the classic 9266 calibration node; terminal mapping for this
            /// class is not done in this method.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                // The conversion context's virtual instrument owns the created node.
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Targets the 9266 setup file; the name follows the same pattern as the 9262 to
                // 9265 converters.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Setup 9266 Calibration.gvi");
                // Returned with only its target assigned.
                return methodCall;
            }
        }
    }
}
