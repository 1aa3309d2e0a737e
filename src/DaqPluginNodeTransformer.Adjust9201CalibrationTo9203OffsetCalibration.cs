/*
 * Converts classic DAQmx calibration nodes into method calls on calibration GVIs, with one nested
 * resolution class for each kind of node inside the transformer. In each class, CreateMethodCall
 * adds a MocCommonMethodCall to Context.VirtualInstrument and points it at a GVI by qualified file
 * name rather than by type. ConfigureMethodCallAsync then works on the MethodCall property, not on
 * a node it creates itself, so it expects that call to be in place already. It finds each old
 * terminal by its hotspot and builds a list of identifiers indexed by terminal index. It passes
 * that list to Context.TerminalMapping so wires on the old InstrumentUse can be matched to the new
 * call.
 */
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.SourceModel;

namespace NationalInstruments.DAQmx.Conversion
{
    /// <summary>
    /// Contains the Transform for converting classic nodes to NXG SourceModel.Node Types.
    /// </summary>
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        internal partial class
            SetTemperatureCSeriesCalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Builds the replacement node for the C Series temperature calibration node. The node
            /// is created inside the virtual instrument being converted, so it belongs to that
            /// diagram from the start rather than being attached later.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                // This node converts to the GVI that comes with DAQmx... but which the conversion plugin doesn't
                // depend on.  So we need to link to it by name instead of type.
                var newMethodCall = Context.VirtualInstrument.CreateNode<MocCommon.SourceModel.MocCommonMethodCall>();
                // The target is only a qualified name built from the GVI's file name. The two
                // literals join into one name, so splitting them changes nothing, but a typo in
                // either half leaves the call pointing at a GVI that may not resolve.
                newMethodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Set Temperature C Series " +
                    "Calibration.gvi");
                return newMethodCall;
            }

            /// <summary>
            /// Maps the old node's terminals to terminal indices by position. No step awaits
            /// anything, so the method runs to completion synchronously and returns an already
            /// finished task.
            /// </summary>
            public override async System.Threading.Tasks.Task ConfigureMethodCallAsync()
            {
                // Reads the property once so every lookup and the final mapping call use the same
                // node.
                var mc = MethodCall;
                // Create a list of terminal identifiers, where the index is the terminal index.
                var newTerminalIds = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // FirstOrDefault returns the first terminal whose hotspot equals the point, or
                // null if none matches. The next statement reads TerminalIdentifier with no check,
                // so a terminal must exist at each listed hotspot.
                var term1 = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(
                    0f, 5f)));
                // The slot comes from GetTerminalIndex applied to a hotspot. Here the lookup point
                // and the index point are the same, (0, 5).
                newTerminalIds[
                        DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0f, 5f))] =
                    term1.TerminalIdentifier;
                var term2 = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(
                    50f, 5f)));
                newTerminalIds[
                        DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50f, 5f))] =
                    term2.TerminalIdentifier;
                // Unlike the first two terminals, the lookup point and the index point differ
                // here. The terminal found at (0, 15) is written to the slot GetTerminalIndex
                // gives for (0, 45).
                var term3 = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(
                    0f, 15f)));
                newTerminalIds[
                        DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0f, 45f))] =
                    term3.TerminalIdentifier;
                // Same pattern on the right edge: the terminal at (50, 15) is stored in the slot
                // for (50, 45).
                var term4 = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(50f,
                    15f)));
                newTerminalIds[
                        DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50f, 45f))] =
                    term4.TerminalIdentifier;
                // The terminal at (0, 25) goes into the slot for (0, 15). If two of these index
                // points ever produced the same index, the later assignment would overwrite the
                // earlier one.
                var term5 = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0f,
                    25f)));
                newTerminalIds[
                        DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0f, 15f))] =
                    term5.TerminalIdentifier;

                // Registers the mapping between the old InstrumentUse and the new call. The mapper
                // receives the whole list, null slots included, so its order has to match the
                // terminal indices exactly.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, mc,
                    new PersistedNameTerminalMapper(newTerminalIds));
            }
        }

        /// <summary>
        /// Converts the DSA temperature calibration node. It uses the same five-terminal placement
        /// as the C Series class, and only the GVI name differs.
        /// </summary>
        internal class
            SetTemperatureDSACalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Hands the context and the old node to the base class. The class keeps no state of
            /// its own beyond what the base holds.
            /// </summary>
            public SetTemperatureDSACalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context,
                InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the DSA calibration call the same way as the C Series version, inside
            /// Context.VirtualInstrument.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                // This node converts to the GVI that comes with DAQmx... but which the conversion plugin doesn't
                // depend on.  So we need to link to it by name instead of type.
                var newMethodCall = Context.VirtualInstrument.CreateNode<MocCommon.SourceModel.MocCommonMethodCall>();
                // The joined name is "DAQmx Set Temperature DSA Calibration.gvi". Because linking
                // is by name, the name must match the installed GVI's file name exactly.
                newMethodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Set Temperature DSA " +
                    "Calibration.gvi");
                return newMethodCall;
            }

            /// <summary>
            /// Reproduces the C Series placement: (0, 5) and (50, 5) keep their points, while (0,
            /// 15), (50, 15) and (0, 25) land in the slots for (0, 45), (50, 45) and (0, 15).
            /// </summary>
            public override async System.Threading.Tasks.Task ConfigureMethodCallAsync()
            {
                var mc = MethodCall;
                // Create a list of terminal identifiers, where the index is the terminal index.
                var newTerminalIds = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                var term1 = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(
                    0f, 5f)));
                newTerminalIds[
                        DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0f, 5f))] =
                    term1.TerminalIdentifier;
                var term2 = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(
                    50f, 5f)));
                newTerminalIds[
                        DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50f, 5f))] =
                    term2.TerminalIdentifier;
                var term3 = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(
                    0f, 15f)));
                // The terminal found at (0, 15) is stored under the index for (0, 45), as in the C
                // Series mapping.
                newTerminalIds[
                        DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0f, 45f))] =
                    term3.TerminalIdentifier;
                var term4 = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(50f,
                    15f)));
                newTerminalIds[
                        DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50f, 45f))] =
                    term4.TerminalIdentifier;
                var term5 = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0f,
                    25f)));
                newTerminalIds[
                        DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0f, 15f))] =
                    term5.TerminalIdentifier;

                // Unfilled entries stay null in the list handed to the mapper.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, mc,
                    new PersistedNameTerminalMapper(newTerminalIds));
            }
        }

        /// <summary>
        /// Converts the FieldDAQ temperature calibration node, using the same five terminals and
        /// placement as the two classes above.
        /// </summary>
        internal class
            SetTemperatureFieldDAQCalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Only forwards to the base constructor. The old node stays available to the methods
            /// through InstrumentUse.
            /// </summary>
            public SetTemperatureFieldDAQCalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context,
                InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Builds the FieldDAQ call as an untyped MocCommonMethodCall. That lets it link to a
            /// GVI the plugin has no type reference to.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                // This node converts to the GVI that comes with DAQmx... but which the conversion plugin doesn't
                // depend on.  So we need to link to it by name instead of type.
                var newMethodCall = Context.VirtualInstrument.CreateNode<MocCommon.SourceModel.MocCommonMethodCall>();
                // Only this qualified name separates the FieldDAQ conversion from the DSA and C
                // Series ones.
                newMethodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Set Temperature FieldDAQ " +
                    "Calibration.gvi");
                return newMethodCall;
            }

            /// <summary>
            /// Same lookups and slots as the other temperature calibration classes. Any change to
            /// one placement would likely need to be made in all three to keep them consistent.
            /// </summary>
            public override async System.Threading.Tasks.Task ConfigureMethodCallAsync()
            {
                var mc = MethodCall;
                // Create a list of terminal identifiers, where the index is the terminal index.
                var newTerminalIds = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                var term1 = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(
                    0f, 5f)));
                newTerminalIds[
                        DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0f, 5f))] =
                    term1.TerminalIdentifier;
                var term2 = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(
                    50f, 5f)));
                newTerminalIds[
                        DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50f, 5f))] =
                    term2.TerminalIdentifier;
                var term3 = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(
                    0f, 15f)));
                newTerminalIds[
                        DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0f, 45f))] =
                    term3.TerminalIdentifier;
                var term4 = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(50f,
                    15f)));
                newTerminalIds[
                        DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50f, 45f))] =
                    term4.TerminalIdentifier;
                var term5 = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0f,
                    25f)));
                newTerminalIds[
                        DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0f, 15f))] =
                    term5.TerminalIdentifier;

                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, mc,
                    new PersistedNameTerminalMapper(newTerminalIds));
            }
        }

        /// <summary>
        /// Converts the 9201 calibration adjustment node. It has one more input than the
        /// temperature calibration classes, six in all.
        /// </summary>
        internal class Adjust9201CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public Adjust9201CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context,
                InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the 9201 calibration call and links it by file name, like the classes above.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                // This node converts to the GVI that comes with DAQmx... but which the conversion plugin doesn't
                // depend on.  So we need to link to it by name instead of type.
                var newMethodCall = Context.VirtualInstrument.CreateNode<MocCommon.SourceModel.MocCommonMethodCall>();
                newMethodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust 9201 " +
                    "Calibration.gvi");
                return newMethodCall;
            }

            /// <summary>
            /// Maps six terminals. The first five use the same points and slots as the temperature
            /// calibration classes.
            /// </summary>
            public override async System.Threading.Tasks.Task ConfigureMethodCallAsync()
            {
                var mc = MethodCall;
                // Create a list of terminal identifiers, where the index is the terminal index.
                var newTerminalIds = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                var term1 = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(
                    0f, 5f)));
                newTerminalIds[
                        DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0f, 5f))] =
                    term1.TerminalIdentifier;
                var term2 = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(
                    50f, 5f)));
                newTerminalIds[
                        DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50f, 5f))] =
                    term2.TerminalIdentifier;
                var term3 = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(
                    0f, 15f)));
                newTerminalIds[
                        DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0f, 45f))] =
                    term3.TerminalIdentifier;
                var term4 = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(50f,
                    15f)));
                newTerminalIds[
                        DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50f, 45f))] =
                    term4.TerminalIdentifier;
                var term5 = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0f,
                    25f)));
                newTerminalIds[
                        DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0f, 15f))] =
                    term5.TerminalIdentifier;
                // The sixth terminal, at (0, 35), continues the left-edge shift: it is stored in
                // the slot for (0, 25).
                var term6 = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0f,
                    35f)));
                newTerminalIds[
                        DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0f, 25f))] =
                    term6.TerminalIdentifier;

                // Hands all six placed identifiers to the mapper. The remaining slots up to
                // DAQmxTerminalCount stay null.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, mc,
                    new PersistedNameTerminalMapper(newTerminalIds));
            }
        }

        /// <summary>
        /// Converts the 9203 gain calibration adjustment node, which has eight mapped terminals.
        /// </summary>
        internal class Adjust9203GainCalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public Adjust9203GainCalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context,
                InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Links the new call to the 9203 gain calibration GVI by its qualified file name.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                // This node converts to the GVI that comes with DAQmx... but which the conversion plugin doesn't
                // depend on.  So we need to link to it by name instead of type.
                var newMethodCall = Context.VirtualInstrument.CreateNode<MocCommon.SourceModel.MocCommonMethodCall>();
                newMethodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust 9203 Gain " +
                    "Calibration.gvi");
                return newMethodCall;
            }

            /// <summary>
            /// The first six terminals follow the 9201 placement. Two more terminals on the top
            /// edge are then added after them.
            /// </summary>
            public override async System.Threading.Tasks.Task ConfigureMethodCallAsync()
            {
                var mc = MethodCall;
                // Create a list of terminal identifiers, where the index is the terminal index.
                var newTerminalIds = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                var term1 = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(
                    0f, 5f)));
                newTerminalIds[
                        DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0f, 5f))] =
                    term1.TerminalIdentifier;
                var term2 = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(
                    50f, 5f)));
                newTerminalIds[
                        DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50f, 5f))] =
                    term2.TerminalIdentifier;
                var term3 = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(
                    0f, 15f)));
                newTerminalIds[
                        DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0f, 45f))] =
                    term3.TerminalIdentifier;
                var term4 = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(50f,
                    15f)));
                newTerminalIds[
                        DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50f, 45f))] =
                    term4.TerminalIdentifier;
                var term5 = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0f,
                    25f)));
                newTerminalIds[
                        DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0f, 15f))] =
                    term5.TerminalIdentifier;
                var term6 = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0f,
                    35f)));
                newTerminalIds[
                        DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0f, 25f))] =
                    term6.TerminalIdentifier;
                // The top-edge terminal at (15, 0) keeps its own point as the index point, unlike
                // the shifted left- and right-edge terminals.
                var term7 = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(15f,
                    0f)));
                newTerminalIds[
                        DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(15f, 0f))] =
                    term7.TerminalIdentifier;
                // The second top-edge terminal, at (25, 0), also maps to the slot for its own
                // point.
                var term8 = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(25f,
                    0f)));
                newTerminalIds[
                        DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(25f, 0f))] =
                    term8.TerminalIdentifier;

                // The list now holds up to eight identifiers, each at the index its index point
                // produced.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, mc,
                    new PersistedNameTerminalMapper(newTerminalIds));
            }
        }

        internal partial class Adjust9203OffsetCalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Forwards context and old node to the base for the 9203 offset calibration
            /// conversion.
            /// </summary>
            public Adjust9203OffsetCalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context,
                InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the node for the 9203 offset calibration GVI. Like the other classes, it
            /// links by name because the GVI ships with DAQmx and is not referenced by type.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                // This node converts to the GVI that comes with DAQmx... but which the conversion plugin doesn't
                // depend on.  So we need to link to it by name instead of type.
                var newMethodCall = Context.VirtualInstrument.CreateNode<MocCommon.SourceModel.MocCommonMethodCall>();
                // The joined name is "DAQmx Adjust 9203 Offset Calibration.gvi". Only the word
                // Offset separates it from the gain calibration target.
                newMethodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust 9203 Offset " +
                    "Calibration.gvi");
                return newMethodCall;
            }
        }
    }
}
