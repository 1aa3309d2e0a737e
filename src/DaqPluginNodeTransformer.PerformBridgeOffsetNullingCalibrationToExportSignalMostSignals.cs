using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using NationalInstruments.Conversion.Classic;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Core;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;

namespace NationalInstruments.DAQmx.Conversion
{
    /// <summary>
    /// This exported IBasicObjectConversionTransformer is used during node conversion to support conversion of
    /// DAQmx Plugin node specific objects.
    /// It derives from StandardVITransform instead of DefaultBasicObjectConversionTransformer because some
    /// of the DAQmx Task nodes are "inline" nodes for LabVIEW's LV to Text node and can be used without a VI in
    /// LabVIEW 2B. This means that it is possible for VIs to not contain a DefaultVITerminateConversionTransform
    /// if they only contain instances of these DAQmx Task nodes. In order to support this case, we need to give the
    /// DaqPluginNodeTransformer the ability to create VIs, and it can do everything else the DefaultVITerminateConversionTransform
    /// does, so it will just derive from StandardVITransform.
    /// </summary>
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        /// <summary>
        /// This class is used in conversion of the Perform Bridge Offset Nulling Calibration (Bridge).vi node.
        /// This node is used for polymorphiic VIs that the .NET analyzer does not currently
        /// handle, and this node converter is implemented to use GVI node instead.
        /// </summary>
        internal class PerformBridgeOffsetNullingCalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="context">VI-level conversion context</param>
            /// <param name="oldNode">old LW DF node</param>
            public PerformBridgeOffsetNullingCalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the GVI method call for this node.
            /// Because the GVIs are included in the plugin, the target is just the GVI name.
            /// </summary>
            /// <returns>A newly created GVI method call for this node</returns>
            protected override MethodCall CreateMethodCall()
            {
                // The node is created inside the VI being converted, so the call belongs to that
                // VI's diagram.
                var gviCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The qualified name must match the GVI file name bundled with the plugin exactly,
                // including spaces and parentheses.
                gviCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Perform Bridge Offset Nulling Calibration.gvi");
                return gviCall;
            }

            /// <summary>
            /// Gets the Method Call and adds required Tunnels/Wires based on pre-defined terminal information.
            /// </summary>
            /// <returns>A task that will asynchronously configure the method call.</returns>
            public override async Task ConfigureMethodCallAsync()
            {
                // MethodCall is read once and reused, so the hotspot lookups and the mapping below
                // all work on the same node.
                var methodCall = MethodCall;

                //Each pair holds the hotspot of a terminal on the method call and its hotspot on the GVI
                List<Tuple<SMPoint, SMPoint>> hotspotPairs = new List<Tuple<SMPoint, SMPoint>>
                {
                    new Tuple<SMPoint, SMPoint>(new SMPoint(0, 5), new SMPoint(0, 5)),
                    new Tuple<SMPoint, SMPoint>(new SMPoint(50, 5), new SMPoint(50, 5)),
                    new Tuple<SMPoint, SMPoint>(new SMPoint(0, 15), new SMPoint(0, 45)),
                    new Tuple<SMPoint, SMPoint>(new SMPoint(50, 15), new SMPoint(50, 45)),
                    new Tuple<SMPoint, SMPoint>(new SMPoint(0, 25), new SMPoint(0, 15)),
                    new Tuple<SMPoint, SMPoint>(new SMPoint(15, 50), new SMPoint(15, 50))
                };

                // The list starts with 16 null entries, so it can be written by index. Slots that
                // no pair fills stay null, and the mapper receives them as they are.
                List<string> terminalNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                foreach (var hotspotPair in hotspotPairs)
                {
                    // Hotspots are compared with Equals, so a terminal is found only at the exact
                    // point. Points that are close but not equal count as no match.
                    var nodeTerminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(hotspotPair.Item1));
                    // GetTerminalIndex converts the GVI hotspot into a slot of the 16-entry list,
                    // so each method call terminal lands at the connector position of its GVI
                    // terminal. If no terminal sits at the Item1 hotspot, FirstOrDefault yields
                    // null and reading TerminalIdentifier throws; every Item1 point must match a
                    // terminal hotspot exactly.
                    terminalNames[DAQmxConversionHelpers.GetTerminalIndex(hotspotPair.Item2)] = nodeTerminal.TerminalIdentifier;
                }

