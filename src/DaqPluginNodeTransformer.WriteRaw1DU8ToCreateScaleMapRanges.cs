/*
 * Converts six classic DAQmx node kinds into method calls on the new diagram, with one nested
 * resolution class per node kind inside the DaqPluginNodeTransformer partial class. Where it is
 * defined here, CreateMethodCall adds a MocCommonMethodCall to the context's virtual instrument
 * and points it at a .gvi target by qualified name. ConfigureMethodCallAsync reads the terminals
 * of MethodCall and fills a list sized to the DAQmx terminal count. Each filled slot, chosen from
 * a connector point, holds the identifier of the terminal found at a given hotspot. It then
 * registers that list with the context's terminal mapping for the old InstrumentUse through a
 * PersistedNameTerminalMapper.
 */
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Core;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;

namespace NationalInstruments.DAQmx.Conversion
{
    /// <summary>
    /// An IBasicObjectConversionTransformer to convert the following nodes:
    /// 
    /// DAQmx/DAQmx Write (Raw 1D For U8).vi<br />
    /// DAQmx/Global Channels/DAQmx Delete Saved Global Channel.vi<br />
    /// DAQmx/Scale/DAQmx Delete Saved Scale.vi<br />
    /// DAQmx/Scale/DAQmx Save Scale.vi<br />
    /// DAQmx/Scale/DAQmx Create Scale (Linear).vi<br />
    /// DAQmx/Scale/DAQmx Create Scale (Map Ranges).vi<br />
    /// </summary>
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        /// <summary>
        /// A MethodCallResolution to convert the following node:
        /// DAQmx/DAQmx Write (Raw 1D For U8).vi<br />
        /// </summary>
        internal partial class WriteRaw1DU8NodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Builds the slot-to-identifier list for the raw U8 write call and passes it to the
            /// terminal mapping. The body awaits nothing, so all of its work finishes synchronously
            /// before the returned task is handed back.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                // Read once and reused by every hotspot lookup below.
                var theMethodCall = MethodCall;
                // The 16 postion map.
                var newNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // Each entry pairs two points. The point given to GetTerminalIndex picks the list
                // slot, and the point compared with Hotspot picks the terminal whose identifier
                // fills that slot. Here both points are (0, 5). If no terminal sits at the
                // hotspot, FirstOrDefault yields null and reading TerminalIdentifier throws, so
                // every hotspot used here must exist on MethodCall.
                newNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = theMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier; // timeout
                newNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = theMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier; // timeout out
                // The two points differ here: the slot for (0, 45) is filled from the terminal at
                // hotspot (0, 15).
                newNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = theMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier; // data
                newNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = theMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier; // autostart
                newNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = theMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier; // auto start
                // Slot (0, 35) takes the terminal at hotspot (0, 45), while (0, 45) is itself a
                // slot key two entries above. Slot points and hotspot points are separate sets, so
                // edit them independently.
                newNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = theMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier; // task
                // The top-edge point (15, 0) maps to itself, like the entries for (0, 5), (50, 5),
                // (0, 25) and (50, 35).
                newNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] = theMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0))).TerminalIdentifier; // timeout in
                newNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 35))] = theMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 35))).TerminalIdentifier; // samples per channel

                // Slots that are never assigned keep the null they were created with, because the
                // list is copied from a fresh string array. If two entries resolve to the same
                // index, the later assignment overwrites the earlier one.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, theMethodCall, new NationalInstruments.Conversion.Classic.Converters.PersistedNameTerminalMapper(newNames));
            }
        }

        /// <summary>
        /// A MethodCallResolution to convert the following node:
        /// DAQmx/Global Channels/DAQmx Delete Saved Global Channel.vi<br />
        /// </summary>
        internal class DeleteSavedGlobalChannelNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Initializes a new instance of the DeleteSavedGlobalChannelNodeConverterMethodCallResolution class.
            /// </summary>
            public DeleteSavedGlobalChannelNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            { }

            /// <summary>
            /// Creates the replacement node inside the virtual instrument under construction and
            /// targets the global-channel deletion .gvi by qualified name.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var node = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                node.Target = GVIMethodCallTargetCreator.CreateQualifiedName(@"DAQmx Delete Saved Global Channel.gvi");
                return node;
            }

            /// <summary>
            /// Uses a four-entry map in which every terminal moves down its own edge.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var theMethodCall = MethodCall;
                // The 16 postion map.
                var newNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // Left edge: the terminal at hotspot (0, 5) fills slot (0, 15). The next line does
                // the same on the right edge, from (50, 5) to (50, 15).
                newNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = theMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier; // task/channel
                newNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = theMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier; // task/channel out
                // The terminal at hotspot y = 15 fills the slot for y = 45 on the same edge. The y
                // = 15 slots were already filled from y = 5, so no hotspot feeds two slots.
                newNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = theMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier; // error in
                newNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = theMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier; // error out

                // The finished list, with nulls in unused slots, is what the persisted-name mapper
                // receives for this InstrumentUse.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, theMethodCall, new NationalInstruments.Conversion.Classic.Converters.PersistedNameTerminalMapper(newNames));
            }
        }

        /// <summary>
        /// A MethodCallResolution to convert the following node:
        /// DAQmx/Scale/DAQmx Delete Saved Scale.vi<br />
        /// </summary>
        internal class DeleteSavedScaleNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Initializes a new instance of the DeleteSavedScaleNodeConverterMethodCallResolution class.
            /// </summary>
            public DeleteSavedScaleNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            { }

            /// <summary>
            /// Builds the new call and targets the saved-scale deletion .gvi.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var node = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                node.Target = GVIMethodCallTargetCreator.CreateQualifiedName(@"DAQmx Delete Saved Scale.gvi");
                return node;
            }

            /// <summary>
            /// Uses the same four point pairs as the global-channel deletion: y = 5 goes to slot y
            /// = 15, and y = 15 goes to slot y = 45, on both edges.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var theMethodCall = MethodCall;
                // The 16 postion map.
                var newNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // As above, a missing terminal at any of these hotspots makes the
                // TerminalIdentifier read throw.
                newNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = theMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier; // scale name
                newNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = theMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier; // scale name out
                newNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = theMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier; // error in
                newNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = theMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier; // error out

                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, theMethodCall, new NationalInstruments.Conversion.Classic.Converters.PersistedNameTerminalMapper(newNames));
            }
        }

        /// <summary>
        /// A MethodCallResolution to convert the following node:
        /// DAQmx/Scale/DAQmx Save Scale.vi<br />
        /// </summary>
        internal class SaveScaleNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Initializes a new instance of the SaveScaleNodeConverterMethodCallResolution class.
            /// </summary>
            public SaveScaleNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            { }

            /// <summary>
            /// Builds the new call and targets the save-scale .gvi.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var node = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                node.Target = GVIMethodCallTargetCreator.CreateQualifiedName(@"DAQmx Save Scale.gvi");
                return node;
            }

            /// <summary>
            /// Uses a nine-entry map covering the left, right, top and bottom edges.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var theMethodCall = MethodCall;
                // The 16 postion map.
                var newNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // The first four entries repeat the deletion pattern: y = 5 goes to slot y = 15,
                // and y = 15 goes to slot y = 45.
                newNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = theMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier; // scale name
                newNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = theMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier; // scale name out
                newNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = theMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier; // overwrite
                newNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = theMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier; // error out
                // Left-edge chain: hotspot (0, 35) fills slot (0, 25), and the next line fills
                // slot (0, 35) from (0, 45). Together with the entry filling slot (0, 45) from (0,
                // 15), each left hotspot lands in a different slot.
                newNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = theMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier; // scaled units
                newNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = theMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier; // prescaled units
                // Top points (15, 0) and (25, 0) and bottom point (15, 50) each map to themselves.
                newNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] = theMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0))).TerminalIdentifier; // linear ranges in
                newNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 0))] = theMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 0))).TerminalIdentifier; // linear ranges in
                newNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 50))] = theMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 50))).TerminalIdentifier; // error in

                // Registers the nine filled slots; the remaining slots up to the terminal count
                // stay null.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, theMethodCall, new NationalInstruments.Conversion.Classic.Converters.PersistedNameTerminalMapper(newNames));
            }
        }

        /// <summary>
        /// A MethodCallResolution to convert the following node:
        /// DAQmx/Scale/DAQmx Create Scale (Linear).vi<br />
        /// </summary>
        internal class CreateScaleLinearNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Initializes a new instance of the CreateScaleLinearNodeConverterMethodCallResolution class.
            /// </summary>
            public CreateScaleLinearNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            { }

            /// <summary>
            /// Builds the new call and targets the linear-scale creation .gvi.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var node = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                node.Target = GVIMethodCallTargetCreator.CreateQualifiedName(@"DAQmx Create Scale (Linear).gvi");
                return node;
            }

            /// <summary>
            /// Uses an eight-entry map that rotates the left-edge positions.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var theMethodCall = MethodCall;
                // The 16 postion map.
                var newNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // Right edge: hotspot (50, 5) fills slot (50, 15), and the entry after next fills
                // slot (50, 45) from (50, 15).
                newNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = theMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier; // error out
                // Worked through, the left edge rotates. Hotspot (0, 15) fills slot (0, 45), (0,
                // 25) fills (0, 15), (0, 35) fills (0, 25), and (0, 45) fills (0, 35). Changing
                // one of these entries without the others leaves a slot unfilled or fills two
                // slots from one terminal.
                newNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = theMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier; // scale name
                newNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = theMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier; // scale name out
                newNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = theMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier; // error in
                newNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = theMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier; // scale units
                newNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = theMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier; // prescaled units
                // Bottom points (25, 50) and (35, 50) keep their positions.
                newNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 50))] = theMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 50))).TerminalIdentifier; // y-intercept
                newNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35, 50))] = theMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(35, 50))).TerminalIdentifier; // slope

                // Registers the eight filled slots for this InstrumentUse with the context's
                // terminal mapping.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, theMethodCall, new NationalInstruments.Conversion.Classic.Converters.PersistedNameTerminalMapper(newNames));
            }
        }

        /// <summary>
        /// A MethodCallResolution to convert the following node:
        /// DAQmx/Scale/DAQmx Create Scale (Map Ranges).vi<br />
        /// </summary>
        internal partial class CreateScaleMapRangesNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Initializes a new instance of the CreateScaleMapRangesNodeConverterMethodCallResolution class.
            /// </summary>
            public CreateScaleMapRangesNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            { }

            /// <summary>
            /// Creates the node in the virtual instrument and targets the map-ranges scale creation
            /// .gvi by qualified name.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var node = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                node.Target = GVIMethodCallTargetCreator.CreateQualifiedName(@"DAQmx Create Scale (Map Ranges).gvi");
                return node;
            }
        }
    }
}
