/*
 * Converts DAQmx counter-input Create Channel nodes from an old diagram into method calls that
 * target a separate .gvi for each channel variant. Each nested resolution builds its call in
 * CreateMethodCall by naming the target .gvi. ConfigureMethodCallAsync then finds terminals on
 * that new call by hotspot and stores their identifiers in a list indexed by the old node's
 * terminal positions. Two old top-edge inputs are merged and wired into one new terminal before
 * the list is handed to the context's terminal mapping. The Pulse Width and Semi Period variants
 * record extra bottom-edge slots after that merge.
 */
using NationalInstruments.Conversion;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Core;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;


namespace NationalInstruments.DAQmx.Conversion
{
    /// <summary>
    /// Used to convert DAQmx to the new target.
    /// </summary>
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        #region DAQmxMethodCallResolutions


        internal partial class CreateChannelCIPulseTimeNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {

            /// <summary>
            /// Builds the terminal pairing for the Pulse Time call. Corner terminals at (0,5) and
            /// (50,5) keep their hotspots. Further down the left side the pairs shift: new (0,15)
            /// takes the old (0,45) slot, and new (0,25), (0,35) and (0,45) take the old (0,15),
            /// (0,25) and (0,35) slots.
            /// </summary>
            public override async System.Threading.Tasks.Task ConfigureMethodCallAsync()
            {
                // MethodCall is the node made by CreateMethodCall, so every hotspot searched below
                // refers to that target's connector layout.
                var replacement = MethodCall;
                // Starts as DAQmxTerminalCount null entries, so any index from GetTerminalIndex
                // can be assigned directly. Slots that are never assigned stay null.
                var persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                //Direct Mapped Terminals
                var terminal = replacement.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5)));
                // FirstOrDefault yields null when no terminal sits at the hotspot, and reading
                // TerminalIdentifier would then throw, so the target must have a terminal at each
                // hotspot searched here.
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminal.TerminalIdentifier;
                terminal = replacement.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5)));
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminal.TerminalIdentifier;
                terminal = replacement.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15)));
                // The slot key and the lookup differ here: the old position (0,45) is paired with
                // the new terminal found at (0,15).
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminal.TerminalIdentifier;
                terminal = replacement.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15)));
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminal.TerminalIdentifier;

                terminal = replacement.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25)));
                // The next three left-side inputs follow one rule: each new terminal pairs with
                // the old slot ten units higher. For example, new (0,25) fills the slot of old
                // (0,15).
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = terminal.TerminalIdentifier;
                terminal = replacement.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35)));
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminal.TerminalIdentifier;
                terminal = replacement.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45)));
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = terminal.TerminalIdentifier;
                // The new terminal at (15,0) is not put in the slot list; it is the destination
                // handed to the merge helper below.
                WireableTerminal outPutTerminal = replacement.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0)));
                // These are old-node indices for the two top-edge inputs at (15,0) and (25,0).
                // Neither index is written in persistedTerminalMapping, so both slots stay null.
                List<int> inputTerminalsIndex = new List<int>
                {
                    DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15,0)),
                    DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25,0))
                };
                // Hands the helper the context, the two old indices, the old node and the new
                // (15,0) terminal, and waits for it to finish before the mapping is registered.
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, inputTerminalsIndex, InstrumentUse, outPutTerminal);
                // The mapper is built from the list at this point, so every slot meant to be
                // mapped must already be filled.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, replacement, new PersistedNameTerminalMapper(persistedTerminalMapping));

            }
        }
        /// <summary>
        /// Resolves the CI-Pulse Width variant. It uses the same corner, shifted left-side and
        /// merge steps as Pulse Time, then records two more slots.
        /// </summary>
        internal class CreateChannelCIPulseWidthNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public CreateChannelCIPulseWidthNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode) { }

            /// <summary>
            /// Creates a MocCommonMethodCall node in the virtual instrument being built and targets
            /// the Pulse Width .gvi. ConfigureMethodCallAsync reads this node back through
            /// MethodCall.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Create Channel (CI-Pulse Width).gvi");
                return methodCall;
            }

            /// <summary>
            /// Follows the Pulse Time steps line for line, then adds the (25,50) and (15,50) slots
            /// before the mapping is registered.
            /// </summary>
            public override async System.Threading.Tasks.Task ConfigureMethodCallAsync()
            {
                var replacement = MethodCall;
                var persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                //Direct Mapped Terminals
                var terminal = replacement.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5)));
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminal.TerminalIdentifier;
                terminal = replacement.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5)));
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminal.TerminalIdentifier;
                terminal = replacement.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15)));
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminal.TerminalIdentifier;
                terminal = replacement.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15)));
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminal.TerminalIdentifier;

                terminal = replacement.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25)));
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = terminal.TerminalIdentifier;
                terminal = replacement.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35)));
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminal.TerminalIdentifier;
                terminal = replacement.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45)));
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = terminal.TerminalIdentifier;
                WireableTerminal outPutTerminal = replacement.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0)));
                List<int> inputTerminalsIndex = new List<int>
                {
                    DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15,0)),
                    DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25,0))
                };

                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, inputTerminalsIndex, InstrumentUse, outPutTerminal);
                // The new top-edge terminal at (35,0) pairs with the old bottom-edge slot at
                // (25,50), so the terminal changes edge as well as position.
                terminal = replacement.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(35, 0)));
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 50))] = terminal.TerminalIdentifier;
                terminal = replacement.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 50)));
                // Keeps the bottom-edge (15,50) position. Filling these two slots after the await
                // gives the same result as filling them earlier, because the list is read only
                // when the mapper is built.
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 50))] = terminal.TerminalIdentifier;


                // Registers the pairing for the old InstrumentUse and the new replacement,
                // including the two slots added after the merge.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, replacement, new PersistedNameTerminalMapper(persistedTerminalMapping));

            }
        }


        /// <summary>
        /// Resolves the CI-Semi Period variant. It matches Pulse Width except that only the (15,50)
        /// slot is added after the merge; there is no (35,0)-to-(25,50) pairing.
        /// </summary>
        internal class CreateChannelCISemiPeriodNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public CreateChannelCISemiPeriodNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode) { }

            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Points the call at the Semi Period .gvi, whose connector must have every hotspot
                // that ConfigureMethodCallAsync searches.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Create Channel (CI-Semi Period).gvi");
                return methodCall;
            }
            /// <summary>
            /// Uses the same corner, shifted left-side and merge steps as the other resolutions,
            /// then fills one bottom-edge slot.
            /// </summary>
            public override async System.Threading.Tasks.Task ConfigureMethodCallAsync()
            {
                var replacement = MethodCall;
                var persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                //Direct Mapped Terminals
                var terminal = replacement.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5)));
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminal.TerminalIdentifier;
                terminal = replacement.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5)));
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminal.TerminalIdentifier;
                terminal = replacement.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15)));
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminal.TerminalIdentifier;
                terminal = replacement.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15)));
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminal.TerminalIdentifier;

                terminal = replacement.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25)));
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = terminal.TerminalIdentifier;
                terminal = replacement.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35)));
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminal.TerminalIdentifier;
                terminal = replacement.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45)));
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = terminal.TerminalIdentifier;
                WireableTerminal outPutTerminal = replacement.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0)));
                List<int> inputTerminalsIndex = new List<int>
                {
                    DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15,0)),
                    DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25,0))
                };
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, inputTerminalsIndex, InstrumentUse, outPutTerminal);

                // The one extra slot for this variant keeps its (15,50) position. After this line
                // the null slots include the two merged inputs at (15,0) and (25,0).
                terminal = replacement.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 50)));
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 50))] = terminal.TerminalIdentifier;
                // Builds the mapper from the list as it stands, so any slot added later would not
                // be registered.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, replacement, new PersistedNameTerminalMapper(persistedTerminalMapping));

            }
        }
        internal partial class CreateChannelCITwoEdgeSeparationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Forwards the conversion context and the old InstrumentUse node to the
            /// DAQmxMethodCallResolution constructor, as the other resolutions do.
            /// </summary>
            public CreateChannelCITwoEdgeSeparationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode) { }

            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Targets the CI-Two Edge Separation .gvi. The terminal layout any configuration
                // step expects comes from this target.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Create Channel (CI-Two Edge Separation).gvi");
                return methodCall;
            }
        }
        #endregion
    }
}
