/*
 * Converts classic DAQmx digital read nodes into method call nodes that call named .gvi files, and
 * records how each old node's terminals line up with the new node's terminals. Most resolution
 * classes pair a CreateMethodCall, which adds a MocCommonMethodCall to Context.VirtualInstrument
 * and sets its target, with a ConfigureMethodCallAsync, which reads that call's terminals back
 * through MethodCall. ConfigureMethodCallAsync builds a list of terminal identifiers indexed by
 * GetTerminalIndex and passes it to a PersistedNameTerminalMapper. Some search points are written
 * to slots keyed by a different point, and the U16, U32 and U8 versions fill one more slot than
 * the Bool versions.
 */
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;

namespace NationalInstruments.DAQmx.Conversion
{
    /// <summary>
    /// Contains all the classes necessary to convert the DAQmx classic plugin V7.0
    /// nodes to the GCode nodes() in current versions
    /// </summary>
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        #region DAQmx 2-D Digital Node Converters

        internal partial class ReadDigital2DBoolNChan1SampNLineNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Configures the method call.
            /// </summary>
            /// <returns>The async task.</returns>
            public override async Task ConfigureMethodCallAsync()
            {
                // Every lookup below reads mc.Terminals, so MethodCall must already hold the new
                // node when this method runs; a null MethodCall fails at the first lookup.
                var mc = MethodCall;
                // The list starts with DAQmxTerminalCount entries, all null; any slot that no line
                // below fills stays null in the list given to the mapper, and each
                // GetTerminalIndex result must fall below that count or the indexer throws.
                var terminalNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // Takes the first terminal whose Hotspot equals the point; if none matches,
                // FirstOrDefault gives null and reading TerminalIdentifier throws, so the new node
                // must have a terminal at each point searched here.
                string terminalName = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                // Search point and slot point are the same here, so the identifier found at (0,5)
                // lands in the slot for (0,5).
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalName;
                terminalName = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalName;
                // From here the search point and the slot point can differ: the terminal is found
                // at (0,15) on the new node.
                terminalName = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // The identifier found at (0,15) is written to the slot GetTerminalIndex returns
                // for (0,45), not the one for (0,15).
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalName;
                terminalName = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                // Likewise the identifier found at (50,15) goes to the slot for (50,45); if two
                // slot points ever gave the same index, the later write would replace the earlier
                // one.
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalName;
                terminalName = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                // (0,35) keeps its own slot, as (0,5) and (50,5) do.
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = terminalName;
                // The search moves to (50,25) on the new node.
                terminalName = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                // That identifier is stored in the slot for (50,15), the slot left free because
                // the terminal found at (50,15) went to (50,45).
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = terminalName;
                // CreateTerminalMappingForNode links the old InstrumentUse to mc through the
                // filled list. The method contains no await, so it runs to completion
                // synchronously and returns an already completed task.
                Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, mc, new PersistedNameTerminalMapper(terminalNames));
            }
        }

        /// <summary>
        /// Resolves a classic node into a call of "DAQmx Read (Digital 2D U16 NChan NSamp).gvi",
        /// with a terminal mapping of seven entries.
        /// </summary>
        internal class ReadDigital2DU16NChanNSampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Passes the conversion context and the old node to the base class and stores nothing
            /// of its own.
            /// </summary>
            public ReadDigital2DU16NChanNSampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }
            /// <summary>
            /// Creates the new Method Call in LabVIEW NXG
            /// </summary>
            /// <returns>The created Method Call</returns>
            protected override MethodCall CreateMethodCall()
            {
                // Creating the node through Context.VirtualInstrument places it in the instrument
                // being converted into.
                MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The target is built from the .gvi file name by
                // GVIMethodCallTargetCreator.CreateQualifiedName; this string is the only place in
                // this class that chooses which function is called.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Read (Digital 2D U16 NChan NSamp).gvi");
                return methodCall;
            }
            /// <summary>
            /// Configures the method call.
            /// </summary>
            /// <returns>The async task.</returns>
            public override async Task ConfigureMethodCallAsync()
            {
                // Needs MethodCall to be the node made by CreateMethodCall, since the hotspots
                // searched below are those of that target's terminals.
                var mc = MethodCall;
                // Unfilled slots stay null; this version fills seven of them.
                var terminalNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // As in each lookup here, a point with no matching terminal makes the
                // TerminalIdentifier read throw.
                string terminalName = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalName;
                terminalName = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalName;
                terminalName = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // The (0,15) terminal fills the (0,45) slot, and the (50,15) terminal fills the
                // (50,45) slot two lines below.
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalName;
                terminalName = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalName;
                // (0,25) maps to its own slot; this seventh entry is the one the six-entry Bool
                // converters do not fill.
                terminalName = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminalName;
                terminalName = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = terminalName;
                // The (50,25) terminal goes into the (50,15) slot, the same shift used in every
                // ConfigureMethodCallAsync shown here.
                terminalName = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = terminalName;
                // Registers the mapping between the old InstrumentUse and mc; it runs
                // synchronously because nothing is awaited.
                Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, mc, new PersistedNameTerminalMapper(terminalNames));
            }
        }

        /// <summary>
        /// Resolves a classic node into a call of "DAQmx Read (Digital 2D U32 NChan NSamp).gvi";
        /// its ConfigureMethodCallAsync has the same code as the U16 version, so a change to one
        /// mapping is not carried to the other.
        /// </summary>
        internal class ReadDigital2DU32NChanNSampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Hands the context and old node to the base constructor unchanged.
            /// </summary>
            public ReadDigital2DU32NChanNSampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }
            /// <summary>
            /// Creates the new Method Call in LabVIEW NXG
            /// </summary>
            /// <returns>The created Method Call</returns>
            protected override MethodCall CreateMethodCall()
            {
                // The new node is created in Context.VirtualInstrument and returned so the base
                // class can use it as MethodCall.
                MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Only this file name sets this converter apart from the U16 and U8 ones.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Read (Digital 2D U32 NChan NSamp).gvi");
                return methodCall;
            }
            /// <summary>
            /// Configures the method call.
            /// </summary>
            /// <returns>The async task.</returns>
            public override async Task ConfigureMethodCallAsync()
            {
                // The terminals read below belong to the U32 target's node, held in MethodCall.
                var mc = MethodCall;
                var terminalNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                string terminalName = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalName;
                terminalName = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalName;
                terminalName = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // The identifier found at (0,15) is stored in the slot for (0,45).
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalName;
                terminalName = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                // The identifier found at (50,15) is stored in the slot for (50,45).
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalName;
                terminalName = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                // (0,25) keeps its own slot, the seventh entry this version adds over the Bool
                // converters.
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminalName;
                terminalName = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = terminalName;
                terminalName = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                // The identifier found at (50,25) fills the (50,15) slot.
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = terminalName;
                // Registers the old-to-new terminal mapping; no await occurs, so the returned task
                // is already complete.
                Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, mc, new PersistedNameTerminalMapper(terminalNames));
            }
        }

        /// <summary>
        /// Resolves a classic node into a call of "DAQmx Read (Digital 2D U8 NChan NSamp).gvi",
        /// with the same seven-entry mapping as the U16 and U32 converters.
        /// </summary>
        internal class ReadDigital2DU8NChanNSampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Forwards the context and old node to the base constructor.
            /// </summary>
            public ReadDigital2DU8NChanNSampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }
            /// <summary>
            /// Creates the new Method Call in LabVIEW NXG
            /// </summary>
            /// <returns>The created Method Call</returns>
            protected override MethodCall CreateMethodCall()
            {
                // Adds the new call node to the instrument held by the conversion context.
                MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Sets the target from the U8 .gvi file name.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Read (Digital 2D U8 NChan NSamp).gvi");
                return methodCall;
            }
            /// <summary>
            /// Configures the method call.
            /// </summary>
            /// <returns>The async task.</returns>
            public override async Task ConfigureMethodCallAsync()
            {
                // Reads the terminals of the node that CreateMethodCall made.
                var mc = MethodCall;
                var terminalNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                string terminalName = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalName;
                terminalName = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalName;
                terminalName = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // The identifier found at (0,15) goes to the slot for (0,45).
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalName;
                terminalName = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                // The identifier found at (50,15) goes to the slot for (50,45).
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalName;
                terminalName = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminalName;
                terminalName = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = terminalName;
                terminalName = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                // The identifier found at (50,25) goes to the slot for (50,15).
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = terminalName;
                // Builds the mapper from the seven filled slots and registers it for the old node
                // and mc.
                Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, mc, new PersistedNameTerminalMapper(terminalNames));
            }
        }
        #endregion
        #region DAQmx Single-Sample Digital Node Converters

        /// <summary>
        /// Resolves a classic node into a call of "DAQmx Read (Digital Bool 1Line 1Point).gvi"; its
        /// mapping fills the same six slots as the 2D Bool converter.
        /// </summary>
        internal class ReadDigitalBool1Line1PointNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Passes the context and old node to the base class.
            /// </summary>
            public ReadDigitalBool1Line1PointNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }
            /// <summary>
            /// Creates the new Method Call in LabVIEW NXG
            /// </summary>
            /// <returns>The created Method Call</returns>
            protected override MethodCall CreateMethodCall()
            {
                // Creates the call node in Context.VirtualInstrument.
                MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Sets the target from the Bool 1Line 1Point .gvi file name.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Read (Digital Bool 1Line 1Point).gvi");
                return methodCall;
            }
            /// <summary>
            /// Configures the method call.
            /// </summary>
            /// <returns>The async task.</returns>
            public override async Task ConfigureMethodCallAsync()
            {
                // Lookups below read the terminals of the Bool 1Line 1Point node held in
                // MethodCall.
                var mc = MethodCall;
                var terminalNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                string terminalName = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalName;
                terminalName = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalName;
                terminalName = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // The identifier found at (0,15) is placed in the slot for (0,45).
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalName;
                terminalName = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                // The identifier found at (50,15) is placed in the slot for (50,45).
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalName;
                // Unlike the U16, U32 and U8 versions, no terminal at (0,25) is searched, so that
                // slot stays null.
                terminalName = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = terminalName;
                terminalName = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                // The identifier found at (50,25) fills the (50,15) slot.
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = terminalName;
                // Registers the six-entry mapping; the method runs synchronously and returns a
                // completed task.
                Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, mc, new PersistedNameTerminalMapper(terminalNames));
            }
        }

        internal partial class ReadDigitalU161Chan1SampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Passes the context and old node to the base constructor; nothing else is stored.
            /// </summary>
            public ReadDigitalU161Chan1SampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }
            /// <summary>
            /// Creates the new Method Call in LabVIEW NXG
            /// </summary>
            /// <returns>The created Method Call</returns>
            protected override MethodCall CreateMethodCall()
            {
                // Creates the call node in the instrument being converted into.
                MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Sets the target from the "DAQmx Read (Digital U16 1Chan 1Samp).gvi" file name.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Read (Digital U16 1Chan 1Samp).gvi");
                return methodCall;
            }
        }
        #endregion
    }
}
