/*
 * Turns a node into a call to the DAQmx Adjust 9207 Offset Calibration.gvi routine and maps its
 * terminals. CreateMethodCall makes the call node on the context's VirtualInstrument and sets its
 * target. ConfigureMethodCallAsync finds terminals on that call by hotspot and copies their
 * identifiers into hotspot-indexed slots. It registers the result as the mapping from
 * InstrumentUse to the call.
 */
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Core;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace NationalInstruments.DAQmx.Conversion
{
	partial class DaqPluginNodeTransformer
	{
		internal class Adjust9207OffsetCalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{
			/// <summary>
			/// Passes the context and oldNode straight to the base constructor.
			/// </summary>
			public Adjust9207OffsetCalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
			{
			}

			protected override MethodCall CreateMethodCall()
			{
			MocCommonMethodCall node = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
			node.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust 9207 Offset Calibration.gvi");
			return node;
		}

			/// <summary>
			/// Five identifiers are placed: (0,15) and (50,15) fill the (0,45) and (50,45) slots,
			/// (0,25) fills the (0,15) slot, and (0,5) and (50,5) keep theirs. Every looked-up
			/// hotspot must exist on the call, or reading TerminalIdentifier from FirstOrDefault's
			/// null throws.
			/// </summary>
			public override async Task ConfigureMethodCallAsync()
			{
			MethodCall node = MethodCall;
			// Slots not assigned below keep their initial null.
			List<string> mappings = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
			string value = node.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
			mappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = value;
			value = node.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
			mappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = value;
			value = node.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
			mappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = value;
			value = node.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
			mappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = value;
			value = node.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
			mappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = value;
			Context.TerminalMapping.CreateTerminalMappingForNode(
				InstrumentUse,
				node,
				new PersistedNameTerminalMapper(mappings));
		}
	}
}
}
