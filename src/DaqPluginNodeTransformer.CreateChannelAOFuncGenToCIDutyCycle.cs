/*
 * Converts classic DAQmx Create Channel nodes into calls to named .gvi subVIs and records how the
 * old node's terminals map onto the new call's terminals. In each resolution, CreateMethodCall
 * creates a MocCommonMethodCall in the context's virtual instrument and points it at a .gvi file
 * by name. ConfigureMethodCallAsync finds the new call's terminals by hotspot and writes each
 * terminal identifier into a slot chosen by GetTerminalIndex on another point. It then hands that
 * slot list to Context.TerminalMapping for the old InstrumentUse node. The voltage resolution also
 * joins two cluster slots through WireTogetherMergedClusterAsync before it registers the mapping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.Core;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.VI.SourceModel;

namespace NationalInstruments.DAQmx.Conversion
{
	public partial class DaqPluginNodeTransformer : StandardVITransform
	{
        internal partial class CreateChannelAOFuncGenNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Configures the method call associated with the DAQmx classic node.
            /// </summary>
            /// <returns></returns>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = this.MethodCall;
                // The list starts with DAQmxTerminalCount null entries so that indexed assignment
                // works; indexing an empty list would throw. Any slot that no line assigns stays
                // null in the mapping.
                List<string> persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // Each step reads the identifier of the new call's terminal at one hotspot and
                // stores it in the slot for a possibly different point. Task sits at (0,5) in
                // both, so its slot matches its own position.
                var task = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0,5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0,5))] = task;
                var deviceInput = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50,5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50,5))] = deviceInput;
                var channel = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0,15))).TerminalIdentifier;
                // Left-side terminals are shifted when stored. The terminal found at (0,15) goes
                // into the slot for (0,45), then (0,25) into (0,15), (0,35) into (0,25) and (0,45)
                // into (0,35).
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0,45))] = channel;
                var deviceOutput = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50,15))).TerminalIdentifier;
                // The right side follows the same pattern: the terminal at (50,15) fills the slot
                // for (50,45).
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50,45))] = deviceOutput;
                var function = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0,25))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0,15))] = function;
                var frequency = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0,35))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0,25))] = frequency;
                var amplitude = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0,45))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0,35))] = amplitude;
                var offset = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15,0))).TerminalIdentifier;
                // Top-row terminals at (15,0), (25,0) and (35,0) keep the same point for lookup
                // and slot.
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15,0))] = offset;
                var cycles = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25,0))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25,0))] = cycles;
                var sampsPerChan = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(35,0))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35,0))] = sampsPerChan;

                // The mapper wraps the finished list, so slot i names the new terminal that stands
                // for the old node's terminal at slot i. All slots must be filled before this
                // call.
                Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }

        /// <summary>
        /// Targets the AO voltage basic .gvi and, unlike the other resolutions, joins two top-row
        /// slots through the merged-cluster helper instead of naming each one.
        /// </summary>
        internal class CreateChannelAOVoltageBasicNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="CreateChannelAOVoltageBasicNodeConverterMethodCallResolution"/> class.
            /// </summary>
            /// <param name="context">The context.</param>
            /// <param name="oldNode">The old node.</param>
            public CreateChannelAOVoltageBasicNodeConverterMethodCallResolution(BasicObjectConversionContext context, NationalInstruments.Conversion.Classic.Heap.InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the correct method call for the nested VI.
            /// </summary>
            /// <returns>A <see cref="MethodCall"/>.</returns>
            protected override MethodCall CreateMethodCall()
            {
                // The node is created inside the context's virtual instrument, and its target is
                // set from the .gvi file name alone.
                MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Create Channel (AO-Voltage-Basic).gvi");
                return methodCall;
            }

            /// <summary>
            /// Configures the method call.
            /// </summary>
            /// <returns></returns>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                List<string> persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                var task = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = task;
                var deviceInput = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = deviceInput;
                var channel = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // The same left- and right-side shift as in the function-generation resolution
                // applies here: a hotspot lower by 30 fills the (0,45) and (50,45) slots.
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = channel;
                var deviceOutput = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = deviceOutput;
                var min = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                // Min, max and units fill the slots for (0,15), (0,25) and (0,35) from hotspots
                // (0,25), (0,35) and (0,45).
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = min;
                var max = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = max;
                var units = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = units;
                // The terminal object is kept here rather than its identifier because it is passed
                // to the cluster helper below.
                var channelsIn = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0))); //in/out

                // These are the slots for (15,0) and (25,0). No entry of the persisted list is set
                // for either of them; the helper handles both.
                List<int> outputIndexes = new List<int>
                {
                    DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0)), //in/out
                    DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 0)) //in/out
                };

                // This call is awaited before the remaining slots are filled and before the
                // mapping is registered on the last line.
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, outputIndexes, InstrumentUse, channelsIn);
                // The terminal at (25,0) on the new call is stored in the slot for (35,0), one
                // position to the right.
                var taskName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 0))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35, 0))] = taskName;
                // Error out is read from the bottom edge at (15,50), and it keeps the same point
                // for its slot.
                var errorOut = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 50))).TerminalIdentifier; //output
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 50))] = errorOut;

                // Registered only after the merged-cluster wiring above has completed.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }

        /// <summary>
        /// Targets the CI count edges .gvi and maps terminals by hotspot only, with no cluster
        /// helper.
        /// </summary>
        internal class CreateChannelCICountEdgesNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="CreateChannelCICountEdgesNodeConverterMethodCallResolution"/> class.
            /// </summary>
            /// <param name="context">The context.</param>
            /// <param name="oldNode">The old node.</param>
            public CreateChannelCICountEdgesNodeConverterMethodCallResolution(BasicObjectConversionContext context, NationalInstruments.Conversion.Classic.Heap.InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the correct method call for the nested VI.
            /// </summary>
            /// <returns>A <see cref="MethodCall"/>.</returns>
            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The target is a qualified name built from the .gvi file name, as in the other
                // resolutions.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Create Channel (CI-Count Edges).gvi");
                return methodCall;
            }

            /// <summary>
            /// Configures the method call associated with the DAQmx classic node.
            /// </summary>
            /// <returns></returns>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = this.MethodCall;
                List<string> persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                var task = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = task;
                var deviceInput = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = deviceInput;
                var channel = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // Channel, function, edge and initial count follow the same shift as above, from
                // hotspots (0,15) to (0,45) into the slots for (0,45), (0,15), (0,25) and (0,35).
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = channel;
                var deviceOutput = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = deviceOutput;
                var function = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = function;
                var edge = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = edge;
                var initialCount = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = initialCount;
                // Count direction, task in and task out are mapped to the same top-row points they
                // are read from.
                var countDirection = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] = countDirection;
                var taskIn = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 0))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 0))] = taskIn;
                var taskOut = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(35, 0))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35, 0))] = taskOut;

                // Every one of the eleven assigned slots is set before this call; the rest of the
                // list stays null.
                Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }

        internal partial class CreateChannelCIDutyCycleNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="CreateChannelCIDutyCycleNodeConverterMethodCallResolution"/> class.
            /// </summary>
            /// <param name="context">The context.</param>
            /// <param name="oldNode">The old node.</param>
            public CreateChannelCIDutyCycleNodeConverterMethodCallResolution(BasicObjectConversionContext context, NationalInstruments.Conversion.Classic.Heap.InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Builds the call node for the CI duty cycle .gvi and sets its target by file name.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Create Channel (CI-Duty Cycle).gvi");
                return methodCall;
            }
        }
	}
}
