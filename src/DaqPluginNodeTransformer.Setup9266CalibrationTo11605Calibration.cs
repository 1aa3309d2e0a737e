/*
 * Converts DAQmx calibration-setup nodes into method calls in the converted diagram, with one
 * nested resolution class per calibration routine. CreateMethodCall adds a MocCommonMethodCall to
 * the context's virtual instrument and points it at a .gvi by qualified name.
 * ConfigureMethodCallAsync then finds that call's terminals by hotspot and records their
 * identifiers in a fixed-size list whose slots come from DAQmxConversionHelpers.GetTerminalIndex.
 * The list is registered with the context's terminal mapping for the original InstrumentUse, so
 * MethodCall must already be set when configuration runs.
 */
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.SourceModel;
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using NationalInstruments.Core;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel.Envoys;
using NationalInstruments.Conversion;


namespace NationalInstruments.DAQmx.Conversion
{
    /// <summary>
    /// A transformer for DAQ-specific blocks.
    /// </summary>    
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        #region DAQmx Setup 9266 Calibration.vi

        internal partial class Setup9266CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Pairs six terminals of the new call with list slots: each step finds a terminal at
            /// one hotspot and writes its identifier to the slot of a second point. For the last
            /// four steps the two points differ, so the list order follows the second point. The
            /// body has no await, so it runs synchronously.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                // If MethodCall is still null here, reading mc.Terminals throws before any mapping
                // is registered.
                MethodCall mc = this.MethodCall;

