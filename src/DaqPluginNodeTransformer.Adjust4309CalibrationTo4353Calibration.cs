using System;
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
	/// Exports our implementation of IBasicObjectConversionTransformer, which will store our
	/// PluginNode conversion operations for our plugin
	/// </summary>
	public partial class DaqPluginNodeTransformer : StandardVITransform
	{
		/// <summary>
		/// Resolves calls to the "DAQmx Adjust 4309 Calibration" VI, which is back in the DAQmx Plugin
		/// </summary>
		internal partial class Adjust4309CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{
			/// <summary>
			/// Create the node-specific changes and terminal mappings.
			/// </summary>
			/// <returns>Task to await.</returns>
			public override async Task ConfigureMethodCallAsync()	//Quiet Warning CS1998: This async method lacks 'await' operators and will run synchronously
			{
				var methodCall = MethodCall;
				// The list has 16 null entries, one per slot that GetTerminalIndex can return.
				// Slots that are never assigned stay null and get no terminal from the old node.
				var terminalIdentifiers = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
				// Each lookup expects the old node to have a terminal at exactly this hotspot,
				// since SMPoint equality is exact. If none matches, FirstOrDefault returns null
				// and reading TerminalIdentifier throws, so the old connector layout is a
				// precondition.
				var transformedTerminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0, 5.0))).TerminalIdentifier;
				// The upper-left terminal keeps the same position on both layouts, so its old and
				// new hotspots are identical.
				terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0, 5.0))] = transformedTerminalIdentifier;
				transformedTerminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50.0, 5.0))).TerminalIdentifier;
				// The upper-right terminal also keeps the same position on both layouts.
				terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50.0, 5.0))] = transformedTerminalIdentifier;
				transformedTerminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0, 15.0))).TerminalIdentifier;
				// The old terminal at (0, 15) moves to the slot for (0, 45) on the new layout, so
				// its wire lands on the new position rather than on the same coordinates.
				terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0, 45.0))] = transformedTerminalIdentifier;
				transformedTerminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50.0, 15.0))).TerminalIdentifier;
				// The old terminal at (50, 15) is placed in the slot for (50, 45), the same
				// downward move as the left-hand side.
				terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50.0, 45.0))] = transformedTerminalIdentifier;
				transformedTerminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0, 25.0))).TerminalIdentifier;
				// The old terminal at (0, 25) takes the slot for (0, 15), so old and new positions
				// are not a uniform shift and each pair has to be kept explicit.
				terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0, 15.0))] = transformedTerminalIdentifier;
				// The mapper gets the list in slot order, so the old identifiers must already sit
				// at their new indices before this call.
				Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall,
					new PersistedNameTerminalMapper(terminalIdentifiers));
			}
		}
		
		/// <summary>
		/// Resolves calls to the "DAQmx Adjust 4310 Calibration" VI, which is back in the DAQmx Plugin
		/// </summary>
		internal class Adjust4310CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{
			/// <summary>
			/// Initializes a new instance of POOT VI Method Resolution.
			/// </summary>
			/// <param name="context">Context to work in.</param>
			/// <param name="oldNode">Old Node to replace.</param>
			public Adjust4310CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
				: base(context, oldNode)
			{
			}
		
			/// <summary>
			/// Create a MethodCall which has the Target set to VI
			/// which will be invoked.
			/// </summary> 
			/// <returns>
			/// MethodCall which should be added to the SM.
			/// </returns>
			protected override MethodCall CreateMethodCall()
			{
				// Create the VI node.
				var node = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
		
				// Set the VI to the appropriate value.
				node.Target = GVIMethodCallTargetCreator.CreateQualifiedName(@"DAQmx Adjust 4310 Calibration.gvi");
				// The returned node has only its Target set, and its terminals are mapped later in
				// ConfigureMethodCallAsync.
				return node;
			}

			/// <summary>
			/// Create the node-specific changes and terminal mappings.
			/// </summary>
			/// <returns>Task to await.</returns>
			public override async Task ConfigureMethodCallAsync()	//Quiet Warning CS1998: This async method lacks 'await' operators and will run synchronously
			{
				var methodCall = MethodCall;
				var terminalIdentifiers = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
				// This follows the same remapping as the 4309 resolution: two terminals keep their
				// position, and (0, 15), (50, 15) and (0, 25) move to (0, 45), (50, 45) and (0,
				// 15).
				var transformedTerminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0, 5.0))).TerminalIdentifier;
				terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0, 5.0))] = transformedTerminalIdentifier;
				transformedTerminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50.0, 5.0))).TerminalIdentifier;
				terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50.0, 5.0))] = transformedTerminalIdentifier;
				transformedTerminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0, 15.0))).TerminalIdentifier;
				// The old left terminal at (0, 15) is placed in the slot for (0, 45).
				terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0, 45.0))] = transformedTerminalIdentifier;
				transformedTerminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50.0, 15.0))).TerminalIdentifier;
				// The old right terminal at (50, 15) is placed in the slot for (50, 45).
				terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50.0, 45.0))] = transformedTerminalIdentifier;
				transformedTerminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0, 25.0))).TerminalIdentifier;
				// The old terminal at (0, 25) takes the slot for (0, 15).
				terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0, 15.0))] = transformedTerminalIdentifier;
				// Any of the 16 slots left unassigned stay null in the mapping.
				Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall,
					new PersistedNameTerminalMapper(terminalIdentifiers));
			}
		}
		
		/// <summary>
		/// Resolves calls to the "DAQmx Adjust 4322 Calibration" VI, which is back in the DAQmx Plugin
		/// </summary>
		internal class Adjust4322CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{
			/// <summary>
			/// Initializes a new instance of POOT VI Method Resolution.
			/// </summary>
			/// <param name="context">Context to work in.</param>
			/// <param name="oldNode">Old Node to replace.</param>
			public Adjust4322CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
				: base(context, oldNode)
			{
			}
		
			/// <summary>
			/// Create a MethodCall which has the Target set to VI
			/// which will be invoked.
			/// </summary> 
			/// <returns>
			/// MethodCall which should be added to the SM.
			/// </returns>
			protected override MethodCall CreateMethodCall()
			{
				// Create the VI node.
				var node = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
		
				// Set the VI to the appropriate value.
				node.Target = GVIMethodCallTargetCreator.CreateQualifiedName(@"DAQmx Adjust 4322 Calibration.gvi");
				// The returned node has only its Target set, and its terminals are mapped later in
				// ConfigureMethodCallAsync.
				return node;
			}

			/// <summary>
			/// Create the node-specific changes and terminal mappings.
			/// </summary>
			/// <returns>Task to await.</returns>
			public override async Task ConfigureMethodCallAsync()	//Quiet Warning CS1998: This async method lacks 'await' operators and will run synchronously
			{
				var methodCall = MethodCall;
				var terminalIdentifiers = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
				// This starts like the 4309 and 4310 mappings, with one extra terminal at (0, 35).
				var transformedTerminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0, 5.0))).TerminalIdentifier;
				terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0, 5.0))] = transformedTerminalIdentifier;
				transformedTerminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50.0, 5.0))).TerminalIdentifier;
				terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50.0, 5.0))] = transformedTerminalIdentifier;
				transformedTerminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0, 15.0))).TerminalIdentifier;
				terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0, 45.0))] = transformedTerminalIdentifier;
				transformedTerminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50.0, 15.0))).TerminalIdentifier;
				terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50.0, 45.0))] = transformedTerminalIdentifier;
				transformedTerminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0, 25.0))).TerminalIdentifier;
				terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0, 15.0))] = transformedTerminalIdentifier;
				// This terminal stays at (0, 35) on the new layout, unlike the 433x variant, where
				// (0, 35) moves to (0, 25).
				transformedTerminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0, 35.0))).TerminalIdentifier;
				terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0, 35.0))] = transformedTerminalIdentifier;
				// Slot (0, 25) is never assigned for this routine, so it stays null.
				Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall,
					new PersistedNameTerminalMapper(terminalIdentifiers));
			}
		}
		
		/// <summary>
		/// Resolves calls to the "DAQmx Adjust 4339 Calibration" VI, which is back in the DAQmx Plugin
		/// </summary>
		internal class Adjust4339CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{
			/// <summary>
			/// Initializes a new instance of POOT VI Method Resolution.
			/// </summary>
			/// <param name="context">Context to work in.</param>
			/// <param name="oldNode">Old Node to replace.</param>
			public Adjust4339CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
				: base(context, oldNode)
			{
			}
			
			/// <summary>
			/// Create a MethodCall which has the Target set to VI
			/// which will be invoked.
			/// </summary> 
			/// <returns>
			/// MethodCall which should be added to the SM.
			/// </returns>
			protected override MethodCall CreateMethodCall()
			{
				// Create the VI node.
				var node = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
		
				// Set the VI to the appropriate value.
				node.Target = GVIMethodCallTargetCreator.CreateQualifiedName(@"DAQmx Adjust 4339 Calibration.gvi");
				// The returned node has only its Target set, and its terminals are mapped later in
				// ConfigureMethodCallAsync.
				return node;
			}

			/// <summary>
			/// Create the node-specific changes and terminal mappings.
			/// </summary>
			/// <returns>Task to await.</returns>
			public override async Task ConfigureMethodCallAsync()	//Quiet Warning CS1998: This async method lacks 'await' operators and will run synchronously
			{
				var methodCall = MethodCall;
				var terminalIdentifiers = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
				// This uses the same five-terminal remapping as the 4309 and 4310 resolutions.
				var transformedTerminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0, 5.0))).TerminalIdentifier;
				terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0, 5.0))] = transformedTerminalIdentifier;
				transformedTerminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50.0, 5.0))).TerminalIdentifier;
				terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50.0, 5.0))] = transformedTerminalIdentifier;
				transformedTerminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0, 15.0))).TerminalIdentifier;
				// The old (0, 15) terminal is placed in the slot for (0, 45).
				terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0, 45.0))] = transformedTerminalIdentifier;
				transformedTerminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50.0, 15.0))).TerminalIdentifier;
				terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50.0, 45.0))] = transformedTerminalIdentifier;
				transformedTerminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0, 25.0))).TerminalIdentifier;
				// The old (0, 25) terminal takes the slot for (0, 15).
				terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0, 15.0))] = transformedTerminalIdentifier;
				Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall,
					new PersistedNameTerminalMapper(terminalIdentifiers));
			}
		}
		
		/// <summary>
		/// Resolves calls to the "DAQmx Adjust 433x Calibration" VI, which is back in the DAQmx Plugin
		/// </summary>
		internal class Adjust433xCalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{
			/// <summary>
			/// Initializes a new instance of POOT VI Method Resolution.
			/// </summary>
			/// <param name="context">Context to work in.</param>
			/// <param name="oldNode">Old Node to replace.</param>
			public Adjust433xCalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
				: base(context, oldNode)
			{
			}
		
			/// <summary>
			/// Create a MethodCall which has the Target set to VI
			/// which will be invoked.
			/// </summary> 
			/// <returns>
			/// MethodCall which should be added to the SM.
			/// </returns>
			protected override MethodCall CreateMethodCall()
			{
				// Create the VI node.
				var node = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
		
				// Set the VI to the appropriate value.
				node.Target = GVIMethodCallTargetCreator.CreateQualifiedName(@"DAQmx Adjust 433x Calibration.gvi");
				// The returned node has only its Target set, and its terminals are mapped later in
				// ConfigureMethodCallAsync.
				return node;
			}

			/// <summary>
			/// Create the node-specific changes and terminal mappings.
			/// </summary>
			/// <returns>Task to await.</returns>
			public override async Task ConfigureMethodCallAsync()	//Quiet Warning CS1998: This async method lacks 'await' operators and will run synchronously
			{
				var methodCall = MethodCall;
				var terminalIdentifiers = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
				// This variant maps seven terminals. The first five follow the shared pattern, and
				// the last two continue the upward shift of the left column.
				var transformedTerminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0, 5.0))).TerminalIdentifier;
				terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0, 5.0))] = transformedTerminalIdentifier;
				transformedTerminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50.0, 5.0))).TerminalIdentifier;
				terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50.0, 5.0))] = transformedTerminalIdentifier;
				transformedTerminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0, 15.0))).TerminalIdentifier;
				// The old (0, 15) terminal is placed in the slot for (0, 45), which frees (0, 15)
				// for the old (0, 25) terminal below.
				terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0, 45.0))] = transformedTerminalIdentifier;
				transformedTerminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50.0, 15.0))).TerminalIdentifier;
				terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50.0, 45.0))] = transformedTerminalIdentifier;
				transformedTerminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0, 25.0))).TerminalIdentifier;
				// The old (0, 25) terminal takes the slot for (0, 15).
				terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0, 15.0))] = transformedTerminalIdentifier;
				transformedTerminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0, 35.0))).TerminalIdentifier;
				// In this variant the old terminal at (0, 35) fills the slot for (0, 25), left
				// open once (0, 25) moved up to (0, 15).
				terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0, 25.0))] =
					transformedTerminalIdentifier;
				// This reads the old (0, 45) terminal before anything is written to its new slot,
				// so each lookup sees only the old node's terminals and is unaffected by write
				// order.
				transformedTerminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0.0, 45.0))).TerminalIdentifier;
				// The old terminal at (0, 45) fills the slot for (0, 35), so the left column
				// shifts up by one step after the (0, 15) entry moved down.
				terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0.0, 35.0))] = transformedTerminalIdentifier;
				Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall,
					new PersistedNameTerminalMapper(terminalIdentifiers));
			}
		}
		
		/// <summary>
		/// Resolves calls to the "DAQmx Adjust 4353 Calibration" VI, which is back in the DAQmx Plugin
		/// </summary>
		internal partial class Adjust4353CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{
			/// <summary>
			/// Initializes a new instance of POOT VI Method Resolution.
			/// </summary>
			/// <param name="context">Context to work in.</param>
			/// <param name="oldNode">Old Node to replace.</param>
			public Adjust4353CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
			: base(context, oldNode)
			{
			}
		
			/// <summary>
			/// Create a MethodCall which has the Target set to VI
			/// which will be invoked.
			/// </summary> 
			/// <returns>
			/// MethodCall which should be added to the SM.
			/// </returns>
			protected override MethodCall CreateMethodCall()
			{
				// Create the VI node.
				var node = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
		
				// Set the VI to the appropriate value.
				node.Target = GVIMethodCallTargetCreator.CreateQualifiedName(@"DAQmx Adjust 4353 Calibration.gvi");
				// This class declares no ConfigureMethodCallAsync here, so any terminal mapping
				// for the 4353 routine comes from its other declarations or its base class.
				return node;
			}
		}
	}
}
