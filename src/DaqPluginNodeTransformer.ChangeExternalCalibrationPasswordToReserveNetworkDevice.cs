/*
 * Creates method-call nodes that point at named DAQmx .gvi files and maps each source node's
 * terminals onto the new call. Each nested resolution class overrides CreateMethodCall to create a
 * MocCommonMethodCall in Context.VirtualInstrument and set its Target from a file name. Where
 * present, ConfigureMethodCallAsync reads that call back through MethodCall and fills a fixed-size
 * list of persisted names. It finds each terminal of the call by exact hotspot and stores its
 * identifier in the slot that DAQmxConversionHelpers.GetTerminalIndex returns for a point, which
 * is not always the same point. The finished list goes to Context.TerminalMapping, which ties the
 * InstrumentUse's terminals to the call.
 */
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
    /// Converts DAQ plugin related calls to MefNodes or MethodCalls.
    /// </summary>
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        #region NodeConverterMethodCallResolution Classes

        internal partial class ChangeExternalCalibrationPasswordNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Maps six terminals, and three of them land in slots keyed by a different point than
            /// their hotspot: (0, 15) goes to the (0, 45) slot, (0, 35) to (0, 25) and (0, 45) to
            /// (0, 35), while (0, 5), (50, 5) and (50, 15) go to the slots for (0, 5), (50, 5) and
            /// (50, 45).
            /// </summary>
            public async override Task ConfigureMethodCallAsync()
            {
                // Every lookup below searches this call's Terminals, so the call must already
                // carry its terminals when this method runs.
                var daqMethodCall = MethodCall;

                // The list starts with DAQmxTerminalCount null entries so that any index returned
                // by GetTerminalIndex can be assigned directly; an index outside that range throws
                // ArgumentOutOfRangeException, and slots never written reach the mapper as null.
                var persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                // Hotspots are matched with SMPoint.Equals, so the coordinates must match exactly;
                // if no terminal sits at (0, 5), FirstOrDefault gives null and reading
                // TerminalIdentifier throws NullReferenceException.
                var terminalIdentifier = daqMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                // Same point for lookup and slot, so this terminal keeps its position in the
                // mapping.
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalIdentifier;

                terminalIdentifier = daqMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalIdentifier;

                // Lookup point and slot point differ from here on, so the identifier found at (0,
                // 15) is stored in the slot for (0, 45).
                terminalIdentifier = daqMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalIdentifier;

                // Right-hand terminal at (50, 15) is moved to the slot for (50, 45), matching the
                // shift on the left side.
                terminalIdentifier = daqMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalIdentifier;

                // Identifier at (0, 35) fills the slot for (0, 25).
                terminalIdentifier = daqMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminalIdentifier;

                // Identifier at (0, 45) fills the slot for (0, 35); each slot in this method is
                // written once, so no earlier value is overwritten.
                terminalIdentifier = daqMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = terminalIdentifier;

                // Map all terminals of the node to the method call.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, daqMethodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }

        /// <summary>
        /// Resolution that targets the Get Possible SC Express Calibration Accessory Connections
        /// .gvi and maps six terminals, two of them on the right edge below the top pair.
        /// </summary>
        internal class GetPossibleSCExpressCalibrationAccessoryConnectionsNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// This constructor is necessary because we must instantiate the internal class inside StandardVITransform
            /// because of the virtual method.
            /// </summary>
            public GetPossibleSCExpressCalibrationAccessoryConnectionsNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creating the node through Context.VirtualInstrument places it in the instrument
            /// under conversion; only the Target is set here, and terminal mapping is left to
            /// ConfigureMethodCallAsync.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();

                // Set properties for method call, such as its target
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName(@"DAQmx Get Possible SC Express Calibration Accessory Connections.gvi");

                // Call is returned without any terminal mapping applied.
                return methodCall;
            }

            /// <summary>
            /// Same lookup-and-slot scheme as the other resolutions, with six pairs: (0, 5) and
            /// (50, 5) keep their slots, (0, 15) and (50, 15) go to the slots for (0, 45) and (50,
            /// 45), and (0, 25) and (50, 25) go to the slots for (0, 15) and (50, 15).
            /// </summary>
            public async override Task ConfigureMethodCallAsync()
            {
                var daqMethodCall = MethodCall;

                // Sized to DAQmxTerminalCount so slot indices can be assigned without growing the
                // list.
                var persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                // Throws if the call has no terminal exactly at (0, 5), because FirstOrDefault
                // then returns null.
                var terminalIdentifier = daqMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalIdentifier;

                terminalIdentifier = daqMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalIdentifier;

                // Identifier at (0, 15) goes to the (0, 45) slot, not the (0, 15) slot.
                terminalIdentifier = daqMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalIdentifier;

                // Identifier at (50, 15) goes to the (50, 45) slot, which frees the (50, 15) slot
                // for the terminal found at (50, 25) below.
                terminalIdentifier = daqMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalIdentifier;

                // Identifier at (0, 25) fills the (0, 15) slot, left empty by the move of (0, 15)
                // to (0, 45) above.
                terminalIdentifier = daqMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = terminalIdentifier;

                // The identifier at new hotspot (50, 25) is written to the slot for (50, 15).
                terminalIdentifier = daqMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = terminalIdentifier;

                // Map all terminals of the node to the method call.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, daqMethodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }

        /// <summary>
        /// Resolution that targets the Restore Last External Calibration Constants .gvi and maps
        /// the four-terminal set also used by the self-calibrate and delete-network-device
        /// resolutions.
        /// </summary>
        internal class RestoreLastExternalCalibrationConstantsNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// This constructor is necessary because we must instantiate the internal class inside StandardVITransform
            /// because of the virtual method.
            /// </summary>
            public RestoreLastExternalCalibrationConstantsNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the call node in the current virtual instrument and sets its target from the
            /// .gvi file name.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();

                // Set properties for method call, such as its target
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName(@"DAQmx Restore Last External Calibration Constants.gvi");

                return methodCall;
            }

            /// <summary>
            /// Maps four terminals: (0, 5) and (50, 5) to their own slots, and (0, 15) and (50, 15)
            /// to the slots for (0, 45) and (50, 45); every other slot stays null.
            /// </summary>
            public async override Task ConfigureMethodCallAsync()
            {
                var daqMethodCall = MethodCall;

                // Unassigned entries stay null in the list passed to the mapper.
                var persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                var terminalIdentifier = daqMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalIdentifier;

                terminalIdentifier = daqMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalIdentifier;

                // Left-side terminal at (0, 15) is stored under the (0, 45) slot.
                terminalIdentifier = daqMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalIdentifier;

                // Right-side terminal at (50, 15) is stored under the (50, 45) slot.
                terminalIdentifier = daqMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalIdentifier;

                // Map all terminals of the node to the method call.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, daqMethodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }

        /// <summary>
        /// Resolution that targets the Self Calibrate .gvi and uses the same four-terminal mapping.
        /// </summary>
        internal class SelfCalibrateNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// This constructor is necessary because we must instantiate the internal class inside StandardVITransform
            /// because of the virtual method.
            /// </summary>
            public SelfCalibrateNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the call node in the current virtual instrument and sets its target from the
            /// .gvi file name.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();

                // Set properties for method call, such as its target
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName(@"DAQmx Self Calibrate.gvi");

                return methodCall;
            }

            /// <summary>
            /// Maps (0, 5) and (50, 5) to their own slots and moves (0, 15) and (50, 15) to the (0,
            /// 45) and (50, 45) slots.
            /// </summary>
            public async override Task ConfigureMethodCallAsync()
            {
                var daqMethodCall = MethodCall;

                var persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                var terminalIdentifier = daqMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalIdentifier;

                terminalIdentifier = daqMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalIdentifier;

                // Identifier at (0, 15) is written to the (0, 45) slot.
                terminalIdentifier = daqMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalIdentifier;

                // Identifier at (50, 15) is written to the (50, 45) slot.
                terminalIdentifier = daqMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalIdentifier;

                // Map all terminals of the node to the method call.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, daqMethodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }

        /// <summary>
        /// Resolution that targets the Add Network Device .gvi; its mapping differs most from the
        /// others because it takes one terminal from a hotspot with y equal to 0.
        /// </summary>
        internal class AddNetworkDeviceNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// This constructor is necessary because we must instantiate the internal class inside StandardVITransform
            /// because of the virtual method.
            /// </summary>
            public AddNetworkDeviceNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the call node in the current virtual instrument and sets its target from the
            /// .gvi file name.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();

                // Set properties for method call, such as its target
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName(@"DAQmx Add Network Device.gvi");

                return methodCall;
            }

            /// <summary>
            /// Looks up seven terminals but never one at (0, 5); that slot is filled from (0, 25)
            /// instead, and the (0, 35) slot is filled from the terminal at (15, 0).
            /// </summary>
            public async override Task ConfigureMethodCallAsync()
            {
                var daqMethodCall = MethodCall;

                var persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                // Starts on the right edge at (50, 5), which keeps its own slot.
                var terminalIdentifier = daqMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalIdentifier;

                // Identifier at (0, 15) goes to the (0, 45) slot, which frees the (0, 15) slot for
                // the terminal at (0, 35) below.
                terminalIdentifier = daqMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalIdentifier;

                terminalIdentifier = daqMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalIdentifier;

                // Identifier at (0, 25) is stored in the (0, 5) slot.
                terminalIdentifier = daqMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalIdentifier;

                // Identifier at (0, 35) is stored in the (0, 15) slot.
                terminalIdentifier = daqMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = terminalIdentifier;

                // Identifier at (0, 45) is stored in the (0, 25) slot.
                terminalIdentifier = daqMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminalIdentifier;

                // Terminal at hotspot (15, 0) fills the (0, 35) slot; as with the others, it must
                // exist or reading TerminalIdentifier throws.
                terminalIdentifier = daqMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = terminalIdentifier;

                // Map all terminals of the node to the method call.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, daqMethodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }

        /// <summary>
        /// Resolution that targets the Delete Network Device .gvi and maps the same four terminals
        /// as the calibration resolutions above.
        /// </summary>
        internal class DeleteNetworkDeviceNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// This constructor is necessary because we must instantiate the internal class inside StandardVITransform
            /// because of the virtual method.
            /// </summary>
            public DeleteNetworkDeviceNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the call node in the current virtual instrument and sets its target from the
            /// .gvi file name.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();

                // Set properties for method call, such as its target
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName(@"DAQmx Delete Network Device.gvi");

                return methodCall;
            }

            /// <summary>
            /// Maps (0, 5) and (50, 5) to their own slots and moves (0, 15) and (50, 15) to the (0,
            /// 45) and (50, 45) slots; other slots stay null.
            /// </summary>
            public async override Task ConfigureMethodCallAsync()
            {
                var daqMethodCall = MethodCall;

                var persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                var terminalIdentifier = daqMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalIdentifier;

                terminalIdentifier = daqMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalIdentifier;

                // Identifier at (0, 15) goes to the (0, 45) slot.
                terminalIdentifier = daqMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalIdentifier;

                // Identifier at (50, 15) goes to the (50, 45) slot.
                terminalIdentifier = daqMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalIdentifier;

                // Map all terminals of the node to the method call.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, daqMethodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }

        internal partial class ReserveNetworkDeviceNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// This constructor is necessary because we must instantiate the internal class inside StandardVITransform
            /// because of the virtual method.
            /// </summary>
            public ReserveNetworkDeviceNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the call node for the Reserve Network Device .gvi in the current virtual
            /// instrument and sets only its Target.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();

                // Set properties for method call, such as its target
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName(@"DAQmx Reserve Network Device.gvi");

                // Call is returned with its target set and no terminal mapping applied here.
                return methodCall;
            }
        }
        #endregion
    }
}
