/*
 * Converts classic DAQmx Create Channel nodes into method calls on the matching GVI by way of
 * nested resolution classes inside the transformer. Each class's CreateMethodCall adds a
 * MocCommonMethodCall to the context's virtual instrument and points it at a fixed .gvi target by
 * qualified name. ConfigureMethodCallAsync then looks up the new call's terminals by hotspot. It
 * stores each terminal identifier in a list slot chosen by GetTerminalIndex of a hotspot, which is
 * sometimes a different one. Along the way it awaits the helper that handles the two channel-name
 * terminals. Finally it hands that list to the context's terminal mapping for the pair of old
 * InstrumentUse and new call.
 */
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Core;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.ComponentModel.Composition;

namespace NationalInstruments.DAQmx.Conversion
{
    /// <summary>
    /// Transformer for Classic Labview -> GVI conversion.
    /// </summary>
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        #region Internal Types
        internal partial class CreateChannelAIChargeNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {			
			/// <summary>
			/// Reads this.MethodCall, so it relies on the call already having its terminals. The
			/// list it builds records, for each slot index from GetTerminalIndex, which terminal of
			/// the new call that slot maps to. Each lookup dereferences the result of
			/// FirstOrDefault, so a hotspot absent from the new call throws NullReferenceException
			/// instead of leaving that slot empty.
			/// </summary>
			public override async Task ConfigureMethodCallAsync()
			{
				var methodCall = this.MethodCall;
				// Sizing the list from a fresh string array of DAQmxTerminalCount fills every slot
				// with null. That makes the indexer assignments below valid, and any slot never
				// assigned reaches the mapper as null.
				var persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
				
				// The hotspots at (0,5) and (50,5) map to the slots for the same points.
				var terminalIdentifier = methodCall.Terminals.FirstOrDefault (t => t.Hotspot.Equals(new SMPoint(X:0, Y:5))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(X:0, Y:5))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault (t => t.Hotspot.Equals(new SMPoint(X:50, Y:5))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(X:50, Y:5))] = terminalIdentifier;
				// From here the left-side slot and source differ. The terminal found at (0,15)
				// goes into the slot for (0,45), and (50,15) into (50,45). Then (0,25), (0,35) and
				// (0,45) fill the slots for (0,15), (0,25) and (0,35), one row up.
				terminalIdentifier = methodCall.Terminals.FirstOrDefault (t => t.Hotspot.Equals(new SMPoint(X:0, Y:15))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(X:0, Y:45))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault (t => t.Hotspot.Equals(new SMPoint(X:50, Y:15))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(X:50, Y:45))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault (t => t.Hotspot.Equals(new SMPoint(X:0, Y:25))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(X:0, Y:15))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault (t => t.Hotspot.Equals(new SMPoint(X:0, Y:35))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(X:0, Y:25))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault (t => t.Hotspot.Equals(new SMPoint(X:0, Y:45))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(X:0, Y:35))] = terminalIdentifier;

