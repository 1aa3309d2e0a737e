/*
 * Converts several old DAQmx channel-creation instrument nodes into method calls on DAQmx .gvi
 * files, using nested resolution classes derived from DAQmxMethodCallResolution. CreateMethodCall
 * builds a MocCommonMethodCall on the virtual instrument and points its Target at a named .gvi.
 * ConfigureMethodCallAsync then links the old node to the new call's terminals. It fills a list of
 * terminal identifiers, where each slot index comes from DAQmxConversionHelpers.GetTerminalIndex
 * on one hotspot and the value is the identifier of the new call's terminal at a hotspot that may
 * differ. Pairs of indices that share one new cluster terminal go through
 * WireTogetherMergedClusterAsync instead, and the finished list is registered through a
 * PersistedNameTerminalMapper for InstrumentUse and the new call.
 */
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Core;
using NationalInstruments.SourceModel;
using NationalInstruments.VI;
using NationalInstruments.MocCommon;
using NationalInstruments.MocCommon.SourceModel;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;

namespace NationalInstruments.DAQmx.Conversion
{
    /// <summary>
    /// Converts old DAQmx instruments to new DAQmx for LabVIEW instruments.
    /// </summary>
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {

        // Note: These internal are used because they are used to convert some saved-in-a-view old
        // instruments.  As no documentation ever existed for these nodes, the Conversion Wizard needs
        // to support them in order to successfully convert files that use them.

        internal partial class CreateChannelAIForceIEPESensorNodeConverterMethodCallResolution
            : DAQmxMethodCallResolution
        {

            /// <summary>
            /// The slot key and the looked-up hotspot often differ. For example, the slot for (0,
            /// 45) receives the new terminal at (0, 15), and the slots for (0, 15), (0, 25) and (0,
            /// 35) receive the terminals at (0, 25), (0, 35) and (0, 45). The left column therefore
            /// shifts by one place, with the bottom slot taking the top terminal.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;

                // The list starts as DAQmxTerminalCount null entries, so any index from
                // GetTerminalIndex can be assigned directly. Slots that are never set stay null
                // when the list reaches the mapper.
                List<string> persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                // Each lookup needs the new call to have a terminal at exactly that hotspot,
                // because TerminalIdentifier is read straight off the FirstOrDefault result. The
                // (0, 5) and (50, 5) terminals keep the same position.
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;

                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;

                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;

                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;

                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;

                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;

                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;

                // The indices for (15, 0) and (25, 0) are handed to the merge together with the
                // new terminal at (15, 0), so neither index gets a slot in the persisted list.
                var mergedCluster = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0)));
                var innerTerminalIndices = new List<int> { DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0)), DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 0)) };
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, innerTerminalIndices, InstrumentUse, mergedCluster);

                // The slot for (35, 0) takes the new terminal at (25, 0), the position beside the
                // merged terminal at (15, 0).
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35, 0))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 0))).TerminalIdentifier;

                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 50))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 50))).TerminalIdentifier;

                // The bottom pair (25, 50) and (35, 50) is merged into the new terminal at (25,
                // 50).
                var mergedCluster1 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 50)));
                var innerTerminalIndices1 = new List<int> { DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 50)), DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35, 50)) };
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, innerTerminalIndices1, InstrumentUse, mergedCluster1);

                // The right-edge pair (50, 15) and (50, 25) is merged into the new bottom terminal
                // at (35, 50), so these inputs end up on a different edge of the new node.
                var mergedCluster2 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(35, 50)));
                var innerTerminalIndices2 = new List<int> { DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15)), DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 25)) };
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, innerTerminalIndices2, InstrumentUse, mergedCluster2);

                // This runs only after every merge has been awaited. The list it passes holds null
                // at each index that went to a merge, and at any index no step set.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }

        /// <summary>
        /// This resolution shares the first seven slot assignments and the top merge with the force
        /// IEPE mapping. It differs in that (50, 15) and (50, 25) get their own slots instead of
        /// being merged, and it has no bottom merges.
        /// </summary>
        internal class CreateChannelAIFrequencyVoltageNodeConverterMethodCallResolution
            : DAQmxMethodCallResolution
        {

            public CreateChannelAIFrequencyVoltageNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Builds the new node on Context.VirtualInstrument, with its target resolved from the
            /// .gvi file name by GVIMethodCallTargetCreator.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Create Channel (AI-Frequency-Voltage).gvi");
                return methodCall;
            }

            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;

                // The list is sized to DAQmxTerminalCount and null-filled, so unset indices stay
                // null.
                List<string> persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // These seven slots use the same hotspot pairs as the force IEPE conversion: the
                // corners (0, 5) and (50, 5) stay put, the bottom slots take the row-15 terminals,
                // and the left slots shift by one.
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;

                // The top pair (15, 0) and (25, 0) is merged into the new terminal at (15, 0),
                // leaving both indices null in the list.
                var mergedCluster = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0)));
                var innerTerminalIndices = new List<int> { DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0)), DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 0)) };
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, innerTerminalIndices, InstrumentUse, mergedCluster);

                // Here the right-edge slots (50, 15) and (50, 25) are filled by the new top
                // terminals at (25, 0) and (35, 0), where the force IEPE conversion merged them
                // into one bottom terminal.
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 0))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 25))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(35, 0))).TerminalIdentifier;
                // The bottom slot (15, 50) keeps its position, and no bottom merge follows in this
                // conversion.
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 50))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 50))).TerminalIdentifier;
                // Registered last, after the awaited merge, so every slot assignment above is in
                // the list it receives.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }

        /// <summary>
        /// This resolution uses the same seven slot assignments and top merge as the
        /// frequency-voltage mapping, then adds one bottom merge. Nothing in it maps to (35, 0),
        /// (50, 15) or (50, 25), so those slots stay null.
        /// </summary>
        internal class CreateChannelAIPositionEddyCurrentProxProbeNodeConverterMethodCallResolution
            : DAQmxMethodCallResolution
        {

            public CreateChannelAIPositionEddyCurrentProxProbeNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Follows the same creation pattern as the other resolutions, differing only in the
            /// .gvi file name.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Create Channel (AI-Position-EddyCurrentProxProbe).gvi");
                return methodCall;
            }

            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;

                // Null-filled to DAQmxTerminalCount, so only the slots set below carry
                // identifiers.
                List<string> persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // Every hotspot looked up here must exist on the new call, since
                // TerminalIdentifier is read from FirstOrDefault without a check.
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;

                // The indices for (15, 0) and (25, 0) share the new terminal at (15, 0) through
                // the merge, rather than taking slots.
                var mergedCluster = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0)));
                var innerTerminalIndices = new List<int> { DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0)), DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 0)) };
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, innerTerminalIndices, InstrumentUse, mergedCluster);

                // The bottom slot (15, 50) maps to the new terminal at the same position.
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 50))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 50))).TerminalIdentifier;

                // The bottom pair (25, 50) and (35, 50) is merged into the new terminal at (25,
                // 50), the same bottom merge used by the force IEPE conversion.
                var mergedCluster1 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 50)));
                var innerTerminalIndices1 = new List<int> { DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 50)), DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35, 50)) };
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, innerTerminalIndices1, InstrumentUse, mergedCluster1);
                // Registered only after both merges are awaited, so the mapper is built from the
                // completed list.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }

        internal partial class CreateChannelAIPositionLVDTNodeConverterMethodCallResolution
            : DAQmxMethodCallResolution
        {

            public CreateChannelAIPositionLVDTNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Builds the LVDT call on Context.VirtualInstrument and targets it by .gvi file name,
            /// the same way as the other resolutions.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Create Channel (AI-Position-LVDT).gvi");
                return methodCall;
            }
        }
    }
}
