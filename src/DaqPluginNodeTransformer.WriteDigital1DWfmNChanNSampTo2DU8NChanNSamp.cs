/*
 * Converts old DAQmx digital write nodes into method calls on graphical VI targets, with one
 * nested resolution class per write variant. Each class's CreateMethodCall creates a
 * MocCommonMethodCall in the context's virtual instrument and sets its target to a .gvi name.
 * ConfigureMethodCallAsync then reads that call's terminals by hotspot position and fills a list
 * of terminal identifiers indexed by slot. The list is wrapped in a PersistedNameTerminalMapper
 * and registered against the old InstrumentUse, so configuring depends on the call already
 * existing in MethodCall. The four ConfigureMethodCallAsync bodies here use the same eight hotspot
 * pairs.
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
		internal partial class WriteDigital1DWfmNChanNSampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{
			/// <summary>
			/// Builds the terminal mapping for the converted node. It awaits nothing, so it runs to
			/// the end synchronously and returns a finished task. Each of the eight lookup hotspots
			/// must have a terminal on the call: FirstOrDefault returns null when none matches, and
			/// reading TerminalIdentifier on null throws NullReferenceException.
			/// </summary>
			public override async Task ConfigureMethodCallAsync()
			{
				// Reads the base class's MethodCall once, so every lookup below works on the same
				// call object.
				MethodCall methCall = MethodCall;
				// The list starts as DAQmxTerminalCount null entries. Slots that no line below
				// assigns stay null. An index from GetTerminalIndex outside 0 to count minus one
				// throws ArgumentOutOfRangeException.
				List<string> newMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
				// Each pair of lines finds the terminal at one hotspot and stores its identifier
				// in the slot GetTerminalIndex gives for a point. Here the two points agree: the
				// terminal at (0,5) lands in the slot for (0,5). The pair at (50,5) works the same
				// way.
				string terminalIdentifier = methCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 5f))).TerminalIdentifier;
				newMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 5f))] = terminalIdentifier;
				terminalIdentifier = methCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 5f))).TerminalIdentifier;
				newMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 5f))] = terminalIdentifier;
				// From here some pairs use different points for the lookup and the slot. The
				// terminal found at (0,15) is stored in the slot for (0,45), and the one at
				// (50,15) goes in the slot for (50,45).
				terminalIdentifier = methCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 15f))).TerminalIdentifier;
				newMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 45f))] = terminalIdentifier;
				terminalIdentifier = methCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 15f))).TerminalIdentifier;
				newMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 45f))] = terminalIdentifier;
				terminalIdentifier = methCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 25f))).TerminalIdentifier;
				newMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 25f))] = terminalIdentifier;
				// Likewise, the terminal at (0,45) is stored in the slot for (0,35). Editing
				// either point of a pair changes which identifier ends up in which slot.
				terminalIdentifier = methCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 45f))).TerminalIdentifier;
				newMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 35f))] = terminalIdentifier;
				// The pairs for (15,0) and (50,35) use the same point for the lookup and the slot.
				terminalIdentifier = methCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(15f, 0f))).TerminalIdentifier;
				newMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15f, 0f))] = terminalIdentifier;
				terminalIdentifier = methCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 35f))).TerminalIdentifier;
				newMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 35f))] = terminalIdentifier;
				// Registers the finished slot list, wrapped in a PersistedNameTerminalMapper, in
				// the context's terminal mapping. The entry is keyed by the old InstrumentUse and
				// the new call.
				Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methCall, new PersistedNameTerminalMapper(newMapping));
			}
		}

		/// <summary>
		/// Resolution for the 2D Bool NChan 1Samp NLine write. It creates its own call target and
		/// then applies the same hotspot table as above.
		/// </summary>
		internal class WriteDigital2DBoolNChan1SampNLineNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{
			/// <summary>
			/// Passes the conversion context and the old node to the base class and adds no state
			/// of its own.
			/// </summary>
			public WriteDigital2DBoolNChan1SampNLineNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
				: base(context, oldNode)
			{
			}

			/// <summary>
			/// Creates the replacement node inside the context's virtual instrument and returns it
			/// as the MethodCall that ConfigureMethodCallAsync reads later.
			/// </summary>
			protected override MethodCall CreateMethodCall()
			{
				MocCommonMethodCall methCall = base.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
				// The literal .gvi name passed to CreateQualifiedName is the only thing that sets
				// this target apart from its sibling classes.
				methCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Write (Digital 2D Bool NChan 1Samp NLine).gvi");
				return methCall;
			}

			/// <summary>
			/// Has the same eight lookup-to-slot pairs as the first configure method, including the
			/// moves from (0,15) to (0,45), (50,15) to (50,45) and (0,45) to (0,35). Each class
			/// holds its own copy of the table, so an edit to one copy does not reach the others.
			/// </summary>
			public override async Task ConfigureMethodCallAsync()
			{
				MethodCall methCall = MethodCall;
				List<string> newMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
				string terminalIdentifier = methCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 5f))).TerminalIdentifier;
				newMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 5f))] = terminalIdentifier;
				terminalIdentifier = methCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 5f))).TerminalIdentifier;
				newMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 5f))] = terminalIdentifier;
				terminalIdentifier = methCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 15f))).TerminalIdentifier;
				newMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 45f))] = terminalIdentifier;
				terminalIdentifier = methCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 15f))).TerminalIdentifier;
				newMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 45f))] = terminalIdentifier;
				terminalIdentifier = methCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 25f))).TerminalIdentifier;
				newMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 25f))] = terminalIdentifier;
				terminalIdentifier = methCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 45f))).TerminalIdentifier;
				newMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 35f))] = terminalIdentifier;
				terminalIdentifier = methCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(15f, 0f))).TerminalIdentifier;
				newMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15f, 0f))] = terminalIdentifier;
				terminalIdentifier = methCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 35f))).TerminalIdentifier;
				newMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 35f))] = terminalIdentifier;
				Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methCall, new PersistedNameTerminalMapper(newMapping));
			}
		}

		/// <summary>
		/// Resolution for the 2D U16 NChan NSamp write. It follows the same create-then-configure
		/// pattern as the Bool variant.
		/// </summary>
		internal class WriteDigital2DU16NChanNSampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{
			/// <summary>
			/// Only forwards the context and the old node to the base class.
			/// </summary>
			public WriteDigital2DU16NChanNSampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
				: base(context, oldNode)
			{
			}

			/// <summary>
			/// Builds the call node in the context's virtual instrument and names the U16 target.
			/// </summary>
			protected override MethodCall CreateMethodCall()
			{
				MocCommonMethodCall methCall = base.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
				methCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Write (Digital 2D U16 NChan NSamp).gvi");
				return methCall;
			}

			/// <summary>
			/// Uses the same hotspot-to-slot table as the other configure methods. Each lookup
			/// hotspot must exist on the U16 target's terminals, or the TerminalIdentifier read
			/// throws.
			/// </summary>
			public override async Task ConfigureMethodCallAsync()
			{
				MethodCall methCall = MethodCall;
				List<string> newMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
				string terminalIdentifier = methCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 5f))).TerminalIdentifier;
				newMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 5f))] = terminalIdentifier;
				terminalIdentifier = methCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 5f))).TerminalIdentifier;
				newMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 5f))] = terminalIdentifier;
				terminalIdentifier = methCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 15f))).TerminalIdentifier;
				newMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 45f))] = terminalIdentifier;
				terminalIdentifier = methCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 15f))).TerminalIdentifier;
				newMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 45f))] = terminalIdentifier;
				terminalIdentifier = methCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 25f))).TerminalIdentifier;
				newMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 25f))] = terminalIdentifier;
				terminalIdentifier = methCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 45f))).TerminalIdentifier;
				newMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 35f))] = terminalIdentifier;
				terminalIdentifier = methCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(15f, 0f))).TerminalIdentifier;
				newMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15f, 0f))] = terminalIdentifier;
				terminalIdentifier = methCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 35f))).TerminalIdentifier;
				newMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 35f))] = terminalIdentifier;
				Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methCall, new PersistedNameTerminalMapper(newMapping));
			}
		}

		/// <summary>
		/// Resolution for the 2D U32 NChan NSamp write. Only the target name passed to
		/// CreateQualifiedName differs from the U16 variant.
		/// </summary>
		internal class WriteDigital2DU32NChanNSampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{
			/// <summary>
			/// Forwards the context and the old node to the base class.
			/// </summary>
			public WriteDigital2DU32NChanNSampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
				: base(context, oldNode)
			{
			}

			/// <summary>
			/// Creates the node and sets its U32 target. ConfigureMethodCallAsync works on the node
			/// returned here.
			/// </summary>
			protected override MethodCall CreateMethodCall()
			{
				MocCommonMethodCall methCall = base.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
				methCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Write (Digital 2D U32 NChan NSamp).gvi");
				return methCall;
			}

			/// <summary>
			/// Maps the U32 call's terminals with the same eight pairs, so slots such as the one
			/// for (0,45) receive the terminal found at (0,15).
			/// </summary>
			public override async Task ConfigureMethodCallAsync()
			{
				MethodCall methCall = MethodCall;
				List<string> newMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
				string terminalIdentifier = methCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 5f))).TerminalIdentifier;
				newMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 5f))] = terminalIdentifier;
				terminalIdentifier = methCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 5f))).TerminalIdentifier;
				newMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 5f))] = terminalIdentifier;
				terminalIdentifier = methCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 15f))).TerminalIdentifier;
				newMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 45f))] = terminalIdentifier;
				terminalIdentifier = methCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 15f))).TerminalIdentifier;
				newMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 45f))] = terminalIdentifier;
				terminalIdentifier = methCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 25f))).TerminalIdentifier;
				newMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 25f))] = terminalIdentifier;
				terminalIdentifier = methCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 45f))).TerminalIdentifier;
				newMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 35f))] = terminalIdentifier;
				terminalIdentifier = methCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(15f, 0f))).TerminalIdentifier;
				newMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15f, 0f))] = terminalIdentifier;
				terminalIdentifier = methCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 35f))).TerminalIdentifier;
				newMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 35f))] = terminalIdentifier;
				Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methCall, new PersistedNameTerminalMapper(newMapping));
			}
		}

		internal partial class WriteDigital2DU8NChanNSampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{
			/// <summary>
			/// Passes the context and the old node to the base class for the 2D U8 NChan NSamp
			/// resolution.
			/// </summary>
			public WriteDigital2DU8NChanNSampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
				: base(context, oldNode)
			{
			}

			/// <summary>
			/// Creates the U8 write node in the context's virtual instrument. The first
			/// ConfigureMethodCallAsync, which reads MethodCall, relies on the node returned here.
			/// </summary>
			protected override MethodCall CreateMethodCall()
			{
				MocCommonMethodCall methCall = base.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
				// Sets the U8 target by qualified name before the call is returned, so the node
				// carries its target from creation onward.
				methCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Write (Digital 2D U8 NChan NSamp).gvi");
				return methCall;
			}
		}
	}
}
