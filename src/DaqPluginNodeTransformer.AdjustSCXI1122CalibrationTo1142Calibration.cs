/*
 * Builds method-call nodes that each target a named .gvi and maps the terminals of an existing
 * InstrumentUse onto them. Each resolution class creates a MocCommonMethodCall inside the
 * context's virtual instrument and sets its Target to a qualified .gvi name.
 * ConfigureMethodCallAsync then reads that call back through MethodCall and finds its terminals by
 * hotspot. It stores each terminal's identifier in a list slot chosen by GetTerminalIndex for a
 * given point. It then registers the list with the context's terminal mapping for InstrumentUse.
 */
namespace NationalInstruments.DAQmx.Conversion
{
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Core;
using NationalInstruments.MocCommon.SourceModel;

public partial class DaqPluginNodeTransformer : StandardVITransform
{
	internal partial class AdjustSCXI1122CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
	{
		/// <summary>
		/// Fills one slot per looked-up hotspot with the identifier of the terminal at that hotspot
		/// on MethodCall, then registers the list. No await appears, so the method runs to the end
		/// synchronously and returns an already completed task.
		/// </summary>
		public async override Task ConfigureMethodCallAsync()
		{
			// Read once into a local so that all six lookups and the final registration use the
			// same node.
			var methodCall = MethodCall;
			// The list starts with DAQmxTerminalCount null entries rather than empty, so the
			// indexer can write whatever slot GetTerminalIndex returns. Slots never written stay
			// null in the list handed to the mapper.
			var terminalNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
			// FirstOrDefault yields null when no terminal sits at exactly this hotspot, and
			// reading TerminalIdentifier then throws NullReferenceException. Every hotspot looked
			// up here must therefore exist on the called node.
			string terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 5f))).TerminalIdentifier;
			// The first two terminals keep their point: the identifier found at (0,5) goes into
			// the (0,5) slot, and the one at (50,5) goes into the (50,5) slot.
			terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 5f))] = terminalIdentifier;
			terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50f, 5f))).TerminalIdentifier;
			terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 5f))] = terminalIdentifier;
			// From here on, the lookup point and the slot point differ. The terminal found at
			// (0,15) is stored in the slot for (0,45), and the one at (50,15) in the slot for
			// (50,45).
			terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 15f))).TerminalIdentifier;
			terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 45f))] = terminalIdentifier;
			terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50f, 15f))).TerminalIdentifier;
			terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 45f))] = terminalIdentifier;
			// The left column moves up by ten. The terminal at (0,35) fills the (0,25) slot, and
			// the one at (0,45) fills the (0,35) slot.
			terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 35f))).TerminalIdentifier;
			terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 25f))] = terminalIdentifier;
			terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 45f))).TerminalIdentifier;
			terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 35f))] = terminalIdentifier;
			// Wraps the filled list in a PersistedNameTerminalMapper and pairs InstrumentUse with
			// the new method call in the context's terminal mapping.
			Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalNames));
		}
	}
