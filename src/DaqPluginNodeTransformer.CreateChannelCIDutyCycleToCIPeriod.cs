using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.SourceModel;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Core;
using NationalInstruments.MocCommon.SourceModel;
using System.ComponentModel.Composition;
using NationalInstruments.DAQmx.Conversion;
namespace NationalInstruments.DAQmx.Conversion
{
    /// <summary>
    /// Contains transforms for any DAQmxV2 node where the QD has a refnum instrument use and the
    /// labview node has a block diagram representation. These void input/void output QD nodes are
    /// pretty simple to handle because the user documentation is usually a complete mapping from
    /// block diagram to QD, that is, the user documentation completely documents the conversion.
    /// </summary>
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        internal partial class CreateChannelCIDutyCycleNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Maps the duty-cycle node's terminals onto the new call's indices and joins the task
            /// cluster. The slot order follows the same pattern as the frequency converter.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall methodNode = this.MethodCall;

                // Create ordered list of terminal identifiers
                List<string> persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                // Map old BD terminals to new BD terminals using persisted label mapping

                // DAQmx Create Virtual Channels.gvi (Pin 0)  <->--->  Channels
                string terminalIdentifier0_5 = methodNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                // Each lookup uses FirstOrDefault and then reads TerminalIdentifier straight away.
                // If the node has no terminal at that hotspot, the lookup gives null and this
                // throws instead of leaving the slot empty.
                persistedTerminalMapping[(DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5)))] = terminalIdentifier0_5;

                // DAQmx Create Virtual Channels.gvi (Pin 1)  <--->  channel name
                string terminalIdentifier50_5 = methodNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                persistedTerminalMapping[(DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5)))] = terminalIdentifier50_5;

                // DAQmx Create Virtual Channels.gvi (Pin 2)  <->--->  min value
                string terminalIdentifier0_15 = methodNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // Old (0, 15) goes to new index (0, 45), and (0, 25) and (0, 35) each move up one
                // row. This mirrors the frequency converter's left-column shift.
                persistedTerminalMapping[(DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45)))] = terminalIdentifier0_15;

                // DAQmx Create Virtual Channels.gvi (Pin 3)  <->--->  max value
                string terminalIdentifier50_15 = methodNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                persistedTerminalMapping[(DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45)))] = terminalIdentifier50_15;

                // DAQmx Create Virtual Channels.gvi (Pin 4)  <->--->  units
                string terminalIdentifier0_25 = methodNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                persistedTerminalMapping[(DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15)))] = terminalIdentifier0_25;

                // DAQmx Create Virtual Channels.gvi (Pin 5)  <->--->  custom scale
                string terminalIdentifier0_35 = methodNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                persistedTerminalMapping[(DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25)))] = terminalIdentifier0_35;

                // Get wireable once, use it for both wire tunnels
                WireableTerminal taskInNode = methodNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0)));
                List<int> tunnelIndices = new List<int> { DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0)), DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 0)) };
                // Here the merged task cluster uses new indices (15, 0) and (25, 0). The error-in
                // terminal then goes from old (35, 0) to new (25, 50), so neither tunnel index
                // receives a persisted entry.
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, tunnelIndices, InstrumentUse, taskInNode);

                // DAQmx Create Virtual Channels.gvi (Pin 8)  <--->  error in (no error)
                string terminalIdentifier35_0 = methodNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(35, 0))).TerminalIdentifier;
                persistedTerminalMapping[(DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 50)))] = terminalIdentifier35_0;

                // DAQmx Create Virtual Channels.gvi (Pin 9)  <--->  error in
                string terminalIdentifier15_50 = methodNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 50))).TerminalIdentifier;
                persistedTerminalMapping[(DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 50)))] = terminalIdentifier15_50;


                // Slots with no assignment, such as indices for pins 6 and 7, stay null in the
                // list passed to the mapper.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodNode, new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }

        /// <summary>
        /// Converts an old counter-input frequency node into a call to the CI-Frequency gvi. It is
        /// created with the context and the old instrument use that the base resolution keeps.
        /// </summary>
        internal class CreateChannelCIFrequencyNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public CreateChannelCIFrequencyNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates an empty method call that points at the named gvi. Its terminals only exist
            /// after this, which is why ConfigureMethodCallAsync reads them from MethodCall.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Create Channel (CI-Frequency).gvi");

                return methodCall;
            }

            /// <summary>
            /// Builds a table of 16 slots, one per terminal index of the new call, each holding the
            /// old node's terminal identifier that should connect there. Slots nobody assigns stay
            /// null. Positions are not copied one to one: several old hotspots land on a different
            /// new index, so the table cannot be filled by looping over matching points.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall methodNode = this.MethodCall;

                // Create ordered list of terminal identifiers
                List<string> persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                // Map old BD terminals to new BD terminals using persisted label mapping

                // DAQmx Create Channel (CI-Frequency).gvi (Pin 0)  <->--->  Channels
                string terminalIdentifier0_5 = methodNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                persistedTerminalMapping[(DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5)))] = terminalIdentifier0_5;

                // DAQmx Create Channel (CI-Frequency).gvi (Pin 1)  <--->  channel name
                string terminalIdentifier50_5 = methodNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                persistedTerminalMapping[(DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5)))] = terminalIdentifier50_5;

                // DAQmx Create Channel (CI-Frequency).gvi (Pin 2)  <--->  PFI Physical Channel for a Frequency input
                string terminalIdentifier0_15 = methodNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // The old hotspot (0, 15) goes to the index of new point (0, 45), and the other
                // left-side inputs shift up one row. Keep each pair together when editing, because
                // two old pins sent to the same index would leave the later one as the only entry.
                persistedTerminalMapping[(DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45)))] = terminalIdentifier0_15;

                // DAQmx Create Channel (CI-Frequency).gvi (Pin 3)  <--->  Scaling Source
                string terminalIdentifier50_15 = methodNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                persistedTerminalMapping[(DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45)))] = terminalIdentifier50_15;

                // DAQmx Create Channel (CI-Frequency).gvi (Pin 4)  <--->  minimum value
                string terminalIdentifier0_25 = methodNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                persistedTerminalMapping[(DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15)))] = terminalIdentifier0_25;

                // DAQmx Create Channel (CI-Frequency).gvi (Pin 5)  <--->  maximum value
                string terminalIdentifier0_35 = methodNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                persistedTerminalMapping[(DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25)))] = terminalIdentifier0_35;

                // DAQmx Create Channel (CI-Frequency).gvi (Pin 6)  <--->  unit
                string terminalIdentifier0_45 = methodNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;
                persistedTerminalMapping[(DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35)))] = terminalIdentifier0_45;

                // Get wireable once, use it for both wire tunnels
                WireableTerminal taskInNode = methodNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0)));
                List<int> tunnelIndices = new List<int> { DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0)), DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 0)) };
                // This is awaited before the error pins are entered in the table. The task
                // terminal at (15, 0) is joined to the tunnels at new indices (15, 0) and (25, 0)
                // as one merged cluster, so those two indices are kept out of the persisted table.
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, tunnelIndices, InstrumentUse, taskInNode);

                // DAQmx Create Channel (CI-Frequency).gvi (Pin 8)  <--->  error in (no error)
                string terminalIdentifier25_0 = methodNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 0))).TerminalIdentifier;
                // Old (25, 0) maps to new (35, 0) and old (35, 0) maps to new (25, 50). The error
                // terminals take different positions on the new icon, so the coordinates on the
                // two sides of each line are meant to differ.
                persistedTerminalMapping[(DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35, 0)))] = terminalIdentifier25_0;

                // DAQmx Create Channel (CI-Frequency).gvi (Pin 9)  <--->  error in
                string terminalIdentifier35_0 = methodNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(35, 0))).TerminalIdentifier;
                persistedTerminalMapping[(DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 50)))] = terminalIdentifier35_0;

                // DAQmx Create Channel (CI-Frequency).gvi (Pin 10)  <--->  error out
                string terminalIdentifier15_50 = methodNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 50))).TerminalIdentifier;
                persistedTerminalMapping[(DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 50)))] = terminalIdentifier15_50;

                // DAQmx Create Channel (CI-Frequency).gvi (Pin 11)  <--->  channel
                string terminalIdentifier25_50 = methodNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 50))).TerminalIdentifier;
                persistedTerminalMapping[(DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35, 50)))] = terminalIdentifier25_50;

                // DAQmx Create Channel (CI-Frequency).gvi (Pin 12)  <--->  Units Mode Setter Input
                string terminalIdentifier35_50 = methodNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(35, 50))).TerminalIdentifier;
                // Old (35, 50) is sent to new (50, 15), the slot left free when old (50, 15) moved
                // to (50, 45). Every new index in this method is targeted once, so no entry
                // overwrites another.
                persistedTerminalMapping[(DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15)))] = terminalIdentifier35_50;


                // This runs only after the whole table is filled. The mapper reads the list when
                // it is created, so any entry added after this line would never be mapped.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodNode, new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }

        internal class CreateChannelCIGPSTimestampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public CreateChannelCIGPSTimestampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Create Channel (CI-GPS Timestamp).gvi");

                return methodCall;
            }

            /// <summary>
            /// Maps the GPS timestamp node with a merged task cluster. The pin at (15, 0) is
            /// wired as a tunnel instead of being stored in the table directly.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall methodNode = this.MethodCall;

                // Create ordered list of terminal identifiers
                List<string> persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                // Map old BD terminals to new BD terminals using persisted label mapping

                // DAQmx Create Channel (CI-GPS Timestamp).gvi (Pin 0)  <->--->  Channels
                string terminalIdentifier0_5 = methodNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                persistedTerminalMapping[(DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5)))] = terminalIdentifier0_5;

                // DAQmx Create Channel (CI-GPS Timestamp).gvi (Pin 1)  <--->  channel name
                string terminalIdentifier50_5 = methodNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                persistedTerminalMapping[(DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5)))] = terminalIdentifier50_5;

                // DAQmx Create Channel (CI-GPS Timestamp).gvi (Pin 2)  <--->  PFI Physical Channel
                string terminalIdentifier0_15 = methodNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                persistedTerminalMapping[(DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45)))] = terminalIdentifier0_15;

                // DAQmx Create Channel (CI-GPS Timestamp).gvi (Pin 3)  <--->  Scaling Source
                string terminalIdentifier50_15 = methodNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                persistedTerminalMapping[(DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45)))] = terminalIdentifier50_15;

                // DAQmx Create Channel (CI-GPS Timestamp).gvi (Pin 4)  <--->  minimum value
                string terminalIdentifier0_25 = methodNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                persistedTerminalMapping[(DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15)))] = terminalIdentifier0_25;

                // DAQmx Create Channel (CI-GPS Timestamp).gvi (Pin 5)  <--->  maximum value
                string terminalIdentifier0_35 = methodNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                persistedTerminalMapping[(DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25)))] = terminalIdentifier0_35;

                // DAQmx Create Channel (CI-GPS Timestamp).gvi (Pin 6)  <--->  unit
                string terminalIdentifier0_45 = methodNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;
                persistedTerminalMapping[(DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35)))] = terminalIdentifier0_45;

                // Get wireable once, use it for both wire tunnels
                WireableTerminal taskInNode = methodNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0)));
                List<int> tunnelIndices = new List<int> { DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0)), DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 0)) };
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, tunnelIndices, InstrumentUse, taskInNode);

                // DAQmx Create Channel (CI-GPS Timestamp).gvi (Pin 8)  <--->  error in (no error)
                string terminalIdentifier25_0 = methodNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 0))).TerminalIdentifier;
                persistedTerminalMapping[(DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35, 0)))] = terminalIdentifier25_0;

                // DAQmx Create Channel (CI-GPS Timestamp).gvi (Pin 9)  <--->  error in
                string terminalIdentifier15_50 = methodNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 50))).TerminalIdentifier;
                persistedTerminalMapping[(DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 50)))] = terminalIdentifier15_50;

                // Left-side inputs use the same one-row shift as the frequency converter. Only
                // nine of the 16 slots are filled here, and the rest stay null.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodNode, new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }

        internal partial class CreateChannelCIPeriodNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public CreateChannelCIPeriodNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Only creation is defined here, and the target names the CI-Period gvi. Terminal
            /// mapping for this node is not part of this class body.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Create Channel (CI-Period).gvi");

                return methodCall;
            }
        }
    }
}
