/*
 * Turns a node into a call to the DAQmx Adjust 9207 Gain Calibration.gvi routine and maps its
 * terminals. CreateMethodCall builds the call on the context's VirtualInstrument.
 * ConfigureMethodCallAsync then reads that call's terminal identifiers by hotspot and writes them
 * into a slot list indexed by hotspot. It registers the list with the context's TerminalMapping as
 * linking InstrumentUse to the call.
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
		internal class Adjust9207GainCalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{
			/// <summary>
			/// Hands the context and oldNode to the base class and stores nothing itself.
			/// </summary>
			public Adjust9207GainCalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
			{
			}

			protected override MethodCall CreateMethodCall()
			{
			MocCommonMethodCall node = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
			node.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust 9207 Gain Calibration.gvi");
			return node;
		}
			/// <summary>
			/// Six terminals are placed. (0,5) and (50,5) keep their slots, and (0,15) and (50,15)
			/// move to the (0,45) and (50,45) slots. The left-side terminals at (0,25) and (0,35)
			/// each move up ten, to the (0,15) and (0,25) slots. A missing hotspot makes the
			/// TerminalIdentifier read throw.
			/// </summary>
			public override async Task ConfigureMethodCallAsync()
			{
			MethodCall node = MethodCall;
			// Sized to DAQmxTerminalCount with null entries so any slot index can be set directly.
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
			value = node.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
			mappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = value;
			Context.TerminalMapping.CreateTerminalMappingForNode(
				InstrumentUse,
				node,
				new PersistedNameTerminalMapper(mappings));
		}
	}
}
}
