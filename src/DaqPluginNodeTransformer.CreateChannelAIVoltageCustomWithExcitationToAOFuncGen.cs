/*
 * Replaces old DAQmx channel-creation nodes with method calls to named .gvi subVIs, with one
 * resolution class per channel variant. Each class builds a MocCommonMethodCall whose target is a
 * qualified .gvi name, then in ConfigureMethodCallAsync pairs terminals of the new node, found by
 * hotspot, with the slots of the old node's connector positions. Some pairs of old inputs are
 * instead merged onto one new cluster terminal through WireTogetherMergedClusterAsync. The
 * assembled name list is then registered for the old InstrumentUse through
 * Context.TerminalMapping. The resolutions share Context, InstrumentUse and MethodCall, and each
 * awaits its merges before it registers the mapping.
 */
namespace NationalInstruments.DAQmx.Conversion
{
    #region Using Directives

    using NationalInstruments.Conversion.Classic.Converters;
    using NationalInstruments.Conversion.Classic.Heap;
    using NationalInstruments.Core;
    using NationalInstruments.MocCommon.SourceModel;
    using NationalInstruments.SourceModel;
    using NationalInstruments.Conversion.Classic;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Linq;
    using System.Threading.Tasks;
    #endregion

    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
       internal partial class CreateChannelAIVoltageCustomWithExcitationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Builds the old-to-new terminal map for the custom-voltage-with-excitation node.
            /// Besides the remapped left edge, two pairs of old inputs are merged: top (15,0) with
            /// (25,0), and bottom (25,50) with right (50,35). Each lookup dereferences
            /// TerminalIdentifier directly, so a terminal must exist at every hotspot used on the
            /// new node.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall methodCallElement = MethodCall;
                
