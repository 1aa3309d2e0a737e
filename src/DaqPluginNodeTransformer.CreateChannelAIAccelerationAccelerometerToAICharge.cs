
/*
 * Converts deprecated DAQmx create-channel nodes into calls to newer .gvi subVIs while a VI is
 * converted. Each nested resolution creates a MocCommonMethodCall that targets a named .gvi. In
 * ConfigureMethodCallAsync it finds the new call's terminals by hotspot and stores their
 * identifiers in a list indexed by DAQmxConversionHelpers.GetTerminalIndex. When every entry is
 * set, it registers that list with Context.TerminalMapping as a PersistedNameTerminalMapper for
 * the old InstrumentUse. Pairs of positions that merge into one cluster go to
 * WireTogetherMergedClusterAsync instead of the list. The resolutions share only the conversion
 * Context, the old InstrumentUse and the MethodCall they read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using System.Collections.Immutable;

using NationalInstruments.VI;

using NationalInstruments.SourceModel;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Conversion.Classic.Converters;

using NationalInstruments.Core;


using NationalInstruments.MocCommon.SourceModel;



namespace NationalInstruments.DAQmx.Conversion
{
    /// <summary>
    /// Converter to convert Deprecated DAQmx nodes to latest nodes
    /// </summary>
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {               
        
        internal partial class CreateChannelAIAccelerationAccelerometerNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Builds the terminal mapping for the accelerometer variant. The acceleration-charge
            /// resolution below repeats the same steps but stops after two merges, and the bridge
            /// resolution stops after one merge.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var callNode = MethodCall;

                // The list is sized to DAQmxTerminalCount and starts filled with nulls, so each
                // GetTerminalIndex result can be assigned directly. Slots that are never written
                // below stay null when the mapper receives the list.
                List<string> persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                // FirstOrDefault returns null when no terminal sits at the hotspot, and reading
                // TerminalIdentifier then throws NullReferenceException. So the new call must
                // expose a terminal at every hotspot queried in this method.
                string terminalIdentifier = callNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0f, 5.0f))).TerminalIdentifier;
                // In the first two entries the lookup hotspot and the slot point are the same, (0,
                // 5) and (50, 5).
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0f, 5.0f))] = terminalIdentifier;
                
                terminalIdentifier = callNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50.0f, 5.0f))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50.0f, 5.0f))] = terminalIdentifier;
                
                // From here the lookup point and the slot point differ. The terminal at (0, 15)
                // goes to the slot for (0, 45). The later left-column lookups at 25, 35 and 45 go
                // to the slots for 15, 25 and 35, each one 10 units higher.
                terminalIdentifier = callNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0f, 15.0f))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0f, 45.0f))] = terminalIdentifier;
                
                // The right side follows the same pattern: the terminal at (50, 15) fills the slot
                // for (50, 45).
                terminalIdentifier = callNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50.0f, 15.0f))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50.0f, 45.0f))] = terminalIdentifier;
                
                terminalIdentifier = callNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0f, 25.0f))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0f, 15.0f))] = terminalIdentifier;
                
                terminalIdentifier = callNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0f, 35.0f))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0f, 25.0f))] = terminalIdentifier;
                
                terminalIdentifier = callNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0f, 45.0f))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0f, 35.0f))] = terminalIdentifier;
                
                // The slots for (15, 0) and (25, 0) are never written into the list. Instead, the
                // helper receives both indices, together with the old node and the single new
                // terminal found at (15, 0).
                var wireableTerminal = callNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15.0f, 0.0f)));
                var mergedTerminalIndices = new List<int> { DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15.0f, 0.0f)), DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25.0f, 0.0f)) };
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, mergedTerminalIndices, InstrumentUse, wireableTerminal);
                
                // The new terminal at (25, 0) fills the slot for (35, 0), one 10-unit step to the
                // right, because the slot for (25, 0) was already handed to the merge above.
                terminalIdentifier = callNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25.0f, 0.0f))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35.0f, 0.0f))] = terminalIdentifier;
                
                // (15, 50) uses the same point for both the lookup and the slot.
                terminalIdentifier = callNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15.0f, 50.0f))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15.0f, 50.0f))] = terminalIdentifier;
                
                // The second merge joins the slots for (25, 50) and (35, 50) onto the new terminal
                // at (25, 50). Neither slot is written into the list.
                WireableTerminal wireableTerminal2 = callNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25.0f, 50.0f)));
                List<int> ts2 = new List<int> { DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25.0f, 50.0f)), DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35.0f, 50.0f)) };
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, ts2, InstrumentUse, wireableTerminal2);
                
                // The third merge joins the right-side slots for (50, 15) and (50, 25) onto the
                // new terminal at (35, 50). Neither of those slots is written into the list.
                WireableTerminal wireableTerminal3 = callNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(35.0f, 50.0f)));
                List<int> ts3 = new List<int> { DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50.0f, 15.0f)), DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50.0f, 25.0f)) };
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, ts3, InstrumentUse, wireableTerminal3);
                
                // The mapping is registered once, only after every list entry is set and all three
                // awaited merges have finished.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, callNode, new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }

        /// <summary>
        /// Converts the old acceleration-charge node into a call to the AI-Acceleration-Charge
        /// .gvi.
        /// </summary>
        internal class CreateChannelAIAccelerationChargeNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Passes the conversion context and the deprecated node to the base class unchanged.
            /// </summary>
            public CreateChannelAIAccelerationChargeNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }
            /// <summary>
            /// Creates an empty MocCommonMethodCall in Context.VirtualInstrument whose target is
            /// the qualified name of the .gvi. Its terminals are mapped in
            /// ConfigureMethodCallAsync.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall result = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                result.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Create Channel (AI-Acceleration-Charge).gvi");
                return result;
            }
            /// <summary>
            /// Follows the accelerometer steps up to and including the merge of (25, 50) and (35,
            /// 50). The right-side merge does not run, so the slots for (50, 15) and (50, 25) stay
            /// null.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var callNode = MethodCall;

                List<string> persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                // As above, a missing terminal at any queried hotspot makes the TerminalIdentifier
                // read throw.
                string terminalIdentifier = callNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0f, 5.0f))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0f, 5.0f))] = terminalIdentifier;
                
                terminalIdentifier = callNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50.0f, 5.0f))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50.0f, 5.0f))] = terminalIdentifier;
                
                terminalIdentifier = callNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0f, 15.0f))).TerminalIdentifier;
                // The terminal at (0, 15) goes to the slot for (0, 45). The left lookups at 25, 35
                // and 45 then fill the slots at 15, 25 and 35.
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0f, 45.0f))] = terminalIdentifier;
                
                terminalIdentifier = callNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50.0f, 15.0f))).TerminalIdentifier;
                // The right-side terminal at (50, 15) fills the slot for (50, 45).
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50.0f, 45.0f))] = terminalIdentifier;
                
                terminalIdentifier = callNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0f, 25.0f))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0f, 15.0f))] = terminalIdentifier;
                
                terminalIdentifier = callNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0f, 35.0f))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0f, 25.0f))] = terminalIdentifier;
                
                terminalIdentifier = callNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0f, 45.0f))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0f, 35.0f))] = terminalIdentifier;
                
                var wireableTerminal = callNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15.0f, 0.0f)));
                var mergedTerminalIndices = new List<int> { DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15.0f, 0.0f)), DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25.0f, 0.0f)) };
                // The slots for (15, 0) and (25, 0) are handled by this merge against the terminal
                // at (15, 0), not by the list.
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, mergedTerminalIndices, InstrumentUse, wireableTerminal);
                
                terminalIdentifier = callNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25.0f, 0.0f))).TerminalIdentifier;
                // The terminal at (25, 0) fills the slot for (35, 0).
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35.0f, 0.0f))] = terminalIdentifier;
                
                terminalIdentifier = callNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15.0f, 50.0f))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15.0f, 50.0f))] = terminalIdentifier;
                
                WireableTerminal wireableTerminal2 = callNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25.0f, 50.0f)));
                List<int> ts2 = new List<int> { DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25.0f, 50.0f)), DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35.0f, 50.0f)) };
                // The merge for (25, 50) and (35, 50) uses the terminal at (25, 50). Both slots
                // stay null in the list.
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, ts2, InstrumentUse, wireableTerminal2);
                
                // The mapping is registered after the second merge has completed.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, callNode, new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }

        /// <summary>
        /// Converts the old bridge node into a call to the AI-Bridge .gvi.
        /// </summary>
        internal class CreateChannelAIBridgeNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public CreateChannelAIBridgeNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }
            /// <summary>
            /// Same creation pattern as above: an empty MocCommonMethodCall in the current VI with
            /// only its target set.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall result = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                result.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Create Channel (AI-Bridge).gvi");
                return result;
            }
            /// <summary>
            /// Performs the first six hotspot-to-slot entries and the top merge, then fills (35, 0)
            /// and (15, 50). Neither bottom merge runs, so the slots for (25, 50) and (35, 50) stay
            /// null, as do the right-side slots for (50, 15) and (50, 25).
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var callNode = MethodCall;

                List<string> persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                string terminalIdentifier = callNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0f, 5.0f))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0f, 5.0f))] = terminalIdentifier;
                
                terminalIdentifier = callNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50.0f, 5.0f))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50.0f, 5.0f))] = terminalIdentifier;
                
                terminalIdentifier = callNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0f, 15.0f))).TerminalIdentifier;
                // The terminal at (0, 15) fills the slot for (0, 45), as in the other resolutions.
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0f, 45.0f))] = terminalIdentifier;
                
                terminalIdentifier = callNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50.0f, 15.0f))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50.0f, 45.0f))] = terminalIdentifier;
                
                terminalIdentifier = callNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0f, 25.0f))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0f, 15.0f))] = terminalIdentifier;
                
                terminalIdentifier = callNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0f, 35.0f))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0f, 25.0f))] = terminalIdentifier;
                
                terminalIdentifier = callNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0f, 45.0f))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0f, 35.0f))] = terminalIdentifier;
                
                var wireableTerminal = callNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15.0f, 0.0f)));
                var mergedTerminalIndices = new List<int> { DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15.0f, 0.0f)), DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25.0f, 0.0f)) };
                // This is the only merge here, joining the slots for (15, 0) and (25, 0) onto the
                // terminal at (15, 0).
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, mergedTerminalIndices, InstrumentUse, wireableTerminal);
                
                terminalIdentifier = callNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25.0f, 0.0f))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35.0f, 0.0f))] = terminalIdentifier;
                
                terminalIdentifier = callNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15.0f, 50.0f))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15.0f, 50.0f))] = terminalIdentifier;
                
                
                // The mapping is registered with whatever slots were filled above; the rest stay
                // null.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, callNode, new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }

        internal partial class CreateChannelAIChargeNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Passes the conversion context and the deprecated node to the base class unchanged.
            /// </summary>
            public CreateChannelAIChargeNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }
            /// <summary>
            /// Creates an empty MocCommonMethodCall in Context.VirtualInstrument and targets the
            /// AI-Charge .gvi by its qualified name.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall result = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                result.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Create Channel (AI-Charge).gvi");
                return result;
            }
        }
    }
}