                //Adjust required Tunnels/Wires on method call based on terminal information.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalNames));
            }
        }
        /// <summary>
        /// This class is used in conversion of the Perform Thermocouple Lead Offset Nulling Calibration (Thermocouple).vi node.
        /// This node is used for polymorphiic VIs that the .NET analyzer does not currently
        /// handle, and this node converter is implemented to use GVI node instead.
        /// </summary>
        internal class PerformThermocoupleLeadOffsetNullingCalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="context">VI-level conversion context</param>
            /// <param name="oldNode">old LW DF node</param>
            public PerformThermocoupleLeadOffsetNullingCalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the GVI method call for this node.
            /// Because the GVIs are included in the plugin, the target is just the GVI name.
            /// </summary>
            /// <returns>A newly created GVI method call for this node</returns>
            protected override MethodCall CreateMethodCall()
            {
                var gviCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The name must match the bundled thermocouple GVI file name exactly.
                gviCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Perform Thermocouple Lead Offset Nulling Calibration.gvi");
                return gviCall;
            }

            /// <summary>
            /// Gets the Method Call and adds required Tunnels/Wires based on pre-defined terminal information.
            /// </summary>
            /// <returns>A task that will asynchronously configure the method call.</returns>
            public override async Task ConfigureMethodCallAsync()
            {
                // MethodCall is read once, so the lookups and the mapping act on the same node.
                var methodCall = MethodCall;

                //Each pair holds the hotspot of a terminal on the method call and its hotspot on the GVI
                List<Tuple<SMPoint, SMPoint>> hotspotPairs = new List<Tuple<SMPoint, SMPoint>>
                {
                    new Tuple<SMPoint, SMPoint>(new SMPoint(0, 5), new SMPoint(0, 5)),
                    new Tuple<SMPoint, SMPoint>(new SMPoint(50, 5), new SMPoint(50, 5)),
                    new Tuple<SMPoint, SMPoint>(new SMPoint(0, 15), new SMPoint(0, 45)),
                    new Tuple<SMPoint, SMPoint>(new SMPoint(50, 15), new SMPoint(50, 45)),
                    new Tuple<SMPoint, SMPoint>(new SMPoint(0, 25), new SMPoint(0, 15)),
                    new Tuple<SMPoint, SMPoint>(new SMPoint(15, 50), new SMPoint(15, 50))
                };

                // Sixteen slots are used here as well, so every index that GetTerminalIndex
                // returns for these GVI hotspots must be below 16. Otherwise the indexed write
                // throws an ArgumentOutOfRangeException.
                List<string> terminalNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                foreach (var hotspotPair in hotspotPairs)
                {
                    var nodeTerminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(hotspotPair.Item1));
                    // Same lookup as in the bridge converter. The left-side pairs (0,15)->(0,45)
                    // and (0,25)->(0,15) move those terminals to a different GVI slot. Only the
                    // first pair and the pairs with x of 50 or y of 50 keep the same position on
                    // both sides.
                    terminalNames[DAQmxConversionHelpers.GetTerminalIndex(hotspotPair.Item2)] = nodeTerminal.TerminalIdentifier;
                }

                //Adjust required Tunnels/Wires on method call based on terminal information.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalNames));
            }
        }
        /// <summary>
        /// This class is used in conversion of the Perform Shunt Calibration Ex (Bridge).vi node.
        /// This node is used for polymorphiic VIs that the .NET analyzer does not currently
        /// handle, and this node converter is implemented to use GVI node instead.
        /// </summary>
        internal class PerformShuntCalibrationExBridgeNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="context">VI-level conversion context</param>
            /// <param name="oldNode">old LW DF node</param>
            public PerformShuntCalibrationExBridgeNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the GVI method call for this node.
            /// Because the GVIs are included in the plugin, the target is just the GVI name.
            /// </summary>
            /// <returns>A newly created GVI method call for this node</returns>
            protected override MethodCall CreateMethodCall()
            {
                var gviCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The name must match the bundled Ex (Bridge) GVI file name exactly, including the
                // "(Bridge)" suffix.
                gviCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Perform Shunt Calibration Ex (Bridge).gvi");
                return gviCall;
            }

            /// <summary>
            /// Gets the Method Call and adds required Tunnels/Wires based on pre-defined terminal information.
            /// </summary>
            /// <returns>A task that will asynchronously configure the method call.</returns>
            public override async Task ConfigureMethodCallAsync()
            {
                // MethodCall is read once, so the lookups and the mapping act on the same node.
                var methodCall = MethodCall;

                //Each pair holds the hotspot of a terminal on the method call and its hotspot on the GVI
                List<Tuple<SMPoint, SMPoint>> hotspotPairs = new List<Tuple<SMPoint, SMPoint>>
                {
                    new Tuple<SMPoint, SMPoint>(new SMPoint(0, 5), new SMPoint(0, 5)),
                    new Tuple<SMPoint, SMPoint>(new SMPoint(50, 5), new SMPoint(50, 5)),
                    new Tuple<SMPoint, SMPoint>(new SMPoint(0, 15), new SMPoint(0, 45)),
                    new Tuple<SMPoint, SMPoint>(new SMPoint(50, 15), new SMPoint(50, 45)),
                    new Tuple<SMPoint, SMPoint>(new SMPoint(0, 25), new SMPoint(0, 15)),
                    new Tuple<SMPoint, SMPoint>(new SMPoint(0, 35), new SMPoint(0, 25)),
                    new Tuple<SMPoint, SMPoint>(new SMPoint(0, 45), new SMPoint(0, 35)),
                    new Tuple<SMPoint, SMPoint>(new SMPoint(15, 0), new SMPoint(15, 0)),
                    new Tuple<SMPoint, SMPoint>(new SMPoint(25, 0), new SMPoint(25, 0)),
                    new Tuple<SMPoint, SMPoint>(new SMPoint(35, 0), new SMPoint(35, 0)),
                    new Tuple<SMPoint, SMPoint>(new SMPoint(15, 50), new SMPoint(15, 50))
                };

                List<string> terminalNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                foreach (var hotspotPair in hotspotPairs)
                {
                    // The top-edge hotspots (15,0), (25,0) and (35,0) must exist on the method
                    // call created from the Ex (Bridge) GVI, or this lookup returns null.
                    var nodeTerminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(hotspotPair.Item1));
                    // Eleven pairs fill eleven of the sixteen slots. Two pairs must never map to
                    // the same GVI hotspot, or the later pair silently overwrites the name stored
                    // by the earlier one.
                    terminalNames[DAQmxConversionHelpers.GetTerminalIndex(hotspotPair.Item2)] = nodeTerminal.TerminalIdentifier;
                }

                //Adjust required Tunnels/Wires on method call based on terminal information.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalNames));
            }
        }
        /// <summary>
        /// This class is used in conversion of the Perform Shunt Calibration Ex (Strain).vi node.
        /// This node is used for polymorphiic VIs that the .NET analyzer does not currently
        /// handle, and this node converter is implemented to use GVI node instead.
        /// </summary>
        internal class PerformShuntCalibrationExStrainNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="context">VI-level conversion context</param>
            /// <param name="oldNode">old LW DF node</param>
            public PerformShuntCalibrationExStrainNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the GVI method call for this node.
            /// Because the GVIs are included in the plugin, the target is just the GVI name.
            /// </summary>
            /// <returns>A newly created GVI method call for this node</returns>
            protected override MethodCall CreateMethodCall()
            {
                var gviCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The name must match the bundled Ex (Strain) GVI file name exactly, including the
                // "(Strain)" suffix.
                gviCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Perform Shunt Calibration Ex (Strain).gvi");
                return gviCall;
            }

            /// <summary>
            /// Gets the Method Call and adds required Tunnels/Wires based on pre-defined terminal information.
            /// </summary>
            /// <returns>A task that will asynchronously configure the method call.</returns>
            public override async Task ConfigureMethodCallAsync()
            {
                // MethodCall is read once, so the lookups and the mapping act on the same node.
                var methodCall = MethodCall;

                //Each pair holds the hotspot of a terminal on the method call and its hotspot on the GVI
                List<Tuple<SMPoint, SMPoint>> hotspotPairs = new List<Tuple<SMPoint, SMPoint>>
                {
                    new Tuple<SMPoint, SMPoint>(new SMPoint(0, 5), new SMPoint(0, 5)),
                    new Tuple<SMPoint, SMPoint>(new SMPoint(50, 5), new SMPoint(50, 5)),
                    new Tuple<SMPoint, SMPoint>(new SMPoint(0, 15), new SMPoint(0, 45)),
                    new Tuple<SMPoint, SMPoint>(new SMPoint(50, 15), new SMPoint(50, 45)),
                    new Tuple<SMPoint, SMPoint>(new SMPoint(0, 25), new SMPoint(0, 15)),
                    new Tuple<SMPoint, SMPoint>(new SMPoint(0, 35), new SMPoint(0, 25)),
                    new Tuple<SMPoint, SMPoint>(new SMPoint(0, 45), new SMPoint(0, 35)),
                    new Tuple<SMPoint, SMPoint>(new SMPoint(25, 0), new SMPoint(25, 0)),
                    new Tuple<SMPoint, SMPoint>(new SMPoint(35, 0), new SMPoint(35, 0)),
                    new Tuple<SMPoint, SMPoint>(new SMPoint(15, 50), new SMPoint(15, 50))
                };

                List<string> terminalNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                foreach (var hotspotPair in hotspotPairs)
                {
                    // Ten pairs are used here, and the first seven match the Ex (Bridge) converter
                    // one for one. If the strain GVI's connector pane changes, only this table
                    // needs to change.
                    var nodeTerminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(hotspotPair.Item1));
                    // This table matches the Ex (Bridge) table except that it has no (15,0) pair.
                    // The GVI slot for that hotspot therefore stays null in the list passed to the
                    // mapper.
                    terminalNames[DAQmxConversionHelpers.GetTerminalIndex(hotspotPair.Item2)] = nodeTerminal.TerminalIdentifier;
                }

                //Adjust required Tunnels/Wires on method call based on terminal information.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalNames));
            }
        }
        /// <summary>
        /// This class is used in conversion of the Export Signal (Most Signals).vi node.
        /// This node is used for polymorphiic VIs that the .NET analyzer does not currently
        /// handle, and this node converter is implemented to use GVI node instead.
        /// </summary>
        internal partial class ExportSignalMostSignalsNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="context">VI-level conversion context</param>
            /// <param name="oldNode">old LW DF node</param>
            public ExportSignalMostSignalsNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the GVI method call for this node.
            /// Because the GVIs are included in the plugin, the target is just the GVI name.
            /// </summary>
            /// <returns>A newly created GVI method call for this node</returns>
            protected override MethodCall CreateMethodCall()
            {
                // This class has no ConfigureMethodCallAsync here, so terminal mapping for this
                // node comes from elsewhere in the partial class or from its base class.
                var gviCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The name must match the bundled Export Signal GVI file name exactly.
                gviCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Export Signal (Most Signals).gvi");
                return gviCall;
            }
        }
    }
}
