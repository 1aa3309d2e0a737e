/*
 * Converts DAQmx device-level nodes from a classic diagram into method calls, with one nested
 * resolution class per node kind. Each CreateMethodCall adds a MocCommonMethodCall to the
 * context's VI and points its Target at a .gvi file. ConfigureMethodCallAsync then reads
 * MethodCall.Terminals, so it needs the created call to be in MethodCall already. It fills an
 * array indexed by the old node's terminal positions with the new call's terminal identifiers, and
 * registers that array through Context.TerminalMapping so each old terminal is tied to its new
 * one.
 */
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.Core;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;

namespace NationalInstruments.DAQmx.Conversion
{
    /// <summary>Transformer for DaqPlugIn devices</summary>
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        #region Reserve Network Device

        internal partial class ReserveNetworkDeviceNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Maps five terminals. Both session terminals keep (0,5) and (50,5). Error in and
            /// error out move from row 45 on the old node to row 15 on the new call. The device
            /// input goes from old (0,15) to new (0,25).
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                // parameters : 'new instance' io name, error io name
                MethodCall assemblyMethodCall = MethodCall;
                // One entry per slot counted by DAQmxTerminalCount, filled by old-node position.
                // Entries this method does not assign stay null.
                string[] persistedNamesInVIHierarchyOrder = new string[DAQmxConversionHelpers.DAQmxTerminalCount];
                // The index is the old node's terminal position and the value is the identifier of
                // the new call's terminal at the given hotspot. For the input session both are
                // (0,5).
                persistedNamesInVIHierarchyOrder[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = assemblyMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier; // ^ session new instance
                persistedNamesInVIHierarchyOrder[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = assemblyMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier; // session new instance ^
                // The positions differ here. The old node has error in at (0,45) and the new call
                // has it at (0,15), so the slot for old (0,45) gets the identifier found at new
                // (0,15).
                persistedNamesInVIHierarchyOrder[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = assemblyMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier; // > error in
                // Error out follows the same shift on the right edge: old (50,45) takes the
                // identifier at new (50,15).
                persistedNamesInVIHierarchyOrder[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = assemblyMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier; // error out >
                // Old slot (0,15) holds the device input, which the new call places at (0,25).
                // This slot does not collide with error in, because on the old node error in is at
                // (0,45).
                persistedNamesInVIHierarchyOrder[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = assemblyMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier; // device
                // The mapper gets only the array, so each identifier's role comes from the index
                // it was stored at. Since every index above is different, the order of the
                // assignments does not change the result.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, assemblyMethodCall, new PersistedNameTerminalMapper(persistedNamesInVIHierarchyOrder));
            }
        }

        #endregion

        #region Reset Device

        /// <summary>
        /// Converts a Reset Device node. Only the two session terminals and the two error terminals
        /// are mapped.
        /// </summary>
        internal class ResetDeviceNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Passes the conversion context and the classic node to the base resolution, which
            /// makes them available as Context and InstrumentUse.
            /// </summary>
            public ResetDeviceNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode) { }

            /// <summary>
            /// Builds the replacement node. ConfigureMethodCallAsync later reads its terminals
            /// through MethodCall.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                // The node is created by the context's VirtualInstrument rather than constructed
                // directly, so it is made by the VI being converted into.
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The .gvi file name is the only difference between this method and the other
                // CreateMethodCall overrides in this file.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName(@"DAQmx Reset Device.gvi");
                return methodCall;
            }

            /// <summary>
            /// Uses the four-terminal layout shared by the session-only nodes: sessions keep (0,5)
            /// and (50,5), and errors move from old row 45 to new row 15.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                // parameters : 'new instance' io name, error io name
                MethodCall assemblyMethodCall = MethodCall;
                // Only four entries are assigned. All other slots of this DAQmxTerminalCount-sized
                // array stay null.
                string[] persistedNamesInVIHierarchyOrder = new string[DAQmxConversionHelpers.DAQmxTerminalCount];
                persistedNamesInVIHierarchyOrder[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = assemblyMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier; // ^ session new instance
                persistedNamesInVIHierarchyOrder[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = assemblyMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier; // session new instance ^
                // Old (0,45) takes the identifier at new (0,15), because error in sits at
                // different positions on the two nodes.
                persistedNamesInVIHierarchyOrder[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = assemblyMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier; // > error in
                persistedNamesInVIHierarchyOrder[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = assemblyMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier; // error out >
                // Registers the mapping between the classic InstrumentUse and the new call.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, assemblyMethodCall, new PersistedNameTerminalMapper(persistedNamesInVIHierarchyOrder));
            }
        }

        #endregion

        #region Self Test Device

        /// <summary>
        /// Converts a Self-Test Device node. It matches Reset Device in every way except the target
        /// .gvi.
        /// </summary>
        internal class SelfTestDeviceNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Hands the context and classic node to the base resolution.
            /// </summary>
            public SelfTestDeviceNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode) { }

            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The file name here contains a hyphen ("Self-Test").
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName(@"DAQmx Self-Test Device.gvi");
                return methodCall;
            }

            /// <summary>
            /// The same four assignments as Reset Device: sessions unchanged, errors moved from old
            /// row 45 to new row 15.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                // parameters : 'new instance' io name, error io name
                MethodCall assemblyMethodCall = MethodCall;
                string[] persistedNamesInVIHierarchyOrder = new string[DAQmxConversionHelpers.DAQmxTerminalCount];
                persistedNamesInVIHierarchyOrder[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = assemblyMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier; // ^ session new instance
                persistedNamesInVIHierarchyOrder[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = assemblyMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier; // session new instance ^
                // Old (0,45) takes the identifier at new (0,15). Old (50,45) takes the identifier
                // at new (50,15) in the next line.
                persistedNamesInVIHierarchyOrder[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = assemblyMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier; // > error in
                persistedNamesInVIHierarchyOrder[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = assemblyMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier; // error out >
                // Hands the filled array to the context's terminal mapping for this InstrumentUse.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, assemblyMethodCall, new PersistedNameTerminalMapper(persistedNamesInVIHierarchyOrder));
            }
        }

        #endregion

        #region Unreserve Network Device

        /// <summary>
        /// Converts an Unreserve Network Device node. It maps only the session and error terminals,
        /// unlike the reserve conversion, which also maps a device input.
        /// </summary>
        internal class UnreserveNetworkDeviceNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Hands the context and classic node to the base resolution.
            /// </summary>
            public UnreserveNetworkDeviceNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode) { }

            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Target is built from the Unreserve Network Device file name.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName(@"DAQmx Unreserve Network Device.gvi");
                return methodCall;
            }

            /// <summary>
            /// The same four-terminal mapping as Reset Device and Self-Test Device.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                // parameters : 'new instance' io name, error io name
                MethodCall assemblyMethodCall = MethodCall;
                string[] persistedNamesInVIHierarchyOrder = new string[DAQmxConversionHelpers.DAQmxTerminalCount];
                persistedNamesInVIHierarchyOrder[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = assemblyMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier; // ^ session new instance
                persistedNamesInVIHierarchyOrder[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = assemblyMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier; // session new instance ^
                persistedNamesInVIHierarchyOrder[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = assemblyMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier; // > error in
                persistedNamesInVIHierarchyOrder[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = assemblyMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier; // error out >
                // Registers the mapping for this node and its new call.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, assemblyMethodCall, new PersistedNameTerminalMapper(persistedNamesInVIHierarchyOrder));
            }
        }

        #endregion

        #region Get Power Up States (Analog)

        /// <summary>
        /// Converts a Get Power Up States (Analog) node. Besides session and error, it maps two
        /// right-edge terminals, each one row (10 units) lower on the new call than on the old
        /// node.
        /// </summary>
        internal class GetPowerUpStatesAnalogNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Hands the context and classic node to the base resolution.
            /// </summary>
            public GetPowerUpStatesAnalogNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode) { }

            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Targets the analog power-up states .gvi.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName(@"DAQmx Get Power Up States (Analog).gvi");
                return methodCall;
            }

            /// <summary>
            /// Maps six terminals: the four session and error terminals, plus the type array count
            /// and the array output.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                // parameters : 'new instance' io name, error io name
                MethodCall assemblyMethodCall = MethodCall;
                // Six entries are assigned. The rest stay null.
                string[] persistedNamesInVIHierarchyOrder = new string[DAQmxConversionHelpers.DAQmxTerminalCount];
                persistedNamesInVIHierarchyOrder[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = assemblyMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier; // ^ session new instance
                persistedNamesInVIHierarchyOrder[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = assemblyMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier; // session new instance ^
                persistedNamesInVIHierarchyOrder[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = assemblyMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier; // > error in
                persistedNamesInVIHierarchyOrder[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = assemblyMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier; // error out >
                // New (50,15) is already used by error out, so the type array count that the old
                // node had at (50,15) is found at new (50,25).
                persistedNamesInVIHierarchyOrder[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = assemblyMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier; // type array count
                // Old (50,25) takes the identifier at new (50,35). The old slot (50,25) does not
                // clash with the count, which uses old index (50,15).
                persistedNamesInVIHierarchyOrder[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 25))] = assemblyMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 35))).TerminalIdentifier; // array out ^
                // Registers all six pairs for the analog node.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, assemblyMethodCall, new PersistedNameTerminalMapper(persistedNamesInVIHierarchyOrder));
            }
        }

        #endregion

        #region Get Power Up States (Digital Logic Family)

        /// <summary>
        /// Converts a Get Power Up States (Digital Logic Family) node. Its layout matches the
        /// analog one without the array output.
        /// </summary>
        internal class GetPowerUpStatesDigitalLogicFamilyNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Hands the context and classic node to the base resolution.
            /// </summary>
            public GetPowerUpStatesDigitalLogicFamilyNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode) { }

            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Targets the digital logic family .gvi.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName(@"DAQmx Get Power Up States (Digital Logic Family).gvi");
                return methodCall;
            }

            /// <summary>
            /// Maps five terminals: sessions, errors, and the type array count, which moves from
            /// old (50,15) to new (50,25).
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                // parameters : 'new instance' io name, error io name
                MethodCall assemblyMethodCall = MethodCall;
                string[] persistedNamesInVIHierarchyOrder = new string[DAQmxConversionHelpers.DAQmxTerminalCount];
                persistedNamesInVIHierarchyOrder[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = assemblyMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier; // ^ session new instance
                persistedNamesInVIHierarchyOrder[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = assemblyMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier; // session new instance ^
                persistedNamesInVIHierarchyOrder[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = assemblyMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier; // > error in
                persistedNamesInVIHierarchyOrder[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = assemblyMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier; // error out >
                // The same shift as in the analog conversion: old (50,15) takes the identifier at
                // new (50,25), because new (50,15) holds error out.
                persistedNamesInVIHierarchyOrder[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = assemblyMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier; // type array count
                // Registers the five pairs for this node.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, assemblyMethodCall, new PersistedNameTerminalMapper(persistedNamesInVIHierarchyOrder));
            }
        }

        #endregion

        #region Get Power Up States (Digital Pull Up/Pull Down)

        internal partial class GetPowerUpStatesDigitalPullUpPullDownNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Hands the context and classic node to the base resolution.
            /// </summary>
            public GetPowerUpStatesDigitalPullUpPullDownNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode) { }

            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The file name has no slash ("Pull Up Pull Down").
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName(@"DAQmx Get Power Up States (Digital Pull Up Pull Down).gvi");
                return methodCall;
            }
        }

        #endregion
    }
}
