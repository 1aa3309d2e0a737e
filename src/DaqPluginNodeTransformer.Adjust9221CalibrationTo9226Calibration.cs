/*
 * Converts the DAQmx Adjust 9221 through 9226 Calibration nodes into calls to per-model .gvi files
 * during the StandardVITransform. Each nested resolution class overrides CreateMethodCall to add a
 * MocCommonMethodCall to Context.VirtualInstrument and set its Target to the qualified name of its
 * model's .gvi. ConfigureMethodCallAsync then reads that call back through MethodCall, finds six
 * of its terminals by hotspot, and writes their identifiers into a list of persisted-name slots
 * whose positions come from DAQmxConversionHelpers.GetTerminalIndex. The list is wrapped in a
 * PersistedNameTerminalMapper and registered with Context.TerminalMapping for the old
 * InstrumentUse and the new call, so configuring relies on MethodCall already being in place.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.Conversion;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Core;
using NationalInstruments.SourceModel;

namespace NationalInstruments.DAQmx.Conversion
{
    /// <summary>
    /// Case to handle all transformations for the nodes in the InstrumentFramework.DAQmx.Plugin on the StandardVITransform.
    /// </summary>
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        #region DAQmx 9221 Calibration

        internal partial class Adjust9221CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Contains no await, so it runs to completion synchronously and returns an already
            /// finished task; the mapping is registered by the time the caller resumes.
            /// </summary>
            public override async System.Threading.Tasks.Task ConfigureMethodCallAsync()
            {
                // Every terminal lookup below runs against this one call, the one the resolution
                // created for this node.
                var methodCall = this.MethodCall;
                // The list is built from a string array of DAQmxTerminalCount nulls, so it starts
                // with that many entries and the indexer can write any slot directly; slots no
                // terminal is written to stay null in the mapper.
                var names = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // FirstOrDefault returns the first terminal whose hotspot equals the point, or the
                // type's default when none matches, so this assumes the target call has a terminal
                // at (0, 5).
                var topLeft = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 5f))).TerminalIdentifier;
                // The top row keeps its position: the terminal found at (0, 5) goes into the slot
                // GetTerminalIndex computes for that same point.
                names[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 5f))] = topLeft;

                // The lookup uses (50, 5), the same point that selects its slot on the next line.
                var topMid = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50f, 5f))).TerminalIdentifier;
                names[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 5f))] = topMid;

                // From here on, the hotspot searched on the new call and the point used to pick
                // the slot differ, so terminals are remapped between layouts.
                var bottomLeft = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 15f))).TerminalIdentifier;
                // The terminal at (0, 15) on the new call is stored in the slot for (0, 45), which
                // is 30 units lower.
                names[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 45f))] = bottomLeft;

                // Same shift as the left column: the lookup at (50, 15) is paired with the slot
                // for (50, 45).
                var bottomMid = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50f, 15f))).TerminalIdentifier;
                names[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 45f))] = bottomMid;

                // The terminal at (0, 25) is written to the slot for (0, 15), which is 10 units
                // higher.
                var topSCTop = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 25f))).TerminalIdentifier;
                names[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 15f))] = topSCTop;

                // The terminal at (0, 35) likewise goes 10 units up, into the slot for (0, 25). If
                // any two points here gave the same index, the later assignment would overwrite
                // the earlier one.
                var topSCMid = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 35f))).TerminalIdentifier;
                names[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 25f))] = topSCMid;

                // Registers the name list as the terminal mapping between the old InstrumentUse
                // and the new call; only the six slots written above carry names.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(names.AsEnumerable()));
            }
        }

        #endregion

        #region DAQmx 9222 Calibration

        /// <summary>
        /// Converts the 9222 node; apart from the .gvi name it builds, it has the same
        /// create-then-map structure as the other models.
        /// </summary>
        internal class Adjust9222CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="Adjust9222CalibrationNodeConverterMethodCallResolution"/> class.
            /// </summary>
            /// <param name="context"> The context. </param>
            /// <param name="oldNode"> The old node. </param>
            public Adjust9222CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Called to produce the node whose terminals ConfigureMethodCallAsync later searches
            /// by hotspot.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                // The node is created inside Context.VirtualInstrument, so it belongs to the
                // diagram being converted.
                var newMethodCall = Context.VirtualInstrument.CreateNode<NationalInstruments.MocCommon.SourceModel.MocCommonMethodCall>();
                // The qualified name of the 9222 .gvi becomes the call's Target, which decides the
                // terminals and hotspots the mapping below will find.
                newMethodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust 9222 Calibration.gvi");
                // The returned call is the one later read back as this.MethodCall.
                return newMethodCall;
            }

            /// <summary>
            /// Uses the same hotspot-to-slot pairs as the 9221 mapping, so the persisted slot
            /// layout is identical for both models.
            /// </summary>
            public override async System.Threading.Tasks.Task ConfigureMethodCallAsync()
            {
                var methodCall = this.MethodCall;
                // Holds DAQmxTerminalCount null entries until the assignments below fill six of
                // them.
                var names = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                var topLeft = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 5f))).TerminalIdentifier;
                names[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 5f))] = topLeft;

                var topMid = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50f, 5f))).TerminalIdentifier;
                names[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 5f))] = topMid;

                // The 15 to 45 shift also applies here: (0, 15) on the call fills the (0, 45)
                // slot.
                var bottomLeft = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 15f))).TerminalIdentifier;
                names[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 45f))] = bottomLeft;

                var bottomMid = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50f, 15f))).TerminalIdentifier;
                names[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 45f))] = bottomMid;

                // The (0, 25) to (0, 15) pairing puts this terminal one row above its position on
                // the call.
                var topSCTop = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 25f))).TerminalIdentifier;
                names[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 15f))] = topSCTop;

                var topSCMid = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 35f))).TerminalIdentifier;
                names[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 25f))] = topSCMid;

                // Hands the finished list to the terminal mapping for this node.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(names.AsEnumerable()));
            }
        }

        #endregion

        #region DAQmx 9223 Calibration

        /// <summary>
        /// Converts the 9223 node and differs from the 9222 class only in the target .gvi name.
        /// </summary>
        internal class Adjust9223CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="Adjust9223CalibrationNodeConverterMethodCallResolution"/> class.
            /// </summary>
            /// <param name="context"> The context. </param>
            /// <param name="oldNode"> The old node. </param>
            public Adjust9223CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Builds the call whose terminals the configure step below resolves by hotspot.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var newMethodCall = Context.VirtualInstrument.CreateNode<NationalInstruments.MocCommon.SourceModel.MocCommonMethodCall>();
                // Targets the 9223 .gvi; a different target could expose a different terminal
                // layout, and the fixed points below would then no longer match.
                newMethodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust 9223 Calibration.gvi");
                return newMethodCall;
            }

            /// <summary>
            /// Same six lookups and slot pairs as the other models; the async method has no await
            /// and finishes synchronously.
            /// </summary>
            public override async System.Threading.Tasks.Task ConfigureMethodCallAsync()
            {
                var methodCall = this.MethodCall;
                var names = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                var topLeft = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 5f))).TerminalIdentifier;
                names[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 5f))] = topLeft;

                var topMid = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50f, 5f))).TerminalIdentifier;
                names[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 5f))] = topMid;

                // Bottom-left remap: the terminal at (0, 15) fills the slot for (0, 45).
                var bottomLeft = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 15f))).TerminalIdentifier;
                names[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 45f))] = bottomLeft;

                var bottomMid = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50f, 15f))).TerminalIdentifier;
                names[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 45f))] = bottomMid;

                var topSCTop = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 25f))).TerminalIdentifier;
                names[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 15f))] = topSCTop;

                // The terminal at (0, 35) fills the slot for (0, 25).
                var topSCMid = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 35f))).TerminalIdentifier;
                names[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 25f))] = topSCMid;

                // Registers the mapping between the old InstrumentUse and the new 9223 call.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(names.AsEnumerable()));
            }
        }

        #endregion

        #region DAQmx 9224 Calibration

        /// <summary>
        /// Converts the 9224 node with the same create-then-map structure.
        /// </summary>
        internal class Adjust9224CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="Adjust9224CalibrationNodeConverterMethodCallResolution"/> class.
            /// </summary>
            /// <param name="context"> The context. </param>
            /// <param name="oldNode"> The old node. </param>
            public Adjust9224CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Supplies the call that MethodCall exposes to the configure step.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var newMethodCall = Context.VirtualInstrument.CreateNode<NationalInstruments.MocCommon.SourceModel.MocCommonMethodCall>();
                // The target is the 9224 .gvi, resolved by qualified name.
                newMethodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust 9224 Calibration.gvi");
                return newMethodCall;
            }

            /// <summary>
            /// Fills the same slots from the same hotspots as the other models, so the persisted
            /// layout is shared.
            /// </summary>
            public override async System.Threading.Tasks.Task ConfigureMethodCallAsync()
            {
                var methodCall = this.MethodCall;
                var names = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                var topLeft = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 5f))).TerminalIdentifier;
                names[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 5f))] = topLeft;

                var topMid = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50f, 5f))).TerminalIdentifier;
                names[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 5f))] = topMid;

                // Lookup at (0, 15), stored 30 units lower in the (0, 45) slot.
                var bottomLeft = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 15f))).TerminalIdentifier;
                names[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 45f))] = bottomLeft;

                var bottomMid = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50f, 15f))).TerminalIdentifier;
                names[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 45f))] = bottomMid;

                var topSCTop = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 25f))).TerminalIdentifier;
                names[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 15f))] = topSCTop;

                // Lookup at (0, 35), stored in the (0, 25) slot.
                var topSCMid = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 35f))).TerminalIdentifier;
                names[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 25f))] = topSCMid;

                // Completes the conversion of the 9224 node's terminals.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(names.AsEnumerable()));
            }
        }

        #endregion

        #region DAQmx 9225 Calibration

        /// <summary>
        /// Converts the 9225 node; only the .gvi name differs from its neighbours.
        /// </summary>
        internal class Adjust9225CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="Adjust9225CalibrationNodeConverterMethodCallResolution"/> class.
            /// </summary>
            /// <param name="context"> The context. </param>
            /// <param name="oldNode"> The old node. </param>
            public Adjust9225CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the node that receives the 9225 target and is then mapped by hotspot.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var newMethodCall = Context.VirtualInstrument.CreateNode<NationalInstruments.MocCommon.SourceModel.MocCommonMethodCall>();
                // Points the call at the 9225 .gvi.
                newMethodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust 9225 Calibration.gvi");
                return newMethodCall;
            }

            /// <summary>
            /// Uses the same six hotspot-to-slot pairs; slots none of them reach remain null.
            /// </summary>
            public override async System.Threading.Tasks.Task ConfigureMethodCallAsync()
            {
                var methodCall = this.MethodCall;
                var names = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                var topLeft = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 5f))).TerminalIdentifier;
                names[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 5f))] = topLeft;

                var topMid = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50f, 5f))).TerminalIdentifier;
                names[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 5f))] = topMid;

                // Remaps (0, 15) on the call to the (0, 45) slot.
                var bottomLeft = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 15f))).TerminalIdentifier;
                names[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 45f))] = bottomLeft;

                var bottomMid = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50f, 15f))).TerminalIdentifier;
                names[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 45f))] = bottomMid;

                var topSCTop = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 25f))).TerminalIdentifier;
                names[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 15f))] = topSCTop;

                // Remaps (0, 35) on the call to the (0, 25) slot.
                var topSCMid = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 35f))).TerminalIdentifier;
                names[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 25f))] = topSCMid;

                // Registers the 9225 mapping with Context.TerminalMapping.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(names.AsEnumerable()));
            }
        }

        #endregion

        #region DAQmx 9226 Calibration

        internal partial class Adjust9226CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="Adjust9226CalibrationNodeConverterMethodCallResolution"/> class.
            /// </summary>
            /// <param name="context"> The context. </param>
            /// <param name="oldNode"> The old node. </param>
            public Adjust9226CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the 9226 node's replacement call in the same way as the other models.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                // Added to Context.VirtualInstrument like every other created call.
                var newMethodCall = Context.VirtualInstrument.CreateNode<NationalInstruments.MocCommon.SourceModel.MocCommonMethodCall>();
                // Targets the 9226 .gvi by its qualified name.
                newMethodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust 9226 Calibration.gvi");
                // This call becomes MethodCall for any later configure step on this resolution.
                return newMethodCall;
            }
        }

        #endregion
    }
}
