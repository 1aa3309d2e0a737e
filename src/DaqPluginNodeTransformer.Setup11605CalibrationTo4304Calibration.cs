/*
 * Nested resolution classes turn an old calibration-setup node into a new method call and link the
 * terminals of the two nodes. Where it is shown, CreateMethodCall creates a MocCommonMethodCall
 * through the context's VirtualInstrument and sets its Target to a qualified name built from a
 * fixed .gvi file name. ConfigureMethodCallAsync then reads MethodCall and builds a list of
 * DAQmxTerminalCount strings that all start as null. It fills chosen slots, each indexed by
 * GetTerminalIndex on one point, with the TerminalIdentifier of the call's terminal at a hotspot
 * that is sometimes a different point. CreateTerminalMappingForNode then records that list,
 * wrapped in a PersistedNameTerminalMapper, for the old InstrumentUse and the new call, so
 * MethodCall must already hold a call with those terminals.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.Conversion.Classic;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Core;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;


namespace NationalInstruments.DAQmx.Conversion
{
    /// <summary>
    /// Represents a plugin node transformer on converting a BDHB to BD.
    /// </summary>
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        /// <summary>
        /// Resolves the Setup 11605 Calibration Node method call.
        /// </summary>
        internal partial class Setup11605CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <inheritdoc />
            public override async Task ConfigureMethodCallAsync()
            {
                // The call is read into a local once, so every lookup below and the final mapping
                // call use the same object.
                var customMethodCall = MethodCall;

                // Build the handling pins.
                List<string> terminals = new List<string>(Enumerable.Repeat(null as string, DAQmxConversionHelpers.DAQmxTerminalCount));
                // Each line fills one slot. GetTerminalIndex turns the first point into a list
                // index, and FirstOrDefault finds the call terminal whose Hotspot equals the
                // second point. If no terminal matches, FirstOrDefault yields null and reading
                // TerminalIdentifier throws NullReferenceException, so every hotspot searched for
                // must exist on the call.
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = customMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                // The slot point and the search point are the same here, (50, 5), so this pin
                // keeps its position between the two layouts.
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = customMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                // The points differ here: the slot indexed by (0, 45) receives the identifier of
                // the terminal found at (0, 15).
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = customMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // This mirrors the line above on the right edge: the slot for (50, 45) takes the
                // terminal at (50, 15).
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = customMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                // The two top-edge points, (15, 0) and (25, 0), map to themselves.
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] = customMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 0))] = customMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 0))).TerminalIdentifier;

                // The list goes to the mapper only after all six slots are filled, and every slot
                // that no line assigned is still null in the list passed on.
                Context.TerminalMapping.CreateTerminalMappingForNode(
                    InstrumentUse,
                    customMethodCall,
                    new PersistedNameTerminalMapper(terminals));
            }
        }

        /// <summary>
        /// Resolves the Setup 11634 Calibration Node method call.
        /// </summary>
        internal class Setup11634CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="Setup11634CalibrationNodeConverterMethodCallResolution"/> class.
            /// </summary>
            /// <param name="context">A <see cref="BasicObjectConversionContext"/>.</param>
            /// <param name="oldNode">Represents the old node. The old nodes are of type: OldNodeVI, IF node.</param>
            public Setup11634CalibrationNodeConverterMethodCallResolution(
                BasicObjectConversionContext context,
                InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <inheritdoc />
            protected override MethodCall CreateMethodCall()
            {
                // The node is created through the context's VirtualInstrument, and that created
                // node is the one returned.
                var gviCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The target is a qualified name built from this fixed file name. The other
                // CreateMethodCall overrides here differ from this one only in the number inside
                // the name.
                gviCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Setup 11634 Calibration.gvi");
                return gviCall;
            }

            /// <inheritdoc />
            public override async Task ConfigureMethodCallAsync()
            {
                // This method contains no await, so the whole mapping is built synchronously and
                // the returned task is already complete, or faulted, when the method returns.
                var methodCall = MethodCall;

                // Build the handling pins.
                List<string> terminals = new List<string>(Enumerable.Repeat(null as string, DAQmxConversionHelpers.DAQmxTerminalCount));
                // The six pairs here are the same as in the Setup 11605 resolution above, so the
                // two maps stay identical only while both sets of lines match.
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                // The two points in a line are not interchangeable. The first, (0, 45), chooses
                // the slot, and the second, (0, 15), chooses which call terminal supplies the
                // identifier.
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // As on the left edge, the slot for (50, 45) is filled from the terminal at (50,
                // 15).
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                // The top-edge points (15, 0) and (25, 0) need no translation.
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 0))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 0))).TerminalIdentifier;

                // The mapper receives only the list of names. Position in the list is the sole
                // link between a slot and the pin it stands for.
                Context.TerminalMapping.CreateTerminalMappingForNode(
                    InstrumentUse,
                    methodCall,
                    new PersistedNameTerminalMapper(terminals));
            }
        }

        /// <summary>
        /// Resolves the Setup 11637 Calibration Node method call.
        /// </summary>
        internal class Setup11637CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="Setup11637CalibrationNodeConverterMethodCallResolution"/> class.
            /// </summary>
            /// <param name="context">A <see cref="BasicObjectConversionContext"/>.</param>
            /// <param name="oldNode">Represents the old node. The old nodes are of type: OldNodeVI, IF node.</param>
            public Setup11637CalibrationNodeConverterMethodCallResolution(
                BasicObjectConversionContext context,
                InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <inheritdoc />
            protected override MethodCall CreateMethodCall()
            {
                var gviCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                gviCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Setup 11637 Calibration.gvi");
                return gviCall;
            }

            /// <inheritdoc />
            public override async Task ConfigureMethodCallAsync()
            {
                // The map built here has seven pairs and no top-edge pins.
                var methodCall = MethodCall;

                // Build the handling pins.
                List<string> terminals = new List<string>(Enumerable.Repeat(null as string, DAQmxConversionHelpers.DAQmxTerminalCount));
                // The two upper corner points, (0, 5) and (50, 5), map to themselves, as in every
                // map in this file.
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                // Together with the three left-edge lines below, this line rotates the left
                // column: slots (0, 45), (0, 15), (0, 25) and (0, 35) take the terminals at (0,
                // 15), (0, 25), (0, 35) and (0, 45).
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                // Values are always read from methodCall.Terminals and never from the list, so
                // this rotation needs no temporary copy and the order of these lines does not
                // change the result.
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                // Unlike the 4302 and 4303 maps, this one leaves the slots for (15, 0) and (25, 0)
                // unassigned, so they stay null.
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;

                // Seven slots are set before this call, and the rest of the DAQmxTerminalCount
                // entries stay null.
                Context.TerminalMapping.CreateTerminalMappingForNode(
                    InstrumentUse,
                    methodCall,
                    new PersistedNameTerminalMapper(terminals));
            }
        }
        
        /// <summary>
        /// Resolves the Setup 4302 Calibration Node method call.
        /// </summary>
        internal class Setup4302CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="Setup4302CalibrationNodeConverterMethodCallResolution"/> class.
            /// </summary>
            /// <param name="context">A <see cref="BasicObjectConversionContext"/>.</param>
            /// <param name="oldNode">Represents the old node. The old nodes are of type: OldNodeVI, IF node.</param>
            public Setup4302CalibrationNodeConverterMethodCallResolution(
                BasicObjectConversionContext context,
                InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <inheritdoc />
            protected override MethodCall CreateMethodCall()
            {
                var gviCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The same pattern applies with the 4302 file name, and the call is created fresh
                // each time this method runs.
                gviCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Setup 4302 Calibration.gvi");
                return gviCall;
            }

            /// <inheritdoc />
            public override async Task ConfigureMethodCallAsync()
            {
                // The map built here uses seven pairs, mixing the two-pin left shift with the
                // top-edge pins.
                var methodCall = MethodCall;

                // Build the handling pins.
                List<string> terminals = new List<string>(Enumerable.Repeat(null as string, DAQmxConversionHelpers.DAQmxTerminalCount));
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                // The slot for (0, 45) takes the call's terminal at (0, 15), the same as in the
                // 11605 and 11634 maps.
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                // Slot (0, 15) takes the terminal at (0, 25). With the line two above, the call's
                // left pins at (0, 15) and (0, 25) land in slots (0, 45) and (0, 15).
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                // The top-edge pins map to themselves. Each slot index is assigned at most once in
                // this method, assuming the seven points give distinct indexes.
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 0))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 0))).TerminalIdentifier;

                // The old node and the new call are paired through the mapper built from the seven
                // names above.
                Context.TerminalMapping.CreateTerminalMappingForNode(
                    InstrumentUse,
                    methodCall,
                    new PersistedNameTerminalMapper(terminals));
            }
        }
        
        /// <summary>
        /// Resolves the Setup 4303 Calibration Node method call.
        /// </summary>
        internal class Setup4303CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="Setup4303CalibrationNodeConverterMethodCallResolution"/> class.
            /// </summary>
            /// <param name="context">A <see cref="BasicObjectConversionContext"/>.</param>
            /// <param name="oldNode">Represents the old node. The old nodes are of type: OldNodeVI, IF node.</param>
            public Setup4303CalibrationNodeConverterMethodCallResolution(
                BasicObjectConversionContext context,
                InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <inheritdoc />
            protected override MethodCall CreateMethodCall()
            {
                var gviCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Only the number in the file name distinguishes this target from the 4302 one.
                gviCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Setup 4303 Calibration.gvi");
                return gviCall;
            }

            /// <inheritdoc />
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;

                // Build the handling pins.
                List<string> terminals = new List<string>(Enumerable.Repeat(null as string, DAQmxConversionHelpers.DAQmxTerminalCount));
                // These seven pairs match the 4302 map line for line, including the left-edge
                // shift and the unchanged top-edge pins.
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                // Slot (0, 15) is filled from the terminal at (0, 25). A call with no terminal at
                // (0, 25) makes this line throw, as with every lookup here.
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 0))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 0))).TerminalIdentifier;

                // The mapping is registered once, after the list is complete.
                Context.TerminalMapping.CreateTerminalMappingForNode(
                    InstrumentUse,
                    methodCall,
                    new PersistedNameTerminalMapper(terminals));
            }
        }
        
        /// <summary>
        /// Resolves the Setup 4304 Calibration Node method call.
        /// </summary>
        internal partial class Setup4304CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="Setup4304CalibrationNodeConverterMethodCallResolution"/> class.
            /// </summary>
            /// <param name="context">A <see cref="BasicObjectConversionContext"/>.</param>
            /// <param name="oldNode">Represents the old node. The old nodes are of type: OldNodeVI, IF node.</param>
            public Setup4304CalibrationNodeConverterMethodCallResolution(
                BasicObjectConversionContext context,
                InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <inheritdoc />
            protected override MethodCall CreateMethodCall()
            {
                // The call is created through the context's VirtualInstrument, the same as in the
                // other resolutions.
                var gviCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The target name differs from the 4303 target only in its number.
                gviCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Setup 4304 Calibration.gvi");
                return gviCall;
            }
        }
    }
}
