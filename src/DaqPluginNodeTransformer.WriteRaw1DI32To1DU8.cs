/*
 * Converts nodes for raw 1D DAQmx writes into method-call nodes that each call a named .gvi file,
 * and maps the old node's terminals onto the new call's terminals. Each resolution creates its
 * call in CreateMethodCall by building a MocCommonMethodCall on the context's virtual instrument
 * and setting its Target. ConfigureMethodCallAsync reads that call back through the MethodCall
 * property. It looks up the terminal at each of eight fixed hotspots and writes the terminal's
 * identifier into a sixteen-slot list, at the index GetTerminalIndex returns for a paired point.
 * The list is then wrapped in a PersistedNameTerminalMapper and registered with the context's
 * terminal mapping for the InstrumentUse.
 */
#region Using Directives

#region System Directives

using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

#endregion

#region Platform Directives

using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.MocCommon.SourceModel;

#endregion

using Node = NationalInstruments.SourceModel.Node;
using WireableTerminal = NationalInstruments.SourceModel.WireableTerminal;

#endregion

namespace NationalInstruments.DAQmx.Conversion
{
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        internal partial class WriteRaw1DI32NodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Overridden method which CallBack the corresponding conversion on the given MethodCall.
            /// </summary>
            /// <returns>task object</returns>
            public async override Task ConfigureMethodCallAsync()
            {
                // The call comes from the MethodCall property rather than being created here, so
                // this step configures the call the resolution already holds, and every lookup
                // below searches that call's Terminals.
                var methodCall = this.MethodCall;
                // The initializer adds sixteen nulls, so Count is 16 whatever DAQmxTerminalCount
                // is, because that constant only sets capacity. The indexer writes below depend on
                // Count, so every index GetTerminalIndex returns must fall between 0 and 15, or
                // the write throws ArgumentOutOfRangeException. Only eight writes follow, so at
                // least eight slots stay null.
                var terminalMapper = new List<string>(DAQmxConversionHelpers.DAQmxTerminalCount) { null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null };

                // Each lookup takes the first terminal whose Hotspot equals the point. If none
                // matches, FirstOrDefault yields null and reading TerminalIdentifier throws
                // NullReferenceException, so all eight points must be present on the call.
                string terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 5))).TerminalIdentifier;
                // Here the lookup point and the index point are both (0, 5), so the terminal at
                // that hotspot lands in its own slot. The same holds for (50, 5), (0, 25), (15, 0)
                // and (50, 35).
                terminalMapper[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 5))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(50, 5))).TerminalIdentifier;
                terminalMapper[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50, 5))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 15))).TerminalIdentifier;
                // In this pair the points differ. The terminal found at hotspot (0, 15) is stored
                // in the slot GetTerminalIndex gives for (0, 45). Likewise, (50, 15) feeds the
                // slot for (50, 45).
                terminalMapper[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 45))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(50, 15))).TerminalIdentifier;
                terminalMapper[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50, 45))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 25))).TerminalIdentifier;
                terminalMapper[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 25))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 45))).TerminalIdentifier;
                // This pair crosses again: the terminal at hotspot (0, 45) goes into the slot for
                // (0, 35). If two index points mapped to the same slot, the later write would
                // replace the earlier one, so the order of these statements matters.
                terminalMapper[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 35))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(15, 0))).TerminalIdentifier;
                terminalMapper[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(15, 0))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(50, 35))).TerminalIdentifier;
                terminalMapper[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50, 35))] = terminalIdentifier;
                // The finished list, nulls included, is wrapped in a PersistedNameTerminalMapper
                // and registered for InstrumentUse and this call. This ties the old node's slot
                // positions to the new call's terminal identifiers.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalMapper));
            }
        }

        /// <summary>
        /// Resolves the raw 1D I8 write node into a call of the I8 .gvi. Its configuration uses the
        /// same eight point pairs, in the same order, as the I32 resolution above.
        /// </summary>
        internal class WriteRaw1DI8NodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="context"> Basic object conversion context</param>
            /// <param name="oldNode"> instrument usage object</param>
            public WriteRaw1DI8NodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
            : base(context, oldNode)
            {
            }

            /// <summary>
            /// Create the method call
            /// </summary>
            /// <returns> MethodCall </returns>
            protected override NationalInstruments.SourceModel.MethodCall CreateMethodCall()
            {
                // The node is created on the context's virtual instrument, so it belongs to the
                // diagram being converted. Its Target is then set from the .gvi file name, which
                // decides which routine the call invokes.
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Write (Raw 1D I8).gvi");
                return methodCall;
            }

            /// <summary>
            /// Overridden method which CallBack the corresponding conversion on the given MethodCall.
            /// </summary>
            /// <returns>task object</returns>
            public async override Task ConfigureMethodCallAsync()
            {
                var methodCall = this.MethodCall;
                // As in the I32 resolution, sixteen nulls fix Count at 16, so each
                // GetTerminalIndex result below must be between 0 and 15.
                var terminalMapper = new List<string>(DAQmxConversionHelpers.DAQmxTerminalCount) { null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null };
                // Every lookup throws if no terminal on the call has the requested hotspot,
                // because FirstOrDefault then returns null.
                string terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 5))).TerminalIdentifier;
                terminalMapper[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 5))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(50, 5))).TerminalIdentifier;
                terminalMapper[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50, 5))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 15))).TerminalIdentifier;
                // These are crossed pairs: hotspot (0, 15) fills the (0, 45) slot, and hotspot
                // (50, 15) fills the (50, 45) slot.
                terminalMapper[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 45))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(50, 15))).TerminalIdentifier;
                terminalMapper[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50, 45))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 25))).TerminalIdentifier;
                terminalMapper[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 25))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 45))).TerminalIdentifier;
                // Hotspot (0, 45) fills the (0, 35) slot, so the slots for (0, 35) and (0, 45)
                // hold identifiers from different hotspots.
                terminalMapper[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 35))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(15, 0))).TerminalIdentifier;
                terminalMapper[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(15, 0))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(50, 35))).TerminalIdentifier;

                // The terminal found at (50, 35) goes into its own slot; this is the last of the
                // eight writes.
                terminalMapper[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50, 35))] = terminalIdentifier;
                // Registration happens only after all eight writes, so the mapper receives the
                // complete list.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalMapper));
            }
        }

        /// <summary>
        /// Resolves the raw 1D U16 write node into a call of the U16 .gvi, with the same terminal
        /// layout as the I8 and I32 resolutions.
        /// </summary>
        internal class WriteRaw1DU16NodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="context"> Basic object conversion context</param>
            /// <param name="oldNode"> instrument usage object</param>
            public WriteRaw1DU16NodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
            : base(context, oldNode)
            {
            }

            /// <summary>
            /// Create the method call
            /// </summary>
            /// <returns> MethodCall </returns>
            protected override NationalInstruments.SourceModel.MethodCall CreateMethodCall()
            {
                // Only the target file name separates this call from the I8 and U32 calls; node
                // creation is the same.
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Write (Raw 1D U16).gvi");
                return methodCall;
            }

            /// <summary>
            /// Overridden method which CallBack the corresponding conversion on the given MethodCall.
            /// </summary>
            /// <returns>task object</returns>
            public async override Task ConfigureMethodCallAsync()
            {
                var methodCall = this.MethodCall;
                // This is a sixteen-slot list with Count 16, and the eight writes below leave at
                // least eight of its slots null.
                var terminalMapper = new List<string>(DAQmxConversionHelpers.DAQmxTerminalCount) { null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null };
                string terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 5))).TerminalIdentifier;
                terminalMapper[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 5))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(50, 5))).TerminalIdentifier;
                terminalMapper[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50, 5))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 15))).TerminalIdentifier;
                // Hotspot (0, 15) supplies the (0, 45) slot, and the next pair sends hotspot (50,
                // 15) to the (50, 45) slot.
                terminalMapper[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 45))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(50, 15))).TerminalIdentifier;
                terminalMapper[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50, 45))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 25))).TerminalIdentifier;
                terminalMapper[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 25))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 45))).TerminalIdentifier;
                // Hotspot (0, 45) supplies the (0, 35) slot, not its own.
                terminalMapper[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 35))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(15, 0))).TerminalIdentifier;
                terminalMapper[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(15, 0))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(50, 35))).TerminalIdentifier;

                terminalMapper[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50, 35))] = terminalIdentifier;
                // The list is handed over with its nulls, and the mapper is built from this list.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalMapper));
            }
        }

        /// <summary>
        /// Resolves the raw 1D U32 write node into a call of the U32 .gvi. Construction and
        /// terminal mapping follow the U16 resolution step for step.
        /// </summary>
        internal class WriteRaw1DU32NodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="context"> Basic object conversion context</param>
            /// <param name="oldNode"> instrument usage object</param>
            public WriteRaw1DU32NodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
            : base(context, oldNode)
            {
            }

            /// <summary>
            /// Create the method call
            /// </summary>
            /// <returns> MethodCall </returns>
            protected override NationalInstruments.SourceModel.MethodCall CreateMethodCall()
            {
                // The call node is created on the context's virtual instrument and targets the U32
                // .gvi by qualified name.
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Write (Raw 1D U32).gvi");
                return methodCall;
            }

            /// <summary>
            /// Overridden method which CallBack the corresponding conversion on the given MethodCall.
            /// </summary>
            /// <returns>task object</returns>
            public async override Task ConfigureMethodCallAsync()
            {
                var methodCall = this.MethodCall;
                // Count is 16 from the initializer, and every GetTerminalIndex result below must
                // lie in 0 to 15 for the indexer writes to succeed.
                var terminalMapper = new List<string>(DAQmxConversionHelpers.DAQmxTerminalCount) { null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null };
                string terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 5))).TerminalIdentifier;
                terminalMapper[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 5))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(50, 5))).TerminalIdentifier;
                terminalMapper[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50, 5))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 15))).TerminalIdentifier;
                // This is a crossed pair: the identifier from hotspot (0, 15) is written to the
                // slot for (0, 45), and (50, 15) is written to the slot for (50, 45) next.
                terminalMapper[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 45))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(50, 15))).TerminalIdentifier;
                terminalMapper[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50, 45))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 25))).TerminalIdentifier;
                terminalMapper[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 25))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 45))).TerminalIdentifier;
                // The identifier from hotspot (0, 45) is written to the slot for (0, 35).
                terminalMapper[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 35))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(15, 0))).TerminalIdentifier;
                terminalMapper[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(15, 0))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(50, 35))).TerminalIdentifier;
                terminalMapper[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50, 35))] = terminalIdentifier;
                // The mapping is registered for InstrumentUse and this call, using the list built
                // above.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalMapper));
            }
        }

        internal partial class WriteRaw1DU8NodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="context"> Basic object conversion context</param>
            /// <param name="oldNode"> instrument usage object</param>
            public WriteRaw1DU8NodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
            : base(context, oldNode)
            {
            }

            /// <summary>
            /// Create the method call
            /// </summary>
            /// <returns> MethodCall </returns>
            protected override NationalInstruments.SourceModel.MethodCall CreateMethodCall()
            {
                // Only the constructor and call creation are defined here; the U8 resolution
                // builds its node on the context's virtual instrument like the others.
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The target name selects the U8 .gvi, which is the only difference from the calls
                // created above.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Write (Raw 1D U8).gvi");
                return methodCall;
            }
        }
    }
}
