namespace NationalInstruments.DAQmx.Conversion
{
	using NationalInstruments.Core;
	using NationalInstruments.MocCommon.SourceModel;
	using NationalInstruments.SourceModel;
	using NationalInstruments.VI.SourceModel;
	using System;
	using System.Collections.Generic;
	using System.ComponentModel.Composition;
	using System.Linq;
	using System.Threading.Tasks;
	
	/// <summary>
	/// A class that contains the methods used for transforming a Classic VI to a VI
	/// </summary>
	public partial class DaqPluginNodeTransformer : NationalInstruments.Conversion.Classic.Converters.StandardVITransform
	{
		/// <summary>
		/// <see cref="AreConfiguredCDAQSyncPortsDisconnectedNodeConverter"/> implementation of 
		/// ConfigureMethodCallAsync.
		/// </summary>
		internal partial class AreConfiguredCDAQSyncPortsDisconnectedNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{
			/// <summary>
			///  Creates a the SourceModel equivalent to a classic daqmx prototype based node
			/// </summary>
			/// <returns>SourceModel <see cref="NationalInstruments.SourceModel.MocCommonMethodCall" />.</returns>
			protected override MethodCall CreateMethodCall()
			{
				MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
				methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Are Configured cDAQ Sync Ports Disconnected.gvi");
				return methodCall;
			} 
			
