/*
 * Converts old DAQmx "Create Channel" pressure-bridge and resistance nodes into method calls that
 * target the matching DAQmx .gvi files. Each resolution class creates a MocCommonMethodCall node
 * in the context's virtual instrument, with its target set from a .gvi name. Where
 * ConfigureMethodCallAsync is shown, it builds a list indexed by old-node terminal positions and
 * fills each slot with the identifier of the new node's terminal at a given hotspot. It then wires
 * two old terminals into one merged cluster on a single new terminal, and registers the list as
 * the node's terminal mapping. The three shown ConfigureMethodCallAsync bodies use identical
 * hotspot pairs.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using NationalInstruments.Conversion.Classic;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Core;
using NationalInstruments.Linking;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;

namespace NationalInstruments.DAQmx.Conversion
{
	/// <summary>
	/// UC03 node transformer for converting DAQmx node.
	/// </summary>
	public partial class DaqPluginNodeTransformer : StandardVITransform
	{
		#region Income node classes

		/// <summary>
		/// Create Channel (AI-Pressure-Bridge-Polynomial).gvi
		/// </summary>
		internal partial class CreateChannelAIPressureBridgePolynomialNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{
			/// <summary>
			/// Builds the old-to-new terminal correspondence for the polynomial channel node. The
			/// old node's terminal at each hotspot passed to GetTerminalIndex is paired with the
			/// new node's terminal found by hotspot in the FirstOrDefault call. The new node must
			/// have a terminal at every hotspot looked up, because the FirstOrDefault result is
			/// dereferenced directly.
			/// </summary>
			public async override global::System.Threading.Tasks.Task ConfigureMethodCallAsync()
			{
				MethodCall methodCall = MethodCall;
				
				// The list starts with DAQmxTerminalCount null entries, so it can be written by
				// index. Slots that no assignment below reaches stay null in the mapper.
				var persistedTerminalMapping = new System.Collections.Generic.List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
				
				string terminalIdentifier = default(string);
				// The top-left and top-right terminals, at (0,5) and (50,5), keep the same
				// position on the old and new nodes.
				terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f,5f))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f,5f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50f,5f))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f,5f))] = terminalIdentifier;
				// From here on, the left-side terminals are shifted. The new terminal at (0,15)
				// takes the old (0,45) slot, and the new (0,25), (0,35) and (0,45) take the old
				// (0,15), (0,25) and (0,35) slots. Each step is 10 units.
				terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f,15f))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f,45f))] = terminalIdentifier;
				// The right-side terminal follows the same shift as the left side: the new (50,15)
				// is stored in the old (50,45) slot.
				terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50f,15f))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f,45f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f,25f))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f,15f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f,35f))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f,25f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f,45f))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f,35f))] = terminalIdentifier;
				
				// The new terminal at (15,0) receives the merged cluster instead of a slot in
				// persistedTerminalMapping.
				WireableTerminal terminalToAdd = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15f,0f)));
				// The old top terminals at (15,0) and (25,0) are combined into one cluster. For
				// this reason neither of their indices is assigned in persistedTerminalMapping.
				var terminalIndicesToMerge = new System.Collections.Generic.List<int>
				{
					DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15f,0f)),
					DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25f,0f))
				};
				// Awaited before the remaining mappings are filled and before
				// CreateTerminalMappingForNode runs. It uses the same Context and InstrumentUse
				// that the mapping is registered for.
				await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, terminalIndicesToMerge, InstrumentUse, terminalToAdd);
				
				// The new terminal at (25,0) takes the old (35,0) slot, which moves it one 10-unit
				// position left of its old place.
				terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25f,0f))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35f,0f))] = terminalIdentifier;
				// The bottom terminals at (15,50) and (35,50) keep their positions unchanged.
				terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15f,50f))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15f,50f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(35f,50f))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35f,50f))] = terminalIdentifier;
				
				// Registers the filled list against the old InstrumentUse and the new method call.
				// The list index is the old terminal position, and each entry is a new terminal
				// identifier or null.
				Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));
			}
		}

		/// <summary>
		/// Create Channel (AI-Pressure-Bridge-Table).gvi
		/// </summary>
		internal class CreateChannelAIPressureBridgeTableNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{
			/// <summary>
			/// Passes the conversion context and the old node to DAQmxMethodCallResolution
			/// unchanged.
			/// </summary>
			public CreateChannelAIPressureBridgeTableNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
				: base(context, oldNode)
			{ }
			/// <summary>
			/// Creates the replacement node inside the context's virtual instrument. The qualified
			/// target name is built from the Table .gvi file name.
			/// </summary>
			protected override MethodCall CreateMethodCall()
			{
				return Context.VirtualInstrument.CreateNode<MocCommonMethodCall>().With(t=>t.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Create Channel (AI-Pressure-Bridge-Table).gvi"));
			}
			/// <summary>
			/// Uses the same hotspot pairs, cluster merge and mapping registration as the
			/// polynomial variant. A change to the terminal layout must be made in each of the
			/// three bodies.
			/// </summary>
			public async override global::System.Threading.Tasks.Task ConfigureMethodCallAsync()
			{
				MethodCall methodCall = MethodCall;
				
				// The list is sized to DAQmxTerminalCount so that every index GetTerminalIndex
				// returns can be assigned; unassigned indices remain null.
				var persistedTerminalMapping = new System.Collections.Generic.List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
				
				string terminalIdentifier = default(string);
				terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f,5f))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f,5f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50f,5f))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f,5f))] = terminalIdentifier;
				// The left and right sides use the same 10-unit shift as the polynomial variant:
				// new (0,15) is stored in the old (0,45) slot and new (50,15) in the old (50,45)
				// slot.
				terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f,15f))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f,45f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50f,15f))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f,45f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f,25f))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f,15f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f,35f))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f,25f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f,45f))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f,35f))] = terminalIdentifier;
				
				// The old terminals at (15,0) and (25,0) are merged into one cluster wired to this
				// new terminal.
				WireableTerminal terminalToAdd = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15f,0f)));
				var terminalIndicesToMerge = new System.Collections.Generic.List<int>
				{
					DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15f,0f)),
					DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25f,0f))
				};
				await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, terminalIndicesToMerge, InstrumentUse, terminalToAdd);
				
				// The new terminal at (25,0) fills the old (35,0) slot, as in the polynomial
				// variant.
				terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25f,0f))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35f,0f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15f,50f))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15f,50f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(35f,50f))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35f,50f))] = terminalIdentifier;
				
				// Registers the mapping for this node in the same way as the other variants.
				Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));
			}
		}

		/// <summary>
		/// Create Channel (AI-Pressure-Bridge-Two-Point-Linear).gvi
		/// </summary>
		internal class CreateChannelAIPressureBridgeTwoPointLinearNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{
			/// <summary>
			/// Like the other constructors, it only forwards the context and the old node to the
			/// base class.
			/// </summary>
			public CreateChannelAIPressureBridgeTwoPointLinearNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
				: base(context, oldNode)
			{ }
			/// <summary>
			/// Creates the Two-Point-Linear method call in the same virtual instrument, with its
			/// target taken from that .gvi name.
			/// </summary>
			protected override MethodCall CreateMethodCall()
			{
				return Context.VirtualInstrument.CreateNode<MocCommonMethodCall>().With(t=>t.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Create Channel (AI-Pressure-Bridge-Two-Point-Linear).gvi"));
			}
			/// <summary>
			/// Applies the same terminal layout as the Table and polynomial variants. Every hotspot
			/// lookup must find a terminal on the new node, or the dereference throws.
			/// </summary>
			public async override global::System.Threading.Tasks.Task ConfigureMethodCallAsync()
			{
				MethodCall methodCall = MethodCall;
				
				var persistedTerminalMapping = new System.Collections.Generic.List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
				
				string terminalIdentifier = default(string);
				terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f,5f))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f,5f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50f,5f))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f,5f))] = terminalIdentifier;
				// New (0,15) maps to the old (0,45) slot. The other left-side terminals move up
				// one position in the same way.
				terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f,15f))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f,45f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50f,15f))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f,45f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f,25f))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f,15f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f,35f))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f,25f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f,45f))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f,35f))] = terminalIdentifier;
				
				// The merge target is the new terminal at (15,0), which stands in for both old top
				// terminals at (15,0) and (25,0).
				WireableTerminal terminalToAdd = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15f,0f)));
				var terminalIndicesToMerge = new System.Collections.Generic.List<int>
				{
					DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15f,0f)),
					DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25f,0f))
				};
				await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, terminalIndicesToMerge, InstrumentUse, terminalToAdd);
				
				// The new (25,0) fills the old (35,0) slot. The bottom terminals that follow are
				// mapped one to one.
				terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25f,0f))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35f,0f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15f,50f))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15f,50f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(35f,50f))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35f,50f))] = terminalIdentifier;
				
				// Registers the completed index-to-identifier list for this node.
				Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));
			}
		}

		/// <summary>
		/// Create Channel (AI-Resistance).gvi
		/// </summary>
		internal partial class CreateChannelAIResistanceNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{
			/// <summary>
			/// Forwards the context and the old node to the base class unchanged.
			/// </summary>
			public CreateChannelAIResistanceNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
				: base(context, oldNode)
			{ }
			/// <summary>
			/// Sets only the Resistance .gvi target on a new MocCommonMethodCall. Terminal
			/// configuration for this class is handled by the base class or the partial class's
			/// other files.
			/// </summary>
			protected override MethodCall CreateMethodCall()
			{
				return Context.VirtualInstrument.CreateNode<MocCommonMethodCall>().With(t=>t.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Create Channel (AI-Resistance).gvi"));
			}
		}
		#endregion

	}
}
