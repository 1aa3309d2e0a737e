/*
 * Converts DAQmx timing instrument uses into MocCommonMethodCall nodes. Each nested resolution
 * class handles one timing variant and points its new node at a fixed .gvi target by qualified
 * name. Four of the classes also implement ConfigureMethodCallAsync. It fills a list of terminal
 * identifiers indexed by terminal slot, then passes that list, the old InstrumentUse and the new
 * call to the context's terminal mapping. The slot comes from one hotspot point and the identifier
 * from the new call's terminal at a second point, and for some terminals those points differ.
 * Configuration reads the MethodCall property and its terminals, so it depends on a call already
 * existing with its target set.
 */
using System;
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
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        /// <summary>
        /// Resolves a handshaking timing instrument use into a call of the handshaking timing .gvi,
        /// with a six-terminal mapping.
        /// </summary>
        internal class TimingHandshakingNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public TimingHandshakingNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            protected override MethodCall CreateMethodCall()
            {
                // The node is created inside the context's VirtualInstrument, so it belongs to the
                // diagram being produced by this conversion.
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Timing (Handshaking).gvi");
                return methodCall;
            }

            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = MethodCall;
                // Wrapping an array of DAQmxTerminalCount nulls gives a list already that long, so
                // indexed assignment works without Add; every slot not assigned below stays null.
                var terminalNames = new System.Collections.Generic.List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // Each hotspot looked up here must exist on the new call's terminals:
                // FirstOrDefault returns null when none matches, and reading TerminalIdentifier
                // from null throws a NullReferenceException.
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // The right side mirrors the left: slot (50,45) takes the identifier of the new
                // terminal at (50,15).
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 0))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 0))).TerminalIdentifier;
                // The mapper is built from the positional list, so the mapping depends on both the
                // slot order and which entries were left null.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalNames));
            }
        }

        /// <summary>
        /// Resolves an implicit timing instrument use. Its six slot-to-hotspot pairs are identical
        /// to the handshaking class; only the .gvi target name differs.
        /// </summary>
        internal class TimingImplicitNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public TimingImplicitNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Only this qualified name distinguishes the node from the other variants, so a
                // wrong name would give a call whose terminals may not match the hotspots looked
                // up below.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Timing (Implicit).gvi");
                return methodCall;
            }

            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = MethodCall;
                var terminalNames = new System.Collections.Generic.List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                // As in the handshaking class, old slot (0,45) is filled from new hotspot (0,15).
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 0))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 0))).TerminalIdentifier;
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalNames));
            }
        }

        /// <summary>
        /// Resolves a pipelined sample clock timing use, mapping nine terminals: the six shared
        /// with the handshaking class plus three more on the left edge.
        /// </summary>
        internal class TimingPipelinedSampleClockNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public TimingPipelinedSampleClockNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The target names the pipelined sample clock .gvi; the nine hotspots below are
                // expected to exist on it.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Timing (Pipelined Sample Clock).gvi");
                return methodCall;
            }

            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = MethodCall;
                var terminalNames = new System.Collections.Generic.List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                // Changing one point in this rotation without the others would give two slots the
                // same identifier and leave another new terminal unmapped.
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 0))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 0))).TerminalIdentifier;
                // Slots beyond the nine assigned above stay null when the list is handed to the
                // mapper.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalNames));
            }
        }

        /// <summary>
        /// Resolves a sample clock timing use. It uses the same nine slot-to-hotspot pairs,
        /// including the left edge rotation, as the pipelined class; only the .gvi target differs.
        /// </summary>
        internal class TimingSampleClockNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public TimingSampleClockNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The target names the sample clock .gvi, which must expose terminals at all nine
                // hotspots looked up below.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Timing (Sample Clock).gvi");
                return methodCall;
            }

            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = MethodCall;
                var terminalNames = new System.Collections.Generic.List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 0))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 0))).TerminalIdentifier;
                // The mapping is registered on the shared context, keyed by this resolution's
                // InstrumentUse and the new call.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalNames));
            }
        }

        internal partial class TimingUseWaveformNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// The context and old node go straight to the base constructor; no state of its own is
            /// set here.
            /// </summary>
            public TimingUseWaveformNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The target names the Use Waveform timing .gvi, following the same creation
                // pattern as the other four variants.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Timing (Use Waveform).gvi");
                return methodCall;
            }
        }
    }
}
