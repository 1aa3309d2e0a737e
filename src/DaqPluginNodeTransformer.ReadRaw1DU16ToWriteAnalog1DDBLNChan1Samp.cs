/*
 * Classes nested in DaqPluginNodeTransformer each turn one classic DAQmx Read or Write node into a
 * method call in the new source model. Where a class overrides CreateMethodCall, it creates a
 * MocCommonMethodCall node in the context's virtual instrument and sets its Target to a qualified
 * name built from a .gvi file name. ConfigureMethodCallAsync then reads the terminals of the
 * MethodCall property, finds each one by its hotspot coordinate, and stores its identifier in a
 * fixed-length list at the slot that DAQmxConversionHelpers.GetTerminalIndex gives for a connector
 * point. That list goes into a PersistedNameTerminalMapper, which is registered in the context's
 * terminal mapping to pair the classic InstrumentUse with the new call.
 */
using NationalInstruments.DAQmx;
using NationalInstruments.Core;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.SourceModel;
using NationalInstruments.Conversion.Classic;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.Conversion;

namespace NationalInstruments.DAQmx.Conversion
{
    using MocCommon = NationalInstruments.MocCommon.SourceModel;
    /// <summary>
    /// Source code transformer for DAQmx nodes that transforms LabVIEW 64-bit classic DAQmx nodes into equivalent source-code models 
    /// suitable for use in the LabVIEW platform framework code generator code path.
    /// </summary>
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        #region DAQmx Method Call Resolutions
        /// <summary>
        /// Represents a DAQmx resolved Read (Raw 1D U16) node
        /// </summary>
        internal partial class ReadRaw1DU16NodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <inheritdoc />
            public override async Task ConfigureMethodCallAsync()
            {
                // Reads the MethodCall property once, so every terminal lookup below and the final
                // mapping work on the same node.
                var methodCall = MethodCall;

                // Create a list of terminal names and initialize.
                var terminalNames = new List<string>(Enumerable.Repeat<string>(null, DAQmxConversionHelpers.DAQmxTerminalCount));

                // Left-edge terminals sit at x = 0 and right-edge ones at x = 50, with rows
                // stepping by 10 from y = 5. This takes the identifier of the first terminal whose
                // Hotspot equals (0, 5).
                var terminalName0 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                // GetTerminalIndex turns a connector point into a list slot. The slot comes from
                // the point passed here, which is written separately from the lookup point above,
                // so editing one does not move the other.
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalName0;

                // (50, 5) is the top row on the right edge, the partner of (0, 5) on the left.
                var terminalName1 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalName1;

                var terminalName2 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalName2;

                var terminalName3 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalName3;

                // Third row on the left edge; a hotspot must match exactly, because Equals
                // compares the whole point.
                var terminalName4 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminalName4;

                // Fourth row on the left edge, at y = 35.
                var terminalName5 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = terminalName5;

                var terminalName6 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = terminalName6;

                // Hands the whole list, including null entries for any slots no lookup filled, to
                // a PersistedNameTerminalMapper, and registers it for the pair of old node and new
                // call. The list must be complete before this call.
                Context.TerminalMapping.CreateTerminalMappingForNode(
                    InstrumentUse,
                    methodCall,
                    new PersistedNameTerminalMapper(terminalNames));
            }
        }

        /// <summary>
        /// Represents a DAQmx resolved Read (Raw 1D U32) node
        /// </summary>
        internal class ReadRaw1DU32NodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Initializes a new instance of ReadRaw1DU32NodeConverterMethodCallResolution
            /// </summary>
            /// <param name="context"></param>
            ///<param name="oldNode"></param> 
            public ReadRaw1DU32NodeConverterMethodCallResolution(
                BasicObjectConversionContext context,
                InstrumentUse oldNode)
                : base(context, oldNode)
            {

            }

            /// <summary>
            /// Override to change the method call target to ReadRaw1DU32
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                // Creates the node inside the context's virtual instrument, so it belongs to the
                // diagram being built rather than standing alone.
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommon.MocCommonMethodCall>();
                // The target is a qualified name built from the .gvi file name. This string
                // selects the routine the converted call invokes, and it is the only line that
                // sets the U32 read apart from the U8 one.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Read (Raw 1D U32).gvi");
                // The node is returned with only its target set. Terminal identifiers are read
                // from MethodCall later, in ConfigureMethodCallAsync.
                return methodCall;
            }

            /// <inheritdoc />
            public override async Task ConfigureMethodCallAsync()
            {
                // Same terminal layout as the U16 read: seven lookups on the left and right edges,
                // feeding one list.
                var methodCall = MethodCall;

                // Create a list of terminal names and initialize.
                var terminalNames = new List<string>(Enumerable.Repeat<string>(null, DAQmxConversionHelpers.DAQmxTerminalCount));

                // The identifier of the terminal at the top-left point (0, 5) goes into the slot
                // GetTerminalIndex gives for that same point.
                var terminalName0 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalName0;

                // The top-right point (50, 5) is looked up and used for the slot in the same way.
                var terminalName1 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalName1;

                var terminalName2 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalName2;

                var terminalName3 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalName3;

                // Left edge, y = 25. Slots that no line here sets stay null from the
                // Enumerable.Repeat initialisation.
                var terminalName4 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminalName4;

                // Left edge, y = 35, the lowest left-edge lookup point in this method.
                var terminalName5 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = terminalName5;

                var terminalName6 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = terminalName6;

                // Registers the finished list so the classic node's terminals are matched to the
                // new call's terminals by their saved names.
                Context.TerminalMapping.CreateTerminalMappingForNode(
                    InstrumentUse,
                    methodCall,
                    new PersistedNameTerminalMapper(terminalNames));

            }
        }

        /// <summary>
        /// Represents a DAQmx resolved Read (Raw 1D U8) node
        /// </summary>
        internal class ReadRaw1DU8NodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Initializes a new instance of ReadRaw1DU8NodeConverterMethodCallResolution
            /// </summary>
            /// <param name="context"></param>
            ///<param name="oldNode"></param> 
            public ReadRaw1DU8NodeConverterMethodCallResolution(
                BasicObjectConversionContext context,
                InstrumentUse oldNode)
                : base(context, oldNode)
            {

            }

            /// <summary>
            /// Override to change the method call target to ReadRaw1DU8
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {

                // The node is created in the same virtual instrument as the other resolutions
                // create theirs.
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommon.MocCommonMethodCall>();
                // The only difference from the U32 resolution's CreateMethodCall is this file
                // name, which selects the U8 read routine.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Read (Raw 1D U8).gvi");
                // Returns the configured node to the caller of CreateMethodCall.
                return methodCall;
            }

            /// <inheritdoc />
            public override async Task ConfigureMethodCallAsync()
            {
                // Same seven hotspot lookups and slot assignments as the U16 and U32 read
                // resolutions.
                var methodCall = MethodCall;

                // Create a list of terminal names and initialize.
                var terminalNames = new List<string>(Enumerable.Repeat<string>(null, DAQmxConversionHelpers.DAQmxTerminalCount));

                // Top-left point (0, 5), looked up and used for the slot with the same
                // coordinates.
                var terminalName0 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalName0;

                // Top-right point (50, 5), handled the same way.
                var terminalName1 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalName1;

                var terminalName2 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalName2;

                var terminalName3 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalName3;

                // Left edge, y = 25.
                var terminalName4 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminalName4;

                // Left edge, y = 35.
                var terminalName5 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = terminalName5;

                var terminalName6 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = terminalName6;

                // Creates the mapping for this node from the list built above, null entries
                // included.
                Context.TerminalMapping.CreateTerminalMappingForNode(
                    InstrumentUse,
                    methodCall,
                    new PersistedNameTerminalMapper(terminalNames));

            }
        }

        /// <summary>
        /// Represents a DAQmx resolved Write (Analog 1D DBL 1Chan NSamp) node
        /// </summary>
        internal class WriteAnalog1DDBL1ChanNSampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Initializes a new instance of WriteAnalog1DDBL1ChanNSampNodeConverterMethodCallResolution
            /// </summary>
            /// <param name="context"></param>
            ///<param name="oldNode"></param> 
            public WriteAnalog1DDBL1ChanNSampNodeConverterMethodCallResolution(
                BasicObjectConversionContext context,
                InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Override to change the method call target to WriteAnalog1DDBL1ChanNSamp
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                // Creates the write call in the context's virtual instrument.
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommon.MocCommonMethodCall>();
                // The file name selects the single-channel, multi-sample analog DBL write routine.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Write (Analog 1D DBL 1Chan NSamp).gvi");
                // Returns the node with its target set; its terminals are mapped in
                // ConfigureMethodCallAsync.
                return methodCall;
            }

            /// <inheritdoc />
            public override async Task ConfigureMethodCallAsync()
            {
                // This write resolution looks up eight terminals, one more than the read
                // resolutions, including one on the top edge.
                var methodCall = MethodCall;

                // Create a list of terminal names and initialize.
                var terminalNames = new List<string>(Enumerable.Repeat<string>(null, DAQmxConversionHelpers.DAQmxTerminalCount));

                // Top-left point (0, 5) gives the first identifier.
                var terminalName0 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalName0;

                // Top-right point (50, 5) is mapped to the slot for that same point.
                var terminalName1 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalName1;

                var terminalName2 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalName2;

                var terminalName3 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalName3;

                // Left edge, y = 25.
                var terminalName4 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminalName4;

                var terminalName5 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = terminalName5;

                // (15, 0) lies on the top edge (y = 0), not on a side, and is used both for the
                // lookup and for the slot.
                var terminalName6 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15,0))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] = terminalName6;

                // Right edge, y = 35, the lowest right-edge point used in this method.
                var terminalName7 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 35))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 35))] = terminalName7;

                // Registers the eight-entry assignment as the terminal mapping between the classic
                // write node and the new call.
                Context.TerminalMapping.CreateTerminalMappingForNode(
                    InstrumentUse,
                    methodCall,
                    new PersistedNameTerminalMapper(terminalNames));

            }
        }

        /// <summary>
        /// Represents a DAQmx resolved Write (Analog 1D DBL NChan 1Samp) node
        /// </summary>
        internal partial class WriteAnalog1DDBLNChan1SampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Initializes a new instance of WriteAnalog1DDBLNChan1SampNodeConverterMethodCallResolution
            /// </summary>
            /// <param name="context"></param>
            ///<param name="oldNode"></param> 
            public WriteAnalog1DDBLNChan1SampNodeConverterMethodCallResolution(
                BasicObjectConversionContext context,
                InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Override to change the method call target to WriteAnalog1DDBLNChan1Samp
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                // Creates the write call in the same virtual instrument as the other resolutions
                // create theirs.
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommon.MocCommonMethodCall>();
                // The file name selects the multi-channel, single-sample analog DBL write routine;
                // only this name sets it apart from the 1Chan NSamp resolution's CreateMethodCall.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Write (Analog 1D DBL NChan 1Samp).gvi");
                // Returns the node with its target set and no terminals wired yet.
                return methodCall;
            }
        }
        #endregion
    }
}
