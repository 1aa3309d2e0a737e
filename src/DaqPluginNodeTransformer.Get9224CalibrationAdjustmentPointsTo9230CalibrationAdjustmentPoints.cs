/*
 * Converts classic DAQmx nodes named for models 9224 through 9230 into MocCommonMethodCall nodes
 * on the new diagram. The resolution classes here that define CreateMethodCall create the node on
 * the context's VirtualInstrument and set its Target to a per-model .gvi qualified name. Where
 * ConfigureMethodCallAsync is defined, it reads MethodCall and builds a table that says which
 * new-call terminal stands in for each of five hotspot positions. It then registers that table
 * with the context's TerminalMapping for the old InstrumentUse. Every ConfigureMethodCallAsync
 * body shown is identical, so a change to the table in one usually belongs in all of them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments;
using NationalInstruments.Conversion;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Core;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;

namespace NationalInstruments.DAQmx.Conversion
{
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        internal partial class Get9224CalibrationAdjustmentPointsNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Builds a list of DAQmxConversionHelpers.DAQmxTerminalCount slots, all starting null,
            /// and fills five of them. Each slot index comes from GetTerminalIndex on one point,
            /// and each value is the TerminalIdentifier of the method-call terminal found at a
            /// second point. Slots left null have no counterpart. The body contains no await, so it
            /// finishes synchronously and returns an already completed task.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                // Reads MethodCall once so every lookup below searches the Terminals of the same
                // node.
                var methodCall = MethodCall;

                // perform the terminal mapping(s) for this node
                var terminalMappingData = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // The points (0, 5) and (50, 5) map to themselves. Each lookup takes the first
                // terminal whose Hotspot equals the point, so the method call must have a terminal
                // there; otherwise FirstOrDefault yields null and reading TerminalIdentifier
                // throws a NullReferenceException.
                terminalMappingData[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminalMappingData[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                // From here on the two points differ: the slot computed from (0, 45) receives the
                // identifier of the terminal whose hotspot is (0, 15).
                terminalMappingData[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // Likewise, the slot computed from (50, 45) receives the terminal found at (50,
                // 15).
                terminalMappingData[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                // The slot computed from (50, 15) receives the terminal at (50, 25), so the index
                // point and the lookup point shift by one 10-unit step on the right side.
                terminalMappingData[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                // Wraps the finished list in a PersistedNameTerminalMapper and registers it for
                // the old InstrumentUse and the new method call, so all five slots must be filled
                // before this line.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalMappingData));
            }
        }
        /// <summary>
        /// Resolution for the node named for model 9225; it pairs its own CreateMethodCall with the
        /// same five-entry terminal table.
        /// </summary>
        internal class Get9225CalibrationAdjustmentPointsNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Hands the conversion context and the old InstrumentUse to DAQmxMethodCallResolution
            /// and adds no state of its own.
            /// </summary>
            public Get9225CalibrationAdjustmentPointsNodeConverterMethodCallResolution(
                BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {

            }
            protected override MethodCall CreateMethodCall()
            {
                // Creates the replacement node through the context's VirtualInstrument, so the
                // node is made by the diagram being built.
                MocCommonMethodCall methodCallContainer = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Only the model number in this file name differs between the CreateMethodCall
                // overrides.
                methodCallContainer.Target =
                    GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Get 9225 Calibration Adjustment Points.gvi");
                // Returned as the MethodCall base type; the caller gets the configured container
                // with its Target already set.
                return methodCallContainer;
            }
            /// <summary>
            /// Same table as the other models: two top points map unchanged, and three lower points
            /// map to terminals 10 or 30 units higher, each found by exact Hotspot equality.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                // Local copy so the five lookups and the final registration all use one node.
                var methodCall = MethodCall;

                // perform the terminal mapping(s) for this node
                var terminalMappingData = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // A hotspot that is missing on this .gvi's call would make this line throw,
                // because FirstOrDefault returns null.
                terminalMappingData[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminalMappingData[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                // (0, 45) → (0, 15): the index point and the lookup point are not the same.
                terminalMappingData[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                terminalMappingData[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                // (50, 15) is used here as an index point, while the line above uses it as a
                // lookup point.
                terminalMappingData[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                // Registration comes last, after all five assignments have filled the list.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalMappingData));
            }
        }
        /// <summary>
        /// Resolution for the node named for model 9226.
        /// </summary>
        internal class Get9226CalibrationAdjustmentPointsNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public Get9226CalibrationAdjustmentPointsNodeConverterMethodCallResolution(
                BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {

            }
            /// <summary>
            /// Same construction as the other models; only the .gvi name changes.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCallContainer = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCallContainer.Target =
                    GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Get 9226 Calibration Adjustment Points.gvi");
                return methodCallContainer;
            }

            /// <summary>
            /// Fills the same five slots as the 9225 version and leaves the rest null.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;

                // perform the terminal mapping(s) for this node
                var terminalMappingData = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // The first two assignments keep the top-left and top-right points unchanged.
                terminalMappingData[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminalMappingData[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                // The next three assignments map each index point to a different lookup point, as
                // in the other models.
                terminalMappingData[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                terminalMappingData[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                terminalMappingData[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                // Hands the table over together with the old InstrumentUse so the mapping is tied
                // to the node being replaced.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalMappingData));
            }
        }
        /// <summary>
        /// Resolution for the node named for model 9227.
        /// </summary>
        internal class Get9227CalibrationAdjustmentPointsNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public Get9227CalibrationAdjustmentPointsNodeConverterMethodCallResolution(
                BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {

            }
            /// <summary>
            /// Creates the container and sets its Target to the 9227 .gvi name.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCallContainer = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCallContainer.Target =
                    GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Get 9227 Calibration Adjustment Points.gvi");
                return methodCallContainer;
            }

            /// <summary>
            /// Same terminal table as the other models; it runs synchronously because it contains
            /// no await.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;

                // perform the terminal mapping(s) for this node
                var terminalMappingData = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                terminalMappingData[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminalMappingData[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                // (0, 45) → (0, 15) and (50, 45) → (50, 15) in the next two assignments.
                terminalMappingData[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                terminalMappingData[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                // (50, 15) → (50, 25).
                terminalMappingData[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalMappingData));
            }
        }
        /// <summary>
        /// Resolution for the node named for model 9228.
        /// </summary>
        internal class Get9228CalibrationAdjustmentPointsNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public Get9228CalibrationAdjustmentPointsNodeConverterMethodCallResolution(
                BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {

            }
            /// <summary>
            /// Creates the node on the context's VirtualInstrument with the 9228 target.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCallContainer = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCallContainer.Target =
                    GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Get 9228 Calibration Adjustment Points.gvi");
                return methodCallContainer;
            }
            /// <summary>
            /// Five slots are filled from hotspot lookups, and the remaining slots stay null.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;

                // perform the terminal mapping(s) for this node
                var terminalMappingData = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                terminalMappingData[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminalMappingData[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                // The left and right lower points follow the same shifted mapping as the other
                // models.
                terminalMappingData[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                terminalMappingData[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                terminalMappingData[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                // Registers the table for this node pair.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalMappingData));
            }
        }
        /// <summary>
        /// Resolution for the node named for model 9229.
        /// </summary>
        internal class Get9229CalibrationAdjustmentPointsNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public Get9229CalibrationAdjustmentPointsNodeConverterMethodCallResolution(
                BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {

            }
            /// <summary>
            /// Creates the node with the 9229 target name.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCallContainer = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCallContainer.Target =
                    GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Get 9229 Calibration Adjustment Points.gvi");
                return methodCallContainer;
            }
            /// <summary>
            /// Same five assignments and registration as the other models.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;

                // perform the terminal mapping(s) for this node
                var terminalMappingData = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                terminalMappingData[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminalMappingData[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                // (0, 45) and (50, 45) take the terminals found at y = 15.
                terminalMappingData[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                terminalMappingData[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                // The slot computed from (50, 15) takes the terminal at (50, 25).
                terminalMappingData[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalMappingData));
            }
        }
        internal partial class Get9230CalibrationAdjustmentPointsNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Passes the context and the old InstrumentUse to the base and adds no state.
            /// </summary>
            public Get9230CalibrationAdjustmentPointsNodeConverterMethodCallResolution(
                BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {

            }
            /// <summary>
            /// Creates the node for the model 9230 target on the context's VirtualInstrument.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCallContainer = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Only the model number in this name differs from the other CreateMethodCall
                // overrides.
                methodCallContainer.Target =
                    GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Get 9230 Calibration Adjustment Points.gvi");
                return methodCallContainer;
            }
        }
    }
}