                // The terminal at (15,0) is not written into the list. It is passed with the slot
                // indices of (15,0) and (25,0) to WireTogetherMergedClusterAsync, together with
                // the context and the old InstrumentUse, so the slot for (15,0) stays null unless
                // the helper sets it elsewhere.
                WireableTerminal chanNameInputControlTerminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(X:15, Y:0)));
                List<int> chanNameTermIndices = new List<int>{DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(X:15, Y:0)), DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(X:25, Y:0))};
				
				await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(this.Context, chanNameTermIndices, this.InstrumentUse, chanNameInputControlTerminal);

				// After the helper completes, the terminal at (25,0) is stored in the slot for
				// (35,0), and the one at (15,50) in its own slot.
				terminalIdentifier = methodCall.Terminals.FirstOrDefault (t => t.Hotspot.Equals(new SMPoint(X:25, Y:0))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(X:35, Y:0))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault (t => t.Hotspot.Equals(new SMPoint(X:15, Y:50))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(X:15, Y:50))] = terminalIdentifier;

				// Only this call consumes the list, so every assignment above must come first. The
				// PersistedNameTerminalMapper is built from the completed list and registered for
				// the old node and the new call.
				this.Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }
        /// <summary>
        /// Resolves a classic AI-Current-Basic create-channel node. Its terminal layout matches the
        /// charge resolution above, plus two more bottom-edge entries.
        /// </summary>
        internal class CreateChannelAICurrentBasicNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Passes the context and the classic node straight to the base resolution and keeps no
            /// state of its own.
            /// </summary>
            public CreateChannelAICurrentBasicNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
				: base(context, oldNode)
            {
            }
			
            /// <summary>
            /// Adds a new method call node to the virtual instrument being built. It targets the
            /// AI-Current-Basic GVI by qualified name and returns the node for the base class to
            /// use.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = base.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Create Channel (AI-Current-Basic).gvi");
                return methodCall;
            }
			
			/// <summary>
			/// Follows the same slot assignments as the charge resolution, including the awaited
			/// channel-name helper between the left-side and top-edge entries. It then adds two
			/// entries on the bottom edge.
			/// </summary>
			public override async Task ConfigureMethodCallAsync()
			{
				var methodCall = this.MethodCall;
				var persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
				
				var terminalIdentifier = methodCall.Terminals.FirstOrDefault (t => t.Hotspot.Equals(new SMPoint(X:0, Y:5))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(X:0, Y:5))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault (t => t.Hotspot.Equals(new SMPoint(X:50, Y:5))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(X:50, Y:5))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault (t => t.Hotspot.Equals(new SMPoint(X:0, Y:15))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(X:0, Y:45))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault (t => t.Hotspot.Equals(new SMPoint(X:50, Y:15))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(X:50, Y:45))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault (t => t.Hotspot.Equals(new SMPoint(X:0, Y:25))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(X:0, Y:15))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault (t => t.Hotspot.Equals(new SMPoint(X:0, Y:35))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(X:0, Y:25))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault (t => t.Hotspot.Equals(new SMPoint(X:0, Y:45))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(X:0, Y:35))] = terminalIdentifier;

                WireableTerminal chanNameInputControlTerminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(X:15, Y:0)));
                List<int> chanNameTermIndices = new List<int>{DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(X:15, Y:0)), DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(X:25, Y:0))};
				
				await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(this.Context, chanNameTermIndices, this.InstrumentUse, chanNameInputControlTerminal);

				terminalIdentifier = methodCall.Terminals.FirstOrDefault (t => t.Hotspot.Equals(new SMPoint(X:25, Y:0))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(X:35, Y:0))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault (t => t.Hotspot.Equals(new SMPoint(X:15, Y:50))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(X:15, Y:50))] = terminalIdentifier;
				// The terminal at (25,50) fills the slot for (35,50).
				terminalIdentifier = methodCall.Terminals.FirstOrDefault (t => t.Hotspot.Equals(new SMPoint(X:25, Y:50))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(X:35, Y:50))] = terminalIdentifier;
				// The terminal at (35,50) fills the slot for (50,25), a right-side position. Its
				// own slot at (35,50) was already taken by the line above.
				terminalIdentifier = methodCall.Terminals.FirstOrDefault (t => t.Hotspot.Equals(new SMPoint(X:35, Y:50))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(X:50, Y:25))] = terminalIdentifier;

				this.Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }
        /// <summary>
        /// Resolves a classic AI-Current-RMS create-channel node with the same terminal layout as
        /// the Basic variant. Only the GVI target differs.
        /// </summary>
        internal class CreateChannelAICurrentRMSNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Passes the context and the classic node to the base resolution unchanged.
            /// </summary>
            public CreateChannelAICurrentRMSNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
				: base(context, oldNode)
            {
            }
			
            /// <summary>
            /// Creates the method call node in the virtual instrument and points it at the
            /// AI-Current-RMS GVI.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = base.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Create Channel (AI-Current-RMS).gvi");
                return methodCall;
            }
			
			/// <summary>
			/// The slot assignments here are identical to the Basic variant's. A change to one
			/// layout needs checking against the other.
			/// </summary>
			public override async Task ConfigureMethodCallAsync()
			{
				var methodCall = this.MethodCall;
				var persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
				
				var terminalIdentifier = methodCall.Terminals.FirstOrDefault (t => t.Hotspot.Equals(new SMPoint(X:0, Y:5))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(X:0, Y:5))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault (t => t.Hotspot.Equals(new SMPoint(X:50, Y:5))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(X:50, Y:5))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault (t => t.Hotspot.Equals(new SMPoint(X:0, Y:15))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(X:0, Y:45))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault (t => t.Hotspot.Equals(new SMPoint(X:50, Y:15))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(X:50, Y:45))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault (t => t.Hotspot.Equals(new SMPoint(X:0, Y:25))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(X:0, Y:15))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault (t => t.Hotspot.Equals(new SMPoint(X:0, Y:35))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(X:0, Y:25))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault (t => t.Hotspot.Equals(new SMPoint(X:0, Y:45))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(X:0, Y:35))] = terminalIdentifier;

                WireableTerminal chanNameInputControlTerminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(X:15, Y:0)));
                List<int> chanNameTermIndices = new List<int>{DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(X:15, Y:0)), DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(X:25, Y:0))};
				
				await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(this.Context, chanNameTermIndices, this.InstrumentUse, chanNameInputControlTerminal);

				// After the channel-name helper, the terminal at (25,0) goes to the slot for
				// (35,0) and the one at (15,50) to its own slot.
				terminalIdentifier = methodCall.Terminals.FirstOrDefault (t => t.Hotspot.Equals(new SMPoint(X:25, Y:0))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(X:35, Y:0))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault (t => t.Hotspot.Equals(new SMPoint(X:15, Y:50))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(X:15, Y:50))] = terminalIdentifier;
				// The terminal at (25,50) fills the (35,50) slot, and the terminal at (35,50) then
				// fills the (50,25) slot.
				terminalIdentifier = methodCall.Terminals.FirstOrDefault (t => t.Hotspot.Equals(new SMPoint(X:25, Y:50))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(X:35, Y:50))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault (t => t.Hotspot.Equals(new SMPoint(X:35, Y:50))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(X:50, Y:25))] = terminalIdentifier;

				// Registers the finished list as the terminal mapping between the old
				// InstrumentUse and the new call.
				this.Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }
        internal partial class CreateChannelAIForceBridgePolynomialNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Passes the context and the classic node to the base resolution and adds no state.
            /// </summary>
            public CreateChannelAIForceBridgePolynomialNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
				: base(context, oldNode)
            {
            }
			
            /// <summary>
            /// Creates the method call node in the virtual instrument and points it at the
            /// AI-Force-Bridge-Polynomial GVI, returning it for the base class to configure.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = base.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Create Channel (AI-Force-Bridge-Polynomial).gvi");
                return methodCall;
            }
        }
        #endregion
    }
}