			/// <summary>
			/// Configures the method call with appropriate inputs and outputs.
			/// </summary>
			/// <returns>value not used just a Task for the code completion</returns>
			public async override Task ConfigureMethodCallAsync()
			{
				MethodCall methodCall = MethodCall;
				// The list is presized to 16 null slots so any index from GetTerminalIndex can be
				// assigned directly; slots left null are old terminals with no counterpart on the
				// new call.
				List<string> mapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]); 
				// Each lookup finds a terminal on the new call by its hotspot, then stores its
				// identifier at the slot for the old node's hotspot. The two points often differ:
				// the new layout puts this pair at y 5, 15, 25, 35, while the old one used 5, 45,
				// 15, 25.
				var port0_line0 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0,5))).TerminalIdentifier;
				mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = port0_line0;
				var port1_line0 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
				mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = port1_line0;
				var port0_line1 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
				// The old second-line inputs sat at y 45, below the error pair, so they map to the
				// new y 15 positions rather than to the same coordinates.
				mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = port0_line1;
				var port1_line1 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
				mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = port1_line1;
				var error_in = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
				// Error in and error out moved from y 15 on the old node to y 25 on the new one;
				// the old index is taken from the old point.
				mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = error_in;
				var error_out = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
				mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = error_out;
				var Are_All_Disconnected = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 35))).TerminalIdentifier;
				// The Boolean result is read from the new y 35 output but filed under the old y 25
				// slot, which the old node used for this output.
				mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 25))] = Are_All_Disconnected;
				// The mapper resolves each old terminal by its index in this list, so the call
				// must come after every slot is filled. If a hotspot lookup above found nothing,
				// FirstOrDefault returns null and reading TerminalIdentifier throws before this
				// point.
				Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new NationalInstruments.Conversion.Classic.Converters.PersistedNameTerminalMapper(mapping));
			}
		}
	
		/// <summary>
		/// <see cref="AutoConfigureCDAQSyncConnectionsNodeConverter"/> implementation of 
		/// ConfigureMethodCallAsync.
		/// </summary>
		internal class AutoConfigureCDAQSyncConnectionsNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{
			 
			/// <summary>Initializes a new instance of the <see cref="AutoConfigureCDAQSyncConnectionsNodeConverterMethodCallResolution" /> class.</summary>
			/// <param name="context">The context.</param>
			/// <param name="oldNode">The old node.</param>
			public AutoConfigureCDAQSyncConnectionsNodeConverterMethodCallResolution( 
				NationalInstruments.Conversion.Classic.Converters.BasicObjectConversionContext context,
				NationalInstruments.Conversion.Classic.Heap.InstrumentUse oldNode)
				: base( 
					 context,
					 oldNode)
			{
			}
			
			/// <summary>
			///  Creates a the SourceModel equivalent to a classic daqmx prototype based node
			/// </summary>
			/// <returns>SourceModel <see cref="NationalInstruments.SourceModel.MocCommonMethodCall" />.</returns>
			protected override MethodCall CreateMethodCall()
			{
				MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
				methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Auto-Configure cDAQ Sync Connections.gvi");
				return methodCall;
			} 
			
			/// <summary>
			/// Configures the method call with appropriate inputs and outputs.
			/// </summary>
			/// <returns>value not used just a Task for the code completion</returns>
			public async override Task ConfigureMethodCallAsync()
			{
				MethodCall methodCall = MethodCall;
				// Sixteen null slots, so any index GetTerminalIndex returns can be assigned
				// without growing the list.
				List<string> mapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]); 
				var port0_line0 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0,5))).TerminalIdentifier;
				mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = port0_line0;
				var port1_line0 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
				mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = port1_line0;
				var port0_line1 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
				// As in the sync-port check, the old second-line terminals at y 45 map to the new
				// y 15 positions.
				mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = port0_line1;
				var port1_line1 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
				mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = port1_line1;
				var error_in = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
				// The old error in at y 15 maps to the new y 25 input.
				mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = error_in;
				var error_out = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
				// The old error out at y 15 maps to the new y 25 output, as on the sync-port check
				// node.
				mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = error_out;
				// Only the six slots set above are mapped; a hotspot lookup that finds nothing
				// throws on TerminalIdentifier before this call is reached.
				Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new NationalInstruments.Conversion.Classic.Converters.PersistedNameTerminalMapper(mapping));
			}
		}
	
		/// <summary>
		/// <see cref="ClearTEDSNodeConverter"/> implementation of 
		/// ConfigureMethodCallAsync.
		/// </summary>
		internal class ClearTEDSNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{
			 
			/// <summary>Initializes a new instance of the <see cref="ClearTEDSNodeConverterMethodCallResolution" /> class.</summary>
			/// <param name="context">The context.</param>
			/// <param name="oldNode">The old node.</param>
			public ClearTEDSNodeConverterMethodCallResolution( 
				NationalInstruments.Conversion.Classic.Converters.BasicObjectConversionContext context,
				NationalInstruments.Conversion.Classic.Heap.InstrumentUse oldNode)
				: base( 
				context,
				oldNode)
			{
			}
			
			/// <summary>
			///  Creates a the SourceModel equivalent to a classic daqmx prototype based node
			/// </summary>
			/// <returns>SourceModel <see cref="NationalInstruments.SourceModel.MocCommonMethodCall" />.</returns>
			protected override MethodCall CreateMethodCall()
			{
				MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
				methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Clear TEDS.gvi");
				return methodCall;
			} 
			
			/// <summary>
			/// Configures the method call with appropriate inputs and outputs.
			/// </summary>
			/// <returns>value not used just a Task for the code completion</returns>
			public async override Task ConfigureMethodCallAsync()
			{
				MethodCall methodCall = MethodCall;
				// Sixteen null slots, filled only at the indices of the old node's terminals; the
				// rest stay null.
				List<string> mapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]); 
				// Error in and error out are the top pair at y 5 on the new call, but the old node
				// kept them at y 15.
				var error_in = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
				mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = error_in;
				var error_out = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
				mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = error_out;
				// Task in and out sit at y 15 on the new call and came from the old y 45
				// positions.
				var task_in = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
				mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = task_in;
				var task_out = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
				mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = task_out;
				// Four terminals are mapped; a missing hotspot on the new call makes
				// FirstOrDefault return null and the identifier read throws first.
				Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new NationalInstruments.Conversion.Classic.Converters.PersistedNameTerminalMapper(mapping));
			}
		}
	
		/// <summary>
		/// <see cref="ConfigureTEDSNodeConverter"/> implementation of 
		/// ConfigureMethodCallAsync.
		/// </summary>
		internal class ConfigureTEDSNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{
			 
			/// <summary>Initializes a new instance of the <see cref="ConfigureTEDSNodeConverterMethodCallResolution" /> class.</summary>
			/// <param name="context">The context.</param>
			/// <param name="oldNode">The old node.</param>
			public ConfigureTEDSNodeConverterMethodCallResolution( 
				NationalInstruments.Conversion.Classic.Converters.BasicObjectConversionContext context,
				NationalInstruments.Conversion.Classic.Heap.InstrumentUse oldNode)
				: base( 
					 context,
					 oldNode)
			{
			}
			
			/// <summary>
			///  Creates a the SourceModel equivalent to a classic daqmx prototype based node
			/// </summary>
			/// <returns>SourceModel <see cref="NationalInstruments.SourceModel.MocCommonMethodCall" />.</returns>
			protected override MethodCall CreateMethodCall()
			{
				MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
				methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Configure TEDS.gvi");
				return methodCall;
			} 
			
			/// <summary>
			/// Configures the method call with appropriate inputs and outputs.
			/// </summary>
			/// <returns>value not used just a Task for the code completion</returns>
			public async override Task ConfigureMethodCallAsync()
			{
				MethodCall methodCall = MethodCall;
				// Sixteen null slots, one per possible old terminal index; unfilled slots have no
				// counterpart on the new call.
				List<string> mapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]); 
				// Error pair: new y 5 from old y 15. Task pair: new y 15 from old y 45.
				var error_in = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
				mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = error_in;
				var error_out = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
				mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = error_out;
				var task_in = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
				mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = task_in;
				var task_out = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
				mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = task_out;
				// The channel input is the one terminal whose position is the same on both nodes,
				// (0, 25).
				var channel = methodCall.Terminals.FirstOrDefault(t=>t.Hotspot.Equals(new SMPoint(0,25))).TerminalIdentifier;
				mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0,25))] = channel;
				// The five slots above must all be set before this call, because the mapper reads
				// them by index.
				Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new NationalInstruments.Conversion.Classic.Converters.PersistedNameTerminalMapper(mapping));
			}
		}
	
		/// <summary>
		/// <see cref="WriteTEDSDataTEDSDataFileNodeConverter"/> implementation of 
		/// ConfigureMethodCallAsync.
		/// </summary>
		internal class WriteTEDSDataTEDSDataFileNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{
			 
			/// <summary>Initializes a new instance of the <see cref="WriteTEDSDataTEDSDataFileNodeConverterMethodCallResolution" /> class.</summary>
			/// <param name="context">The context.</param>
			/// <param name="oldNode">The old node.</param>
			public WriteTEDSDataTEDSDataFileNodeConverterMethodCallResolution( 
				NationalInstruments.Conversion.Classic.Converters.BasicObjectConversionContext context,
				NationalInstruments.Conversion.Classic.Heap.InstrumentUse oldNode)
				: base( 
					 context,
					 oldNode)
			{
			}
			
			/// <summary>
			///  Creates a the SourceModel equivalent to a classic daqmx prototype based node
			/// </summary>
			/// <returns>SourceModel <see cref="NationalInstruments.SourceModel.MocCommonMethodCall" />.</returns>
			protected override MethodCall CreateMethodCall()
			{
				MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
				methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Write TEDS Data (TEDS Data File).gvi");
				return methodCall;
			}
	
			
			/// <summary>
			/// Configures the method call with appropriate inputs and outputs.
			/// </summary>
			/// <returns>value not used just a Task for the code completion</returns>
			public async override Task ConfigureMethodCallAsync()
			{
				MethodCall methodCall = MethodCall;
				// Sixteen null slots, one per possible old terminal index; only those set below
				// are mapped.
				List<string> mapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]); 
				// Same error and task layout as Configure TEDS: error from old y 15 to new y 5,
				// task from old y 45 to new y 15.
				var error_in = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
				mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = error_in;
				var error_out = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
				mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = error_out;
				var task_in = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
				mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = task_in;
				var task_out = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
				mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = task_out;
				// The channel input keeps (0, 25) on both nodes.
				var channel_in = methodCall.Terminals.FirstOrDefault(t=>t.Hotspot.Equals(new SMPoint(0,25))).TerminalIdentifier;
				mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0,25))] = channel_in;
				// This terminal is on the top edge, at x 15 and y 0, rather than on a side, and it
				// keeps the same point on both nodes.
				var channel_out = methodCall.Terminals.FirstOrDefault(t=>t.Hotspot.Equals(new SMPoint(15,0))).TerminalIdentifier;
				mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15,0))] = channel_out;
				// Six slots are mapped. If any hotspot above is absent from the new call, the
				// identifier read throws before this line.
				Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new NationalInstruments.Conversion.Classic.Converters.PersistedNameTerminalMapper(mapping));
			}
		}
	
		/// <summary>
		/// <see cref="WriteTEDSDataU8ArrayNodeConverter"/> implementation of 
		/// ConfigureMethodCallAsync.
		/// </summary>
		internal partial class WriteTEDSDataU8ArrayNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{
			 
			/// <summary>Initializes a new instance of the <see cref="WriteTEDSDataU8ArrayNodeConverterMethodCallResolution" /> class.</summary>
			/// <param name="context">The context.</param>
			/// <param name="oldNode">The old node.</param>
			public WriteTEDSDataU8ArrayNodeConverterMethodCallResolution( 
				NationalInstruments.Conversion.Classic.Converters.BasicObjectConversionContext context,
				NationalInstruments.Conversion.Classic.Heap.InstrumentUse oldNode)
				: base( 
					 context,
					 oldNode)
			{
			}
			
			/// <summary>
			///  Creates a the SourceModel equivalent to a classic daqmx prototype based node
			/// </summary>
			/// <returns>SourceModel <see cref="NationalInstruments.SourceModel.MocCommonMethodCall" />.</returns>
			protected override MethodCall CreateMethodCall()
			{
				// Only the call's target is set here; this class has no terminal mapping of its
				// own.
				MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
				methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Write TEDS Data (U8 Array).gvi");
				return methodCall;
			} 
		}
	}
}
