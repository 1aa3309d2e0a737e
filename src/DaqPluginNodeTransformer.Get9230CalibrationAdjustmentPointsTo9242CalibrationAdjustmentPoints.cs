using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;

using NationalInstruments.Core;
using NationalInstruments.Conversion;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.SourceModel;

using NationalInstruments.DAQmx.Conversion;

namespace NationalInstruments.DAQmx.Conversion
{
    /// <summary>
    /// Implements the IBasicObjectConversionTransformer interface for converting various DAQmx dependent genie objects during conversion.
    /// </summary>
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        /// <summary>
        /// Encapsulates the logic for Get9230CalibrationAdjustmentPoints instances to replace the call to the 
        /// Get9230CalibrationAdjustmentPoints.gvi polymorphic VI with a call to DAQmx Get 9230 Calibration Adjustment Points.gvi
        /// </summary>
        internal partial class Get9230CalibrationAdjustmentPointsNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Populates all of the needed parameters on the call node as well as sets the terminal mapping up for the conversion.
            /// </summary>
            public async override Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                // The mapping has a fixed length of 16, one entry per slot that GetTerminalIndex
                // can return. Entries start as null, and any slot not assigned below stays null.
                var terminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                // Terminals are matched by exact hotspot position on the call created for this
                // resolution. Only the first terminal at a given point is used.
                var terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                // The two top corners, (0, 5) and (50, 5), keep the same position in both layouts.
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // The source terminal at (0, 15) is placed in the slot for (0, 45) in the new
                // layout. Each line here reads the terminal from one hotspot and writes its
                // identifier into the slot of a possibly different hotspot. Changing either point
                // moves a wire to a different connection on the converted call.
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                // The source terminal at (50, 15) moves down to the slot for (50, 45). This frees
                // the (50, 15) slot for the terminal below.
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                // The terminal at (50, 25) is moved up into the (50, 15) slot. The slot that (50,
                // 15) used is written only here, so this step does not overwrite the previous one.
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = terminalIdentifier;

