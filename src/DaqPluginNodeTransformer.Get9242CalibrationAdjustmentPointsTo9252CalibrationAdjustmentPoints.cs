using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.Conversion;
using NationalInstruments.Conversion.Classic;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Core;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;

namespace NationalInstruments.DAQmx.Conversion
{
    /// <summary>
    /// Class DaqPluginNodeTransformer for converting Classic the Instrument-Specific
    /// Nodes.
    /// </summary>
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        #region Classes
        /// <summary>
        /// This method creates the method call for "Get9242CalibrationAdjustmentPointsNodeConverter".
        /// </summary>
        ///
        internal partial class Get9242CalibrationAdjustmentPointsNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Five old-node terminals are mapped to terminals on the new call, with the same
            /// pairing as the classes for the other modules.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                // MethodCall is the call made for this resolution. The shown code only reads its
                // terminals here.
                var newNode = MethodCall;
                // Sixteen null slots, indexed by the old node's terminal position.
                // GetTerminalIndex must return a value from 0 to 15 for every old hotspot used
                // below, or the indexer throws ArgumentOutOfRangeException. Slots that are never
                // assigned stay null, and the mapper gets null for those old terminals.
                var terminalsList = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // A terminal must sit at each hotspot looked up on the new call. FirstOrDefault
                // yields null when none matches, and reading TerminalIdentifier on the next line
                // would then throw NullReferenceException.
                var terminal = newNode.Terminals.FirstOrDefault(t => (t.Hotspot.Equals(new SMPoint(0, 5))));
                // The same point is used on both sides here because this terminal keeps its
                // position on the new call.
                terminalsList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminal.TerminalIdentifier;
                terminal = newNode.Terminals.FirstOrDefault(t => (t.Hotspot.Equals(new SMPoint(50, 5))));
                terminalsList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminal.TerminalIdentifier;
                terminal = newNode.Terminals.FirstOrDefault(t => (t.Hotspot.Equals(new SMPoint(0, 15))));
                // The lookup hotspot (0, 15) on the new call differs from the slot key (0, 45) on
                // the old node, so the old node's terminal at (0, 45) is wired to the new call's
                // terminal at (0, 15). Keep the two points paired as written; making them equal
                // moves the wire to a different slot.
                terminalsList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminal.TerminalIdentifier;
                terminal = newNode.Terminals.FirstOrDefault(t => (t.Hotspot.Equals(new SMPoint(50, 15))));
                // This pairing is crossed too: the new call's terminal at (50, 15) fills the slot
                // for the old node's terminal at (50, 45).
                terminalsList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminal.TerminalIdentifier;
                terminal = newNode.Terminals.FirstOrDefault(t => (t.Hotspot.Equals(new SMPoint(50, 25))));
                // The new call's terminal at (50, 25) fills the slot for the old node's (50, 15).
                // A different new-call terminal, found at (50, 15), was already filed two lines up
                // under the old (50, 45). The shared coordinate therefore names two different
                // terminals.
                terminalsList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = terminal.TerminalIdentifier;
                // This runs only after every slot has been filled, because the mapper receives the
                // finished list. It links the old InstrumentUse terminals to the new call's
                // terminals by the persisted identifiers gathered above.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, newNode, new PersistedNameTerminalMapper(terminalsList));
            }
        }

        /// <summary>
        /// This method creates the method call for "Get9244CalibrationAdjustmentPointsNodeConverter".
        /// </summary>
        ///
        internal class Get9244CalibrationAdjustmentPointsNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Initializes a new instance of the Get9244CalibrationAdjustmentPointsNodeConverterMethodCallResolution class.
            /// </summary>
            /// <param name="context">
            ///   <see cref="BasicObjectConversionContext"/> Context describing the conversion.
            /// </param>
            /// <param name="oldNode">
            ///   The node that is resolved.
            /// </param>
            public Get9244CalibrationAdjustmentPointsNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates node with the Get9244CalibrationAdjustmentPoints.gvi as the target.
            /// </summary>
            /// <returns> The <see cref="MethodCall"/> </returns>
            /// <seealso cref="DAQmxMethodCallResolution.CreateMethodCall"/>
            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The target is set only by this subprogram name, so the name has to match the
                // subprogram file exactly for the call to resolve to it.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Get 9244 Calibration Adjustment Points.gvi");
                return methodCall;
            }

            /// <summary>
            /// This method creates terminal mappings between the Source and Target terminals.
            /// </summary>
            ///
            public override async Task ConfigureMethodCallAsync()
            {
                var newNode = MethodCall;
                var terminalsList = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // A terminal must sit at each hotspot looked up on the new call, or FirstOrDefault
                // returns null and the next line throws.
                var terminal = newNode.Terminals.FirstOrDefault(t => (t.Hotspot.Equals(new SMPoint(0, 5))));
                terminalsList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminal.TerminalIdentifier;
                terminal = newNode.Terminals.FirstOrDefault(t => (t.Hotspot.Equals(new SMPoint(50, 5))));
                terminalsList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminal.TerminalIdentifier;
                terminal = newNode.Terminals.FirstOrDefault(t => (t.Hotspot.Equals(new SMPoint(0, 15))));
                // The new call's (0, 15) fills the slot for the old node's (0, 45).
                terminalsList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminal.TerminalIdentifier;
                terminal = newNode.Terminals.FirstOrDefault(t => (t.Hotspot.Equals(new SMPoint(50, 15))));
                // The new call's (50, 15) fills the slot for the old node's (50, 45).
                terminalsList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminal.TerminalIdentifier;
                terminal = newNode.Terminals.FirstOrDefault(t => (t.Hotspot.Equals(new SMPoint(50, 25))));
                // The new call's (50, 25) fills the slot for the old node's (50, 15).
                terminalsList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = terminal.TerminalIdentifier;
                // This runs only after every slot has been filled. Unassigned slots of the sixteen
                // stay null.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, newNode, new PersistedNameTerminalMapper(terminalsList));
            }
        }



        /// <summary>
        /// This method creates the method call for "Get9246CalibrationAdjustmentPointsNodeConverter".
        /// </summary>
        ///
        internal class Get9246CalibrationAdjustmentPointsNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Initializes a new instance of the Get9246CalibrationAdjustmentPointsNodeConverterMethodCallResolution class.
            /// </summary>
            /// <param name="context">
            ///   <see cref="BasicObjectConversionContext"/> Context describing the conversion.
            /// </param>
            /// <param name="oldNode">
            ///   The node that is resolved.
            /// </param>
            public Get9246CalibrationAdjustmentPointsNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates node with the Get9246CalibrationAdjustmentPoints.gvi as the target.
            /// </summary>
            /// <returns> The <see cref="MethodCall"/> </returns>
            /// <seealso cref="DAQmxMethodCallResolution.CreateMethodCall"/>
            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The target is set only by this subprogram name, which has to match the
                // subprogram file exactly.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Get 9246 Calibration Adjustment Points.gvi");
                return methodCall;
            }

            /// <summary>
            /// This method creates terminal mappings between the Source and Target terminals.
            /// </summary>
            ///
            public override async Task ConfigureMethodCallAsync()
            {
                var newNode = MethodCall;
                var terminalsList = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // A terminal must sit at each hotspot looked up on the new call, or FirstOrDefault
                // returns null and the next line throws.
                var terminal = newNode.Terminals.FirstOrDefault(t => (t.Hotspot.Equals(new SMPoint(0, 5))));
                terminalsList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminal.TerminalIdentifier;
                terminal = newNode.Terminals.FirstOrDefault(t => (t.Hotspot.Equals(new SMPoint(50, 5))));
                terminalsList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminal.TerminalIdentifier;
                terminal = newNode.Terminals.FirstOrDefault(t => (t.Hotspot.Equals(new SMPoint(0, 15))));
                // The new call's (0, 15) fills the slot for the old node's (0, 45).
                terminalsList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminal.TerminalIdentifier;
                terminal = newNode.Terminals.FirstOrDefault(t => (t.Hotspot.Equals(new SMPoint(50, 15))));
                // The new call's (50, 15) fills the slot for the old node's (50, 45).
                terminalsList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminal.TerminalIdentifier;
                terminal = newNode.Terminals.FirstOrDefault(t => (t.Hotspot.Equals(new SMPoint(50, 25))));
                // The new call's (50, 25) fills the slot for the old node's (50, 15).
                terminalsList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = terminal.TerminalIdentifier;
                // This runs only after every slot has been filled. Unassigned slots of the sixteen
                // stay null.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, newNode, new PersistedNameTerminalMapper(terminalsList));
            }
        }

        /// <summary>
        /// This method creates the method call for "Get9247CalibrationAdjustmentPointsNodeConverter".
        /// </summary>
        ///
        internal class Get9247CalibrationAdjustmentPointsNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Initializes a new instance of the Get9247CalibrationAdjustmentPointsNodeConverterMethodCallResolution class.
            /// </summary>
            /// <param name="context">
            ///   <see cref="BasicObjectConversionContext"/> Context describing the conversion.
            /// </param>
            /// <param name="oldNode">
            ///   The node that is resolved.
            /// </param>
            public Get9247CalibrationAdjustmentPointsNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates node with the Get9247CalibrationAdjustmentPoints.gvi as the target.
            /// </summary>
            /// <returns> The <see cref="MethodCall"/> </returns>
            /// <seealso cref="DAQmxMethodCallResolution.CreateMethodCall"/>
            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The target is set only by this subprogram name, which has to match the
                // subprogram file exactly.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Get 9247 Calibration Adjustment Points.gvi");
                return methodCall;
            }

            /// <summary>
            /// This method creates terminal mappings between the Source and Target terminals.
            /// </summary>
            ///
            public override async Task ConfigureMethodCallAsync()
            {
                var newNode = MethodCall;
                var terminalsList = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // A terminal must sit at each hotspot looked up on the new call, or FirstOrDefault
                // returns null and the next line throws.
                var terminal = newNode.Terminals.FirstOrDefault(t => (t.Hotspot.Equals(new SMPoint(0, 5))));
                terminalsList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminal.TerminalIdentifier;
                terminal = newNode.Terminals.FirstOrDefault(t => (t.Hotspot.Equals(new SMPoint(50, 5))));
                terminalsList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminal.TerminalIdentifier;
                terminal = newNode.Terminals.FirstOrDefault(t => (t.Hotspot.Equals(new SMPoint(0, 15))));
                // The new call's (0, 15) fills the slot for the old node's (0, 45).
                terminalsList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminal.TerminalIdentifier;
                terminal = newNode.Terminals.FirstOrDefault(t => (t.Hotspot.Equals(new SMPoint(50, 15))));
                // The new call's (50, 15) fills the slot for the old node's (50, 45).
                terminalsList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminal.TerminalIdentifier;
                terminal = newNode.Terminals.FirstOrDefault(t => (t.Hotspot.Equals(new SMPoint(50, 25))));
                // The new call's (50, 25) fills the slot for the old node's (50, 15).
                terminalsList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = terminal.TerminalIdentifier;
                // This runs only after every slot has been filled. Unassigned slots of the sixteen
                // stay null.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, newNode, new PersistedNameTerminalMapper(terminalsList));
            }
        }

        /// <summary>
        /// This method creates the method call for "Get9250CalibrationAdjustmentPointsNodeConverter".
        /// </summary>
        ///
        internal class Get9250CalibrationAdjustmentPointsNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Initializes a new instance of the Get9250CalibrationAdjustmentPointsNodeConverterMethodCallResolution class.
            /// </summary>
            /// <param name="context">
            ///   <see cref="BasicObjectConversionContext"/> Context describing the conversion.
            /// </param>
            /// <param name="oldNode">
            ///   The node that is resolved.
            /// </param>
            public Get9250CalibrationAdjustmentPointsNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates node with the Get9250CalibrationAdjustmentPoints.gvi as the target.
            /// </summary>
            /// <returns> The <see cref="MethodCall"/> </returns>
            /// <seealso cref="DAQmxMethodCallResolution.CreateMethodCall"/>
            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The target is set only by this subprogram name, which has to match the
                // subprogram file exactly.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Get 9250 Calibration Adjustment Points.gvi");
                return methodCall;
            }

            /// <summary>
            /// This method creates terminal mappings between the Source and Target terminals.
            /// </summary>
            ///
            public override async Task ConfigureMethodCallAsync()
            {
                var newNode = MethodCall;
                var terminalsList = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // A terminal must sit at each hotspot looked up on the new call, or FirstOrDefault
                // returns null and the next line throws.
                var terminal = newNode.Terminals.FirstOrDefault(t => (t.Hotspot.Equals(new SMPoint(0, 5))));
                terminalsList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminal.TerminalIdentifier;
                terminal = newNode.Terminals.FirstOrDefault(t => (t.Hotspot.Equals(new SMPoint(50, 5))));
                terminalsList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminal.TerminalIdentifier;
                terminal = newNode.Terminals.FirstOrDefault(t => (t.Hotspot.Equals(new SMPoint(0, 15))));
                // The new call's (0, 15) fills the slot for the old node's (0, 45).
                terminalsList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminal.TerminalIdentifier;
                terminal = newNode.Terminals.FirstOrDefault(t => (t.Hotspot.Equals(new SMPoint(50, 15))));
                // The new call's (50, 15) fills the slot for the old node's (50, 45).
                terminalsList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminal.TerminalIdentifier;
                terminal = newNode.Terminals.FirstOrDefault(t => (t.Hotspot.Equals(new SMPoint(50, 25))));
                // The new call's (50, 25) fills the slot for the old node's (50, 15).
                terminalsList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = terminal.TerminalIdentifier;
                // This runs only after every slot has been filled. Unassigned slots of the sixteen
                // stay null.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, newNode, new PersistedNameTerminalMapper(terminalsList));
            }
        }

        /// <summary>
        /// This method creates the method call for "Get9251CalibrationAdjustmentPointsNodeConverter".
        /// </summary>
        ///
        internal class Get9251CalibrationAdjustmentPointsNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Initializes a new instance of the Get9251CalibrationAdjustmentPointsNodeConverterMethodCallResolution class.
            /// </summary>
            /// <param name="context">
            ///   <see cref="BasicObjectConversionContext"/> Context describing the conversion.
            /// </param>
            /// <param name="oldNode">
            ///   The node that is resolved.
            /// </param>
            public Get9251CalibrationAdjustmentPointsNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates node with the Get9251CalibrationAdjustmentPoints.gvi as the target.
            /// </summary>
            /// <returns> The <see cref="MethodCall"/> </returns>
            /// <seealso cref="DAQmxMethodCallResolution.CreateMethodCall"/>
            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The target is set only by this subprogram name, which has to match the
                // subprogram file exactly.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Get 9251 Calibration Adjustment Points.gvi");
                return methodCall;
            }

            /// <summary>
            /// This method creates terminal mappings between the Source and Target terminals.
            /// </summary>
            ///
            public override async Task ConfigureMethodCallAsync()
            {
                var newNode = MethodCall;
                var terminalsList = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                // A terminal must sit at each hotspot looked up on the new call, or FirstOrDefault
                // returns null and the next line throws.
                var terminal = newNode.Terminals.FirstOrDefault(t => (t.Hotspot.Equals(new SMPoint(0, 5))));
                terminalsList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminal.TerminalIdentifier;
                terminal = newNode.Terminals.FirstOrDefault(t => (t.Hotspot.Equals(new SMPoint(50, 5))));
                terminalsList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminal.TerminalIdentifier;
                terminal = newNode.Terminals.FirstOrDefault(t => (t.Hotspot.Equals(new SMPoint(0, 15))));
                // The new call's (0, 15) fills the slot for the old node's (0, 45).
                terminalsList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminal.TerminalIdentifier;
                terminal = newNode.Terminals.FirstOrDefault(t => (t.Hotspot.Equals(new SMPoint(50, 15))));
                // The new call's (50, 15) fills the slot for the old node's (50, 45).
                terminalsList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminal.TerminalIdentifier;
                terminal = newNode.Terminals.FirstOrDefault(t => (t.Hotspot.Equals(new SMPoint(50, 25))));
                // The new call's (50, 25) fills the slot for the old node's (50, 15).
                terminalsList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = terminal.TerminalIdentifier;
                // This runs only after every slot has been filled. Unassigned slots of the sixteen
                // stay null.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, newNode, new PersistedNameTerminalMapper(terminalsList));
            }
        }

        /// <summary>
        /// This method creates the method call for "Get9252CalibrationAdjustmentPointsNodeConverter".
        /// </summary>
        ///
        internal partial class Get9252CalibrationAdjustmentPointsNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Initializes a new instance of the Get9252CalibrationAdjustmentPointsNodeConverterMethodCallResolution class.
            /// </summary>
            /// <param name="context">
            ///   <see cref="BasicObjectConversionContext"/> Context describing the conversion.
            /// </param>
            /// <param name="oldNode">
            ///   The node that is resolved.
            /// </param>
            public Get9252CalibrationAdjustmentPointsNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates node with the Get9252CalibrationAdjustmentPoints.gvi as the target.
            /// </summary>
            /// <returns> The <see cref="MethodCall"/> </returns>
            /// <seealso cref="DAQmxMethodCallResolution.CreateMethodCall"/>
            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The target is set only by this subprogram name, which has to match the
                // subprogram file exactly.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Get 9252 Calibration Adjustment Points.gvi");
                return methodCall;
            }
        }
        #endregion // End inner class
    }
}
