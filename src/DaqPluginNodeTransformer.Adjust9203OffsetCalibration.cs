/*
 * Builds the terminal mapping for an offset-calibration method call. Terminal identifiers are
 * looked up by hotspot on MethodCall and written into a fixed-size slot list indexed by hotspot.
 * That list is then registered as the mapping from InstrumentUse to the call.
 */
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Core;
using NationalInstruments.SourceModel;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace NationalInstruments.DAQmx.Conversion
{
	partial class DaqPluginNodeTransformer
	{
		internal partial class Adjust9203OffsetCalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{

			/// <summary>
			/// The call's terminals at (0,15) and (50,15) fill the (0,45) and (50,45) slots, and
			/// (0,25) fills the (0,15) slot; the other four keep their own position. Each hotspot
			/// must match a terminal, or FirstOrDefault yields null and reading TerminalIdentifier
			/// throws.
			/// </summary>
			public override async Task ConfigureMethodCallAsync()
			{
			MethodCall node = MethodCall;
			// Pre-sized with null entries so each slot index can be assigned directly; slots left
			// unassigned stay null.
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
			value = node.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0))).TerminalIdentifier;
			mappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] = value;
			value = node.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 0))).TerminalIdentifier;
			mappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 0))] = value;
			Context.TerminalMapping.CreateTerminalMappingForNode(
				InstrumentUse,
				node,
				new PersistedNameTerminalMapper(mappings));
		}
	}
}
}
