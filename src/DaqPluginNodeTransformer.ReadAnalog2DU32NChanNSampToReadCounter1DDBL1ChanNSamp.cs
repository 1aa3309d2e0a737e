/*
 * Converts DAQmx read nodes into method-call nodes that invoke named .gvi read routines, and
 * carries each node's wiring across by terminal position. For each read variant, CreateMethodCall
 * builds a MocCommonMethodCall in the context's virtual instrument and points it at a qualified
 * .gvi name. ConfigureMethodCallAsync then reads the method call from base.MethodCall and finds
 * its terminals by connector-pane hotspot. It stores each terminal identifier in a fixed-size list
 * at the slot that DAQmxConversionHelpers.GetTerminalIndex gives for a position. It then hands
 * that list to the context's terminal mapping so existing wires can be attached by persisted name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using NationalInstruments.Conversion;
using NationalInstruments.Conversion.Classic;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Core;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.VI.SourceModel;
namespace NationalInstruments.DAQmx.Conversion
{
	public partial class DaqPluginNodeTransformer : StandardVITransform
	{
		internal partial class ReadAnalog2DU32NChanNSampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{
			/// <summary>
			/// Fills a name-by-index table for this node's terminals and registers it as the
			/// mapping for this InstrumentUse; it has no await, so it finishes synchronously.
			/// </summary>
			public override async Task ConfigureMethodCallAsync()
			{
				MethodCall methodCall = base.MethodCall;
				// The list starts at DAQmxTerminalCount entries, all null. Slots the code below
				// does not fill stay null, and the indexer can assign to any slot without growing
				// the list.
				List<string> terminalNamesByIndex = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
				// Each probe expects a terminal at exactly this hotspot. If none matches,
				// FirstOrDefault returns null and reading TerminalIdentifier throws
				// NullReferenceException.
				string terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 5f))).TerminalIdentifier;
				terminalNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 5f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 5f))).TerminalIdentifier;
				terminalNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 5f))] = terminalIdentifier;
				// The search point and the slot point can differ. The terminal found at hotspot
				// (0,15) is stored under the index for (0,45), and the next pair moves (50,15) to
				// the slot for (50,45).
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 15f))).TerminalIdentifier;
				terminalNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 45f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 15f))).TerminalIdentifier;
				terminalNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 45f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 25f))).TerminalIdentifier;
				terminalNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 25f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 35f))).TerminalIdentifier;
				terminalNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 35f))] = terminalIdentifier;
				// Likewise the terminal at (50,25) is placed in the slot for (50,15), so the
				// lookup position and the mapped position must be changed together.
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 25f))).TerminalIdentifier;
				terminalNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 15f))] = terminalIdentifier;
				// A PersistedNameTerminalMapper wraps the positional name list. Null slots hold no
				// identifier for that index.
				base.Context.TerminalMapping.CreateTerminalMappingForNode(base.InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalNamesByIndex));
			}
		}

		/// <summary>
		/// Resolves a read of one double from one channel; its terminal table leaves out the (0,25)
		/// position that the N-sample variants fill.
		/// </summary>
		internal class ReadAnalogDBL1Chan1SampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{
			public ReadAnalogDBL1Chan1SampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
				: base(context, oldNode)
			{
			}

			/// <summary>
			/// Creates the replacement node inside the context's virtual instrument and sets which
			/// routine it calls.
			/// </summary>
			protected override MethodCall CreateMethodCall()
			{
				// CreateNode places the new node in base.Context.VirtualInstrument rather than
				// building a detached object.
				MocCommonMethodCall mocCommonMethodCall = base.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
				// The call target comes only from this file name, turned into a qualified name by
				// GVIMethodCallTargetCreator.
				mocCommonMethodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Read (Analog DBL 1Chan 1Samp).gvi");
				return mocCommonMethodCall;
			}

			/// <summary>
			/// Maps six positions: (0,5), (50,5), (0,35) and the three repositioned pairs.
			/// </summary>
			public override async Task ConfigureMethodCallAsync()
			{
				MethodCall methodCall = base.MethodCall;
				// With (0,25) not probed, its slot keeps the null it started with.
				List<string> terminalNamesByIndex = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
				string terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 5f))).TerminalIdentifier;
				terminalNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 5f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 5f))).TerminalIdentifier;
				terminalNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 5f))] = terminalIdentifier;
				// This is the same (0,15)-to-(0,45) move used by the other variants, so the same
				// input lands in the same slot here too.
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 15f))).TerminalIdentifier;
				terminalNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 45f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 15f))).TerminalIdentifier;
				terminalNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 45f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 35f))).TerminalIdentifier;
				terminalNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 35f))] = terminalIdentifier;
				// The terminal at (50,25) fills the (50,15) slot, while (50,15) itself moved to
				// (50,45) two steps above.
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 25f))).TerminalIdentifier;
				terminalNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 15f))] = terminalIdentifier;
				// The finished table is registered against base.InstrumentUse, the node being
				// replaced, and the new method call.
				base.Context.TerminalMapping.CreateTerminalMappingForNode(base.InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalNamesByIndex));
			}
		}

		/// <summary>
		/// Resolves a one-channel, one-sample waveform read, using the same six-position layout as
		/// the one-sample double read above.
		/// </summary>
		internal class ReadAnalogWfm1Chan1SampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{
			public ReadAnalogWfm1Chan1SampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
				: base(context, oldNode)
			{
			}

			/// <summary>
			/// Only the target file name differs from the sibling resolutions.
			/// </summary>
			protected override MethodCall CreateMethodCall()
			{
				MocCommonMethodCall mocCommonMethodCall = base.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
				mocCommonMethodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Read (Analog Wfm 1Chan 1Samp).gvi");
				return mocCommonMethodCall;
			}

			/// <summary>
			/// Terminal lookups match the one-sample double read exactly, so a change to one layout
			/// does not carry over to the other.
			/// </summary>
			public override async Task ConfigureMethodCallAsync()
			{
				MethodCall methodCall = base.MethodCall;
				List<string> terminalNamesByIndex = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
				string terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 5f))).TerminalIdentifier;
				terminalNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 5f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 5f))).TerminalIdentifier;
				terminalNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 5f))] = terminalIdentifier;
				// The search point (0,15) and the slot point (0,45) differ on purpose here as
				// well.
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 15f))).TerminalIdentifier;
				terminalNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 45f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 15f))).TerminalIdentifier;
				terminalNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 45f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 35f))).TerminalIdentifier;
				terminalNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 35f))] = terminalIdentifier;
				// The last remap puts the terminal at (50,25) into the (50,15) slot.
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 25f))).TerminalIdentifier;
				terminalNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 15f))] = terminalIdentifier;
				base.Context.TerminalMapping.CreateTerminalMappingForNode(base.InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalNamesByIndex));
			}
		}

		/// <summary>
		/// Resolves a one-channel, N-sample waveform read that takes a duration; it maps seven
		/// positions, adding (0,25).
		/// </summary>
		internal class ReadAnalogWfm1ChanNSampDurationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{
			public ReadAnalogWfm1ChanNSampDurationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
				: base(context, oldNode)
			{
			}

			/// <summary>
			/// Builds the node that calls the duration-based N-sample waveform routine.
			/// </summary>
			protected override MethodCall CreateMethodCall()
			{
				MocCommonMethodCall mocCommonMethodCall = base.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
				mocCommonMethodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Read (Analog Wfm 1Chan NSamp Duration).gvi");
				return mocCommonMethodCall;
			}

			/// <summary>
			/// Fills seven slots: (0,5), (50,5), (0,25) and (0,35) in place, plus three moved
			/// slots, (0,45), (50,45) and (50,15).
			/// </summary>
			public override async Task ConfigureMethodCallAsync()
			{
				MethodCall methodCall = base.MethodCall;
				List<string> terminalNamesByIndex = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
				string terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 5f))).TerminalIdentifier;
				terminalNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 5f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 5f))).TerminalIdentifier;
				terminalNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 5f))] = terminalIdentifier;
				// Both left-side and right-side terminals at y=15 are stored under the y=45 slots.
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 15f))).TerminalIdentifier;
				terminalNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 45f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 15f))).TerminalIdentifier;
				terminalNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 45f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 25f))).TerminalIdentifier;
				terminalNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 25f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 35f))).TerminalIdentifier;
				terminalNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 35f))] = terminalIdentifier;
				// After this step the (50,15) slot holds the terminal found at (50,25), not the
				// one found at (50,15).
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 25f))).TerminalIdentifier;
				terminalNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 15f))] = terminalIdentifier;
				base.Context.TerminalMapping.CreateTerminalMappingForNode(base.InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalNamesByIndex));
			}
		}

		/// <summary>
		/// Resolves a one-channel, N-sample waveform read; its terminal layout is the same as the
		/// duration variant's.
		/// </summary>
		internal class ReadAnalogWfm1ChanNSampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{
			public ReadAnalogWfm1ChanNSampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
				: base(context, oldNode)
			{
			}

			/// <summary>
			/// Builds the N-sample waveform call node; the target name is the only difference from
			/// the duration variant.
			/// </summary>
			protected override MethodCall CreateMethodCall()
			{
				MocCommonMethodCall mocCommonMethodCall = base.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
				mocCommonMethodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Read (Analog Wfm 1Chan NSamp).gvi");
				return mocCommonMethodCall;
			}

			/// <summary>
			/// Uses the same seven-position table as the duration variant, so the same input lands
			/// in the same slot for both routines.
			/// </summary>
			public override async Task ConfigureMethodCallAsync()
			{
				MethodCall methodCall = base.MethodCall;
				List<string> terminalNamesByIndex = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
				string terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 5f))).TerminalIdentifier;
				terminalNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 5f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 5f))).TerminalIdentifier;
				terminalNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 5f))] = terminalIdentifier;
				// (0,25) and (0,35) keep their own slots, unlike the y=15 terminals moved above.
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 15f))).TerminalIdentifier;
				terminalNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 45f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 15f))).TerminalIdentifier;
				terminalNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 45f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 25f))).TerminalIdentifier;
				terminalNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 25f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 35f))).TerminalIdentifier;
				terminalNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 35f))] = terminalIdentifier;
				// The final remap moves the terminal found at (50,25) into the slot for (50,15).
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 25f))).TerminalIdentifier;
				terminalNamesByIndex[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 15f))] = terminalIdentifier;
				base.Context.TerminalMapping.CreateTerminalMappingForNode(base.InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalNamesByIndex));
			}
		}

		internal partial class ReadCounter1DDBL1ChanNSampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{
			/// <summary>
			/// Passes the conversion context and the InstrumentUse being replaced to the base
			/// resolution.
			/// </summary>
			public ReadCounter1DDBL1ChanNSampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
				: base(context, oldNode)
			{
			}

			/// <summary>
			/// Creates a call node for the one-channel, N-sample counter read that returns doubles.
			/// </summary>
			protected override MethodCall CreateMethodCall()
			{
				MocCommonMethodCall mocCommonMethodCall = base.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
				// As with the other variants, the routine is chosen only by this file name.
				mocCommonMethodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Read (Counter 1D DBL 1Chan NSamp).gvi");
				return mocCommonMethodCall;
			}
		}
	}
}