                // Sixteen slots, indexed by GetTerminalIndex of an old connector position and
                // holding the new terminal's identifier. Any slot not assigned below stays null,
                // including the slots of old inputs that are merged into a cluster.
                List<string> persistedTerminalMapping = new List<string> { null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null };
                string terminalName = null;
                // The two corner terminals at (0,5) and (50,5) keep their positions, so old and
                // new slots match.
                terminalName = methodCallElement.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalName;
                terminalName = methodCallElement.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalName;
                // The left edge is rotated rather than copied: new (0,15) fills old (0,45), new
                // (0,25) fills old (0,15), new (0,35) fills old (0,25) and new (0,45) fills old
                // (0,35). Old left inputs at 15, 25 and 35 therefore move down one step, and old
                // 45 moves to the top. The same rotation holds on the right edge for (50,15) and
                // (50,45).
                terminalName = methodCallElement.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalName;
                terminalName = methodCallElement.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalName;
                terminalName = methodCallElement.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = terminalName;
                terminalName = methodCallElement.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminalName;
                terminalName = methodCallElement.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = terminalName;
                // Unlike the name lookups, the merge target is kept as the terminal object rather
                // than its identifier.
                var mergedClusterTerminal = methodCallElement.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0)));
                // Old top-edge inputs at (15,0) and (25,0) are combined into the single terminal
                // mergedClusterTerminal. Changing this list changes which old wires end up bundled together.
                List<int> terminalIndexes1 = new List<int>()
                {
                    DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0)), 
                    DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 0))
                };
                // The old (15,0) and (25,0) slots are never written into persistedTerminalMapping,
                // so their wires are carried only by this call.
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, terminalIndexes1, InstrumentUse, mergedClusterTerminal);
                // Once (25,0) has been freed by the merge, the new terminal there takes over the
                // old (35,0) input.
                terminalName = methodCallElement.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 0))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35, 0))] = terminalName;
                // The new top (35,0) takes the old bottom (35,50), while (15,50) keeps its
                // position.
                terminalName = methodCallElement.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(35, 0))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35, 50))] = terminalName;
                terminalName = methodCallElement.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 50))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 50))] = terminalName;
                // The new bottom (25,50) takes the old right-edge (50,15).
                terminalName = methodCallElement.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 50))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = terminalName;
                // The second merge target sits at new (35,50), and the old (35,50) input was
                // already sent to new (35,0) above.
                var ml2 = methodCallElement.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(35, 50)));
                // This mixes a bottom-edge and a right-edge old position, so the two merged inputs
                // do not need to be next to each other on the old connector.
                List<int> terminalIndexes2 = new List<int>()
                {
                    DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 50)), 
                    DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 35))
                };
                // Awaited before the mapping is registered, like the first merge, so both cluster
                // wirings happen before CreateTerminalMappingForNode is called.
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, terminalIndexes2, InstrumentUse, ml2);

                // Registers the list for the old node against the new method call. The mapper
                // receives the list with its null slots for unmapped or merged old positions.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCallElement, new PersistedNameTerminalMapper(persistedTerminalMapping));
                
            }
        }
      
        /// <summary>
        /// Converts the RMS voltage channel node. It uses the same left-edge rotation and top merge
        /// as the excitation variant, without the second merge or the bottom and right remapping.
        /// </summary>
        internal class CreateChannelAIVoltageRMSNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public CreateChannelAIVoltageRMSNodeConverterMethodCallResolution (BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }
            
            /// <summary>
            /// Creates the replacement node on the context's virtual instrument and sets only its
            /// target .gvi. Terminal wiring and mapping are left to ConfigureMethodCallAsync.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCallElement = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();

                methodCallElement.Target = GVIMethodCallTargetCreator.CreateQualifiedName(@"DAQmx Create Channel (AI-Voltage-RMS).gvi");
                return methodCallElement;
            }
           /// <summary>
           /// Slots set: corners (0,5) and (50,5) unchanged, the rotated left and right edges, the
           /// merged old top (15,0)/(25,0), new (25,0) to old (35,0), and (15,50) unchanged.
           /// </summary>
           public override async Task ConfigureMethodCallAsync()
            {
                MethodCall methodCallElement = MethodCall;

                // Sixteen slots keyed by old connector index. Old (15,0) and (25,0) stay null here
                // because they are handled by the merge.
                List<string> persistedTerminalMapping = new List<string> { null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null };
                string terminalName = null;
                terminalName = methodCallElement.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalName;
                terminalName = methodCallElement.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalName;
                terminalName = methodCallElement.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalName;
                terminalName = methodCallElement.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalName;
                terminalName = methodCallElement.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = terminalName;
                terminalName = methodCallElement.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminalName;
                terminalName = methodCallElement.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = terminalName;
                // Looked up before the merge call, so the merge receives the new cluster terminal
                // at (15,0).
                var mergedClusterTerminal = methodCallElement.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0)));
                List<int> terminalIndexes1 = new List<int>()
                {
                    DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0)), 
                    DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 0))
                };
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, terminalIndexes1, InstrumentUse, mergedClusterTerminal);
                // The top shift matches the excitation variant: after the merge frees new (25,0),
                // it receives the old (35,0) input.
                terminalName = methodCallElement.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 0))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35, 0))] = terminalName;
                // (15,50) is the last input mapped for this variant. No other old bottom or right
                // positions are carried over.
                terminalName = methodCallElement.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 50))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 50))] = terminalName;

                // Registration follows the awaited merge, so the mapping is created only after the
                // cluster wiring has finished.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCallElement, new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }
      
        /// <summary>
        /// Converts the basic AO current channel node. Its map is the smallest of the three:
        /// unchanged corners, rotated left and right edges, the top merge and an unchanged (15,50),
        /// with no remap of old (35,0).
        /// </summary>
        internal class CreateChannelAOCurrentBasicNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public CreateChannelAOCurrentBasicNodeConverterMethodCallResolution (BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }
             
            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCallElement = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();

                methodCallElement.Target = GVIMethodCallTargetCreator.CreateQualifiedName(@"DAQmx Create Channel (AO-Current-Basic).gvi");
                return methodCallElement;
            }

           /// <summary>
           /// As in the RMS variant, except new (25,0) is not assigned, so the old (35,0) slot
           /// stays null along with the merged old (15,0) and (25,0) slots.
           /// </summary>
           public override async Task ConfigureMethodCallAsync()
            {
                MethodCall methodCallElement = MethodCall;

                List<string> persistedTerminalMapping = new List<string> { null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null };
                string terminalName = null;
                terminalName = methodCallElement.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalName;
                terminalName = methodCallElement.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalName;
                terminalName = methodCallElement.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalName;
                terminalName = methodCallElement.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalName;
                terminalName = methodCallElement.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = terminalName;
                terminalName = methodCallElement.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminalName;
                terminalName = methodCallElement.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = terminalName;
                var mergedClusterTerminal = methodCallElement.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0)));
                List<int> terminalIndexes1 = new List<int>()
                {
                    DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0)), 
                    DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 0))
                };
                // Merges the old top inputs (15,0) and (25,0) onto the cluster terminal at new
                // (15,0), found just above.
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, terminalIndexes1, InstrumentUse, mergedClusterTerminal);
                // (15,50) keeps its position. It is the only bottom-edge input carried into the
                // list for this variant.
                terminalName = methodCallElement.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 50))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 50))] = terminalName;

                // The list reaching the mapper here has three top-edge slots that are null: old
                // (15,0), (25,0) and (35,0).
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCallElement, new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }

        internal partial class CreateChannelAOFuncGenNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Passes the conversion context and old node to DAQmxMethodCallResolution with no
            /// extra setup.
            /// </summary>
            public CreateChannelAOFuncGenNodeConverterMethodCallResolution (BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }
            
            /// <summary>
            /// Builds the function-generator replacement node the same way as the other variants,
            /// differing only in the .gvi name given to CreateQualifiedName.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCallElement = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();

                methodCallElement.Target = GVIMethodCallTargetCreator.CreateQualifiedName(@"DAQmx Create Channel (AO-FuncGen).gvi");
                return methodCallElement;
            }
        }
    }
}