/// <summary>
/// Resolution for the 1124 target. It creates its node the same way as its siblings but looks up
/// only five terminals.
/// </summary>
internal class AdjustSCXI1124CalibrationNodeConverterMethodCallResolution :
	DAQmxMethodCallResolution
{
	/// <summary>
	/// Passes the context and InstrumentUse unchanged to the base class and holds no state of its
	/// own.
	/// </summary>
	public AdjustSCXI1124CalibrationNodeConverterMethodCallResolution(
		BasicObjectConversionContext context,
		NationalInstruments.Conversion.Classic.Heap.InstrumentUse oldNode) : base (context, oldNode)
	{
	}

	/// <summary>
	/// Creates the node through the context's virtual instrument, so it belongs to the instrument
	/// being built. It then points the node at the 1124 .gvi by qualified name.
	/// </summary>
	protected override NationalInstruments.SourceModel.MethodCall CreateMethodCall()
	{
		var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
		methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust SCXI 1124 Calibration.gvi");
		return methodCall;
	}

	/// <summary>
	/// The first four lookups and slots match the six-terminal classes. Only the last entry
	/// differs.
	/// </summary>
	public async override Task ConfigureMethodCallAsync()
	{
		var methodCall = MethodCall;
		var terminalNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
		string terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 5f))).TerminalIdentifier;
		terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 5f))] = terminalIdentifier;
		terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50f, 5f))).TerminalIdentifier;
		terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 5f))] = terminalIdentifier;
		terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 15f))).TerminalIdentifier;
		terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 45f))] = terminalIdentifier;
		terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50f, 15f))).TerminalIdentifier;
		terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 45f))] = terminalIdentifier;
		// The terminal found at (0,25) is stored in the slot for (0,15). Nothing is looked up at
		// (0,35) or (0,45), and the (0,25) and (0,35) slots are never written here.
		terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 25f))).TerminalIdentifier;
		terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 15f))] = terminalIdentifier;
		// Registers the five-entry list in the same way as the other resolutions. Slots not
		// written above remain null.
		Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalNames));
	}
}
/// <summary>
/// Resolution for the 1125 target. Its terminal lookups and slot points are the same six as in the
/// 1122 resolution.
/// </summary>
internal class AdjustSCXI1125CalibrationNodeConverterMethodCallResolution :
	DAQmxMethodCallResolution
{
	/// <summary>
	/// Forwards both arguments to the base class with no further setup.
	/// </summary>
	public AdjustSCXI1125CalibrationNodeConverterMethodCallResolution(
		BasicObjectConversionContext context,
		NationalInstruments.Conversion.Classic.Heap.InstrumentUse oldNode) : base (context, oldNode)
	{
	}

	/// <summary>
	/// Same creation steps as the 1124 class, with the 1125 .gvi as the target.
	/// </summary>
	protected override NationalInstruments.SourceModel.MethodCall CreateMethodCall()
	{
		var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
		methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust SCXI 1125 Calibration.gvi");
		return methodCall;
	}

	/// <summary>
	/// Each class holds its own copy of this mapping, so an edit here affects only the node built
	/// for the 1125 target.
	/// </summary>
	public async override Task ConfigureMethodCallAsync()
	{
		var methodCall = MethodCall;
		var terminalNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
		string terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 5f))).TerminalIdentifier;
		terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 5f))] = terminalIdentifier;
		terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50f, 5f))).TerminalIdentifier;
		terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 5f))] = terminalIdentifier;
		terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 15f))).TerminalIdentifier;
		terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 45f))] = terminalIdentifier;
		terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50f, 15f))).TerminalIdentifier;
		terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 45f))] = terminalIdentifier;
		terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 35f))).TerminalIdentifier;
		terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 25f))] = terminalIdentifier;
		terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 45f))).TerminalIdentifier;
		terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 35f))] = terminalIdentifier;
		// The list handed over has the same six slots filled as in the 1122 and 1126 resolutions.
		Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalNames));
	}
}
/// <summary>
/// Resolution for the 1126 target. It uses the same six-terminal layout as the 1125 class.
/// </summary>
internal class AdjustSCXI1126CalibrationNodeConverterMethodCallResolution :
	DAQmxMethodCallResolution
{
	public AdjustSCXI1126CalibrationNodeConverterMethodCallResolution(
		BasicObjectConversionContext context,
		NationalInstruments.Conversion.Classic.Heap.InstrumentUse oldNode) : base (context, oldNode)
	{
	}

	/// <summary>
	/// Creates the node in the context's virtual instrument and sets its Target to the 1126 .gvi.
	/// </summary>
	protected override NationalInstruments.SourceModel.MethodCall CreateMethodCall()
	{
		var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
		methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust SCXI 1126 Calibration.gvi");
		return methodCall;
	}

	/// <summary>
	/// Uses the same hotspot-to-slot pairs as the 1125 method: (0,15) to (0,45), (50,15) to
	/// (50,45), (0,35) to (0,25) and (0,45) to (0,35).
	/// </summary>
	public async override Task ConfigureMethodCallAsync()
	{
		var methodCall = MethodCall;
		var terminalNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
		string terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 5f))).TerminalIdentifier;
		terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 5f))] = terminalIdentifier;
		terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50f, 5f))).TerminalIdentifier;
		terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 5f))] = terminalIdentifier;
		// A terminal missing at (0,15) would end the method with an exception before anything is
		// registered.
		terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 15f))).TerminalIdentifier;
		terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 45f))] = terminalIdentifier;
		terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50f, 15f))).TerminalIdentifier;
		terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 45f))] = terminalIdentifier;
		terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 35f))).TerminalIdentifier;
		terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 25f))] = terminalIdentifier;
		terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 45f))).TerminalIdentifier;
		terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 35f))] = terminalIdentifier;
		Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalNames));
	}
}
/// <summary>
/// Resolution for the 1141 target. It also uses the six-terminal layout.
/// </summary>
internal class AdjustSCXI1141CalibrationNodeConverterMethodCallResolution :
	DAQmxMethodCallResolution
{
	public AdjustSCXI1141CalibrationNodeConverterMethodCallResolution(
		BasicObjectConversionContext context,
		NationalInstruments.Conversion.Classic.Heap.InstrumentUse oldNode) : base (context, oldNode)
	{
	}

	/// <summary>
	/// Creates the node in the context's virtual instrument and sets its Target to the 1141 .gvi.
	/// </summary>
	protected override NationalInstruments.SourceModel.MethodCall CreateMethodCall()
	{
		var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
		methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust SCXI 1141 Calibration.gvi");
		return methodCall;
	}

	/// <summary>
	/// Same six lookups and slot points as the 1122, 1125 and 1126 methods. Only the node read from
	/// MethodCall differs.
	/// </summary>
	public async override Task ConfigureMethodCallAsync()
	{
		var methodCall = MethodCall;
		var terminalNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
		string terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 5f))).TerminalIdentifier;
		terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 5f))] = terminalIdentifier;
		terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50f, 5f))).TerminalIdentifier;
		terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 5f))] = terminalIdentifier;
		terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 15f))).TerminalIdentifier;
		terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 45f))] = terminalIdentifier;
		terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50f, 15f))).TerminalIdentifier;
		terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 45f))] = terminalIdentifier;
		terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 35f))).TerminalIdentifier;
		terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 25f))] = terminalIdentifier;
		terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 45f))).TerminalIdentifier;
		terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 35f))] = terminalIdentifier;
		// Registration happens only after all six lookups succeed. A failed lookup leaves no
		// mapping recorded for this InstrumentUse.
		Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalNames));
	}
}
internal partial class AdjustSCXI1142CalibrationNodeConverterMethodCallResolution :
	DAQmxMethodCallResolution
{
	/// <summary>
	/// Forwards the context and InstrumentUse to the base class, like the other resolutions.
	/// </summary>
	public AdjustSCXI1142CalibrationNodeConverterMethodCallResolution(
		BasicObjectConversionContext context,
		NationalInstruments.Conversion.Classic.Heap.InstrumentUse oldNode) : base (context, oldNode)
	{
	}

	/// <summary>
	/// Creates the node through the context's virtual instrument and names the 1142 .gvi as its
	/// target.
	/// </summary>
	protected override NationalInstruments.SourceModel.MethodCall CreateMethodCall()
	{
		var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
		methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust SCXI 1142 Calibration.gvi");
		return methodCall;
	}
}
}
}
