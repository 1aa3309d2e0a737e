/*
 * Converts Classic DAQmx calibration nodes into MocCommon method calls, with one nested resolution
 * class per node kind, each deriving from DAQmxMethodCallResolution. CreateMethodCall adds a
 * MocCommonMethodCall to the context's virtual instrument and sets its Target to a qualified name
 * built from a fixed .gvi file name. ConfigureMethodCallAsync then reads that call's terminals and
 * collects five terminal identifiers, found by hotspot, into a fixed-size name list. It hands the
 * list to a PersistedNameTerminalMapper to register the mapping from the old InstrumentUse to the
 * new call. Every ConfigureMethodCallAsync body here is identical, so a change to the terminal
 * layout must be repeated in each class.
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
	/// <summary>
	/// Represents transforming from Classic nodes to mocCommon nodes.
	/// </summary>
	public partial class DaqPluginNodeTransformer : StandardVITransform
	{
		internal partial class AdjustESeriesCalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{
			/// <summary>
			/// Reads this.MethodCall, so the call must already exist with its terminals populated.
			/// The method awaits nothing, so it runs to completion synchronously and returns an
			/// already finished task.
			/// </summary>
			public override async Task ConfigureMethodCallAsync()
			{
				var methodCall = this.MethodCall;
				// Builds a list of DAQmxTerminalCount slots, all null, so it can be written by
				// index rather than appended to. Any slot not assigned below stays null in the
				// list given to the mapper.
				var newNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

				// FirstOrDefault returns null when no terminal has this hotspot, and reading
				// TerminalIdentifier from null then throws NullReferenceException. Each of the
				// five hotspots used here must therefore exist on the new call. If several
				// terminals share a hotspot, the first in Terminals order is used.
				var name = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0,5))).TerminalIdentifier;
				newNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0,5))] = name;
				name = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50,5))).TerminalIdentifier;
				newNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50,5))] = name;
				// For this pair and the next, the lookup point and the slot point differ. The
				// identifier found at hotspot (0,15) is stored at GetTerminalIndex((0,45)), not at
				// GetTerminalIndex((0,15)).
				name = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0,15))).TerminalIdentifier;
				newNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0,45))] = name;
				// Mirrors the previous pair on the right edge: the terminal at (50,15) fills the
				// slot computed for (50,45).
				name = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50,15))).TerminalIdentifier;
				newNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50,45))] = name;
				// The (0,25) terminal keeps matching lookup and slot points, like the (0,5) and
				// (50,5) pairs above.
				name = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0,25))).TerminalIdentifier;
				newNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0,25))] = name;

				// Registers the mapping between the original InstrumentUse and the new method
				// call, using the name list built above. The list's slot positions, not the order
				// of Terminals, determine which identifier lands where.
				this.Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, methodCall, new PersistedNameTerminalMapper(newNames));
			}
		}
		/// <summary>
		/// Same conversion pattern as the E-Series class, but this one also supplies its own
		/// constructor and CreateMethodCall targeting the M-Series .gvi.
		/// </summary>
		internal class AdjustMSeriesCalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{
			/// <summary>
			/// Initializes a new instance of the <see cref="AdjustMSeriesCalibrationNodeConverterMethodCallResolution"/> class.
			/// </summary>
			/// <param name="context">The context.</param>
			/// <param name="oldNode">The old node.</param>
			public AdjustMSeriesCalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
			: base(context, oldNode)
			    {             }
			/// <summary>
			/// Creates the node through the context's VirtualInstrument, so the new call belongs to
			/// the converted diagram before any terminal mapping is built for it.
			/// </summary>
			protected override MethodCall CreateMethodCall()
			{
				var mocCommonMethodCall = this.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
				// The Target is built from a literal file name, so renaming that .gvi means
				// updating this string.
				mocCommonMethodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust M-Series Calibration.gvi");
				return mocCommonMethodCall;
			}
			/// <summary>
			/// Same five-terminal mapping as the E-Series resolution: (0,15) goes to the (0,45)
			/// slot and (50,15) to the (50,45) slot. The method throws if any of the five hotspots
			/// is absent.
			/// </summary>
			public override async Task ConfigureMethodCallAsync()
			{
				var methodCall = this.MethodCall;
				var newNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

				var name = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0,5))).TerminalIdentifier;
				newNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0,5))] = name;
				name = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50,5))).TerminalIdentifier;
				newNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50,5))] = name;
				name = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0,15))).TerminalIdentifier;
				newNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0,45))] = name;
				name = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50,15))).TerminalIdentifier;
				newNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50,45))] = name;
				name = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0,25))).TerminalIdentifier;
				newNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0,25))] = name;

				this.Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, methodCall, new PersistedNameTerminalMapper(newNames));
			}
		}
		/// <summary>
		/// Converts the S-Series adjust node. Only the Target file name differs from the M-Series
		/// class.
		/// </summary>
		internal class AdjustSSeriesCalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{
			/// <summary>
			/// Initializes a new instance of the <see cref="AdjustSSeriesCalibrationNodeConverterMethodCallResolution"/> class.
			/// </summary>
			/// <param name="context">The context.</param>
			/// <param name="oldNode">The old node.</param>
			public AdjustSSeriesCalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
			: base(context, oldNode)
			    {             }
			/// <summary>
			/// Returns a fresh MocCommonMethodCall that targets the S-Series .gvi. Its terminals
			/// are what ConfigureMethodCallAsync searches by hotspot.
			/// </summary>
			protected override MethodCall CreateMethodCall()
			{
				var mocCommonMethodCall = this.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
				mocCommonMethodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust S-Series Calibration.gvi");
				return mocCommonMethodCall;
			}
			/// <summary>
			/// Identical hotspot-to-slot mapping to the classes above, so it has the same
			/// requirement that all five hotspots are present.
			/// </summary>
			public override async Task ConfigureMethodCallAsync()
			{
				var methodCall = this.MethodCall;
				var newNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

				var name = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0,5))).TerminalIdentifier;
				newNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0,5))] = name;
				name = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50,5))).TerminalIdentifier;
				newNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50,5))] = name;
				name = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0,15))).TerminalIdentifier;
				newNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0,45))] = name;
				name = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50,15))).TerminalIdentifier;
				newNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50,45))] = name;
				name = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0,25))).TerminalIdentifier;
				newNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0,25))] = name;

				this.Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, methodCall, new PersistedNameTerminalMapper(newNames));
			}
		}
		/// <summary>
		/// Converts the SC Baseboard adjust node, following the same create-then-map sequence as
		/// the other series classes.
		/// </summary>
		internal class AdjustSCBaseboardCalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{
			/// <summary>
			/// Initializes a new instance of the <see cref="AdjustSCBaseboardCalibrationNodeConverterMethodCallResolution"/> class.
			/// </summary>
			/// <param name="context">The context.</param>
			/// <param name="oldNode">The old node.</param>
			public AdjustSCBaseboardCalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
			: base(context, oldNode)
			    {             }
			/// <summary>
			/// Adds the node to the context's virtual instrument with a Target that names the SC
			/// Baseboard .gvi.
			/// </summary>
			protected override MethodCall CreateMethodCall()
			{
				var mocCommonMethodCall = this.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
				mocCommonMethodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust SC Baseboard Calibration.gvi");
				return mocCommonMethodCall;
			}
			/// <summary>
			/// Repeats the shared terminal mapping. The (0,15) and (50,15) terminals are placed at
			/// the (0,45) and (50,45) slots, and slots for any other points stay null.
			/// </summary>
			public override async Task ConfigureMethodCallAsync()
			{
				var methodCall = this.MethodCall;
				var newNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

				var name = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0,5))).TerminalIdentifier;
				newNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0,5))] = name;
				name = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50,5))).TerminalIdentifier;
				newNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50,5))] = name;
				name = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0,15))).TerminalIdentifier;
				newNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0,45))] = name;
				name = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50,15))).TerminalIdentifier;
				newNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50,45))] = name;
				name = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0,25))).TerminalIdentifier;
				newNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0,25))] = name;

				this.Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, methodCall, new PersistedNameTerminalMapper(newNames));
			}
		}
		/// <summary>
		/// Converts the TIO Timebase adjust node, following the same pattern as the series
		/// calibration classes.
		/// </summary>
		internal class AdjustTIOTimebaseCalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{
			/// <summary>
			/// Initializes a new instance of the <see cref="AdjustTIOTimebaseCalibrationNodeConverterMethodCallResolution"/> class.
			/// </summary>
			/// <param name="context">The context.</param>
			/// <param name="oldNode">The old node.</param>
			public AdjustTIOTimebaseCalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
			: base(context, oldNode)
			    {             }
			/// <summary>
			/// Creates the MocCommon call whose Target points at the TIO Timebase .gvi.
			/// </summary>
			protected override MethodCall CreateMethodCall()
			{
				var mocCommonMethodCall = this.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
				mocCommonMethodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust TIO Timebase Calibration.gvi");
				return mocCommonMethodCall;
			}
			/// <summary>
			/// Uses the same five lookups and slot assignments as every other
			/// ConfigureMethodCallAsync in this file, and throws if any looked-up hotspot has no
			/// terminal.
			/// </summary>
			public override async Task ConfigureMethodCallAsync()
			{
				var methodCall = this.MethodCall;
				var newNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

				var name = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0,5))).TerminalIdentifier;
				newNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0,5))] = name;
				name = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50,5))).TerminalIdentifier;
				newNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50,5))] = name;
				name = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0,15))).TerminalIdentifier;
				newNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0,45))] = name;
				name = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50,15))).TerminalIdentifier;
				newNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50,45))] = name;
				name = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0,25))).TerminalIdentifier;
				newNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0,25))] = name;

				this.Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, methodCall, new PersistedNameTerminalMapper(newNames));
			}
		}
		/// <summary>
		/// Converts the X Series adjust node. Its Target file name has no hyphen, unlike the
		/// M-Series and S-Series names, so the literal must be matched exactly.
		/// </summary>
		internal class AdjustXSeriesCalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{
			/// <summary>
			/// Initializes a new instance of the <see cref="AdjustXSeriesCalibrationNodeConverterMethodCallResolution"/> class.
			/// </summary>
			/// <param name="context">The context.</param>
			/// <param name="oldNode">The old node.</param>
			public AdjustXSeriesCalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
			: base(context, oldNode)
			    {             }
			/// <summary>
			/// Builds the call targeting the X Series .gvi in the context's virtual instrument.
			/// </summary>
			protected override MethodCall CreateMethodCall()
			{
				var mocCommonMethodCall = this.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
				mocCommonMethodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust X Series Calibration.gvi");
				return mocCommonMethodCall;
			}
			/// <summary>
			/// Applies the shared mapping: identifiers from (0,5), (50,5) and (0,25) keep their own
			/// slots, while (0,15) and (50,15) move to the (0,45) and (50,45) slots.
			/// </summary>
			public override async Task ConfigureMethodCallAsync()
			{
				var methodCall = this.MethodCall;
				var newNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

				var name = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0,5))).TerminalIdentifier;
				newNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0,5))] = name;
				name = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50,5))).TerminalIdentifier;
				newNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50,5))] = name;
				name = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0,15))).TerminalIdentifier;
				newNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0,45))] = name;
				name = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50,15))).TerminalIdentifier;
				newNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50,45))] = name;
				name = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0,25))).TerminalIdentifier;
				newNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0,25))] = name;

				this.Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, methodCall, new PersistedNameTerminalMapper(newNames));
			}
		}
		internal partial class CloseExternalCalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{
			/// <summary>
			/// Initializes a new instance of the <see cref="CloseExternalCalibrationNodeConverterMethodCallResolution"/> class.
			/// </summary>
			/// <param name="context">The context.</param>
			/// <param name="oldNode">The old node.</param>
			public CloseExternalCalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
			: base(context, oldNode)
			    {             }
			/// <summary>
			/// Only node creation is defined for this class here. It adds a MocCommonMethodCall
			/// whose Target names the Close External Calibration .gvi.
			/// </summary>
			protected override MethodCall CreateMethodCall()
			{
				var mocCommonMethodCall = this.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
				// The qualified name is built from this literal, so the .gvi file name must match
				// it exactly.
				mocCommonMethodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Close External Calibration.gvi");
				return mocCommonMethodCall;
			}
		}
	}
}
