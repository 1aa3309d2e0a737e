/*
 * Turns a node into a call to the DAQmx Adjust 9205 Calibration.gvi routine and maps its
 * terminals. CreateMethodCall makes the call on the context's VirtualInstrument.
 * ConfigureMethodCallAsync then reads that call's terminals by hotspot and places their
 * identifiers in a slot list. It registers the list as the terminal mapping from InstrumentUse to
 * the call.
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
		internal class Adjust9205CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{
			/// <summary>
			/// The context and oldNode go to the base constructor; nothing else is stored here.
			/// </summary>
			public Adjust9205CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
			{
			}

			protected override MethodCall CreateMethodCall()
			{
			MocCommonMethodCall node = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
			node.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust 9205 Calibration.gvi");
			return node;
		}
			/// <summary>
			/// Five terminals are placed: (0,15) and (50,15) go to the (0,45) and (50,45) slots,
			/// (0,35) goes to the (0,15) slot, and (0,5) and (50,5) keep their own. A hotspot with
			/// no matching terminal makes the TerminalIdentifier read throw.
			/// </summary>
			public override async Task ConfigureMethodCallAsync()
			{
			MethodCall node = MethodCall;
			// All slots start null, so only the five assigned below carry identifiers.
			List<string> mappings = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
			string value = node.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
			mappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = value;
			value = node.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
			mappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = value;
			value = node.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
			mappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = value;
			value = node.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
			mappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = value;
			value = node.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
			mappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = value;
			Context.TerminalMapping.CreateTerminalMappingForNode(
				InstrumentUse,
				node,
				new PersistedNameTerminalMapper(mappings));
		}
	}
}
}
