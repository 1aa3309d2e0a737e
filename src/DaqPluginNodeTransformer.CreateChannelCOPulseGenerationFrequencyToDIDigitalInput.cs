/*
 * Converts DAQmx nodes from an older diagram into method calls that target named DAQmx .gvi files,
 * with one nested resolution class for each channel variant. Each class creates a
 * MocCommonMethodCall in the context's VirtualInstrument and sets its Target from a fixed .gvi
 * file name. Its ConfigureMethodCallAsync then finds terminals on that call by their hotspot
 * points and stores their identifiers in a 16-slot list. Each identifier goes in the slot that
 * DAQmxConversionHelpers.GetTerminalIndex gives for a chosen point. The list is wrapped in a
 * PersistedNameTerminalMapper and registered for the pair of old node (InstrumentUse) and new
 * call, so it must be fully filled before registration.
 */
namespace NationalInstruments.DAQmx.Conversion
{
    using NationalInstruments;
    using NationalInstruments.Conversion;
    using NationalInstruments.Conversion.Classic.Converters;
    using NationalInstruments.Conversion.Classic.Heap;
    using NationalInstruments.Core;
    using NationalInstruments.MocCommon.SourceModel;
    using NationalInstruments.SourceModel;
    using NationalInstruments.VI.SourceModel;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Linq;
    using System.Threading.Tasks;
    
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        internal partial class CreateChannelCOPulseGenerationFrequencyNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Has no await, so the whole body runs synchronously and the returned task is already
            /// complete; an exception thrown here is stored in that task rather than raised at the
            /// call site.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                // Reads the node through the MethodCall property, so that property must already
                // hold a call whose terminals are in place; if it is null, the Terminals access
                // throws.
                MethodCall methodCall2 = this.MethodCall;
                // Sixteen null slots let later steps assign by index in any order; a slot that no
                // step fills stays null, and an index outside 0 to 15 throws
                // ArgumentOutOfRangeException.
                List<string> list = new List<string>
                {
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null
                };
                // If no terminal has this hotspot, FirstOrDefault returns null and reading
                // TerminalIdentifier throws NullReferenceException, so every hotspot probed in
                // this method must exist on the target call.
                string terminalIdentifier = methodCall2.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 5f))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 5f))] = terminalIdentifier;
                terminalIdentifier = methodCall2.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 5f))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 5f))] = terminalIdentifier;
                // From here the slot point can differ from the probed hotspot: the terminal at
                // (0,15) goes to the slot for (0,45), and the one at (50,15) to the slot for
                // (50,45).
                terminalIdentifier = methodCall2.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 15f))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 45f))] = terminalIdentifier;
                terminalIdentifier = methodCall2.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 15f))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 45f))] = terminalIdentifier;
                // Continuing the shift for points with x of 0: (0,25) goes to the slot for (0,15),
                // (0,35) to (0,25), and (0,45) to (0,35). The four probed hotspots with x of 0 and
                // y from 15 to 45 therefore fill those same four slots in rotated order.
                terminalIdentifier = methodCall2.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 25f))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 15f))] = terminalIdentifier;
                terminalIdentifier = methodCall2.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 35f))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 25f))] = terminalIdentifier;
                terminalIdentifier = methodCall2.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 45f))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 35f))] = terminalIdentifier;
                // The last four pairs, points with y of 0 or 50, use the same point for the lookup
                // and the slot, so those identifiers keep their slot positions.
                terminalIdentifier = methodCall2.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(15f, 0f))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15f, 0f))] = terminalIdentifier;
                terminalIdentifier = methodCall2.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(25f, 0f))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25f, 0f))] = terminalIdentifier;
                terminalIdentifier = methodCall2.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(15f, 50f))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15f, 50f))] = terminalIdentifier;
                terminalIdentifier = methodCall2.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(25f, 50f))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25f, 50f))] = terminalIdentifier;
                // The list is only handed over here, after all eleven assignments, so the mapper
                // sees every slot filled.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall2, new PersistedNameTerminalMapper(list));
            }
        }

        /// <summary>
        /// Builds the same sixteen-slot mapping as the frequency variant, with the same
        /// hotspot-to-slot pairs, but for a call that targets the Ticks .gvi.
        /// </summary>
        internal class CreateChannelCOPulseGenerationTicksNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Only passes the conversion context and the old InstrumentUse node to the base class;
            /// this class adds no state of its own.
            /// </summary>
            public CreateChannelCOPulseGenerationTicksNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the node that ConfigureMethodCallAsync later reads through the MethodCall
            /// property.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                // CreateNode creates the call inside the VirtualInstrument of the current
                // conversion context.
                MocCommonMethodCall methodCall = base.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The call is bound to its target by the qualified name that
                // GVIMethodCallTargetCreator builds from this file name, so the string must match
                // the target .gvi exactly.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Create Channel (CO-Pulse Generation-Ticks).gvi");
                return methodCall;
            }

            /// <summary>
            /// Runs synchronously like the other overrides because it contains no await; any
            /// exception ends up inside the returned task.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall2 = this.MethodCall;
                List<string> list = new List<string>
                {
                    null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null
                };
                // A hotspot missing from the Ticks target makes FirstOrDefault return null, and
                // the TerminalIdentifier read then throws.
                string terminalIdentifier = methodCall2.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 5f))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 5f))] = terminalIdentifier;
                terminalIdentifier = methodCall2.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 5f))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 5f))] = terminalIdentifier;
                // Same rotation as the frequency variant: the terminal found at (0,15) is stored
                // in the slot for (0,45), and the ones at (0,25), (0,35) and (0,45) move to the
                // slots for (0,15), (0,25) and (0,35).
                terminalIdentifier = methodCall2.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 15f))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 45f))] = terminalIdentifier;
                terminalIdentifier = methodCall2.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 15f))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 45f))] = terminalIdentifier;
                terminalIdentifier = methodCall2.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 25f))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 15f))] = terminalIdentifier;
                terminalIdentifier = methodCall2.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 35f))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 25f))] = terminalIdentifier;
                terminalIdentifier = methodCall2.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 45f))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 35f))] = terminalIdentifier;
                terminalIdentifier = methodCall2.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(15f, 0f))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15f, 0f))] = terminalIdentifier;
                terminalIdentifier = methodCall2.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(25f, 0f))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25f, 0f))] = terminalIdentifier;
                terminalIdentifier = methodCall2.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(15f, 50f))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15f, 50f))] = terminalIdentifier;
                terminalIdentifier = methodCall2.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(25f, 50f))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25f, 50f))] = terminalIdentifier;
                // Registers the filled list against the original InstrumentUse and the new call so
                // that later steps of the conversion can look up the terminal mapping for this
                // node pair.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall2, new PersistedNameTerminalMapper(list));
            }
        }

        /// <summary>
        /// Time variant of the pulse-generation resolution: the terminal mapping is the same, and
        /// only the .gvi target named in CreateMethodCall differs.
        /// </summary>
        internal class CreateChannelCOPulseGenerationTimeNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public CreateChannelCOPulseGenerationTimeNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// The node created here is the one that ConfigureMethodCallAsync expects to find in
            /// MethodCall.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCall = base.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The target is resolved from this file name, so renaming the .gvi means changing
                // this string as well.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Create Channel (CO-Pulse Generation-Time).gvi");
                return methodCall;
            }

            /// <summary>
            /// Fills the sixteen-slot list with the same eleven lookups as the Ticks and frequency
            /// variants; a change to one mapping has to be repeated in all three to keep them
            /// equal.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall2 = this.MethodCall;
                List<string> list = new List<string>
                {
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null
                };
                // The two probes with y of 5, at x of 0 and 50, keep their own points as slot
                // points.
                string terminalIdentifier = methodCall2.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 5f))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 5f))] = terminalIdentifier;
                terminalIdentifier = methodCall2.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 5f))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 5f))] = terminalIdentifier;
                // The point passed to GetTerminalIndex here differs from the one used for the
                // lookup, so the terminal identifier moves to another slot, as in the other
                // variants.
                terminalIdentifier = methodCall2.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 15f))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 45f))] = terminalIdentifier;
                terminalIdentifier = methodCall2.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 15f))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 45f))] = terminalIdentifier;
                terminalIdentifier = methodCall2.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 25f))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 15f))] = terminalIdentifier;
                terminalIdentifier = methodCall2.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 35f))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 25f))] = terminalIdentifier;
                terminalIdentifier = methodCall2.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 45f))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 35f))] = terminalIdentifier;
                terminalIdentifier = methodCall2.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(15f, 0f))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15f, 0f))] = terminalIdentifier;
                terminalIdentifier = methodCall2.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(25f, 0f))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25f, 0f))] = terminalIdentifier;
                terminalIdentifier = methodCall2.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(15f, 50f))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15f, 50f))] = terminalIdentifier;
                terminalIdentifier = methodCall2.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(25f, 50f))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25f, 50f))] = terminalIdentifier;
                // Wraps the list, including any slots left null, in a PersistedNameTerminalMapper
                // and registers it for this InstrumentUse and call pair.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall2, new PersistedNameTerminalMapper(list));
            }
        }

        internal partial class CreateChannelDIDigitalInputNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Passes the context and the old node straight to the base class.
            /// </summary>
            public CreateChannelDIDigitalInputNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates a call that targets the digital-input channel .gvi in the current
            /// VirtualInstrument.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCall = base.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The qualified name is built from this exact file name, which has to match the
                // .gvi that should be called.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Create Channel (DI-Digital Input).gvi");
                return methodCall;
            }
        }
    }
}
