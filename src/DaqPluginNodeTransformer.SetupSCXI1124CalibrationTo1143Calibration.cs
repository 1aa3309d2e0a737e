/*
 * Converts old DAQ plugin calibration-setup nodes for several SCXI modules into method calls on
 * .gvi targets, and records which terminal of the new call stands for each old terminal. Each
 * nested resolution class does this in two steps. CreateMethodCall creates a MocCommonMethodCall
 * in the context's virtual instrument and gives it a fixed qualified-name target.
 * ConfigureMethodCallAsync then fills a slot list of DAQmxTerminalCount entries with the
 * identifiers of the new call's terminals, located by hotspot, and registers that list with the
 * context's terminal mapping for the old InstrumentUse. Because configuration reads
 * MethodCall.Terminals, the node must already exist when it runs.
 */
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Core;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;
using System.ComponentModel.Composition;
using System.Linq;

namespace NationalInstruments.DAQmx.Conversion
{
    /// <summary>
    /// Transforms DAQ plugin VI nodes to other nodes
    /// </summary>
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {

        internal partial class SetupSCXI1124CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Configures the method call.
            /// </summary>
            public override async System.Threading.Tasks.Task ConfigureMethodCallAsync()
            {
                // Copies the MethodCall property into a local for the hotspot lookups below. It
                // must not be null and must already have its terminals, because every lookup
                // enumerates methodCall.Terminals.
                MethodCall methodCall = MethodCall;

                // The list is pre-filled with DAQmxTerminalCount null entries so the indexer can
                // write any slot directly. An index from GetTerminalIndex outside 0 to count minus
                // 1 makes the List indexer throw ArgumentOutOfRangeException, and slots that are
                // not assigned stay null. Each slot is chosen from one point but filled from a
                // terminal at another hotspot: slot (0,45) takes the terminal at (0,15), and
                // (0,15), (0,25) and (0,35) take (0,25), (0,35) and (0,45). Only (0,5) and (50,5)
                // keep the same point. If no terminal sits at a hotspot, FirstOrDefault returns
                // null and reading TerminalIdentifier throws NullReferenceException.
                var sourceToOldPortMap = new System.Collections.Generic.List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                /* <#0> Analog Input */ sourceToOldPortMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = (methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5)))).TerminalIdentifier;
                /* <#1> Analog Input */ sourceToOldPortMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = (methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5)))).TerminalIdentifier;
                /* <#2> Analog Output */ sourceToOldPortMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = (methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15)))).TerminalIdentifier;
                /* <#3> Analog Output */ sourceToOldPortMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = (methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15)))).TerminalIdentifier;
                /* <#4> Board ID */ sourceToOldPortMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = (methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25)))).TerminalIdentifier;
                /* <#5> Cal status */ sourceToOldPortMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = (methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35)))).TerminalIdentifier;
                /* <#6> DeltaTime (s) */ sourceToOldPortMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = (methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45)))).TerminalIdentifier;

                // Passes the old InstrumentUse, the new MethodCall and the slot list, wrapped in a
                // PersistedNameTerminalMapper, to the context's terminal mapping. If the target's
                // terminal positions change, the hotspot points above must change with them, since
                // they are this method's only link between old and new terminals.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, MethodCall, new PersistedNameTerminalMapper(sourceToOldPortMap));
            }
        }
        /// <summary>
        /// Resolution for the 1125 setup node. It has its own .gvi target and a six-slot map whose
        /// slot (0,15) carries channel indices instead of a board ID, with no calibration-status
        /// terminal.
        /// </summary>
        internal class SetupSCXI1125CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Initializes a new instance of the SetupSCXI1125CalibrationNodeConverterMethodCallResolution class.
            /// </summary>
            /// <param name="context">Context for the transform.</param>
            /// <param name="oldNode">Old NI-DAQmx DAQ plugin node to the transform.</param>
            public SetupSCXI1125CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <inheritdoc/>
            protected override MethodCall CreateMethodCall()
            {
                // The node is created through the context's VirtualInstrument, and the same
                // instance is returned as this resolution's method call.
                var newNode = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The qualified name is built from the .gvi file name. This string is the only
                // thing that sets this node apart from those of the sibling classes, so it must
                // match the target file name exactly.
                newNode.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Setup SCXI 1125 Calibration.gvi");
                return newNode;
            }

            /// <summary>
            /// Configures the method call.
            /// </summary>
            public override async System.Threading.Tasks.Task ConfigureMethodCallAsync()
            {
                // Local for the lambdas below; the created node must be present, as in the other
                // resolutions.
                MethodCall methodCall = MethodCall;

                // Fills six slots. The slot from (0,25) takes the terminal at hotspot (0,35), and
                // the slot from (0,45) takes the one at (0,15). Nothing writes slot (0,35), so it
                // stays null here, whereas the 1124 map fills it from hotspot (0,45). A missing
                // hotspot throws NullReferenceException when TerminalIdentifier is read.
                var sourceToOldPortMap = new System.Collections.Generic.List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                /* <#0> Analog Input */ sourceToOldPortMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = (methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5)))).TerminalIdentifier;
                /* <#1> Analog Input */ sourceToOldPortMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = (methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5)))).TerminalIdentifier;
                /* <#2> Analog Output */ sourceToOldPortMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = (methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15)))).TerminalIdentifier;
                /* <#3> Analog Output */ sourceToOldPortMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = (methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15)))).TerminalIdentifier;
                /* <#4> Channel indices */ sourceToOldPortMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = (methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25)))).TerminalIdentifier;
                /* <#5> DeltaTime (s) */ sourceToOldPortMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = (methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35)))).TerminalIdentifier;

                // Registers the six-entry map for the old node; the null slots are passed along
                // unchanged inside the list.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, MethodCall, new PersistedNameTerminalMapper(sourceToOldPortMap));
            }
        }
        /// <summary>
        /// Resolution for the 1126 setup node. Its slot layout is identical to the 1141 and 1142
        /// classes; only the .gvi target differs.
        /// </summary>
        internal class SetupSCXI1126CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Initializes a new instance of the SetupSCXI1126CalibrationNodeConverterMethodCallResolution class.
            /// </summary>
            /// <param name="context">Context for the transform.</param>
            /// <param name="oldNode">Old NI-DAQmx DAQ plugin node to the transform.</param>
            public SetupSCXI1126CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <inheritdoc/>
            protected override MethodCall CreateMethodCall()
            {
                // Creates the replacement call node in the virtual instrument being converted.
                var newNode = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Points the call at the 1126 calibration .gvi by qualified name.
                newNode.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Setup SCXI 1126 Calibration.gvi");
                return newNode;
            }

            /// <summary>
            /// Configures the method call.
            /// </summary>
            public override async System.Threading.Tasks.Task ConfigureMethodCallAsync()
            {
                // Reads the node built by CreateMethodCall; its terminals must already be present
                // for the lookups.
                MethodCall methodCall = MethodCall;

                // Fills slots for two analog inputs, two analog outputs, board ID and calibration
                // status. The outputs take hotspots (50,15) and (0,15) into the slots for (50,45)
                // and (0,45), and board ID and status move up from hotspots (0,25) and (0,35) into
                // slots (0,15) and (0,25). Slot (0,35) stays null.
                var sourceToOldPortMap = new System.Collections.Generic.List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                /* <#0> Analog Input */ sourceToOldPortMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = (methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5)))).TerminalIdentifier;
                /* <#1> Analog Input */ sourceToOldPortMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = (methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5)))).TerminalIdentifier;
                /* <#2> Analog Output */ sourceToOldPortMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = (methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15)))).TerminalIdentifier;
                /* <#3> Analog Output */ sourceToOldPortMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = (methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15)))).TerminalIdentifier;
                /* <#4> Board ID */ sourceToOldPortMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = (methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25)))).TerminalIdentifier;
                /* <#5> Cal status */ sourceToOldPortMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = (methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35)))).TerminalIdentifier;

                // Registers the map linking the old node's terminals to the new call.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, MethodCall, new PersistedNameTerminalMapper(sourceToOldPortMap));
            }
        }
        /// <summary>
        /// Resolution for the 1141 setup node, with the same six-slot layout as 1126 and 1142.
        /// </summary>
        internal class SetupSCXI1141CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Initializes a new instance of the SetupSCXI1141CalibrationNodeConverterMethodCallResolution class.
            /// </summary>
            /// <param name="context">Context for the transform.</param>
            /// <param name="oldNode">Old NI-DAQmx DAQ plugin node to the transform.</param>
            public SetupSCXI1141CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <inheritdoc/>
            protected override MethodCall CreateMethodCall()
            {
                // Creates the call node inside the context's virtual instrument.
                var newNode = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The target name must name the 1141 calibration .gvi exactly, since it alone
                // distinguishes this node from its siblings.
                newNode.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Setup SCXI 1141 Calibration.gvi");
                return newNode;
            }

            /// <summary>
            /// Configures the method call.
            /// </summary>
            public override async System.Threading.Tasks.Task ConfigureMethodCallAsync()
            {
                // Local reference used by the terminal lookups; it must not be null.
                MethodCall methodCall = MethodCall;

                // Same slot assignments as the 1126 map: the outputs come from hotspots (0,15) and
                // (50,15), board ID from (0,25) and status from (0,35), and slot (0,35) is left
                // null.
                var sourceToOldPortMap = new System.Collections.Generic.List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                /* <#0> Analog Input */ sourceToOldPortMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = (methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5)))).TerminalIdentifier;
                /* <#1> Analog Input */ sourceToOldPortMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = (methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5)))).TerminalIdentifier;
                /* <#2> Analog Output */ sourceToOldPortMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = (methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15)))).TerminalIdentifier;
                /* <#3> Analog Output */ sourceToOldPortMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = (methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15)))).TerminalIdentifier;
                /* <#4> Board ID */ sourceToOldPortMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = (methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25)))).TerminalIdentifier;
                /* <#5> Cal status */ sourceToOldPortMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = (methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35)))).TerminalIdentifier;

                // Hands the slot list to the terminal mapping for this old node.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, MethodCall, new PersistedNameTerminalMapper(sourceToOldPortMap));
            }
        }
        /// <summary>
        /// Resolution for the 1142 setup node, sharing the 1126 and 1141 slot layout.
        /// </summary>
        internal class SetupSCXI1142CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Initializes a new instance of the SetupSCXI1142CalibrationNodeConverterMethodCallResolution class.
            /// </summary>
            /// <param name="context">Context for the transform.</param>
            /// <param name="oldNode">Old NI-DAQmx DAQ plugin node to the transform.</param>
            public SetupSCXI1142CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <inheritdoc/>
            protected override MethodCall CreateMethodCall()
            {
                // Creates the call node in the virtual instrument being converted.
                var newNode = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Selects the 1142 calibration .gvi as the call target.
                newNode.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Setup SCXI 1142 Calibration.gvi");
                // Returns the created node.
                return newNode;
            }

            /// <summary>
            /// Configures the method call.
            /// </summary>
            public override async System.Threading.Tasks.Task ConfigureMethodCallAsync()
            {
                // Reads the created node; a null MethodCall would fail on the first Terminals
                // lookup.
                MethodCall methodCall = MethodCall;

                // Same six-slot map as 1126 and 1141. If two points ever gave the same index, the
                // later assignment would overwrite the earlier one.
                var sourceToOldPortMap = new System.Collections.Generic.List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                /* <#0> Analog Input */ sourceToOldPortMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = (methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5)))).TerminalIdentifier;
                /* <#1> Analog Input */ sourceToOldPortMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = (methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5)))).TerminalIdentifier;
                /* <#2> Analog Output */ sourceToOldPortMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = (methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15)))).TerminalIdentifier;
                /* <#3> Analog Output */ sourceToOldPortMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = (methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15)))).TerminalIdentifier;
                /* <#4> Board ID */ sourceToOldPortMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = (methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25)))).TerminalIdentifier;
                /* <#5> Cal status */ sourceToOldPortMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = (methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35)))).TerminalIdentifier;

                // Registers the finished map for the old 1142 node.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, MethodCall, new PersistedNameTerminalMapper(sourceToOldPortMap));
            }
        }
        internal partial class SetupSCXI1143CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Initializes a new instance of the SetupSCXI1143CalibrationNodeConverterMethodCallResolution class.
            /// </summary>
            /// <param name="context">Context for the transform.</param>
            /// <param name="oldNode">Old NI-DAQmx DAQ plugin node to the transform.</param>
            public SetupSCXI1143CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <inheritdoc/>
            protected override MethodCall CreateMethodCall()
            {
                // Creates the 1143 replacement node in the context's virtual instrument.
                var newNode = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Points the call at the 1143 calibration .gvi; the name must match the target
                // file exactly.
                newNode.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Setup SCXI 1143 Calibration.gvi");
                // Returns the node, which becomes the MethodCall that terminal configuration
                // reads.
                return newNode;
            }
        }
    }
}
