/*
 * Turns DAQmx write nodes into method calls that target named .gvi files and records how the new
 * call's terminals line up with the node's terminals. The CreateMethodCall overrides add a
 * MocCommonMethodCall to the context's virtual instrument and set its target from a .gvi name.
 * ConfigureMethodCallAsync reads MethodCall, so that property must already hold a call whose
 * terminals carry the hotspots being looked up. It gathers each terminal's identifier into a list
 * indexed by DAQmxConversionHelpers slots, sometimes under a different hotspot than the one
 * searched. It then passes that list to a PersistedNameTerminalMapper for InstrumentUse and the
 * new call.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.Core;
using NationalInstruments.Conversion;
using NationalInstruments.Conversion.Classic;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.VI.SourceModel;

namespace NationalInstruments.DAQmx.Conversion
{
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        #region DAQmx Write (Counter Frequency 1Chan 1Samp).gvi
        internal partial class WriteCounterFrequency1Chan1SampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <inheritdoc/>
            public override async Task ConfigureMethodCallAsync()
            {
                // The property is read once into a local so every hotspot lookup below runs
                // against the same call object.
                var methodCall = MethodCall;

                // new string[n] gives n null entries, so the list starts at its full length and
                // indexed assignment works; a slot no step writes stays null. GetTerminalIndex
                // must return a value below DAQmxTerminalCount, or the indexer throws
                // ArgumentOutOfRangeException.
                var terminals = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                // Precondition: a terminal at (0,5) must exist, because FirstOrDefault returns
                // null when none matches and reading TerminalIdentifier then throws
                // NullReferenceException. If several terminals share the hotspot, the first in
                // enumeration order wins.
                var persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = persistedName;
                persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = persistedName;
                persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // The left column shifts here: the identifier found at (0,15) goes into the slot
                // for (0,45), not (0,15). The right side does the same, (50,15) into (50,45).
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = persistedName;
                persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = persistedName;
                persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                // The remaining left terminals each move up one slot: (0,25) fills the (0,15)
                // slot, (0,35) the (0,25) slot and (0,45) the (0,35) slot. Together with the step
                // above, the five left hotspots from 15 to 45 are rotated rather than copied
                // straight across.
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = persistedName;
                persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = persistedName;
                persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = persistedName;
                // (15,0) on the top edge and (50,35) on the right keep the same hotspot for lookup
                // and slot, like (0,5) and (50,5).
                persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] = persistedName;
                persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 35))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 35))] = persistedName;

                // The filled list, with nulls where no step wrote, is the only thing passed to the
                // mapper to tie the new call's terminals to InstrumentUse, so the slot order built
                // above decides which terminal pairs with which.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminals));
            }
        }
        #endregion

        #region DAQmx Write (Counter Ticks 1Chan 1Samp).gvi
        /// <summary>
        /// Unlike the frequency class, this one also carries its own constructor and
        /// CreateMethodCall, which name the counter-ticks .gvi as the target.
        /// </summary>
        internal class WriteCounterTicks1Chan1SampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="WriteCounterTicks1Chan1SampNodeConverterMethodCallResolution"/> class.
            /// </summary>
            /// <param name="context">The conversion context.</param>
            public WriteCounterTicks1Chan1SampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <inheritdoc/>
            protected override MethodCall CreateMethodCall()
            {
                // The node is created through the context's virtual instrument, so it belongs to
                // that instrument before it is returned.
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Only the target name differs between the CreateMethodCall overrides; the rest of
                // the node creation is the same.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Write (Counter Ticks 1Chan 1Samp).gvi");

                return methodCall;
            }

            /// <inheritdoc/>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;

                // Same mapping as the counter-frequency class: a list of DAQmxTerminalCount nulls
                // filled by hotspot, where each lookup needs a matching terminal or throws.
                var terminals = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                var persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = persistedName;
                persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = persistedName;
                persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // As above, (0,15) goes to the (0,45) slot and (50,15) to the (50,45) slot; the
                // three left terminals that follow each move up one slot.
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = persistedName;
                persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = persistedName;
                persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = persistedName;
                persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = persistedName;
                persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = persistedName;
                persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] = persistedName;
                persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 35))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 35))] = persistedName;

                // The mapping registered here is identical to the counter-frequency one, so a
                // change to one layout needs the same change in the others to stay consistent.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminals));
            }
        }
        #endregion

        #region DAQmx Write (Counter Time 1Chan 1Samp).gvi
        /// <summary>
        /// Counter-time variant: the constructor passes context and node to the base,
        /// CreateMethodCall names the counter-time .gvi, and the mapping matches the other counter
        /// classes.
        /// </summary>
        internal class WriteCounterTime1Chan1SampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="WriteCounterTime1Chan1SampNodeConverterMethodCallResolution"/> class.
            /// </summary>
            /// <param name="context">The conversion context.</param>
            public WriteCounterTime1Chan1SampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <inheritdoc/>
            protected override MethodCall CreateMethodCall()
            {
                // Creates the method-call node in the context's virtual instrument before its
                // target is set.
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Write (Counter Time 1Chan 1Samp).gvi");

                return methodCall;
            }

            /// <inheritdoc/>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;

                // Starts with every slot null; each of the eight steps below fills one slot.
                var terminals = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                var persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = persistedName;
                persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = persistedName;
                persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // The shifted placement repeats here: (0,15) into the (0,45) slot, (50,15) into
                // (50,45), then (0,25), (0,35) and (0,45) into the slots for 15, 25 and 35.
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = persistedName;
                persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = persistedName;
                persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = persistedName;
                persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = persistedName;
                persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = persistedName;
                persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] = persistedName;
                persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 35))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 35))] = persistedName;

                // The mapper gets the list in the same layout as the other counter classes.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminals));
            }
        }
        #endregion

        #region DAQmx Write (Digital 1D Bool 1Chan 1Samp).gvi
        /// <summary>
        /// The digital 1D Boolean single-channel class keeps the counter lookups except for how the
        /// (0,25) and (0,35) hotspots are placed.
        /// </summary>
        internal class WriteDigital1DBool1Chan1SampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="WriteDigital1DBool1Chan1SampNodeConverterMethodCallResolution"/> class.
            /// </summary>
            /// <param name="context">The conversion context.</param>
            public WriteDigital1DBool1Chan1SampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <inheritdoc/>
            protected override MethodCall CreateMethodCall()
            {
                // The node is created and its target set the same way as in the counter classes,
                // with only the .gvi name changed.
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Write (Digital 1D Bool 1Chan 1Samp).gvi");

                return methodCall;
            }

            /// <inheritdoc/>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;

                // The same fixed-length list of nulls is built here, so any slot the steps below
                // skip reaches the mapper as null.
                var terminals = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                var persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = persistedName;
                persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = persistedName;
                persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // As in the counter classes, (0,15) fills the (0,45) slot and (50,15) fills the
                // (50,45) slot.
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = persistedName;
                persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = persistedName;
                persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                // Here (0,25) is written to its own slot instead of the (0,15) slot, and no
                // terminal is looked up at (0,35). So the (0,15) slot is never written and keeps
                // its null.
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = persistedName;
                persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;
                // (0,45) still moves into the (0,35) slot, as in the counter classes.
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = persistedName;
                persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] = persistedName;
                persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 35))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 35))] = persistedName;

                // The list passed here differs from the counter classes only in the left-column
                // entries described above.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminals));
            }
        }
        #endregion

        #region DAQmx Write (Digital 1D Bool NChan 1Samp 1Line).gvi
        internal partial class WriteDigital1DBoolNChan1Samp1LineNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="WriteDigital1DBoolNChan1Samp1LineNodeConverterMethodCallResolution"/> class.
            /// </summary>
            /// <param name="context">The conversion context.</param>
            public WriteDigital1DBoolNChan1Samp1LineNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <inheritdoc/>
            protected override MethodCall CreateMethodCall()
            {
                // For this class only node creation is shown here: the call is added to the
                // context's virtual instrument with no terminal work.
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The target names the NChan 1Samp 1Line .gvi, which sets which method call the
                // converted node invokes.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Write (Digital 1D Bool NChan 1Samp 1Line).gvi");

                return methodCall;
            }
        }
        #endregion
    }
}