                // The list has DAQmxTerminalCount entries, all null at first, and it is indexed
                // directly rather than appended to. Any slot no step writes stays null in the list
                // passed to the mapper.
                List<string> mappedTerminalNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                //Index 1: input channel (open type)
                var terminal1 = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0f, 5.0f)));
                // FirstOrDefault yields null when no terminal matches this hotspot under
                // SMPoint.Equals, and reading TerminalIdentifier then throws.
                mappedTerminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0f, 5.0f))] = terminal1.TerminalIdentifier;

                //Index 2: i-cal high
                var terminal2 = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50.0f, 5.0f)));
                mappedTerminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50.0f, 5.0f))] = terminal2.TerminalIdentifier;

                //Index 3: i-cal low
                var terminal3 = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0f, 15.0f)));
                // Found at (0, 15) but stored in the slot GetTerminalIndex gives for (0, 45), so
                // where a terminal sits on the new call does not decide its position in the list.
                mappedTerminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0f, 45.0f))] = terminal3.TerminalIdentifier;

                //Index 4: open out
                var terminal4 = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50.0f, 15.0f)));
                // Likewise (50, 15) on the call fills the (50, 45) slot.
                mappedTerminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50.0f, 45.0f))] = terminal4.TerminalIdentifier;

                //Index 5: device
                var terminal5 = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0f, 25.0f)));
                // (0, 25) on the call fills the (0, 15) slot, one ten-unit row above the lookup
                // point.
                mappedTerminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0f, 15.0f))] = terminal5.TerminalIdentifier;

                //Index 6: error in (no error)
                var terminal6 = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0f, 35.0f)));
                // (0, 35) fills the (0, 25) slot. If two steps resolved to the same index, the
                // later write would overwrite the earlier one.
                mappedTerminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0f, 25.0f))] = terminal6.TerminalIdentifier;

                // Runs last, so the mapper receives the list only after every slot the steps write
                // has been filled.
                this.Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, mc, new PersistedNameTerminalMapper(mappedTerminalNames));
            }
        }

        #endregion

        #region DAQmx Setup 9269 Calibration.gvi

        /// <summary>
        /// Uses the same six-terminal layout as the 9266 resolution, but creates its own call aimed
        /// at the 9269 routine.
        /// </summary>
        internal class Setup9269CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Passes the context and original node straight to the base and keeps no state of its
            /// own.
            /// </summary>
            public Setup9269CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) :
                base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the node inside Context.VirtualInstrument, so it belongs to the diagram
            /// being built, then sets its target before returning it.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var mc = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The hotspot lookups in ConfigureMethodCallAsync expect terminals at the listed
                // points on the call this target produces.
                mc.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Setup 9269 Calibration.gvi");
                return mc;
            }

            /// <summary>
            /// Performs the same mapping as the 9266 version: six lookups, the first two stored at
            /// their own points and the last four at shifted slots.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall mc = this.MethodCall;

                // Starts with all entries null, like every resolution here.
                List<string> mappedTerminalNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                //Index 1: input channel (open type)
                var terminal1 = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0f, 5.0f)));
                mappedTerminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0f, 5.0f))] = terminal1.TerminalIdentifier;

                //Index 2: i-cal high
                var terminal2 = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50.0f, 5.0f)));
                mappedTerminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50.0f, 5.0f))] = terminal2.TerminalIdentifier;

                //Index 3: i-cal low
                var terminal3 = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0f, 15.0f)));
                // The terminal found at (0, 15) is stored in the (0, 45) slot.
                mappedTerminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0f, 45.0f))] = terminal3.TerminalIdentifier;

                //Index 4: open out
                var terminal4 = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50.0f, 15.0f)));
                mappedTerminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50.0f, 45.0f))] = terminal4.TerminalIdentifier;

                //Index 5: device
                var terminal5 = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0f, 25.0f)));
                mappedTerminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0f, 15.0f))] = terminal5.TerminalIdentifier;

                //Index 6: error in (no error)
                var terminal6 = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0f, 35.0f)));
                // Again the lookup point (0, 35) and the slot point (0, 25) differ by one row.
                mappedTerminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0f, 25.0f))] = terminal6.TerminalIdentifier;

                // Registered against the InstrumentUse passed to the constructor.
                this.Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, mc, new PersistedNameTerminalMapper(mappedTerminalNames));                
            }
        }
        #endregion

        #region DAQmx Setup 4463 Calibration.gvi

        /// <summary>
        /// Maps eight terminals: the four shared calibration terminals, then interval, device,
        /// error in and a sample rate on the top edge.
        /// </summary>
        internal class Setup4463CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public Setup4463CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) :
                base(context, oldNode)
            {
            }

            /// <summary>
            /// Follows the same create-then-target pattern as the other resolutions.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var mc = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                mc.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Setup 4463 Calibration.gvi");
                return mc;
            }

            /// <summary>
            /// On the left edge, lookups at (0, 25), (0, 35) and (0, 45) fill the slots for (0,
            /// 15), (0, 25) and (0, 35), while (0, 15) fills (0, 45).
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall mc = this.MethodCall;

                // Eight of the DAQmxTerminalCount slots are written here; the rest stay null.
                List<string> mappedTerminalNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                //Index 1: input channel (open type)
                var terminal1 = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0f, 5.0f)));
                mappedTerminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0f, 5.0f))] = terminal1.TerminalIdentifier;

                //Index 2: i-cal high
                var terminal2 = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50.0f, 5.0f)));
                mappedTerminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50.0f, 5.0f))] = terminal2.TerminalIdentifier;

                //Index 3: i-cal low
                var terminal3 = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0f, 15.0f)));
                mappedTerminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0f, 45.0f))] = terminal3.TerminalIdentifier;

                //Index 4: open out
                var terminal4 = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50.0f, 15.0f)));
                mappedTerminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50.0f, 45.0f))] = terminal4.TerminalIdentifier;

                //Index 5: interval
                var terminal5 = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0f, 25.0f)));
                // Interval occupies the position that device has in the 9266 and 9269 layouts.
                mappedTerminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0f, 15.0f))] = terminal5.TerminalIdentifier;

                //Index 6: device
                var terminal6 = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0f, 35.0f)));
                mappedTerminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0f, 25.0f))] = terminal6.TerminalIdentifier;

                //Index 7: error in (no error)
                var terminal7 = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0f, 45.0f)));
                // The lookup point (0, 45) is also the slot point used for terminal3; lookups and
                // slots are separate coordinate uses, so the reuse causes no overwrite.
                mappedTerminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0f, 35.0f))] = terminal7.TerminalIdentifier;

                //Index 8: sample rate
                var terminal8 = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15.0f, 0.0f)));
                // Top-edge terminal; apart from the first two, it is the only step whose lookup
                // and slot points agree.
                mappedTerminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15.0f, 0.0f))] = terminal8.TerminalIdentifier;

                // Called after all eight writes, so the mapper receives the complete list.
                this.Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, mc, new PersistedNameTerminalMapper(mappedTerminalNames));
            }
        }

        #endregion

        #region DAQmx Setup 4480 Calibration.gvi

        /// <summary>
        /// Uses the 4463 layout without error in and sample rate, six terminals in all.
        /// </summary>
        internal class Setup4480CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public Setup4480CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) :
                base(context, oldNode)
            {
            }

            protected override MethodCall CreateMethodCall()
            {
                var mc = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Differs from the 4463 resolution only in this target and in the terminals mapped
                // below.
                mc.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Setup 4480 Calibration.gvi");
                return mc;
            }

            /// <summary>
            /// Interval and device follow the same one-row shift as in the 4463 resolution.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall mc = this.MethodCall;

                // Only six slots are filled, so the slot the 4463 version fills for (0, 35) stays
                // null here.
                List<string> mappedTerminalNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                //Index 1: input channel (open type)
                var terminal1 = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0f, 5.0f)));
                mappedTerminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0f, 5.0f))] = terminal1.TerminalIdentifier;

                //Index 2: i-cal high
                var terminal2 = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50.0f, 5.0f)));
                mappedTerminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50.0f, 5.0f))] = terminal2.TerminalIdentifier;

                //Index 3: i-cal low
                var terminal3 = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0f, 15.0f)));
                mappedTerminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0f, 45.0f))] = terminal3.TerminalIdentifier;

                //Index 4: open out
                var terminal4 = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50.0f, 15.0f)));
                mappedTerminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50.0f, 45.0f))] = terminal4.TerminalIdentifier;

                //Index 5: interval
                var terminal5 = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0f, 25.0f)));
                mappedTerminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0f, 15.0f))] = terminal5.TerminalIdentifier;

                //Index 6: device
                var terminal6 = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0f, 35.0f)));
                // The terminal found at (0, 35) goes to the (0, 25) slot, the last write before
                // registration.
                mappedTerminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0f, 25.0f))] = terminal6.TerminalIdentifier;

                // Registers the six-entry mapping for the original node.
                this.Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, mc, new PersistedNameTerminalMapper(mappedTerminalNames));
            }
        }

        #endregion

        #region DAQmx Setup DSA AO Timebase Calibration.gvi

        /// <summary>
        /// Device sits on the right edge here instead of the left, and there is no error-in
        /// terminal.
        /// </summary>
        internal class SetupDSAAOTimebaseCalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public SetupDSAAOTimebaseCalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) :
                base(context, oldNode)
            {
            }

            protected override MethodCall CreateMethodCall()
            {
                var mc = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The qualified name is built from the routine's .gvi file name, as in the other
                // resolutions.
                mc.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Setup DSA AO Timebase Calibration.gvi");
                return mc;
            }

            /// <summary>
            /// Shares the first four steps with the other resolutions; only the device step
            /// differs.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall mc = this.MethodCall;

                List<string> mappedTerminalNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                //Index 1: input channel (open type)
                var terminal1 = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0f, 5.0f)));
                mappedTerminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0f, 5.0f))] = terminal1.TerminalIdentifier;

                //Index 2: i-cal high
                var terminal2 = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50.0f, 5.0f)));
                mappedTerminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50.0f, 5.0f))] = terminal2.TerminalIdentifier;

                //Index 3: i-cal low
                var terminal3 = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0f, 15.0f)));
                mappedTerminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0f, 45.0f))] = terminal3.TerminalIdentifier;

                //Index 4: open out
                var terminal4 = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50.0f, 15.0f)));
                mappedTerminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50.0f, 45.0f))] = terminal4.TerminalIdentifier;

                //Index 5: device
                var terminal5 = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50.0f, 25.0f)));
                // Device is found at (50, 25) on the call and stored in the (50, 15) slot. Open
                // out's slot is (50, 45), so the two do not collide.
                mappedTerminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50.0f, 15.0f))] = terminal5.TerminalIdentifier;

                // The registered list has five non-null entries.
                this.Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, mc, new PersistedNameTerminalMapper(mappedTerminalNames));
            }
        }

        #endregion


        #region DAQmx Setup 11605 Calibration.gvi

        internal partial class Setup11605CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Forwards the context and original node to the base, like the other constructors.
            /// </summary>
            public Setup11605CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) :
                base(context, oldNode)
            {
            }

            /// <summary>
            /// Builds the call for the 11605 routine inside the current virtual instrument.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var mc = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // This target string decides which routine the converted node calls.
                mc.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Setup 11605 Calibration.gvi");
                // The returned call is the one later read through this.MethodCall.
                return mc;
            }
        }

        #endregion

    }
}
