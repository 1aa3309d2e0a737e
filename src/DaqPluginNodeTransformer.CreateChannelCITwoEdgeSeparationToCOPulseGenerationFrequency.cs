/*
 * Converts classic DAQmx Create Channel instrument uses into method calls on .gvi targets, with
 * one nested resolution class per channel type. Each class's CreateMethodCall creates a
 * MocCommonMethodCall on the context's virtual instrument and sets its Target to a qualified .gvi
 * name. ConfigureMethodCallAsync then fills a list of DAQmxTerminalCount entries. Each slot is
 * chosen by one hotspot's terminal index and holds the identifier of the method call's terminal at
 * a given hotspot. The top merged cluster is handed to a helper for wiring, and the finished list
 * goes to the context's terminal mapping through a PersistedNameTerminalMapper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Core;
using NationalInstruments.SourceModel;
using NationalInstruments.MocCommon.SourceModel;

namespace NationalInstruments.DAQmx.Conversion
{
	public partial class DaqPluginNodeTransformer : StandardVITransform
	{
		internal partial class CreateChannelCITwoEdgeSeparationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{
			/// <summary>
			/// Builds the slot-to-identifier list for this call. Slots that are never assigned stay
			/// null. Every hotspot looked up must exist among the method call's terminals:
			/// FirstOrDefault returns null for a missing one, and reading TerminalIdentifier from
			/// it would throw.
			/// </summary>
			public async override Task ConfigureMethodCallAsync()
			{
				MethodCall methodCall = MethodCall;
				// The string array starts full of nulls, so the list holds DAQmxTerminalCount null
				// entries and can be written by index. Assigning into an empty list would throw
				// instead.
				var terminalMappingKeys = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

				// For (0, 5) and (50, 5), the slot and the looked-up hotspot are the same point.
				terminalMappingKeys[new SMPoint(0, 5).GetTerminalIndex()] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;

				terminalMappingKeys[new SMPoint(50, 5).GetTerminalIndex()] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;

				// From here the slot and the lookup differ. The (0, 45) slot takes the terminal at
				// (0, 15), and (50, 45) takes (50, 15).
				terminalMappingKeys[new SMPoint(0, 45).GetTerminalIndex()] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;

				terminalMappingKeys[new SMPoint(50, 45).GetTerminalIndex()] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;

				// The left column shifts by one step. The (0, 15) slot takes (0, 25), (0, 25)
				// takes (0, 35), and (0, 35) takes (0, 45).
				terminalMappingKeys[new SMPoint(0, 15).GetTerminalIndex()] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;

				terminalMappingKeys[new SMPoint(0, 25).GetTerminalIndex()] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;

				terminalMappingKeys[new SMPoint(0, 35).GetTerminalIndex()] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;

				//get the merged cluster on the left as it needs to be wired to two wires on new node.
				WireableTerminal nodeTerminalMergedCluster = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0)));
				// The (15, 0) and (25, 0) slots are never written in the list. Both indices go to
				// the helper together with the single method call terminal at (15, 0).
				var mergedTerminalMappingKeys = new List<int> { new SMPoint(15, 0).GetTerminalIndex(), new SMPoint(25, 0).GetTerminalIndex() };
				// This is awaited before the remaining slots are written and before the mapping is
				// created, so the merged cluster wiring has finished before registration.
				await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, mergedTerminalMappingKeys, InstrumentUse, nodeTerminalMergedCluster);
				// The bottom row is keyed from the top. The (25, 50) slot takes the terminal at
				// (25, 0), and (35, 50) takes (35, 0).
				terminalMappingKeys[new SMPoint(25, 50).GetTerminalIndex()] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 0))).TerminalIdentifier;
				
				terminalMappingKeys[new SMPoint(35, 50).GetTerminalIndex()] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(35, 0))).TerminalIdentifier;

				// Only (15, 50) in this row maps to the same hotspot.
				terminalMappingKeys[new SMPoint(15, 50).GetTerminalIndex()] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 50))).TerminalIdentifier;

				// Registers the completed list against the converted instrument use and this
				// method call. It runs last, so every slot that should carry an identifier must
				// already be set.
				Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall,
					new PersistedNameTerminalMapper(terminalMappingKeys));
			}
		}

		/// <summary>
		/// Resolves the angular velocity counter channel. Its terminal layout matches the linear
		/// class below; only the .gvi target differs.
		/// </summary>
		internal class CreateChannelCIVelocityAngularNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{
			public CreateChannelCIVelocityAngularNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
				: base(context, oldNode)
			{
			}

			/// <summary>
			/// Creates the replacement node through the context's virtual instrument and points it
			/// at the angular velocity .gvi by qualified name.
			/// </summary>
			protected override MethodCall CreateMethodCall()
			{
				var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
				methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName(@"DAQmx Create Channel (CI-Velocity-Angular).gvi");
				return methodCall;
			}

			/// <summary>
			/// The first seven assignments and the merged cluster step match the two-edge
			/// separation mapping; only the last three slots differ.
			/// </summary>
			public async override Task ConfigureMethodCallAsync()
			{
				MethodCall methodCall = MethodCall;
				List<string> terminalMappingKeys = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
								
				terminalMappingKeys[new SMPoint(0, 5).GetTerminalIndex()] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;

				terminalMappingKeys[new SMPoint(50, 5).GetTerminalIndex()] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;

				// As before, the (0, 45) slot takes the terminal at (0, 15) and (50, 45) takes
				// (50, 15). The left column below shifts down by one step in the same way.
				terminalMappingKeys[new SMPoint(0, 45).GetTerminalIndex()] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;

				terminalMappingKeys[new SMPoint(50, 45).GetTerminalIndex()] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;

				terminalMappingKeys[new SMPoint(0, 15).GetTerminalIndex()] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;

				terminalMappingKeys[new SMPoint(0, 25).GetTerminalIndex()] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;

				terminalMappingKeys[new SMPoint(0, 35).GetTerminalIndex()] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;

				//get the merged cluster on the left as it needs to be wired to two wires on new node.
				WireableTerminal nodeTerminalMergedCluster = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0)));
				// The (15, 0) and (25, 0) slots are again left out of the list and handled by the
				// helper.
				var mergedTerminalMappingKeys = new List<int> { new SMPoint(15, 0).GetTerminalIndex(), new SMPoint(25, 0).GetTerminalIndex() };
				await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, mergedTerminalMappingKeys, InstrumentUse, nodeTerminalMergedCluster);
				// Here the terminal at (25, 0) goes into the (50, 15) slot, while (15, 50) and
				// (25, 50) each map to themselves.
				terminalMappingKeys[new SMPoint(50, 15).GetTerminalIndex()] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 0))).TerminalIdentifier;
				terminalMappingKeys[new SMPoint(15, 50).GetTerminalIndex()] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 50))).TerminalIdentifier;
				terminalMappingKeys[new SMPoint(25, 50).GetTerminalIndex()] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 50))).TerminalIdentifier;

				// Registration comes after the awaited cluster wiring, as in the two-edge
				// separation class.
				Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, 
					new PersistedNameTerminalMapper(terminalMappingKeys));
			}
		}

		/// <summary>
		/// Built the same way as the angular class but targets the linear velocity .gvi. The two
		/// ConfigureMethodCallAsync bodies are identical copies, so a layout change made in one is
		/// not picked up by the other.
		/// </summary>
		internal class CreateChannelCIVelocityLinearNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{
			public CreateChannelCIVelocityLinearNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
				: base(context, oldNode)
			{
			}

			protected override MethodCall CreateMethodCall()
			{
				var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
				methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName(@"DAQmx Create Channel (CI-Velocity-Linear).gvi");
				return methodCall;
			}

			/// <summary>
			/// Uses the same mapping sequence as the angular class: left and right shifts first,
			/// then the merged cluster, then the last three slots.
			/// </summary>
			public async override Task ConfigureMethodCallAsync()
			{
				MethodCall methodCall = MethodCall;
				List<string> terminalMappingKeys = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
				
				terminalMappingKeys[new SMPoint(0, 5).GetTerminalIndex()] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;

				terminalMappingKeys[new SMPoint(50, 5).GetTerminalIndex()] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;

				terminalMappingKeys[new SMPoint(0, 45).GetTerminalIndex()] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;

				terminalMappingKeys[new SMPoint(50, 45).GetTerminalIndex()] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;

				terminalMappingKeys[new SMPoint(0, 15).GetTerminalIndex()] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;

				terminalMappingKeys[new SMPoint(0, 25).GetTerminalIndex()] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;

				terminalMappingKeys[new SMPoint(0, 35).GetTerminalIndex()] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;

				//get the merged cluster on the left as it needs to be wired to two wires on new node.
				WireableTerminal nodeTerminalMergedCluster = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0)));
				var mergedTerminalMappingKeys = new List<int> { new SMPoint(15, 0).GetTerminalIndex(), new SMPoint(25, 0).GetTerminalIndex() };
				await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, mergedTerminalMappingKeys, InstrumentUse, nodeTerminalMergedCluster);
				// The (50, 15) slot takes the terminal at (25, 0), which matches the angular
				// class.
				terminalMappingKeys[new SMPoint(50, 15).GetTerminalIndex()] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 0))).TerminalIdentifier;
				terminalMappingKeys[new SMPoint(15, 50).GetTerminalIndex()] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 50))).TerminalIdentifier;
				terminalMappingKeys[new SMPoint(25, 50).GetTerminalIndex()] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 50))).TerminalIdentifier;

				Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, 
					new PersistedNameTerminalMapper(terminalMappingKeys));
			}
		}

		internal partial class CreateChannelCOPulseGenerationFrequencyNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{
			/// <summary>
			/// Only passes the context and the old instrument use to the base resolution.
			/// </summary>
			public CreateChannelCOPulseGenerationFrequencyNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
				: base(context, oldNode)
			{
			}

			/// <summary>
			/// Creates the method call for the CO pulse generation frequency .gvi in the same way
			/// as the other resolution classes.
			/// </summary>
			protected override MethodCall CreateMethodCall()
			{
				var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
				methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName(@"DAQmx Create Channel (CO-Pulse Generation-Frequency).gvi");
				return methodCall;
			}
		}
	}
}
