/*
 * Converts old DAQmx read nodes into calls to DAQmx Read .gvi files, with one resolution class per
 * read variant. In each variant, CreateMethodCall adds a method-call node to the context's virtual
 * instrument and sets its Target to the matching .gvi. ConfigureMethodCallAsync then reads that
 * node's terminals through MethodCall and builds a terminal mapping from the old node
 * (InstrumentUse) to the new one. The mapping is a list of DAQmxTerminalCount slots, each indexed
 * by DAQmxConversionHelpers.GetTerminalIndex of a hotspot and holding the identifier of the new
 * terminal that takes over that slot. Because ConfigureMethodCallAsync looks terminals up on
 * MethodCall, it depends on the node already existing with its terminals in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Core;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;

namespace NationalInstruments.DAQmx.Conversion
{
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        #region Methods

        internal partial class ReadAnalog1DDBL1ChanNSampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Finds seven terminals on the new node by hotspot and copies their identifiers into
            /// slots of a fixed-size list, then registers that list as the mapping for the old
            /// node. Most lookups use the same point for the search and the slot. Three differ: the
            /// new terminal at (0,15) fills the slot of (0,45), (50,15) fills (50,45), and (50,25)
            /// fills (50,15). A connection at old position (0,45) therefore lands on the new
            /// terminal found at (0,15).
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                // Building the list from a string array gives it Count equal to
                // DAQmxTerminalCount, with every entry null, so the indexed assignments below are
                // in range. A list built with only a capacity would have Count 0, and the indexer
                // would throw. Slots that no lookup fills stay null.
                var terminalPersistedNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                // FirstOrDefault returns null when no terminal has this hotspot, and reading
                // TerminalIdentifier then throws a NullReferenceException. Every hotspot searched
                // here must therefore exist on the new node.
                var terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminalPersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                terminalPersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalIdentifier;

                // The search point and the slot point differ here on purpose. The terminal at
                // (0,15) on the new node goes into the slot GetTerminalIndex gives for (0,45).
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                terminalPersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalIdentifier;

                // Same shift on the right side: the new terminal at (50,15) fills the slot for
                // (50,45).
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                terminalPersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                terminalPersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                terminalPersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = terminalIdentifier;

                // The new terminal at (50,25) fills the slot for (50,15), the slot the (50,15)
                // terminal above did not take.
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                terminalPersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = terminalIdentifier;

                // Links the old InstrumentUse to the new methodCall through a
                // PersistedNameTerminalMapper built from the slot list. Slots left null have no
                // new terminal assigned to them.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalPersistedNames));
            }
        }

        /// <summary>
        /// Resolves the 1D DBL NChan 1Samp read. It uses six of the seven lookups in the class
        /// above and has no (0,25) terminal, so that slot stays null.
        /// </summary>
        internal class ReadAnalog1DDBLNChan1SampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Passes the conversion context and the old node to the base class unchanged; there is
            /// no extra setup.
            /// </summary>
            public ReadAnalog1DDBLNChan1SampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the replacement node inside Context.VirtualInstrument and sets its Target to
            /// a qualified name built from the .gvi file name. The node's terminals, which
            /// ConfigureMethodCallAsync later searches, come from that target.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Read (Analog 1D DBL NChan 1Samp).gvi");
                return methodCall;
            }

            /// <summary>
            /// Same lookup-and-slot pattern as the 1Chan NSamp mapping, with the same three shifted
            /// slots, but with six terminals instead of seven.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                var terminalPersistedNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                var terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminalPersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                terminalPersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalIdentifier;

                // The new terminal at (0,15) fills the (0,45) slot, as in the other variants.
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                terminalPersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                terminalPersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalIdentifier;

                // This variant has no lookup at (0,25), so it reads (0,35) straight after the
                // shifted pair. The (0,25) slot remains null in the mapping.
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                terminalPersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = terminalIdentifier;

                // The new terminal at (50,25) fills the (50,15) slot.
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                terminalPersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = terminalIdentifier;

                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalPersistedNames));
            }
        }

        /// <summary>
        /// Resolves the 1D Wfm NChan 1Samp read. Its terminal mapping is the same six-entry mapping
        /// as the DBL NChan 1Samp variant; only the target file differs.
        /// </summary>
        internal class ReadAnalog1DWfmNChan1SampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public ReadAnalog1DWfmNChan1SampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Only this file name distinguishes the node from the DBL NChan 1Samp one.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Read (Analog 1D Wfm NChan 1Samp).gvi");
                return methodCall;
            }

            /// <summary>
            /// Same six lookups as the DBL NChan 1Samp variant, with the same (0,15)→(0,45),
            /// (50,15)→(50,45) and (50,25)→(50,15) slot shifts.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                var terminalPersistedNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                // Like every lookup here, this throws if the target's terminals include none at
                // (0,5).
                var terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5)))
                        .TerminalIdentifier;
                terminalPersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                terminalPersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                terminalPersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                terminalPersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalIdentifier;

                // As with the other NChan 1Samp variant, there is no (0,25) lookup before this
                // one.
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                terminalPersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                terminalPersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = terminalIdentifier;

                // Registers the six-slot mapping; every other slot stays null.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalPersistedNames));
            }
        }

        /// <summary>
        /// Resolves the 1D Wfm NChan NSamp Duration read. It has a full seven-terminal mapping,
        /// identical slot for slot to the 1Chan NSamp mapping at the top.
        /// </summary>
        internal class ReadAnalog1DWfmNChanNSampDurationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public ReadAnalog1DWfmNChanNSampDurationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Read (Analog 1D Wfm NChan NSamp Duration).gvi");
                // The target file decides which terminals exist at the hotspots searched below.
                return methodCall;
            }

            /// <summary>
            /// Seven lookups, including (0,25), with the same three shifted slots as the other
            /// variants.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                var terminalPersistedNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                var terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminalPersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                terminalPersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                terminalPersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                terminalPersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalIdentifier;

                // Unlike the NChan 1Samp variants, this one fills the (0,25) slot from the
                // terminal at the same point.
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                terminalPersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                terminalPersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                terminalPersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = terminalIdentifier;

                // Registers the seven-slot mapping for the old node.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalPersistedNames));
            }
        }

        /// <summary>
        /// Resolves the 1D Wfm NChan NSamp read, with the same seven-terminal mapping as the
        /// Duration variant.
        /// </summary>
        internal class ReadAnalog1DWfmNChanNSampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public ReadAnalog1DWfmNChanNSampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Only the target file name differs from the Duration variant.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Read (Analog 1D Wfm NChan NSamp).gvi");
                return methodCall;
            }

            /// <summary>
            /// Same seven lookups and the same three shifted slots as the Duration variant.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                var terminalPersistedNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                var terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminalPersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                terminalPersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                terminalPersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                terminalPersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                terminalPersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                terminalPersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = terminalIdentifier;

                // The last lookup fills the (50,15) slot from the terminal at (50,25).
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                terminalPersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = terminalIdentifier;

                // Finishes the mapping. Any slot outside the seven filled ones stays null.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalPersistedNames));
            }
        }

        internal partial class ReadAnalog2DDBLNChanNSampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Resolves the 2D DBL NChan NSamp read. It passes the context and the old node
            /// straight to the base class.
            /// </summary>
            public ReadAnalog2DDBLNChanNSampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the replacement node and targets the 2D DBL NChan NSamp .gvi. The same
            /// virtual-instrument node creation pattern is used by every variant above.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Read (Analog 2D DBL NChan NSamp).gvi");
                return methodCall;
            }
        }

        #endregion
    }
}
