/*
 * Converts DAQmx digital-write InstrumentUse nodes into method-call nodes, with one nested
 * resolution class for each write variant. In each class, CreateMethodCall creates a
 * MocCommonMethodCall in the context's virtual instrument and sets its Target to a qualified name
 * built from that variant's .gvi file name. ConfigureMethodCallAsync then fills a list of
 * persisted terminal names, one slot per DAQmx terminal index, by finding the new node's terminals
 * by hotspot position. It passes that list, the old InstrumentUse and the new node to the
 * context's terminal mapping. The four ConfigureMethodCallAsync bodies shown are identical, so
 * editing the hotspot pairs in one leaves the others unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Core;
using NationalInstruments.InstrumentFramework;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;

namespace NationalInstruments.DAQmx.Conversion
{
    /// <summary>This class handles the conversion of InstrumentUse nodes of the DAQmx plugin.</summary>
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        internal partial class WriteDigital1DBoolNChan1Samp1LineNodeConverterMethodCallResolution :
            DAQmxMethodCallResolution
        {
            /// <summary>
            /// Builds the terminal mapping for the new node from eight hotspot lookups. The method
            /// contains no await, so it runs to completion synchronously and returns an
            /// already-completed task.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall newNode = MethodCall;

                // The list starts as DAQmxTerminalCount null entries because the List indexer can
                // only overwrite existing elements; assigning to an index at or past Count would
                // throw ArgumentOutOfRangeException. Slots that no statement below assigns stay
                // null.
                List<string> persistedNamesByIndex = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                // Each statement has the same shape. The slot is chosen by GetTerminalIndex of one
                // point, and it receives the TerminalIdentifier of the new node's terminal whose
                // hotspot equals a second point. If no terminal has that hotspot, FirstOrDefault
                // returns null and reading TerminalIdentifier throws NullReferenceException.
                persistedNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] =
                    newNode.Terminals
                        .FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5)))
                        .TerminalIdentifier;
                // Same point on both sides: the slot for (50, 5) gets the terminal found at (50,
                // 5).
                persistedNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] =
                    newNode.Terminals
                        .FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5)))
                        .TerminalIdentifier;

                // The two points differ here. The slot computed from (0, 45) receives the
                // identifier of the terminal at (0, 15), so the pairing is by slot, not by equal
                // coordinates.
                persistedNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] =
                    newNode.Terminals
                        .FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15)))
                        .TerminalIdentifier;
                // Likewise crossed: the slot for (50, 45) takes the terminal found at (50, 15).
                persistedNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] =
                    newNode.Terminals
                        .FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15)))
                        .TerminalIdentifier;

                persistedNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] =
                    newNode.Terminals
                        .FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25)))
                        .TerminalIdentifier;
                // Crossed again: the slot for (0, 35) takes the terminal at (0, 45). Together with
                // the (0, 45) slot above, the left-edge terminals at 15 and 45 land in slots
                // computed from 45 and 35.
                persistedNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] =
                    newNode.Terminals
                        .FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45)))
                        .TerminalIdentifier;

                // The only lookup on the top edge, at x = 15, y = 0; its slot and hotspot
                // coincide.
                persistedNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] =
                    newNode.Terminals
                        .FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0)))
                        .TerminalIdentifier;

                persistedNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 35))] =
                    newNode.Terminals
                        .FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 35)))
                        .TerminalIdentifier;

                // Runs last because the mapper is built from the finished list. The old
                // InstrumentUse and the new node are passed together with it.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, newNode,
                    new NationalInstruments.Conversion.Classic.Converters.PersistedNameTerminalMapper(
                        persistedNamesByIndex));
            }
        }

        /// <summary>
        /// Resolves the 1D U16, one-channel, N-sample write variant.
        /// </summary>
        internal class
            WriteDigital1DU161ChanNSampNodeConverterMethodCallResolution :
                DAQmxMethodCallResolution
        {
            /// <summary>
            /// Adds nothing of its own; the context and the old InstrumentUse go straight to the
            /// base resolution.
            /// </summary>
            public WriteDigital1DU161ChanNSampNodeConverterMethodCallResolution(
                BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Produces the replacement node. ConfigureMethodCallAsync later reads it through the
            /// MethodCall property and looks up its terminals by hotspot.
            /// </summary>
            protected override NationalInstruments.SourceModel.MethodCall CreateMethodCall()
            {
                // The node is created inside the context's virtual instrument, so it belongs to
                // the diagram being converted.
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The Target decides which .gvi the call refers to, and so which terminals and
                // hotspots the later lookups can find.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Write (Digital 1D U16 1Chan NSamp).gvi");
                return methodCall;
            }
            /// <summary>
            /// Same eight slot-to-hotspot pairs as the other variants; the crossed pairs for (0,
            /// 45), (50, 45) and (0, 35) are repeated here.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall newNode = MethodCall;

                // Pre-sized with nulls so the indexed assignments below succeed. Any index that
                // GetTerminalIndex never returns here keeps a null name.
                List<string> persistedNamesByIndex = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                persistedNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] =
                    newNode.Terminals
                        .FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5)))
                        .TerminalIdentifier;
                persistedNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] =
                    newNode.Terminals
                        .FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5)))
                        .TerminalIdentifier;

                // Slot from (0, 45), terminal from (0, 15).
                persistedNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] =
                    newNode.Terminals
                        .FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15)))
                        .TerminalIdentifier;
                persistedNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] =
                    newNode.Terminals
                        .FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15)))
                        .TerminalIdentifier;

                persistedNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] =
                    newNode.Terminals
                        .FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25)))
                        .TerminalIdentifier;
                // Slot from (0, 35), terminal from (0, 45). Moving one hotspot without the other
                // would pair a slot with a different terminal or leave a slot null.
                persistedNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] =
                    newNode.Terminals
                        .FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45)))
                        .TerminalIdentifier;
                persistedNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] =
                    newNode.Terminals
                        .FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0)))
                        .TerminalIdentifier;
                persistedNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 35))] =
                    newNode.Terminals
                        .FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 35)))
                        .TerminalIdentifier;
                // Hands the filled list to the mapping. A terminal lookup that failed above throws
                // before this point, so no partial mapping is created.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, newNode,
                    new NationalInstruments.Conversion.Classic.Converters.PersistedNameTerminalMapper(
                        persistedNamesByIndex));
            }
        }

        /// <summary>
        /// Resolves the 1D U16, N-channel, one-sample write variant.
        /// </summary>
        internal class WriteDigital1DU16NChan1SampNodeConverterMethodCallResolution :
            DAQmxMethodCallResolution
        {
            public WriteDigital1DU16NChan1SampNodeConverterMethodCallResolution(
                BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }
            /// <summary>
            /// Same construction as the other variants; only the .gvi name passed to
            /// CreateQualifiedName differs.
            /// </summary>
            protected override NationalInstruments.SourceModel.MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Write (Digital 1D U16 NChan 1Samp).gvi");
                return methodCall;
            }
            /// <summary>
            /// Identical mapping to the U16 1Chan NSamp variant.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall newNode = MethodCall;

                // One slot per DAQmx terminal, initially null.
                List<string> persistedNamesByIndex = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                persistedNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] =
                    newNode.Terminals
                        .FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5)))
                        .TerminalIdentifier;
                persistedNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] =
                    newNode.Terminals
                        .FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5)))
                        .TerminalIdentifier;

                // Crossed pair: the slot for (0, 45) takes the terminal at (0, 15).
                persistedNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] =
                    newNode.Terminals
                        .FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15)))
                        .TerminalIdentifier;
                // Crossed pair: the slot for (50, 45) takes the terminal at (50, 15).
                persistedNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] =
                    newNode.Terminals
                        .FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15)))
                        .TerminalIdentifier;

                persistedNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] =
                    newNode.Terminals
                        .FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25)))
                        .TerminalIdentifier;
                // Crossed pair: the slot for (0, 35) takes the terminal at (0, 45).
                persistedNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] =
                    newNode.Terminals
                        .FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45)))
                        .TerminalIdentifier;
                persistedNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] =
                    newNode.Terminals
                        .FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0)))
                        .TerminalIdentifier;
                persistedNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 35))] =
                    newNode.Terminals
                        .FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 35)))
                        .TerminalIdentifier;
                // Registers the name-based mapping between the old InstrumentUse and the new node.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, newNode,
                    new NationalInstruments.Conversion.Classic.Converters.PersistedNameTerminalMapper(
                        persistedNamesByIndex));
            }
        }
        /// <summary>
        /// Resolves the 1D U32, one-channel, N-sample write variant.
        /// </summary>
        internal class
            WriteDigital1DU321ChanNSampNodeConverterMethodCallResolution :
                DAQmxMethodCallResolution
        {
            /// <summary>
            /// Passes its arguments to the base unchanged.
            /// </summary>
            public WriteDigital1DU321ChanNSampNodeConverterMethodCallResolution(
                BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }


            /// <summary>
            /// Creates the call node and points it at the U32 1Chan NSamp .gvi.
            /// </summary>
            protected override NationalInstruments.SourceModel.MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The qualified name is built from the file name alone; this string is what
                // distinguishes this variant's target from the others.
                methodCall.Target =
                    GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Write (Digital 1D U32 1Chan NSamp).gvi");
                return methodCall;
            }

            /// <summary>
            /// Same eight lookups as the other variants. The hotspots must exist on the node that
            /// CreateMethodCall targets, or the first missing one throws.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall newNode = MethodCall;

                // Sized to DAQmxTerminalCount so that every index returned by GetTerminalIndex can
                // be assigned.
                List<string> persistedNamesByIndex = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                persistedNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] =
                    newNode.Terminals
                        .FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5)))
                        .TerminalIdentifier;
                persistedNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] =
                    newNode.Terminals
                        .FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5)))
                        .TerminalIdentifier;

                // Slot from (0, 45), terminal from (0, 15).
                persistedNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] =
                    newNode.Terminals
                        .FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15)))
                        .TerminalIdentifier;
                persistedNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] =
                    newNode.Terminals
                        .FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15)))
                        .TerminalIdentifier;

                persistedNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] =
                    newNode.Terminals
                        .FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25)))
                        .TerminalIdentifier;
                // Slot from (0, 35), terminal from (0, 45).
                persistedNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] =
                    newNode.Terminals
                        .FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45)))
                        .TerminalIdentifier;
                persistedNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] =
                    newNode.Terminals
                        .FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0)))
                        .TerminalIdentifier;
                // Right edge at y = 35; slot and hotspot coincide.
                persistedNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 35))] =
                    newNode.Terminals
                        .FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 35)))
                        .TerminalIdentifier;
                // Builds the mapping from the completed list of persisted names.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, newNode,
                    new NationalInstruments.Conversion.Classic.Converters.PersistedNameTerminalMapper(
                        persistedNamesByIndex));
            }
        }

        internal partial class WriteDigital1DU32NChan1SampNodeConverterMethodCallResolution :
            DAQmxMethodCallResolution
        {
            /// <summary>
            /// Resolves the 1D U32, N-channel, one-sample write variant; the constructor only
            /// forwards its arguments to the base.
            /// </summary>
            public WriteDigital1DU32NChan1SampNodeConverterMethodCallResolution(
                BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }
            /// <summary>
            /// Creates the MocCommonMethodCall for this variant in the context's virtual
            /// instrument.
            /// </summary>
            protected override NationalInstruments.SourceModel.MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Targets the U32 NChan 1Samp .gvi by its qualified file name.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Write (Digital 1D U32 NChan 1Samp).gvi");
                return methodCall;
            }
        }
    }
}
