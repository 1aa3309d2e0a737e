/*
 * Turns a node into a call to the DAQmx Adjust 9206 Calibration.gvi routine and records how its
 * terminals line up. CreateMethodCall creates the call node and sets its target.
 * ConfigureMethodCallAsync reads identifiers from that call's terminals by hotspot and stores each
 * in the slot for a possibly different hotspot. It passes the slot list to the context's
 * TerminalMapping for InstrumentUse.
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
		internal class Adjust9206CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{
			/// <summary>
			/// Only forwards the context and oldNode to the base class.
			/// </summary>
			public Adjust9206CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
			{
			}

			protected override MethodCall CreateMethodCall()
			{
			MocCommonMethodCall node = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
			node.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust 9206 Calibration.gvi");
			return node;
		}
			/// <summary>
			/// Five identifiers are placed. For example, the terminal found at (0,35) lands in the
			/// slot that GetTerminalIndex gives for (0,15), and (0,15) and (50,15) land in the
			/// (0,45) and (50,45) slots. Each looked-up hotspot must exist on the call, since
			/// FirstOrDefault's null is dereferenced.
			/// </summary>
			public override async Task ConfigureMethodCallAsync()
			{
			MethodCall node = MethodCall;
			// One null entry per DAQmx terminal slot; unfilled slots remain null in the mapper.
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
