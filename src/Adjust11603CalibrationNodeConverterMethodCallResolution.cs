/*
 * Each nested resolution turns an old calibration-adjust node (the InstrumentUse) into a
 * MocCommonMethodCall that calls a named .gvi, and most also carry the old terminals over to the
 * new node. CreateMethodCall builds the node, and ConfigureMethodCallAsync then reads it back
 * through base.MethodCall, so the node must exist first. Apart from the .gvi name, the bodies are
 * the same. Each ConfigureMethodCallAsync finds six terminals on the new node by hotspot and
 * writes their identifiers into a 16-slot list at slots computed from points. That list goes to a
 * PersistedNameTerminalMapper, which the context's TerminalMapping uses for this node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.Conversion;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Core;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;
namespace NationalInstruments.DAQmx.Conversion
{
	public partial class DaqPluginNodeTransformer : StandardVITransform
	{
		internal partial class Adjust11603CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{
			/// <summary>
			/// Builds the replacement node for the 11603 variant; the base class exposes the result
			/// as base.MethodCall, which ConfigureMethodCallAsync below reads.
			/// </summary>
			protected override global::NationalInstruments.SourceModel.MethodCall CreateMethodCall()
			{
				// CreateNode makes the node inside the context's VirtualInstrument, so it belongs
				// to the diagram being converted rather than standing alone.
				global::NationalInstruments.MocCommon.SourceModel.MocCommonMethodCall mocCommonMethodCall = base.Context.VirtualInstrument.CreateNode<global::NationalInstruments.MocCommon.SourceModel.MocCommonMethodCall>();
				// The .gvi file name is turned into a qualified name and set as the call target;
				// this string is the only line that differs between the CreateMethodCall overrides
				// in this file.
				mocCommonMethodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust 11603 Calibration.gvi");
				return mocCommonMethodCall;
			}

			/// <summary>
			/// Finds terminals on the new node by hotspot, files each identifier at a slot index,
			/// and registers the slot list as the terminal mapping for the old node. It contains no
			/// await, so all the work finishes before the returned task does.
			/// </summary>
			public override async Task ConfigureMethodCallAsync()
			{
				global::NationalInstruments.SourceModel.MethodCall methodCall = base.MethodCall;
				// Sixteen slots start as null; any slot not written below stays null in the list
				// given to the mapper. Every index that GetTerminalIndex returns here must fall in
				// 0 to 15, or the list indexer throws.
				List<string> portionPersistedNames = new List<string>
				{
					null,
					null,
					null,
					null,
					null,
					null,
					null,
					null,
					null,
					null,
					null,
					null,
					null,
					null,
					null,
					null
				};
				// FirstOrDefault yields null when no terminal has this exact hotspot, and reading
				// TerminalIdentifier then throws. The new node must therefore expose a terminal at
				// each of the six points searched. Matching uses SMPoint.Equals, which compares
				// exact float coordinates.
				string terminalIdentifier = methodCall.Terminals.FirstOrDefault((global::NationalInstruments.SourceModel.WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 5f))).TerminalIdentifier;
				// For the two top-row terminals, (0,5) and (50,5), the searched hotspot and the
				// slot point are the same, so each identifier lands in the slot for its own
				// position.
				portionPersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 5f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((global::NationalInstruments.SourceModel.WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 5f))).TerminalIdentifier;
				portionPersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 5f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((global::NationalInstruments.SourceModel.WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 15f))).TerminalIdentifier;
				// The search point and the slot point differ here. The terminal found at (0,15) is
				// stored in the slot GetTerminalIndex gives for (0,45), not in the slot for
				// (0,15).
				portionPersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 45f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((global::NationalInstruments.SourceModel.WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 15f))).TerminalIdentifier;
				// Same shift on the x = 50 side: the terminal at (50,15) goes to the slot for
				// (50,45).
				portionPersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 45f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((global::NationalInstruments.SourceModel.WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 25f))).TerminalIdentifier;
				// The left-column shift continues: the terminal at (0,25) fills the slot for
				// (0,15), which the line above did not write.
				portionPersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 15f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((global::NationalInstruments.SourceModel.WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 35f))).TerminalIdentifier;
				// The last lookup stores the terminal at (0,35) in the slot for (0,25). This gives
				// six filled slots, and the other ten stay null.
				portionPersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 25f))] = terminalIdentifier;
				// The mapping is registered last, after all six slots are set, and the mapper
				// works only from that list; a slot written after this call would not be part of
				// the mapping handed over.
				base.Context.TerminalMapping.CreateTerminalMappingForNode(base.InstrumentUse, methodCall, new global::NationalInstruments.Conversion.Classic.Converters.PersistedNameTerminalMapper(portionPersistedNames));
			}
		}

		/// <summary>
		/// Resolution for the 11605 variant. Only the target file name differs from the 11603
		/// class; the terminal layout is the same.
		/// </summary>
		internal class Adjust11605CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{
			/// <summary>
			/// Passes the conversion context and the old InstrumentUse straight to the base class,
			/// which holds them as Context and InstrumentUse.
			/// </summary>
			public Adjust11605CalibrationNodeConverterMethodCallResolution(global::NationalInstruments.Conversion.Classic.Converters.BasicObjectConversionContext context, global::NationalInstruments.Conversion.Classic.Heap.InstrumentUse oldNode)
				: base(context, oldNode)
			{
			}

			/// <summary>
			/// Creates the 11605 node in the virtual instrument being converted.
			/// </summary>
			protected override global::NationalInstruments.SourceModel.MethodCall CreateMethodCall()
			{
				global::NationalInstruments.MocCommon.SourceModel.MocCommonMethodCall mocCommonMethodCall = base.Context.VirtualInstrument.CreateNode<global::NationalInstruments.MocCommon.SourceModel.MocCommonMethodCall>();
				// The 11605 .gvi name becomes the call target through CreateQualifiedName.
				mocCommonMethodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust 11605 Calibration.gvi");
				return mocCommonMethodCall;
			}

			/// <summary>
			/// Same terminal transfer as the 11603 resolution, run against the node this class
			/// created.
			/// </summary>
			public override async Task ConfigureMethodCallAsync()
			{
				global::NationalInstruments.SourceModel.MethodCall methodCall = base.MethodCall;
				// Sixteen null slots; unwritten ones reach the mapper as null.
				List<string> portionPersistedNames = new List<string>
				{
					null,
					null,
					null,
					null,
					null,
					null,
					null,
					null,
					null,
					null,
					null,
					null,
					null,
					null,
					null,
					null
				};
				// A missing terminal at any searched hotspot makes FirstOrDefault return null, and
				// the property read then throws.
				string terminalIdentifier = methodCall.Terminals.FirstOrDefault((global::NationalInstruments.SourceModel.WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 5f))).TerminalIdentifier;
				portionPersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 5f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((global::NationalInstruments.SourceModel.WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 5f))).TerminalIdentifier;
				portionPersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 5f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((global::NationalInstruments.SourceModel.WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 15f))).TerminalIdentifier;
				// The terminal at (0,15) goes to the slot for (0,45); the next three assignments
				// shift in the same way.
				portionPersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 45f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((global::NationalInstruments.SourceModel.WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 15f))).TerminalIdentifier;
				portionPersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 45f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((global::NationalInstruments.SourceModel.WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 25f))).TerminalIdentifier;
				portionPersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 15f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((global::NationalInstruments.SourceModel.WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 35f))).TerminalIdentifier;
				portionPersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 25f))] = terminalIdentifier;
				// Ties the old node to the new call through the slot list.
				base.Context.TerminalMapping.CreateTerminalMappingForNode(base.InstrumentUse, methodCall, new global::NationalInstruments.Conversion.Classic.Converters.PersistedNameTerminalMapper(portionPersistedNames));
			}
		}

		/// <summary>
		/// Resolution for the 11613 variant, with the same terminal layout as the classes above.
		/// </summary>
		internal class Adjust11613CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{
			/// <summary>
			/// The context and old node are passed unchanged to the base constructor.
			/// </summary>
			public Adjust11613CalibrationNodeConverterMethodCallResolution(global::NationalInstruments.Conversion.Classic.Converters.BasicObjectConversionContext context, global::NationalInstruments.Conversion.Classic.Heap.InstrumentUse oldNode)
				: base(context, oldNode)
			{
			}

			protected override global::NationalInstruments.SourceModel.MethodCall CreateMethodCall()
			{
				global::NationalInstruments.MocCommon.SourceModel.MocCommonMethodCall mocCommonMethodCall = base.Context.VirtualInstrument.CreateNode<global::NationalInstruments.MocCommon.SourceModel.MocCommonMethodCall>();
				// The target is the 11613 .gvi name.
				mocCommonMethodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust 11613 Calibration.gvi");
				return mocCommonMethodCall;
			}

			/// <summary>
			/// Six hotspot lookups fill six slots, and then the mapping is registered.
			/// </summary>
			public override async Task ConfigureMethodCallAsync()
			{
				global::NationalInstruments.SourceModel.MethodCall methodCall = base.MethodCall;
				List<string> portionPersistedNames = new List<string>
				{
					null,
					null,
					null,
					null,
					null,
					null,
					null,
					null,
					null,
					null,
					null,
					null,
					null,
					null,
					null,
					null
				};
				// Each lookup needs a terminal at the exact hotspot, or reading the identifier off
				// the null result throws.
				string terminalIdentifier = methodCall.Terminals.FirstOrDefault((global::NationalInstruments.SourceModel.WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 5f))).TerminalIdentifier;
				portionPersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 5f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((global::NationalInstruments.SourceModel.WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 5f))).TerminalIdentifier;
				portionPersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 5f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((global::NationalInstruments.SourceModel.WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 15f))).TerminalIdentifier;
				// The search point (0,15) and the slot point (0,45) differ; keep each pair
				// together when editing.
				portionPersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 45f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((global::NationalInstruments.SourceModel.WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 15f))).TerminalIdentifier;
				portionPersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 45f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((global::NationalInstruments.SourceModel.WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 25f))).TerminalIdentifier;
				portionPersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 15f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((global::NationalInstruments.SourceModel.WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 35f))).TerminalIdentifier;
				portionPersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 25f))] = terminalIdentifier;
				// The mapping gets the finished slot list for this InstrumentUse.
				base.Context.TerminalMapping.CreateTerminalMappingForNode(base.InstrumentUse, methodCall, new global::NationalInstruments.Conversion.Classic.Converters.PersistedNameTerminalMapper(portionPersistedNames));
			}
		}

		/// <summary>
		/// Resolution for the 11614 variant; the slot assignments match the other variants.
		/// </summary>
		internal class Adjust11614CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{
			/// <summary>
			/// A plain pass-through constructor to the base resolution.
			/// </summary>
			public Adjust11614CalibrationNodeConverterMethodCallResolution(global::NationalInstruments.Conversion.Classic.Converters.BasicObjectConversionContext context, global::NationalInstruments.Conversion.Classic.Heap.InstrumentUse oldNode)
				: base(context, oldNode)
			{
			}

			protected override global::NationalInstruments.SourceModel.MethodCall CreateMethodCall()
			{
				global::NationalInstruments.MocCommon.SourceModel.MocCommonMethodCall mocCommonMethodCall = base.Context.VirtualInstrument.CreateNode<global::NationalInstruments.MocCommon.SourceModel.MocCommonMethodCall>();
				// The target is the 11614 .gvi name.
				mocCommonMethodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust 11614 Calibration.gvi");
				return mocCommonMethodCall;
			}

			/// <summary>
			/// Performs the same six-terminal transfer on the 11614 node.
			/// </summary>
			public override async Task ConfigureMethodCallAsync()
			{
				global::NationalInstruments.SourceModel.MethodCall methodCall = base.MethodCall;
				List<string> portionPersistedNames = new List<string>
				{
					null,
					null,
					null,
					null,
					null,
					null,
					null,
					null,
					null,
					null,
					null,
					null,
					null,
					null,
					null,
					null
				};
				// The searched terminal must exist at the exact hotspot, or the identifier read
				// fails on a null result.
				string terminalIdentifier = methodCall.Terminals.FirstOrDefault((global::NationalInstruments.SourceModel.WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 5f))).TerminalIdentifier;
				portionPersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 5f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((global::NationalInstruments.SourceModel.WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 5f))).TerminalIdentifier;
				portionPersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 5f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((global::NationalInstruments.SourceModel.WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 15f))).TerminalIdentifier;
				// The lookup at (50,15) lands in the slot for (50,45), the same shift as in the
				// other classes.
				portionPersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 45f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((global::NationalInstruments.SourceModel.WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 15f))).TerminalIdentifier;
				portionPersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 45f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((global::NationalInstruments.SourceModel.WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 25f))).TerminalIdentifier;
				portionPersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 15f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((global::NationalInstruments.SourceModel.WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 35f))).TerminalIdentifier;
				portionPersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 25f))] = terminalIdentifier;
				// Registers the 16-slot list for this node's terminal mapping.
				base.Context.TerminalMapping.CreateTerminalMappingForNode(base.InstrumentUse, methodCall, new global::NationalInstruments.Conversion.Classic.Converters.PersistedNameTerminalMapper(portionPersistedNames));
			}
		}

		/// <summary>
		/// Resolution for the 11634 variant, with the same layout.
		/// </summary>
		internal class Adjust11634CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{
			/// <summary>
			/// Hands the context and old node to the base class.
			/// </summary>
			public Adjust11634CalibrationNodeConverterMethodCallResolution(global::NationalInstruments.Conversion.Classic.Converters.BasicObjectConversionContext context, global::NationalInstruments.Conversion.Classic.Heap.InstrumentUse oldNode)
				: base(context, oldNode)
			{
			}

			protected override global::NationalInstruments.SourceModel.MethodCall CreateMethodCall()
			{
				global::NationalInstruments.MocCommon.SourceModel.MocCommonMethodCall mocCommonMethodCall = base.Context.VirtualInstrument.CreateNode<global::NationalInstruments.MocCommon.SourceModel.MocCommonMethodCall>();
				// The target is the 11634 .gvi name.
				mocCommonMethodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust 11634 Calibration.gvi");
				return mocCommonMethodCall;
			}

			/// <summary>
			/// Copies identifiers from six hotspots into slots and registers the mapping.
			/// </summary>
			public override async Task ConfigureMethodCallAsync()
			{
				global::NationalInstruments.SourceModel.MethodCall methodCall = base.MethodCall;
				List<string> portionPersistedNames = new List<string>
				{
					null,
					null,
					null,
					null,
					null,
					null,
					null,
					null,
					null,
					null,
					null,
					null,
					null,
					null,
					null,
					null
				};
				string terminalIdentifier = methodCall.Terminals.FirstOrDefault((global::NationalInstruments.SourceModel.WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 5f))).TerminalIdentifier;
				portionPersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 5f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((global::NationalInstruments.SourceModel.WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 5f))).TerminalIdentifier;
				portionPersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 5f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((global::NationalInstruments.SourceModel.WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 15f))).TerminalIdentifier;
				// The terminal at (0,15) is stored in the slot for (0,45).
				portionPersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 45f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((global::NationalInstruments.SourceModel.WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 15f))).TerminalIdentifier;
				portionPersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 45f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((global::NationalInstruments.SourceModel.WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 25f))).TerminalIdentifier;
				portionPersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 15f))] = terminalIdentifier;
				terminalIdentifier = methodCall.Terminals.FirstOrDefault((global::NationalInstruments.SourceModel.WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 35f))).TerminalIdentifier;
				// The terminal at (0,35) is stored in the slot for (0,25), the last of the six
				// writes.
				portionPersistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 25f))] = terminalIdentifier;
				// The mapping covers six named slots, and the other ten are null.
				base.Context.TerminalMapping.CreateTerminalMappingForNode(base.InstrumentUse, methodCall, new global::NationalInstruments.Conversion.Classic.Converters.PersistedNameTerminalMapper(portionPersistedNames));
			}
		}

		internal partial class Adjust11637CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{
			/// <summary>
			/// Passes the conversion context and the old InstrumentUse to the base resolution.
			/// </summary>
			public Adjust11637CalibrationNodeConverterMethodCallResolution(global::NationalInstruments.Conversion.Classic.Converters.BasicObjectConversionContext context, global::NationalInstruments.Conversion.Classic.Heap.InstrumentUse oldNode)
				: base(context, oldNode)
			{
			}

			/// <summary>
			/// Builds the 11637 node in the virtual instrument being converted; its target is set
			/// on the next lines.
			/// </summary>
			protected override global::NationalInstruments.SourceModel.MethodCall CreateMethodCall()
			{
				global::NationalInstruments.MocCommon.SourceModel.MocCommonMethodCall mocCommonMethodCall = base.Context.VirtualInstrument.CreateNode<global::NationalInstruments.MocCommon.SourceModel.MocCommonMethodCall>();
				// The target is the 11637 .gvi name, resolved through CreateQualifiedName like the
				// other variants.
				mocCommonMethodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust 11637 Calibration.gvi");
				return mocCommonMethodCall;
			}
		}
	}
}
