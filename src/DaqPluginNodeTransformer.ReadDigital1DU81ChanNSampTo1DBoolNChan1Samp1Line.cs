/*
 * Converts DAQmx digital-read nodes into method calls on the diagram being built, with one nested
 * resolution class per read variant. Each class's CreateMethodCall creates a MocCommonMethodCall
 * in the context's virtual instrument and sets a fixed .gvi qualified name as its target.
 * ConfigureMethodCallAsync takes the call from this.MethodCall and fills a list of terminal
 * identifiers, placing each at the index DAQmxConversionHelpers.GetTerminalIndex returns for a
 * hotspot point. It then registers that list with the context's terminal mapping for the old
 * InstrumentUse. The classes that override ConfigureMethodCallAsync differ in their target name
 * and in which hotspots they copy.
 */
namespace NationalInstruments.DAQmx.Conversion
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using NationalInstruments.Core;
    using NationalInstruments.DataTypes;
    using NationalInstruments.Conversion;
    using NationalInstruments.Conversion.Classic.Converters;
    using NationalInstruments.Conversion.Classic.Heap;
    using NationalInstruments.Linking;
    using NationalInstruments.SourceModel;
    using NationalInstruments.MocCommon.SourceModel;
    using System.ComponentModel.Composition;
    using NationalInstruments.MocCommon;

    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        internal partial class ReadDigital1DU81ChanNSampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Hands the context and old node to the base class and keeps no state of its own.
            /// </summary>
            public ReadDigital1DU81ChanNSampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Builds the replacement node; the string literal is the only part that varies between
            /// the CreateMethodCall overrides in this file.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                // The node comes from the virtual instrument held in the conversion context, so it
                // is created inside the diagram under conversion.
                MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The qualified name is built from the .gvi file name, so this literal alone
                // decides which read variant the new call targets.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Read (Digital 1D U8 1Chan NSamp).gvi");
                return methodCall;
            }
        }

        /// <summary>
        /// Resolves the U16 single-channel read: CreateMethodCall sets the call's target, and
        /// ConfigureMethodCallAsync records which new terminal corresponds to each slot.
        /// </summary>
        internal class ReadDigital1DU161ChanNSampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public ReadDigital1DU161ChanNSampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Read (Digital 1D U16 1Chan NSamp).gvi");
                return methodCall;
            }

            /// <summary>
            /// Contains no await, so the method runs to completion synchronously and returns an
            /// already finished task, or a faulted one if a lookup throws.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                // Each lookup below scans this call's Terminals from the start and keeps the first
                // terminal whose hotspot matches.
                MethodCall mc = this.MethodCall;

                // The list starts with DAQmxTerminalCount null entries, so any slot can be set
                // through the indexer. A list built with only a capacity would be empty, and
                // assigning by index would throw ArgumentOutOfRangeException. Slots that no lookup
                // sets stay null.
                List<string> list = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                string terminalId;
                // Finds the terminal at hotspot (0,5) and stores its identifier in the slot for
                // that same point. If no terminal has that hotspot, FirstOrDefault returns null,
                // reading TerminalIdentifier throws NullReferenceException, and no mapping is
                // created.
                terminalId = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalId;
                terminalId = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalId;

                // Here the lookup point and the slot point differ: the terminal at (0,15) is
                // stored in the slot GetTerminalIndex gives for (0,45), and the one at (50,15) in
                // the slot for (50,45).
                terminalId = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalId;
                terminalId = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalId;

                // (0,25) and (0,35) use the same point for both the lookup and the slot.
                terminalId = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminalId;
                terminalId = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = terminalId;
                // The terminal at (50,25) goes to the slot for (50,15). The earlier (50,15) lookup
                // wrote to the (50,45) slot, so these two assignments fill different points.
                terminalId = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = terminalId;

                // Wraps the filled list in a PersistedNameTerminalMapper and registers it for the
                // old InstrumentUse paired with the new call, with at most six non-null entries.
                Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, mc, new PersistedNameTerminalMapper(list));
            }
        }

        /// <summary>
        /// Uses the same six lookup-to-slot pairs as the U16 single-channel class and differs only
        /// in the target name.
        /// </summary>
        internal class ReadDigital1DU321ChanNSampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public ReadDigital1DU321ChanNSampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Read (Digital 1D U32 1Chan NSamp).gvi");
                return methodCall;
            }

            /// <summary>
            /// Lookups and slot points match the U16 single-channel version line for line, so an
            /// edit to either layout leaves the two different unless it is repeated.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall mc = this.MethodCall;

                List<string> list = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                string terminalId;
                terminalId = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalId;
                terminalId = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalId;

                // The terminal at (0,15) goes to the (0,45) slot, and the one at (50,15) to the
                // (50,45) slot.
                terminalId = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalId;
                terminalId = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalId;

                terminalId = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminalId;
                terminalId = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = terminalId;
                // The terminal at (50,25) fills the slot for (50,15).
                terminalId = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = terminalId;

                Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, mc, new PersistedNameTerminalMapper(list));
            }
        }

        /// <summary>
        /// Multi-channel single-sample U16 read. Unlike the single-channel classes, it has no
        /// (0,25) lookup, so that slot stays null in the list given to the mapper.
        /// </summary>
        internal class ReadDigital1DU16NChan1SampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public ReadDigital1DU16NChan1SampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Read (Digital 1D U16 NChan 1Samp).gvi");
                return methodCall;
            }

            /// <summary>
            /// Copies five terminals: two with matching points, two moved from row 15 to row 45,
            /// and one moved from (50,25) to (50,15).
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall mc = this.MethodCall;

                List<string> list = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                string terminalId;
                terminalId = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalId;
                terminalId = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalId;

                terminalId = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalId;
                terminalId = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalId;

                // After the row-15 pairs, only (0,35) and (50,25) follow; (0,25) is skipped.
                terminalId = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = terminalId;
                terminalId = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = terminalId;

                // Registers a list with at most five non-null entries; every other slot up to
                // DAQmxTerminalCount is null.
                Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, mc, new PersistedNameTerminalMapper(list));
            }
        }

        /// <summary>
        /// Same five-terminal layout as the U16 multi-channel class; only the target name differs.
        /// </summary>
        internal class ReadDigital1DU32NChan1SampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public ReadDigital1DU32NChan1SampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Read (Digital 1D U32 NChan 1Samp).gvi");
                return methodCall;
            }

            /// <summary>
            /// Each lookup throws if its hotspot is missing, so all five hotspots must exist on the
            /// U32 multi-channel call.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall mc = this.MethodCall;

                List<string> list = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                string terminalId;
                terminalId = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalId;
                terminalId = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalId;

                terminalId = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalId;
                terminalId = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalId;

                // (0,35) keeps its point, and (50,25) fills the slot for (50,15), as in the other
                // multi-channel classes.
                terminalId = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = terminalId;
                terminalId = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = terminalId;

                Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, mc, new PersistedNameTerminalMapper(list));
            }
        }

        /// <summary>
        /// Boolean single-line variant that reuses the five-terminal layout of the two
        /// multi-channel integer classes.
        /// </summary>
        internal class ReadDigital1DBoolNChan1Samp1LineNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public ReadDigital1DBoolNChan1Samp1LineNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Read (Digital 1D Bool NChan 1Samp 1Line).gvi");
                return methodCall;
            }

            /// <summary>
            /// Same sequence as the multi-channel integer classes: fill slots by point, then
            /// register the mapping.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall mc = this.MethodCall;

                List<string> list = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                string terminalId;
                terminalId = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalId;
                terminalId = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalId;

                // (0,15) and (50,15) again go to the slots for (0,45) and (50,45).
                terminalId = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalId;
                terminalId = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalId;

                terminalId = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = terminalId;
                // The terminal at (50,25) is stored in the slot for (50,15), and the (0,25) slot
                // stays null.
                terminalId = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = terminalId;

                // Registers the mapping for this old node; it holds at most five identifiers, and
                // the rest of the DAQmxTerminalCount slots are null.
                Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, mc, new PersistedNameTerminalMapper(list));
            }
        }

    }
}
