/*
 * Converts DAQmx write nodes from an older block diagram into method calls that invoke DAQmx write
 * .gvi subVIs in the converted virtual instrument. Each resolution class gets the old
 * InstrumentUse and the conversion context through its constructor, and CreateMethodCall adds a
 * MocCommonMethodCall node aimed at one .gvi by qualified name. ConfigureMethodCallAsync then
 * reads the terminals of that call through MethodCall, so it depends on the call already existing
 * with its terminals in place. It fills a fixed-size table of terminal identifiers, where each
 * slot comes from a connector-pane point, and registers that table as the terminal mapping from
 * the old node to the new call. All four ConfigureMethodCallAsync bodies shown use the same eight
 * lookups and slot assignments.
 */
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Core;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace NationalInstruments.DAQmx.Conversion
{
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        internal partial class WriteDigitalU81Chan1SampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Builds the old-to-new terminal table by looking up eight terminals of the new call
            /// by hotspot, writing their identifiers into slots chosen by GetTerminalIndex, and
            /// then registering the table.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                // MethodCall is the node already created for this resolution, and every lookup
                // below reads its Terminals collection.
                var newMethodCall = MethodCall;

                // The list starts with DAQmxTerminalCount null entries so that indexed writes into
                // any slot below that count succeed. Slots that no line below writes to stay null
                // in the finished table, and an index at or above the count throws
                // ArgumentOutOfRangeException.
                var wireableTerminals = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                // FirstOrDefault returns null when no terminal has this hotspot, and reading
                // TerminalIdentifier from it then throws NullReferenceException. Every hotspot
                // looked up here must therefore exist on the target .gvi's connector pane.
                var terminal = newMethodCall.Terminals.FirstOrDefault(
                    t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                // The lookup point and the slot point are the same here, so the terminal at (0, 5)
                // fills the slot that GetTerminalIndex gives for (0, 5).
                wireableTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminal;

                // Right-hand terminal on the same row as the previous lookup: x is 50 instead of
                // 0.
                terminal = newMethodCall.Terminals.FirstOrDefault(
                    t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                wireableTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminal;

                terminal = newMethodCall.Terminals.FirstOrDefault(
                    t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // The lookup point and the slot point differ: the new terminal at (0, 15) goes
                // into the slot that GetTerminalIndex gives for (0, 45).
                wireableTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminal;

                terminal = newMethodCall.Terminals.FirstOrDefault(
                    t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                // Same shift on the right edge: the terminal found at (50, 15) fills the slot for
                // (50, 45).
                wireableTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminal;

                terminal = newMethodCall.Terminals.FirstOrDefault(
                    t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                // Lookup and slot agree again at (0, 25).
                wireableTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminal;

                terminal = newMethodCall.Terminals.FirstOrDefault(
                    t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;
                // The terminal found at (0, 45) goes into the slot for (0, 35). If
                // GetTerminalIndex ever returned the same index for two slot points, the later
                // assignment would overwrite the earlier one.
                wireableTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = terminal;

                terminal = newMethodCall.Terminals.FirstOrDefault(
                    t => t.Hotspot.Equals(new SMPoint(15, 0))).TerminalIdentifier;
                // The only lookup on the top edge (y = 0). The point is used unchanged for the
                // slot.
                wireableTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] = terminal;

                terminal = newMethodCall.Terminals.FirstOrDefault(
                    t => t.Hotspot.Equals(new SMPoint(50, 35))).TerminalIdentifier;
                // Last lookup: the right-edge terminal at (50, 35) keeps its own slot.
                wireableTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 35))] = terminal;

                // Registers the filled table as the mapping between the old node and the new call.
                // It runs only after all eight slots are written. The method has no await, so the
                // returned task is already complete when the mapping is registered.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse,
                    newMethodCall,
                    new PersistedNameTerminalMapper(wireableTerminals));
            }
        }

        /// <summary>
        /// Resolves the old node to a call of the single-channel, single-sample digital waveform
        /// write .gvi.
        /// </summary>
        internal class WriteDigitalWfm1Chan1SampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Hands the context and the old node to the base class. ConfigureMethodCallAsync later
            /// reaches them through Context and InstrumentUse.
            /// </summary>
            public WriteDigitalWfm1Chan1SampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode) { }

            /// <summary>
            /// Creates the new node and chooses which .gvi it calls. ConfigureMethodCallAsync then
            /// reads this node's terminals.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                // The node is created inside the virtual instrument being built by this conversion
                // context.
                var newMethodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The qualified name set as Target picks the subVI. The hotspots looked up later
                // must match that subVI's connector pane.
                newMethodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Write (Digital Wfm 1Chan 1Samp).gvi");
                return newMethodCall;
            }

            /// <summary>
            /// Uses the same eight hotspot lookups and slot assignments as the resolution above.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var newMethodCall = MethodCall;

                var wireableTerminals = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                var terminal = newMethodCall.Terminals.FirstOrDefault(
                    t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                wireableTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminal;

                terminal = newMethodCall.Terminals.FirstOrDefault(
                    t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                wireableTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminal;

                terminal = newMethodCall.Terminals.FirstOrDefault(
                    t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // As above, the terminal at (0, 15) fills the slot for (0, 45).
                wireableTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminal;

                terminal = newMethodCall.Terminals.FirstOrDefault(
                    t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                wireableTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminal;

                terminal = newMethodCall.Terminals.FirstOrDefault(
                    t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                wireableTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminal;

                terminal = newMethodCall.Terminals.FirstOrDefault(
                    t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;
                // The terminal at (0, 45) is placed in the slot for (0, 35).
                wireableTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = terminal;

                terminal = newMethodCall.Terminals.FirstOrDefault(
                    t => t.Hotspot.Equals(new SMPoint(15, 0))).TerminalIdentifier;
                wireableTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] = terminal;

                terminal = newMethodCall.Terminals.FirstOrDefault(
                    t => t.Hotspot.Equals(new SMPoint(50, 35))).TerminalIdentifier;
                wireableTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 35))] = terminal;

                // Registers the table for this node only after every slot has been filled.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse,
                    newMethodCall,
                    new PersistedNameTerminalMapper(wireableTerminals));
            }
        }

        /// <summary>
        /// Resolves the old node to a call of the single-channel, multi-sample digital waveform
        /// write .gvi.
        /// </summary>
        internal class WriteDigitalWfm1ChanNSampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public WriteDigitalWfm1ChanNSampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode) { }

        protected override MethodCall CreateMethodCall()
        {
                var newMethodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Only this target name differs from the single-sample waveform resolution. The
                // terminal table is built the same way.
                newMethodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Write (Digital Wfm 1Chan NSamp).gvi");
                return newMethodCall;
        }

        /// <summary>
        /// A missing terminal at any of the eight hotspots throws NullReferenceException before the
        /// mapping is registered.
        /// </summary>
        public override async Task ConfigureMethodCallAsync()
            {
                var newMethodCall = MethodCall;

                var wireableTerminals = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                var terminal = newMethodCall.Terminals.FirstOrDefault(
                    t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                wireableTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminal;

                terminal = newMethodCall.Terminals.FirstOrDefault(
                    t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                wireableTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminal;

                terminal = newMethodCall.Terminals.FirstOrDefault(
                    t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // The terminal at (0, 15) fills the slot for (0, 45), and the next lookup moves
                // (50, 15) to (50, 45) in the same way.
                wireableTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminal;

                terminal = newMethodCall.Terminals.FirstOrDefault(
                    t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                wireableTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminal;

                terminal = newMethodCall.Terminals.FirstOrDefault(
                    t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                wireableTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminal;

                terminal = newMethodCall.Terminals.FirstOrDefault(
                    t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;
                // Same placement as the other resolutions: (0, 45) into the slot for (0, 35).
                wireableTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = terminal;

                terminal = newMethodCall.Terminals.FirstOrDefault(
                    t => t.Hotspot.Equals(new SMPoint(15, 0))).TerminalIdentifier;
                wireableTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] = terminal;

                terminal = newMethodCall.Terminals.FirstOrDefault(
                    t => t.Hotspot.Equals(new SMPoint(50, 35))).TerminalIdentifier;
                wireableTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 35))] = terminal;

                // Slots not written above remain null in the table given to
                // PersistedNameTerminalMapper.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse,
                        newMethodCall,
                        new PersistedNameTerminalMapper(wireableTerminals));
            }
        }

        /// <summary>
        /// Resolves the old node to a call of the raw write .gvi for a 1D array of 16-bit integers.
        /// </summary>
        internal class WriteRaw1DI16NodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public WriteRaw1DI16NodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode) { }

            protected override MethodCall CreateMethodCall()
            {
                var newMethodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Target of the raw I16 write. The terminal table below uses the same points as
                // the digital writes.
                newMethodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Write (Raw 1D I16).gvi");
                return newMethodCall;
            }

            /// <summary>
            /// Builds and registers the terminal table exactly as the other resolutions do.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var newMethodCall = MethodCall;

                var wireableTerminals = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                var terminal = newMethodCall.Terminals.FirstOrDefault(
                    t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                wireableTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminal;

                terminal = newMethodCall.Terminals.FirstOrDefault(
                    t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                wireableTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminal;

                terminal = newMethodCall.Terminals.FirstOrDefault(
                    t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // The terminal at (0, 15) fills the slot for (0, 45), and the next lookup moves
                // (50, 15) to (50, 45).
                wireableTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminal;

                terminal = newMethodCall.Terminals.FirstOrDefault(
                    t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                wireableTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminal;

                terminal = newMethodCall.Terminals.FirstOrDefault(
                    t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                wireableTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminal;

                terminal = newMethodCall.Terminals.FirstOrDefault(
                    t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;
                // The terminal at (0, 45) is placed in the slot for (0, 35).
                wireableTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = terminal;

                terminal = newMethodCall.Terminals.FirstOrDefault(
                    t => t.Hotspot.Equals(new SMPoint(15, 0))).TerminalIdentifier;
                wireableTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] = terminal;

                terminal = newMethodCall.Terminals.FirstOrDefault(
                    t => t.Hotspot.Equals(new SMPoint(50, 35))).TerminalIdentifier;
                wireableTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 35))] = terminal;

                // Records the mapping from the old raw-write node to the new call.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse,
                    newMethodCall,
                    new PersistedNameTerminalMapper(wireableTerminals));
            }
        }

        internal partial class WriteRaw1DI32NodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Passes the context and the old node to the base class, as the other resolutions do.
            /// </summary>
            public WriteRaw1DI32NodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode) { }

            protected override MethodCall CreateMethodCall()
            {
                var newMethodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Target of the raw write for a 1D array of 32-bit integers, created in the
                // converted virtual instrument like the other targets.
                newMethodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Write (Raw 1D I32).gvi");
                return newMethodCall;
            }
        }
    }
}
