/*
 * Converts counter-input create-channel nodes into calls on named .gvi subVIs, one nested
 * resolution class per channel kind. Where CreateMethodCall is shown, it adds a
 * MocCommonMethodCall to the context's VirtualInstrument and points it at a qualified .gvi name.
 * ConfigureMethodCallAsync then finds each terminal of this.MethodCall by its hotspot and writes
 * its identifier into a fixed-size slot list at an index from GetTerminalIndex. It awaits
 * WireTogetherMergedClusterAsync to join the error slots into one cluster, and finally registers
 * the slot list for base.InstrumentUse through a PersistedNameTerminalMapper.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Core;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;

namespace NationalInstruments.DAQmx.Conversion
{
	public partial class DaqPluginNodeTransformer : StandardVITransform
	{
		internal partial class CreateChannelCIPositionLinearEncoderNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{

			/// <summary>
			/// Builds the slot list for the linear-encoder call, merges three error slots into one
			/// cluster and registers the mapping; the last four terminal lookups run only after the
			/// merge has been awaited.
			/// </summary>
			public override async Task ConfigureMethodCallAsync()
			{
				// The property is read once so every lookup below searches the same terminal
				// collection.
				MethodCall methodCall = this.MethodCall;
				// Starts with DAQmxTerminalCount null entries so any slot index can be assigned
				// directly; slots that no line below assigns stay null in the mapper.
				List<string> persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
				// The result of FirstOrDefault is dereferenced at once, so the new call must have
				// a terminal at every hotspot searched here, or a NullReferenceException is
				// thrown.
				string terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 5f))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 5f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 5f))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 5f))] = terminalIdentifier;
				// From here the lookup hotspot and the slot point differ on purpose: (0,15) goes
				// to the (0,45) slot, (0,25) to (0,15), (0,35) to (0,25) and (0,45) to (0,35), so
				// the left-side entries rotate by one, and (50,15) on the right goes to the
				// (50,45) slot.
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 15f))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 45f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 15f))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 45f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 25f))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 15f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 35f))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 25f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 45f))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 35f))] = terminalIdentifier;
				// The terminal at (15,0) becomes the single source that feeds every merged error
				// leg.
				WireableTerminal mergedClusterTerminal = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(15f, 0f)));
				// Every index in this list becomes one leg of a single merged error cluster fed
				// from mergedClusterTerminal. This node merges three error indices.
				List<int> mergedTerminalIndices = new List<int>
				{
					DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15f, 0f)),
					DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25f, 0f)),
					DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35f, 0f))
				};
				// Awaited so the merged cluster is wired before any later lookup runs and before
				// the mapping is registered.
				await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(base.Context, mergedTerminalIndices, base.InstrumentUse, mergedClusterTerminal);
				// The terminal at (25,0) also fills the (50,15) slot, although the (25,0) slot
				// index was just merged into the error cluster.
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(25f, 0f))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 15f))] = terminalIdentifier;
				// The three bottom hotspots, (15,50), (25,50) and (35,50), map to slots at the
				// same points.
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(15f, 50f))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15f, 50f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(25f, 50f))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25f, 50f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(35f, 50f))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35f, 50f))] = terminalIdentifier;
				// Registers the finished list so each slot index resolves to the terminal
				// identifier stored in it, or to null where none was assigned.
				base.Context.TerminalMapping.CreateTerminalMappingForNode(base.InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));
			}
		}

		/// <summary>
		/// Handles the pulse-frequency variant; its terminal layout matches the linear-encoder one
		/// except that only two error slots are merged and nothing is wired at the bottom edge.
		/// </summary>
		internal class CreateChannelCIPulseFreqNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{
			/// <summary>
			/// Passes both arguments to DAQmxMethodCallResolution unchanged; the body adds no
			/// state.
			/// </summary>
			public CreateChannelCIPulseFreqNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
			{
			}

			/// <summary>
			/// Creates the replacement node inside the context's VirtualInstrument and returns it
			/// without connecting any terminals.
			/// </summary>
			protected override MethodCall CreateMethodCall()
			{
				MocCommonMethodCall mocCommonMethodCall = base.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
				// The target is a qualified name built from the .gvi file name, so the string must
				// match that subVI's file name exactly.
				mocCommonMethodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Create Channel (CI-Pulse Freq).gvi");
				return mocCommonMethodCall;
			}

			/// <summary>
			/// Follows the same order as the linear-encoder version: fill the slots, await the
			/// merge, then register the mapping.
			/// </summary>
			public override async Task ConfigureMethodCallAsync()
			{
				MethodCall methodCall = this.MethodCall;
				List<string> persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
				// The top-left (0,5) and top-right (50,5) hotspots keep their own slot positions.
				string terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 5f))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 5f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 5f))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 5f))] = terminalIdentifier;
				// Same left-side rotation as the linear-encoder node: lookup (0,15) fills slot
				// (0,45), and each of (0,25), (0,35), (0,45) fills the slot 10 units above it,
				// while right-side (50,15) fills (50,45).
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 15f))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 45f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 15f))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 45f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 25f))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 15f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 35f))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 25f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 45f))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 35f))] = terminalIdentifier;
				// The terminal at (15,0) is the merge source; it is not assigned into the slot
				// list itself.
				WireableTerminal mergedClusterTerminal = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(15f, 0f)));
				// Two legs only, the (15,0) and (25,0) indices; unlike the linear-encoder node
				// there is no third (35,0) leg.
				List<int> mergedTerminalIndices = new List<int>
				{
					DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15f, 0f)),
					DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25f, 0f))
				};
				// The await finishes the cluster wiring before the mapping below is created.
				await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(base.Context, mergedTerminalIndices, base.InstrumentUse, mergedClusterTerminal);
				// Slots for the (15,0) and (25,0) indices were never assigned here, so they stay
				// null in the mapper.
				base.Context.TerminalMapping.CreateTerminalMappingForNode(base.InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));
			}
		}

		/// <summary>
		/// Handles the pulse-ticks variant; apart from its .gvi target it is built and configured
		/// exactly as the pulse-frequency resolution.
		/// </summary>
		internal class CreateChannelCIPulseTicksNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{
			public CreateChannelCIPulseTicksNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
			{
			}

			/// <summary>
			/// Same node creation as the other resolutions; only the target name changes.
			/// </summary>
			protected override MethodCall CreateMethodCall()
			{
				MocCommonMethodCall mocCommonMethodCall = base.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
				mocCommonMethodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Create Channel (CI-Pulse Ticks).gvi");
				return mocCommonMethodCall;
			}

			/// <summary>
			/// The hotspot-to-slot pairs below are identical to those of the pulse-frequency
			/// resolution, so a layout change there needs the same change here.
			/// </summary>
			public override async Task ConfigureMethodCallAsync()
			{
				MethodCall methodCall = this.MethodCall;
				List<string> persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
				string terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 5f))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 5f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 5f))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 5f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 15f))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 45f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 15f))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 45f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 25f))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 15f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 35f))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 25f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 45f))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 35f))] = terminalIdentifier;
				// Found by the same (15,0) hotspot as the other resolutions.
				WireableTerminal mergedClusterTerminal = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(15f, 0f)));
				List<int> mergedTerminalIndices = new List<int>
				{
					DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15f, 0f)),
					DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25f, 0f))
				};
				// The two error indices, (15,0) and (25,0), are merged into one cluster fed from
				// mergedClusterTerminal before the mapping is created.
				await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(base.Context, mergedTerminalIndices, base.InstrumentUse, mergedClusterTerminal);
				// Registered last, after the merge, with every slot not assigned above still null.
				base.Context.TerminalMapping.CreateTerminalMappingForNode(base.InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));
			}
		}

		internal partial class CreateChannelCIPulseTimeNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{
			/// <summary>
			/// Passes both arguments to DAQmxMethodCallResolution unchanged.
			/// </summary>
			public CreateChannelCIPulseTimeNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
			{
			}

			/// <summary>
			/// Returns a new MocCommonMethodCall that targets the pulse-time subVI.
			/// </summary>
			protected override MethodCall CreateMethodCall()
			{
				MocCommonMethodCall mocCommonMethodCall = base.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
				// As with the other resolutions, the string must match the subVI file name for the
				// qualified name to resolve.
				mocCommonMethodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Create Channel (CI-Pulse Time).gvi");
				return mocCommonMethodCall;
			}
		}
	}
}
