/*
 * Converts classic DAQmx instrument nodes into new method-call nodes and records which new
 * terminal stands for each old one. Each nested resolution creates a MocCommonMethodCall aimed at
 * a named .gvi. ConfigureMethodCallAsync then looks up the new call's terminals by hotspot point
 * and writes their identifiers into a fixed-size list, at slots computed by
 * DAQmxConversionHelpers.GetTerminalIndex. That list is wrapped in a PersistedNameTerminalMapper,
 * which Context.TerminalMapping uses to pair InstrumentUse with the new node. The 4-wire DC
 * voltage channel also merges pairs of slots into single cluster terminals before its mapping is
 * built.
 */
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Core;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;

namespace NationalInstruments.DAQmx.Conversion
{
	/// <summary>
	/// Transformation for DAQmx functions
	/// </summary>
	public partial class DaqPluginNodeTransformer : StandardVITransform
	{
		internal partial class StartTriggerDigitalPatternNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{ 
			/// <summary>
			/// Fills the slot list for the digital-pattern start trigger, and registers it as the
			/// terminal mapping between InstrumentUse and the new call.
			/// </summary>
			public override async Task ConfigureMethodCallAsync()
			{
				MethodCall methodCall = MethodCall;
				// Pre-sizes the list to DAQmxTerminalCount null entries so any slot index can be
				// assigned directly; slots nobody writes stay null in the mapper's list.
				List<string> persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
				// Each lookup expects the call to expose a terminal at exactly this hotspot; if
				// none matches, FirstOrDefault yields null and reading TerminalIdentifier throws.
				var t0 = MethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = t0;
				var t1 = MethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = t1;
				var t2 = MethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
				// The slot point differs from the searched point: the terminal found at (0,15) on
				// the new call is stored in the slot for (0,45), and likewise (50,15) goes to
				// (50,45).
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = t2;
				var t3 = MethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = t3;
				var t4 = MethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
				// Left-side terminals shift up one row here: (0,25) fills slot (0,15) and (0,35)
				// fills slot (0,25).
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = t4;
				var t5 = MethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = t5;
				var t6 = MethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0))).TerminalIdentifier;
				// The top terminal keeps its position, (15,0) filling slot (15,0).
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] = t6;

				// Built last, so the mapper receives the list with every slot assigned above.
				Context.TerminalMapping.CreateTerminalMappingForNode(
					oldNode: InstrumentUse,
					newNode: methodCall,
					strategy: new PersistedNameTerminalMapper(persistedTerminalMapping));
			}
		}
		/// <summary>
		/// Resolution for the start trigger that has no trigger; it maps only the four corner
		/// terminals.
		/// </summary>
		internal class StartTriggerNoneNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{
			public StartTriggerNoneNodeConverterMethodCallResolution(BasicObjectConversionContext context, NationalInstruments.Conversion.Classic.Heap.InstrumentUse oldNode)
				: base(context, oldNode) { }

			/// <summary>
			/// Creates the call node in Context.VirtualInstrument and aims it at the qualified name
			/// of the no-trigger .gvi.
			/// </summary>
			protected override MethodCall CreateMethodCall()
			{
				MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
				methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Start Trigger (None).gvi");
				return methodCall;
			}
			public override async Task ConfigureMethodCallAsync()
			{
				MethodCall methodCall = MethodCall;
				// Same null-filled slot layout as the other resolutions, so GetTerminalIndex slots
				// line up across node kinds.
				List<string> persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
				var t0 = MethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = t0;
				var t1 = MethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = t1;
				var t2 = MethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
				// Row (0,15) on the new call fills slot (0,45), matching the swap used by the
				// other start triggers.
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = t2;
				var t3 = MethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = t3;

				Context.TerminalMapping.CreateTerminalMappingForNode(
					oldNode: InstrumentUse,
					newNode: methodCall,
					strategy: new PersistedNameTerminalMapper(persistedTerminalMapping));
			}
		}
		/// <summary>
		/// Resolution for the time-based start trigger, mapping six terminals.
		/// </summary>
		internal class StartTriggerTimeNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{
			public StartTriggerTimeNodeConverterMethodCallResolution(BasicObjectConversionContext context, NationalInstruments.Conversion.Classic.Heap.InstrumentUse oldNode)
				: base(context, oldNode) { }

			/// <summary>
			/// Creates the call node and targets the time start-trigger .gvi by qualified name.
			/// </summary>
			protected override MethodCall CreateMethodCall()
			{
				MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
				methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Start Trigger (Time).gvi");
				return methodCall;
			}
			public override async Task ConfigureMethodCallAsync()
			{
				MethodCall methodCall = MethodCall;
				List<string> persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
				var t0 = MethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = t0;
				var t1 = MethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = t1;
				var t2 = MethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = t2;
				var t3 = MethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = t3;
				var t4 = MethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
				// Unlike the digital-pattern resolution, (0,25) and (0,35) keep their own slots
				// here rather than moving up one row.
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = t4;
				var t5 = MethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = t5;

				Context.TerminalMapping.CreateTerminalMappingForNode(
					oldNode: InstrumentUse,
					newNode: methodCall,
					strategy: new PersistedNameTerminalMapper(persistedTerminalMapping));
			}
		}
		
		/// <summary>
		/// Resolution for the 4-wire DC voltage acceleration channel; besides one-to-one terminals
		/// it folds three pairs of slots into cluster terminals.
		/// </summary>
		internal class CreateChannelAIAcceleration4WireDCVoltageNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{
			 public CreateChannelAIAcceleration4WireDCVoltageNodeConverterMethodCallResolution(BasicObjectConversionContext context, NationalInstruments.Conversion.Classic.Heap.InstrumentUse oldNode)
				: base(context, oldNode) { }

			/// <summary>
			/// Creates the call node and targets the 4-wire DC voltage acceleration .gvi by
			/// qualified name.
			/// </summary>
			protected override MethodCall CreateMethodCall()
			{
				MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
				methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Create Channel (AI-Acceleration-4 Wire DC Voltage).gvi");
				return methodCall;
			}

			/// <summary>
			/// Assigns single terminals to slots and wires merged clusters one after another,
			/// awaiting each, and creates the mapping only after the last cluster is done.
			/// </summary>
			public override async Task ConfigureMethodCallAsync()
			{
				MethodCall methodCall = MethodCall;
				List<string> persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
				var t0 = MethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = t0;
				var t1 = MethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = t1;
				var t2 = MethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = t2;
				var t3 = MethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = t3;
				var t4 = MethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
				// Left-side terminals below the top row move up one row: (0,25) to slot (0,15),
				// (0,35) to (0,25), then (0,45) to (0,35).
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = t4;
				var t5 = MethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = t5;
				var t6 = MethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = t6;

				// Keeps the whole terminal object rather than its identifier, because it is handed
				// to the cluster wiring helper, not written into the slot list.
				var cluster1 = MethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0)));
				// Slots (15,0) and (25,0) both collapse into the single new terminal at (15,0).
				List<int> mergedTerminalIndicaesInCluster1 = new List<int>() { DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0)), DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 0)) };
				// Receives the two slot indices, the old node and the target cluster terminal;
				// neither slot is then filled in persistedTerminalMapping.
				await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, mergedTerminalIndicaesInCluster1, InstrumentUse, cluster1);
				// With (15,0) taken by the cluster, the new terminal at (25,0) fills slot (35,0),
				// and (35,0) below fills slot (50,15).
				var t7 = MethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 0))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35, 0))] = t7;
				var t8 = MethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(35, 0))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = t8;
				var t9 = MethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 50))).TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 50))] = t9;

				// Slots (25,50) and (35,50) are merged into the new terminal at (25,50).
				var cluster2 = MethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 50)));
				List<int> mergedTerminalIndicaesInCluster2 = new List<int>() { DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 50)), DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35,50)) };
				await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, mergedTerminalIndicaesInCluster2, InstrumentUse, cluster2);

				// The new terminal at (35,50) receives the right-side slots (50,25) and (50,35),
				// not bottom-edge slots.
				var cluster3 = MethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(35, 50)));
				List<int> mergedTerminalIndicaesInCluster3 = new List<int>() { DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 25)), DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 35)) };
				await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, mergedTerminalIndicaesInCluster3, InstrumentUse, cluster3);

				// Registers the mapping after all three cluster wirings have completed.
				Context.TerminalMapping.CreateTerminalMappingForNode(
					oldNode: InstrumentUse,
					newNode: methodCall,
					strategy: new PersistedNameTerminalMapper(persistedTerminalMapping));
			}
		}

		internal partial class CreateChannelAIAccelerationAccelerometerNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{
			public CreateChannelAIAccelerationAccelerometerNodeConverterMethodCallResolution(BasicObjectConversionContext context, NationalInstruments.Conversion.Classic.Heap.InstrumentUse oldNode)
				: base(context, oldNode) { }

			/// <summary>
			/// Creates the call node and targets the accelerometer acceleration-channel .gvi by
			/// qualified name.
			/// </summary>
			protected override MethodCall CreateMethodCall()
			{
				MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
				methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Create Channel (AI-Acceleration-Accelerometer).gvi");
				return methodCall;
			}
		}
	}
}
