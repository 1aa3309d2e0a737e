/*
 * Converts DAQmx Get Calibration Adjustment Points nodes for the 9252 to 9265 modules into calls
 * of module-specific GVIs. Each resolution class derives from DAQmxMethodCallResolution and works
 * in two steps. CreateMethodCall builds a MocCommonMethodCall whose Target is the qualified name
 * of that module's GVI. ConfigureMethodCallAsync then looks up five terminals of MethodCall by
 * hotspot, stores their identifiers in a fixed-size list at slots chosen by
 * DAQmxConversionHelpers.GetTerminalIndex, and registers that list with Context.TerminalMapping
 * for the old InstrumentUse. The 9252 to 9264 classes apply the same hotspot-to-slot assignments.
 * The partial 9252 and 9265 classes here contribute only configuration, and only construction plus
 * node creation, respectively.
 */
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
using NationalInstruments.VI;

namespace NationalInstruments.DAQmx.Conversion
{
    /// <summary>
    /// Transforms the DAQmx Get Calibration Adjustment Points VIs of several modules to the corresponding GVIs.
    /// </summary>
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        #region 9252

        internal partial class Get9252CalibrationAdjustmentPointsNodeConverterMethodCallResolution :
            DAQmxMethodCallResolution
        {
            /// <summary>
            /// Builds the terminal map for the 9252 node. The method awaits nothing, so it runs to
            /// completion synchronously and returns an already finished task.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                // The list is pre-filled with DAQmxTerminalCount null entries so the indexer can
                // assign any slot directly. Slots not written below remain null in the mapping
                // handed to PersistedNameTerminalMapper.
                var methodCallTerminals = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // FirstOrDefault yields null when no terminal sits at the hotspot, and reading
                // TerminalIdentifier on that null throws NullReferenceException. The call node
                // must therefore expose a terminal at each of the five hotspots looked up here.
                var tempTerminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                // The first two terminals keep their position: the ones found at (0,5) and (50,5)
                // go into the slots GetTerminalIndex computes for those same points.
                methodCallTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = tempTerminalIdentifier;
                tempTerminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                methodCallTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = tempTerminalIdentifier;
                tempTerminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // From here the hotspot searched and the slot written differ. The terminal found
                // at (0,15) is stored in the slot for (0,45), and the next one, found at (50,15),
                // in the slot for (50,45).
                methodCallTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = tempTerminalIdentifier;
                tempTerminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                methodCallTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = tempTerminalIdentifier;
                tempTerminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                // The terminal at (50,25) is stored in the slot for (50,15). Each slot is written
                // once as long as GetTerminalIndex gives distinct indexes for the five target
                // points; if two coincided, the later assignment would replace the earlier
                // identifier.
                methodCallTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = tempTerminalIdentifier;

                // The filled list is wrapped in a PersistedNameTerminalMapper and registered in
                // Context.TerminalMapping against both the old InstrumentUse and the new call
                // node.
                this.Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, methodCall, new PersistedNameTerminalMapper(methodCallTerminals));
            }
        }

        #endregion

        #region 9253

        /// <summary>
        /// Handles the 9253 module: CreateMethodCall makes the GVI call node and
        /// ConfigureMethodCallAsync maps its terminals.
        /// </summary>
        internal class Get9253CalibrationAdjustmentPointsNodeConverterMethodCallResolution :
            DAQmxMethodCallResolution
        {
            /// <summary>
            /// Hands the conversion context and the InstrumentUse being replaced to
            /// DAQmxMethodCallResolution; the class keeps no state of its own.
            /// </summary>
            public Get9253CalibrationAdjustmentPointsNodeConverterMethodCallResolution(BasicObjectConversionContext context,
                InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the replacement node in Context.VirtualInstrument and sets its Target to a
            /// qualified name built from the 9253 GVI file name.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Get 9253 Calibration Adjustment Points.gvi");
                return methodCall;
            }

            /// <summary>
            /// Uses the same assignments as the 9252 version. (0,5) and (50,5) keep their slots,
            /// (0,15) moves to (0,45), (50,15) to (50,45) and (50,25) to (50,15). A hotspot without
            /// a terminal throws on the TerminalIdentifier read.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                var methodCallTerminals = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                var tempTerminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                methodCallTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = tempTerminalIdentifier;
                tempTerminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                methodCallTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = tempTerminalIdentifier;
                // As a worked case, a terminal whose Hotspot equals (0,15) ends up at index
                // GetTerminalIndex((0,45)), not GetTerminalIndex((0,15)).
                tempTerminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                methodCallTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = tempTerminalIdentifier;
                tempTerminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                methodCallTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = tempTerminalIdentifier;
                tempTerminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                methodCallTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = tempTerminalIdentifier;

                // Registration is the last step, so the mapper receives the list only after all
                // five slots are filled.
                this.Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, methodCall, new PersistedNameTerminalMapper(methodCallTerminals));
            }
        }

        #endregion

        #region 9260

        /// <summary>
        /// Handles the 9260 module with the same two-step conversion as the 9253 class, differing
        /// only in the GVI named as the target.
        /// </summary>
        internal class Get9260CalibrationAdjustmentPointsNodeConverterMethodCallResolution :
            DAQmxMethodCallResolution
        {
            /// <summary>
            /// Only forwards the context and the old node to the base class.
            /// </summary>
            public Get9260CalibrationAdjustmentPointsNodeConverterMethodCallResolution(BasicObjectConversionContext context,
                InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Builds the 9260 call node in the context's VirtualInstrument.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The target is resolved from the GVI file name alone, so this string must match
                // the 9260 GVI's file name exactly.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Get 9260 Calibration Adjustment Points.gvi");
                return methodCall;
            }

            /// <summary>
            /// Maps the five 9260 terminals into the same slots the other modules use and registers
            /// them for the old node.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                // The list length is fixed by DAQmxTerminalCount, so every index GetTerminalIndex
                // returns below must be smaller than that count or the assignment throws
                // ArgumentOutOfRangeException.
                var methodCallTerminals = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                var tempTerminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                methodCallTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = tempTerminalIdentifier;
                tempTerminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                methodCallTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = tempTerminalIdentifier;
                tempTerminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                methodCallTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = tempTerminalIdentifier;
                tempTerminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                methodCallTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = tempTerminalIdentifier;
                tempTerminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                methodCallTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = tempTerminalIdentifier;

                this.Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, methodCall, new PersistedNameTerminalMapper(methodCallTerminals));
            }
        }

        #endregion

        #region 9262

        /// <summary>
        /// Handles the 9262 module; only the target GVI name differs from the neighbouring
        /// resolutions.
        /// </summary>
        internal class Get9262CalibrationAdjustmentPointsNodeConverterMethodCallResolution :
            DAQmxMethodCallResolution
        {
            /// <summary>
            /// Forwards the context and the replaced InstrumentUse to the base class unchanged.
            /// </summary>
            public Get9262CalibrationAdjustmentPointsNodeConverterMethodCallResolution(BasicObjectConversionContext context,
                InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the 9262 call node and targets its GVI by qualified name.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Get 9262 Calibration Adjustment Points.gvi");
                return methodCall;
            }

            /// <summary>
            /// Applies the shared five-terminal mapping to the 9262 call node and registers it
            /// against the old InstrumentUse.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                var methodCallTerminals = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                var tempTerminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                methodCallTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = tempTerminalIdentifier;
                tempTerminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                methodCallTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = tempTerminalIdentifier;
                tempTerminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                methodCallTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = tempTerminalIdentifier;
                tempTerminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                methodCallTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = tempTerminalIdentifier;
                tempTerminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                methodCallTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = tempTerminalIdentifier;

                this.Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, methodCall, new PersistedNameTerminalMapper(methodCallTerminals));
            }
        }

        #endregion

        #region 9263

        /// <summary>
        /// Handles the 9263 module; construction, node creation and terminal mapping follow the
        /// 9253 pattern.
        /// </summary>
        internal class Get9263CalibrationAdjustmentPointsNodeConverterMethodCallResolution :
            DAQmxMethodCallResolution
        {
            /// <summary>
            /// Forwards the context and the old node to the base class.
            /// </summary>
            public Get9263CalibrationAdjustmentPointsNodeConverterMethodCallResolution(BasicObjectConversionContext context,
                InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the 9263 call node targeting the 9263 GVI.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Get 9263 Calibration Adjustment Points.gvi");
                return methodCall;
            }

            /// <summary>
            /// Maps the 9263 terminals with the shared assignments. Any terminal on the call
            /// outside the five hotspots is not placed in the list.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                var methodCallTerminals = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                var tempTerminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                methodCallTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = tempTerminalIdentifier;
                tempTerminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                methodCallTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = tempTerminalIdentifier;
                tempTerminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                methodCallTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = tempTerminalIdentifier;
                tempTerminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                methodCallTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = tempTerminalIdentifier;
                tempTerminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                methodCallTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = tempTerminalIdentifier;

                this.Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, methodCall, new PersistedNameTerminalMapper(methodCallTerminals));
            }
        }

        #endregion

        #region 9264

        /// <summary>
        /// Handles the 9264 module; only the GVI file name differs from the other resolutions.
        /// </summary>
        internal class Get9264CalibrationAdjustmentPointsNodeConverterMethodCallResolution :
            DAQmxMethodCallResolution
        {
            /// <summary>
            /// Forwards the context and the replaced node to the base class.
            /// </summary>
            public Get9264CalibrationAdjustmentPointsNodeConverterMethodCallResolution(BasicObjectConversionContext context,
                InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the 9264 call node and points it at the 9264 GVI.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Get 9264 Calibration Adjustment Points.gvi");
                return methodCall;
            }

            /// <summary>
            /// Registers the shared five-slot terminal mapping for the 9264 call. The list is
            /// rebuilt on every call, so repeated configuration registers a fresh mapper each time.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                var methodCallTerminals = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                var tempTerminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                methodCallTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = tempTerminalIdentifier;
                tempTerminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                methodCallTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = tempTerminalIdentifier;
                tempTerminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                methodCallTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = tempTerminalIdentifier;
                tempTerminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                methodCallTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = tempTerminalIdentifier;
                tempTerminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                methodCallTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = tempTerminalIdentifier;

                this.Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, methodCall, new PersistedNameTerminalMapper(methodCallTerminals));
            }
        }

        #endregion

        #region 9265

        internal partial class
            Get9265CalibrationAdjustmentPointsNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Forwards the context and the InstrumentUse of the 9265 node to
            /// DAQmxMethodCallResolution.
            /// </summary>
            public Get9265CalibrationAdjustmentPointsNodeConverterMethodCallResolution(BasicObjectConversionContext context,
                InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the 9265 call node in the context's VirtualInstrument and targets the 9265
            /// GVI by qualified name.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Get 9265 Calibration Adjustment Points.gvi");
                return methodCall;
            }
        }

        #endregion
    }
}