                // The mapping is registered against the original InstrumentUse. Wires on the old
                // node are then matched, by persisted name, to the identifiers collected above.
                // Every slot must be filled before this call.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalMapping));
            }
        }

        /// <summary>
        /// Encapsulates the logic for Get9231CalibrationAdjustmentPoints instances to replace the call to the 
        /// Get9231CalibrationAdjustmentPoints.gvi polymorphic VI with a call to DAQmx Get 9231 Calibration Adjustment Points.gvi
        /// </summary>
        internal class Get9231CalibrationAdjustmentPointsNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Creates a resolution for the given InstrumentUse within the given conversion context.
            /// </summary>
            public Get9231CalibrationAdjustmentPointsNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Overrides the creation of the call node to be used in replacement for the given InstrumentUse and sets the target
            /// to be DAQmx Get 9231 Calibration Adjustment Points.gvi.
            /// </summary>
            protected override SourceModel.MethodCall CreateMethodCall()
            {
                // The replacement is a plain method call node created in the VI being converted.
                // Its terminals come from the target set on the next line.
                // ConfigureMethodCallAsync looks them up by hotspot, so the target must be set
                // before configuration runs.
                var call = Context.VirtualInstrument.CreateNode<NationalInstruments.MocCommon.SourceModel.MocCommonMethodCall>();
                // The target is found by file name. It must name the 9231 routine so that the
                // terminal hotspots used during configuration exist on the node.
                call.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Get 9231 Calibration Adjustment Points.gvi");
                return call;
            }

            /// <summary>
            /// Populates all of the needed parameters on the call node as well as sets the terminal mapping up for the conversion.
            /// </summary>
            public async override Task ConfigureMethodCallAsync()
            {
                // A fresh 16-slot mapping is made for each node, so mappings are never shared
                // between conversions.
                var methodCall = MethodCall;
                var terminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                var terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // Same remapping as the 9230 resolution: (0, 15) goes to the (0, 45) slot.
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                // (50, 15) goes to the (50, 45) slot.
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                // (50, 25) goes to the (50, 15) slot.
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = terminalIdentifier;

                // Registered against the original node so its wires move to the mapped terminals.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalMapping));
            }
        }

        /// <summary>
        /// Encapsulates the logic for Get9232CalibrationAdjustmentPoints instances to replace the call to the 
        /// Get9232CalibrationAdjustmentPoints.gvi polymorphic VI with a call to DAQmx Get 9232 Calibration Adjustment Points.gvi
        /// </summary>
        internal class Get9232CalibrationAdjustmentPointsNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Creates a resolution for the given InstrumentUse within the given conversion context.
            /// </summary>
            public Get9232CalibrationAdjustmentPointsNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Overrides the creation of the call node to be used in replacement for the given InstrumentUse and sets the target
            /// to be DAQmx Get 9232 Calibration Adjustment Points.gvi.
            /// </summary>
            protected override SourceModel.MethodCall CreateMethodCall()
            {
                // The replacement is a method call node in the VI being converted. Its terminal
                // layout depends on the target set next.
                var call = Context.VirtualInstrument.CreateNode<NationalInstruments.MocCommon.SourceModel.MocCommonMethodCall>();
                // The target is found by file name. Configuration expects this routine to expose
                // terminals at the hotspots it reads.
                call.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Get 9232 Calibration Adjustment Points.gvi");
                return call;
            }

            /// <summary>
            /// Populates all of the needed parameters on the call node as well as sets the terminal mapping up for the conversion.
            /// </summary>
            public async override Task ConfigureMethodCallAsync()
            {
                // A fresh 16-slot mapping is made for each node, so mappings are never shared
                // between conversions.
                var methodCall = MethodCall;
                var terminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                var terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // Same remapping as the other modules: (0, 15) goes to the (0, 45) slot.
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                // (50, 15) goes to the (50, 45) slot.
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                // (50, 25) goes to the (50, 15) slot.
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = terminalIdentifier;

                // Registered against the original node so its wires move to the mapped terminals.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalMapping));
            }
        }

        /// <summary>
        /// Encapsulates the logic for Get9234CalibrationAdjustmentPoints instances to replace the call to the 
        /// Get9234CalibrationAdjustmentPoints.gvi polymorphic VI with a call to DAQmx Get 9234 Calibration Adjustment Points.gvi
        /// </summary>
        internal class Get9234CalibrationAdjustmentPointsNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Creates a resolution for the given InstrumentUse within the given conversion context.
            /// </summary>
            public Get9234CalibrationAdjustmentPointsNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Overrides the creation of the call node to be used in replacement for the given InstrumentUse and sets the target
            /// to be DAQmx Get 9234 Calibration Adjustment Points.gvi.
            /// </summary>
            protected override SourceModel.MethodCall CreateMethodCall()
            {
                // The replacement is a method call node in the VI being converted. Its terminal
                // layout depends on the target set next.
                var call = Context.VirtualInstrument.CreateNode<NationalInstruments.MocCommon.SourceModel.MocCommonMethodCall>();
                // The target is found by file name. Configuration expects this routine to expose
                // terminals at the hotspots it reads.
                call.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Get 9234 Calibration Adjustment Points.gvi");
                return call;
            }

            /// <summary>
            /// Populates all of the needed parameters on the call node as well as sets the terminal mapping up for the conversion.
            /// </summary>
            public async override Task ConfigureMethodCallAsync()
            {
                // A fresh 16-slot mapping is made for each node, so mappings are never shared
                // between conversions.
                var methodCall = MethodCall;
                var terminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                var terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // Same remapping as the other modules: (0, 15) goes to the (0, 45) slot.
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                // (50, 15) goes to the (50, 45) slot.
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                // (50, 25) goes to the (50, 15) slot.
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = terminalIdentifier;

                // Registered against the original node so its wires move to the mapped terminals.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalMapping));
            }
        }

        /// <summary>
        /// Encapsulates the logic for Get9238CalibrationAdjustmentPoints instances to replace the call to the 
        /// Get9238CalibrationAdjustmentPoints.gvi polymorphic VI with a call to DAQmx Get 9238 Calibration Adjustment Points.gvi
        /// </summary>
        internal class Get9238CalibrationAdjustmentPointsNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Creates a resolution for the given InstrumentUse within the given conversion context.
            /// </summary>
            public Get9238CalibrationAdjustmentPointsNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Overrides the creation of the call node to be used in replacement for the given InstrumentUse and sets the target
            /// to be DAQmx Get 9238 Calibration Adjustment Points.gvi.
            /// </summary>
            protected override SourceModel.MethodCall CreateMethodCall()
            {
                // The replacement is a method call node in the VI being converted. Its terminal
                // layout depends on the target set next.
                var call = Context.VirtualInstrument.CreateNode<NationalInstruments.MocCommon.SourceModel.MocCommonMethodCall>();
                // The target is found by file name. Configuration expects this routine to expose
                // terminals at the hotspots it reads.
                call.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Get 9238 Calibration Adjustment Points.gvi");
                return call;
            }

            /// <summary>
            /// Populates all of the needed parameters on the call node as well as sets the terminal mapping up for the conversion.
            /// </summary>
            public async override Task ConfigureMethodCallAsync()
            {
                // A fresh 16-slot mapping is made for each node, so mappings are never shared
                // between conversions.
                var methodCall = MethodCall;
                var terminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                var terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // Same remapping as the other modules: (0, 15) goes to the (0, 45) slot.
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                // (50, 15) goes to the (50, 45) slot.
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                // (50, 25) goes to the (50, 15) slot.
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = terminalIdentifier;

                // Registered against the original node so its wires move to the mapped terminals.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalMapping));
            }
        }

        /// <summary>
        /// Encapsulates the logic for Get9239CalibrationAdjustmentPoints instances to replace the call to the 
        /// Get9239CalibrationAdjustmentPoints.gvi polymorphic VI with a call to DAQmx Get 9239 Calibration Adjustment Points.gvi
        /// </summary>
        internal class Get9239CalibrationAdjustmentPointsNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Creates a resolution for the given InstrumentUse within the given conversion context.
            /// </summary>
            public Get9239CalibrationAdjustmentPointsNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Overrides the creation of the call node to be used in replacement for the given InstrumentUse and sets the target
            /// to be DAQmx Get 9239 Calibration Adjustment Points.gvi.
            /// </summary>
            protected override SourceModel.MethodCall CreateMethodCall()
            {
                // The replacement is a method call node in the VI being converted. Its terminal
                // layout depends on the target set next.
                var call = Context.VirtualInstrument.CreateNode<NationalInstruments.MocCommon.SourceModel.MocCommonMethodCall>();
                // The target is found by file name. Configuration expects this routine to expose
                // terminals at the hotspots it reads.
                call.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Get 9239 Calibration Adjustment Points.gvi");
                return call;
            }

            /// <summary>
            /// Populates all of the needed parameters on the call node as well as sets the terminal mapping up for the conversion.
            /// </summary>
            public async override Task ConfigureMethodCallAsync()
            {
                // A fresh 16-slot mapping is made for each node, so mappings are never shared
                // between conversions.
                var methodCall = MethodCall;
                var terminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                var terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // Same remapping as the other modules: (0, 15) goes to the (0, 45) slot.
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                // (50, 15) goes to the (50, 45) slot.
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                // (50, 25) goes to the (50, 15) slot.
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = terminalIdentifier;

                // Registered against the original node so its wires move to the mapped terminals.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalMapping));
            }
        }

        /// <summary>
        /// Encapsulates the logic for Get9242CalibrationAdjustmentPoints instances to replace the call to the 
        /// Get9242CalibrationAdjustmentPoints.gvi polymorphic VI with a call to DAQmx Get 9242 Calibration Adjustment Points.gvi
        /// </summary>
        internal partial class Get9242CalibrationAdjustmentPointsNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Creates a resolution for the given InstrumentUse within the given conversion context.
            /// </summary>
            public Get9242CalibrationAdjustmentPointsNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Overrides the creation of the call node to be used in replacement for the given InstrumentUse and sets the target
            /// to be DAQmx Get 9242 Calibration Adjustment Points.gvi.
            /// </summary>
            protected override SourceModel.MethodCall CreateMethodCall()
            {
                // The replacement is a method call node in the VI being converted. Its terminal
                // layout depends on the target set next.
                var call = Context.VirtualInstrument.CreateNode<NationalInstruments.MocCommon.SourceModel.MocCommonMethodCall>();
                // The target is found by file name and selects the 9242 routine for this node.
                call.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Get 9242 Calibration Adjustment Points.gvi");
                return call;
            }
        }
    }
}
