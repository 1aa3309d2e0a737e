/*
 * Converts classic DAQmx calibration nodes into method calls on the new diagram, with one nested
 * resolution class per node kind. Each class here that overrides CreateMethodCall adds a
 * MocCommonMethodCall to Context.VirtualInstrument and sets its Target to a named .gvi.
 * ConfigureMethodCallAsync then reads the terminals of the call held in MethodCall and builds a
 * list that pairs each old-node hotspot slot with the identifier of a terminal on the new call.
 * That list goes to Context.TerminalMapping, which links the old InstrumentUse to the new call.
 * MethodCall must therefore hold the new call before ConfigureMethodCallAsync runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Core;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;

namespace NationalInstruments.DAQmx.Conversion
{
    /// <summary>
    /// Converter for DAQmx functions
    /// </summary>
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        internal partial class CloseExternalCalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Maps four terminals. Old hotspots (0,5) and (0,25) keep their positions on the new
            /// call, while old (0,45) and (50,45) are paired with the new terminals at (0,15) and
            /// (50,15).
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;

                // The list starts with DAQmxTerminalCount null entries, so any slot can be
                // assigned directly by index. Slots for old hotspots that are not assigned below
                // stay null.
                var portsList = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // The slot comes from the old node's hotspot through GetTerminalIndex, and the
                // value is the identifier of the new call's terminal at the searched hotspot.
                // FirstOrDefault returns null when no terminal sits there, and reading
                // TerminalIdentifier then throws NullReferenceException, so every searched hotspot
                // must exist on the target .gvi.
                portsList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                // Old and new hotspots differ here: the old (0,45) slot receives the new (0,15)
                // terminal. If two old hotspots gave the same index, the later line would
                // overwrite the earlier one.
                portsList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                portsList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                portsList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                // InstrumentUse is the old node and methodCall is the new one. The filled list,
                // null slots included, is passed as it is to PersistedNameTerminalMapper.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(portsList));
            }
        }

        /// <summary>
        /// Resolves the old Connect SC Express Calibration Accessory Channels node to a call of the
        /// matching .gvi and maps six terminals.
        /// </summary>
        internal class ConnectSCExpressCalibrationAccessoryChannelsNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public ConnectSCExpressCalibrationAccessoryChannelsNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the node inside Context.VirtualInstrument before returning it, so the call
            /// already belongs to the converted diagram. Across this file, the CreateMethodCall
            /// overrides differ only in the .gvi file name passed to CreateQualifiedName.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName(@"DAQmx Connect SC Express Calibration Accessory Channels.gvi");
                return methodCall;
            }
            /// <summary>
            /// Both old (x,5) hotspots keep their positions. Every other mapped row moves: old
            /// (0,45) pairs with new (0,15), old (50,45) with new (50,15), old (0,15) with new
            /// (0,25), and old (0,25) with new (0,35).
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;

                var portsList = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                portsList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                portsList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                portsList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                portsList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                // Example of the shift: the old (0,15) slot gets the new (0,25) terminal, and on
                // the next line the old (0,25) slot gets the new (0,35) terminal, so each of these
                // old rows sits ten units lower on the new call.
                portsList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                portsList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(portsList));
            }
        }

        internal class DisconnectSCExpressCalibrationAccessoryChannelsNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public DisconnectSCExpressCalibrationAccessoryChannelsNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName(@"DAQmx Disconnect SC Express Calibration Accessory Channels.gvi");
                return methodCall;
            }
            /// <summary>
            /// Maps only the four hotspots this class shares with the Connect converter: (0,5),
            /// (50,5) and the two (x,45) slots. Every other slot in the list stays null.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                var portsList = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                portsList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                portsList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                portsList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                portsList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(portsList));
            }
        }

        /// <summary>
        /// Converts the old Get 4463 Calibration Adjustment Points node and maps seven terminals,
        /// the most of any converter in this file.
        /// </summary>
        internal class Get4463CalibrationAdjustmentPointsNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public Get4463CalibrationAdjustmentPointsNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName(@"DAQmx Get 4463 Calibration Adjustment Points.gvi");
                return methodCall;
            }
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                var portsList = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                portsList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                portsList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                portsList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                portsList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                portsList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                portsList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                // The seventh entry pairs old (50,15) with new (50,25), the same ten-unit shift
                // used for the x=0 rows on the two previous lines.
                portsList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(portsList));
            }
        }

        /// <summary>
        /// Converts the old Initialize External Calibration node to a call of the matching .gvi and
        /// maps five terminals.
        /// </summary>
        internal class InitializeExternalCalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public InitializeExternalCalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName(@"DAQmx Initialize External Calibration.gvi");
                return methodCall;
            }
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;

                var portsList = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // Unlike the other converters, this one never searches for a new terminal at
                // (0,5). The old (0,5) slot is filled further down, from the new (0,25) terminal
                // instead.
                portsList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                portsList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                portsList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                // Old hotspot (0,5) is paired with new (0,25), not with new (0,5). Because it is
                // the only line that writes the (0,5) slot, moving it does not change the result
                // unless another old hotspot maps to the same index.
                portsList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                portsList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(portsList));
            }
        }

        /// <summary>
        /// Converts the old Set SC Express Calibration Accessory Bridge Output node and maps five
        /// terminals: the four hotspots shared with the Connect converter plus one shifted row.
        /// </summary>
        internal class SetSCExpressCalibrationAccessoryBridgeOutputNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public SetSCExpressCalibrationAccessoryBridgeOutputNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName(@"DAQmx Set SC Express Calibration Accessory Bridge Output.gvi");
                return methodCall;
            }
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                var portsList = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                portsList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                portsList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                portsList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                portsList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                // The fifth entry pairs old (0,15) with new (0,25). The old (0,25) slot, which the
                // Connect converter fills, stays null here.
                portsList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(portsList));
            }
        }

        internal partial class SetTemperatureCSeriesCalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Passes the conversion context and the old InstrumentUse to the base class unchanged.
            /// </summary>
            public SetTemperatureCSeriesCalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }
        }
    }
}
