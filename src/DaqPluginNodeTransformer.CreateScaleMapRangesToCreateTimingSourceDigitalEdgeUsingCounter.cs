/*
 * Converts classic DAQmx scale and timing-source nodes into calls to named .gvi subVIs and records
 * how the new call's terminals line up with the classic ones. Each resolution class builds a
 * MocCommonMethodCall in the context's VirtualInstrument whose Target is a qualified .gvi name.
 * ConfigureMethodCallAsync then finds terminals on MethodCall by hotspot and stores each
 * identifier in a list of DAQmxTerminalCount entries, at the slot GetTerminalIndex gives for a
 * paired point. That list becomes a PersistedNameTerminalMapper, which the context's
 * TerminalMapping uses to link InstrumentUse, the classic node given to the constructor, to the
 * new call. Configuration reads MethodCall.Terminals, so it can only run once the call exists with
 * its terminals.
 */
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Core;
using NationalInstruments.MocCommon.SourceModel;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using classic = NationalInstruments.Conversion.Classic;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.SourceModel;

namespace NationalInstruments.DAQmx.Conversion
{
    #region Create Scale (Map Ranges) Node
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        internal partial class CreateScaleMapRangesNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Builds the slot-to-identifier list for the Map Ranges call: six side connectors, two
            /// top connectors and two bottom connectors are each found by hotspot on the new call
            /// and written under a slot index. Some slots come from a different point than the one
            /// searched. Slots never written stay null in the list handed to the mapper.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                // The list is pre-filled with DAQmxTerminalCount null entries because List indexer
                // assignment only works on existing elements. Each index GetTerminalIndex returns
                // must fall below that count, or the assignment throws
                // ArgumentOutOfRangeException.
                var terminalNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // Worked pair: the terminal whose hotspot is (50, 5) on the new call is stored
                // under the slot for (50, 15). If no terminal has that hotspot, FirstOrDefault
                // yields null and reading TerminalIdentifier throws NullReferenceException, so
                // every searched hotspot must exist on the call.
                var terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5)));
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = terminal.TerminalIdentifier;
                // The left-edge lookups are rotated by one position: (0, 15) goes to slot (0, 45),
                // (0, 25) to (0, 15), (0, 35) to (0, 25) and (0, 45) to (0, 35). The right-edge
                // (50, 15) goes to slot (50, 45).
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15)));
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminal.TerminalIdentifier;
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15)));
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminal.TerminalIdentifier;
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25)));
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = terminal.TerminalIdentifier;
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35)));
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminal.TerminalIdentifier;
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45)));
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = terminal.TerminalIdentifier;

                // Top and bottom connectors use the same point for the lookup and for the slot, so
                // (15, 0), (25, 0), (25, 50) and (35, 50) keep their positions.
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0)));
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] = terminal.TerminalIdentifier;
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 0)));
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 0))] = terminal.TerminalIdentifier;
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 50)));
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 50))] = terminal.TerminalIdentifier;
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(35, 50)));
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35, 50))] = terminal.TerminalIdentifier;

                // Registers the finished slot list against InstrumentUse and the new call, so
                // later wiring can resolve each classic connector slot to a terminal identifier.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalNames));
            }
        }
        #endregion Create Scale (Map Ranges) Node

        #region CreateScalePolynomialNodeConverterMethodCallResolution
        /// <summary>
        /// Resolution for the Polynomial scale node. It shares the Map Ranges side mapping but has
        /// no top-edge connectors.
        /// </summary>
        internal class CreateScalePolynomialNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Passes the conversion context and the classic node to the base, which exposes them
            /// as Context and InstrumentUse.
            /// </summary>
            public CreateScalePolynomialNodeConverterMethodCallResolution(BasicObjectConversionContext context, classic::Heap.InstrumentUse oldNode) : base(context, oldNode) { }

            /// <summary>
            /// Adds a new MocCommonMethodCall node to the VI being built and points it at the
            /// Polynomial subVI by qualified name.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Create Scale (Polynomial).gvi");
                return methodCall;
            }

            /// <summary>
            /// Fills the same eight side and bottom slots as the Map Ranges version. The (15, 0)
            /// and (25, 0) lookups are left out, so the top slots stay null.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                var terminalNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                var terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5)));
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = terminal.TerminalIdentifier;
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15)));
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminal.TerminalIdentifier;
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15)));
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminal.TerminalIdentifier;
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25)));
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = terminal.TerminalIdentifier;
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35)));
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminal.TerminalIdentifier;
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45)));
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = terminal.TerminalIdentifier;

                // Bottom connectors keep their position: (25, 50) and (35, 50) are searched and
                // stored under the same points.
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 50)));
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 50))] = terminal.TerminalIdentifier;
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(35, 50)));
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35, 50))] = terminal.TerminalIdentifier;

                // Hands the mapping for this classic node to the context; nothing is returned, the
                // result lives in Context.TerminalMapping.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalNames));
            }
        }
        #endregion CreateScalePolynomialNodeConverterMethodCallResolution

        #region CreateScaleTableNodeConverterMethodCallResolution
        /// <summary>
        /// Resolution for the Table scale node. Its terminal mapping matches the Polynomial one
        /// pair for pair, and only the target subVI differs.
        /// </summary>
        internal class CreateScaleTableNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public CreateScaleTableNodeConverterMethodCallResolution(BasicObjectConversionContext context, classic::Heap.InstrumentUse oldNode) : base(context, oldNode) { }

            /// <summary>
            /// Creates the call node in the context's VI and targets the Table subVI.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Create Scale (Table).gvi");
                return methodCall;
            }
            /// <summary>
            /// Same eight lookups as the Polynomial version: the right-edge (50, 5) and (50, 15),
            /// the four rotated left-edge pairs and the two unchanged bottom pairs.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                var terminalNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                var terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5)));
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = terminal.TerminalIdentifier;
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15)));
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminal.TerminalIdentifier;
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15)));
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminal.TerminalIdentifier;
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25)));
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = terminal.TerminalIdentifier;
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35)));
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminal.TerminalIdentifier;
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45)));
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = terminal.TerminalIdentifier;

                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 50)));
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 50))] = terminal.TerminalIdentifier;
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(35, 50)));
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35, 50))] = terminal.TerminalIdentifier;

                // Registers the slot list so each classic Table connector resolves to the matching
                // terminal of the new call.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalNames));
            }
        }
        #endregion CreateScaleTableNodeConverterMethodCallResolution

        #region Create Timing Source (D C D) Node Converter
        /// <summary>
        /// Resolution for the timing source node targeting the Digital Change Detection subVI, with
        /// a smaller terminal set than the scale nodes.
        /// </summary>
        internal class CreateTimingSourceDigitalChangeDetectionNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public CreateTimingSourceDigitalChangeDetectionNodeConverterMethodCallResolution(BasicObjectConversionContext context, classic::Heap.InstrumentUse oldNode) : base(context, oldNode) { }

            protected override MethodCall CreateMethodCall()
            {
                // Builds the node in the VI under conversion; the Target name picks which subVI
                // the call runs.
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Create Timing Source (Digital Change Detection).gvi");
                return methodCall;
            }
            /// <summary>
            /// Maps only six slots. There is no (50, 5) lookup. The four left and right pairs match
            /// the scale nodes, then one top connector and one right connector are added.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                var terminalNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                var terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15)));
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminal.TerminalIdentifier;
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15)));
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminal.TerminalIdentifier;
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25)));
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = terminal.TerminalIdentifier;
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35)));
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminal.TerminalIdentifier;

                // Top connector (15, 0) keeps its position.
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0)));
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] = terminal.TerminalIdentifier;
                // Here slot (50, 15) is filled from the terminal at (50, 25), whereas in the scale
                // resolutions that slot is filled from (50, 5); the pairs are specific to each
                // node's connector layout.
                terminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25)));
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = terminal.TerminalIdentifier;

                // Stores the six-entry mapping; every other slot of the DAQmxTerminalCount list is
                // passed on as null.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalNames));
            }
        }
        #endregion Create Timing Source (D C D) Node Converter

        #region Create Timing Source(Digital Edge Using Counter) Node Converter

        internal partial class CreateTimingSourceDigitalEdgeUsingCounterNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Forwards the context and classic node to the base; the terminal mapping for this
            /// node is not built in this class body.
            /// </summary>
            public CreateTimingSourceDigitalEdgeUsingCounterNodeConverterMethodCallResolution(BasicObjectConversionContext context, classic::Heap.InstrumentUse oldNode) : base(context, oldNode) { }

            /// <summary>
            /// Creates the call node in the context's VI, just as the other resolutions do.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Targets the Digital Edge using Counter timing-source subVI by qualified name.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Create Timing Source (Digital Edge using Counter).gvi");
                return methodCall;
            }
        }
        #endregion Create Timing Source(Digital Edge Using Counter) Node Converter
    }
}
