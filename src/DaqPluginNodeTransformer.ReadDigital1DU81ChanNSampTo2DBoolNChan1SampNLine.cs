/*
 * Converts old DAQmx digital-read instrument uses into new method-call nodes, with one nested
 * resolution class, derived from DAQmxMethodCallResolution, for each read variant. Where a class
 * overrides CreateMethodCall, it creates a MocCommonMethodCall on the context's virtual instrument
 * and points it at a fixed DAQmx Read .gvi target. ConfigureMethodCallAsync then finds that call's
 * terminals by hotspot. It writes each terminal identifier into a fixed-length list, at the slot
 * that DAQmxConversionHelpers.GetTerminalIndex gives for a hotspot. Finally it registers the list
 * with the context's terminal mapping for InstrumentUse. The variants differ in target name and in
 * which hotspots they probe and fill.
 */
using InstrumentUse = NationalInstruments.Conversion.Classic.Heap.InstrumentUse;
using MethodCall = NationalInstruments.SourceModel.MethodCall;
using Node = NationalInstruments.SourceModel.Node;
using NationalInstruments.Conversion;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Core;
using NationalInstruments.Linking;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.VI.SourceModel;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;

namespace NationalInstruments.DAQmx.Conversion
{
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {

		/// <summary>
		/// Defines the <see cref="ReadDigital1DU81ChanNSampNodeConverterMethodCallResolution"/> class.
		/// </summary>
		internal partial class ReadDigital1DU81ChanNSampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{
			#region Configure Method

			/// <summary>
			/// Maps seven data terminals. Each pair of statements finds the new call's terminal at
			/// one hotspot and stores its identifier in the slot chosen by GetTerminalIndex for a
			/// hotspot. The finished slot list is then passed to the context's terminal mapping.
			/// </summary>
			public async override Task ConfigureMethodCallAsync()
			{
				// Captures the call once, so every lookup below reads the Terminals of the same
				// node.
				var methodCall = this.MethodCall;
				// Holds DAQmxTerminalCount null entries up front, because the List indexer accepts
				// only indices below Count. An empty list would throw ArgumentOutOfRangeException
				// on the first assignment. Any slot that no statement fills stays null.
				List<string> mapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
				// data[0]
				var terminalDataOut = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5)));
				// FirstOrDefault yields null when no terminal sits at the probed hotspot, and
				// reading TerminalIdentifier on null throws NullReferenceException. Every hotspot
				// probed here must therefore exist on the created call.
				mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalDataOut.TerminalIdentifier;
				// data[1]
				terminalDataOut = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5)));
				// If GetTerminalIndex gives the same slot for two hotspots, the later assignment
				// overwrites the earlier identifier. The order of these statements then decides
				// which identifier survives.
				mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalDataOut.TerminalIdentifier;
				// data[2]
				terminalDataOut = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15)));
				mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalDataOut.TerminalIdentifier;
				// data[3]
				terminalDataOut = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15)));
				mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalDataOut.TerminalIdentifier;
				// data[4]
				terminalDataOut = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25)));
				mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminalDataOut.TerminalIdentifier;
				// data[5]
				terminalDataOut = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35)));
				mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = terminalDataOut.TerminalIdentifier;
				// data[6]
				terminalDataOut = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25)));
				mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = terminalDataOut.TerminalIdentifier;
				// Runs only after every slot is written, so the PersistedNameTerminalMapper is
				// built from the complete list. It ties that mapping to InstrumentUse and to the
				// new call.
				Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(mapping));
			}
			#endregion
		}

		/// <summary>
		/// Defines the <see cref="ReadDigital1DU8NChan1SampNodeConverterMethodCallResolution"/> class.
		/// </summary>
		internal class ReadDigital1DU8NChan1SampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{
			#region Constructor(s)

			/// <summary>
			/// Only forwards the conversion context and the instrument use being replaced to the
			/// base class. This class keeps no state of its own.
			/// </summary>
			public ReadDigital1DU8NChan1SampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
			{
			}

			#endregion Constructor(s)

			#region Protected Method(s)
			/// <summary>
			/// Builds the replacement node for the U8 NChan 1Samp read. ConfigureMethodCallAsync
			/// later reads its terminals through MethodCall.
			/// </summary>
			protected override MethodCall CreateMethodCall()
			{
				// CreateNode adds the new MocCommonMethodCall to the virtual instrument held by
				// the conversion context.
				var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
				// The target is named by its .gvi file name. The string has to match that name
				// character for character, including spaces and parentheses.
				methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Read (Digital 1D U8 NChan 1Samp).gvi");
				// Returns the node as the SourceModel MethodCall type aliased at the top of the
				// file, which is the return type the override declares.
				return (MethodCall)methodCall;
			}
			#endregion Protected Method(s)

			#region Configure Method

			/// <summary>
			/// Fills six slots, one fewer than the seven-slot variants in this file. The hotspots
			/// probed are (0,5), (50,5), (0,15), (50,15), (0,35) and (50,25), and none is probed at
			/// (0,25).
			/// </summary>
			public async override Task ConfigureMethodCallAsync()
			{
				var methodCall = this.MethodCall;
				// A fixed-length list of nulls sized by DAQmxTerminalCount. Any index below that
				// count that GetTerminalIndex returns can be assigned directly.
				List<string> mapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
				// data[0]
				var terminalDataOut = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5)));
				// Throws NullReferenceException if the target has no terminal at this hotspot,
				// because FirstOrDefault then returns null.
				mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalDataOut.TerminalIdentifier;
				// data[1]
				terminalDataOut = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5)));
				mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalDataOut.TerminalIdentifier;
				// data[2]
				terminalDataOut = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15)));
				mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalDataOut.TerminalIdentifier;
				// data[3]
				terminalDataOut = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15)));
				mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalDataOut.TerminalIdentifier;
				// data[4]
				terminalDataOut = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35)));
				mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = terminalDataOut.TerminalIdentifier;
				// data[5]
				terminalDataOut = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25)));
				mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = terminalDataOut.TerminalIdentifier;
				// Hands over the six written slots. All other positions in the list stay null.
				Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(mapping));
			}
			#endregion
		}

		/// <summary>
		/// Defines the <see cref="ReadDigital1DWfmNChan1SampNodeConverterMethodCallResolution"/> class.
		/// </summary>
		internal class ReadDigital1DWfmNChan1SampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{
			#region Constructor(s)

			/// <summary>
			/// Passes the context and the replaced instrument use straight to
			/// DAQmxMethodCallResolution, with no extra setup.
			/// </summary>
			public ReadDigital1DWfmNChan1SampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
			{
			}

			#endregion Constructor(s)

			#region Protected Method(s)
			/// <summary>
			/// Creates the node for the waveform NChan 1Samp read. It follows the same three steps
			/// as the other variants: create, set target, return.
			/// </summary>
			protected override MethodCall CreateMethodCall()
			{
				var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
				// Only this target string separates the node created here from the one created by
				// the U8 NChan 1Samp variant.
				methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Read (Digital 1D Wfm NChan 1Samp).gvi");
				return (MethodCall)methodCall;
			}
			#endregion Protected Method(s)

			#region Configure Method

			/// <summary>
			/// Probes the same six hotspots and writes the same six slots as the U8 NChan 1Samp
			/// resolution. The two classes differ only in the target that CreateMethodCall sets.
			/// </summary>
			public async override Task ConfigureMethodCallAsync()
			{
				var methodCall = this.MethodCall;
				List<string> mapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
				// data[0]
				var terminalDataOut = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5)));
				// Each lookup scans Terminals from the start and takes the first terminal whose
				// Hotspot equals the point. A duplicate hotspot on the call would resolve to the
				// earlier terminal.
				mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalDataOut.TerminalIdentifier;
				// data[1]
				terminalDataOut = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5)));
				mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalDataOut.TerminalIdentifier;
				// data[2]
				terminalDataOut = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15)));
				mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalDataOut.TerminalIdentifier;
				// data[3]
				terminalDataOut = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15)));
				mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalDataOut.TerminalIdentifier;
				// data[4]
				terminalDataOut = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35)));
				mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = terminalDataOut.TerminalIdentifier;
				// data[5]
				terminalDataOut = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25)));
				mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = terminalDataOut.TerminalIdentifier;
				// Registers the six-slot mapping for this instrument use, after all lookups have
				// succeeded.
				Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(mapping));
			}
			#endregion
		}

		/// <summary>
		/// Defines the <see cref="ReadDigital1DWfmNChanNSampDurationNodeConverterMethodCallResolution"/> class.
		/// </summary>
		internal class ReadDigital1DWfmNChanNSampDurationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{
			#region Constructor(s)

			/// <summary>
			/// Like the other constructors, it only chains to the base with the context and the old
			/// node.
			/// </summary>
			public ReadDigital1DWfmNChanNSampDurationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
			{
			}

			#endregion Constructor(s)

			#region Protected Method(s)
			/// <summary>
			/// Creates the node for the waveform NChan NSamp Duration read on the context's virtual
			/// instrument.
			/// </summary>
			protected override MethodCall CreateMethodCall()
			{
				var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
				// The target differs from the plain NSamp variant by the word Duration in the file
				// name, so each variant creates a call to its own .gvi.
				methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Read (Digital 1D Wfm NChan NSamp Duration).gvi");
				return (MethodCall)methodCall;
			}
			#endregion Protected Method(s)

			#region Configure Method

			/// <summary>
			/// Uses the same seven-hotspot sequence as the waveform NChan NSamp resolution and the
			/// U8 1Chan NSamp resolution. It probes (0,25) in addition to the six hotspots used by
			/// the 1Samp variants.
			/// </summary>
			public async override Task ConfigureMethodCallAsync()
			{
				var methodCall = this.MethodCall;
				// Slots left unassigned by the seven statements below remain null when the list
				// reaches the mapper.
				List<string> mapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
				// data[0]
				var terminalDataOut = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5)));
				mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalDataOut.TerminalIdentifier;
				// data[1]
				terminalDataOut = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5)));
				mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalDataOut.TerminalIdentifier;
				// data[2]
				terminalDataOut = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15)));
				mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalDataOut.TerminalIdentifier;
				// data[3]
				terminalDataOut = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15)));
				mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalDataOut.TerminalIdentifier;
				// data[4]
				terminalDataOut = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25)));
				mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminalDataOut.TerminalIdentifier;
				// data[5]
				terminalDataOut = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35)));
				mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = terminalDataOut.TerminalIdentifier;
				// data[6]
				terminalDataOut = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25)));
				mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = terminalDataOut.TerminalIdentifier;
				// Passes the seven-slot mapping along with InstrumentUse and the new call. It must
				// come last, after every identifier is in place.
				Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(mapping));
			}
			#endregion
		}

		/// <summary>
		/// Defines the <see cref="ReadDigital1DWfmNChanNSampNodeConverterMethodCallResolution"/> class.
		/// </summary>
		internal class ReadDigital1DWfmNChanNSampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{
			#region Constructor(s)

			/// <summary>
			/// Forwards the context and the replaced node to the base. No fields are set here.
			/// </summary>
			public ReadDigital1DWfmNChanNSampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
			{
			}

			#endregion Constructor(s)

			#region Protected Method(s)
			/// <summary>
			/// Creates the node for the waveform NChan NSamp read, in the same way as the Duration
			/// variant apart from the target.
			/// </summary>
			protected override MethodCall CreateMethodCall()
			{
				var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
				// This file name, without the Duration suffix, is what separates this node from
				// the Duration variant's node.
				methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Read (Digital 1D Wfm NChan NSamp).gvi");
				return (MethodCall)methodCall;
			}
			#endregion Protected Method(s)

			#region Configure Method

			/// <summary>
			/// Fills the same seven slots, from the same hotspots, as the Duration resolution. A
			/// change to one sequence does not carry over to the other, because each class has its
			/// own copy.
			/// </summary>
			public async override Task ConfigureMethodCallAsync()
			{
				var methodCall = this.MethodCall;
				List<string> mapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
				// data[0]
				var terminalDataOut = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5)));
				mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalDataOut.TerminalIdentifier;
				// data[1]
				terminalDataOut = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5)));
				mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalDataOut.TerminalIdentifier;
				// data[2]
				terminalDataOut = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15)));
				mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalDataOut.TerminalIdentifier;
				// data[3]
				terminalDataOut = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15)));
				mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalDataOut.TerminalIdentifier;
				// data[4]
				terminalDataOut = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25)));
				mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminalDataOut.TerminalIdentifier;
				// data[5]
				terminalDataOut = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35)));
				mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = terminalDataOut.TerminalIdentifier;
				// data[6]
				terminalDataOut = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25)));
				mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = terminalDataOut.TerminalIdentifier;
				// Registers the mapping once all seven terminals have been found. A missing
				// hotspot throws earlier and never reaches this call.
				Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(mapping));
			}
			#endregion
		}

		/// <summary>
		/// Defines the <see cref="ReadDigital2DBoolNChan1SampNLineNodeConverterMethodCallResolution"/> class.
		/// </summary>
		internal partial class ReadDigital2DBoolNChan1SampNLineNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{
			#region Constructor(s)

			/// <summary>
			/// Only chains to DAQmxMethodCallResolution with the context and the old instrument
			/// use.
			/// </summary>
			public ReadDigital2DBoolNChan1SampNLineNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
			{
			}

			#endregion Constructor(s)

			#region Protected Method(s)
			/// <summary>
			/// Creates the node for the 2D Bool NChan 1Samp NLine read on the context's virtual
			/// instrument.
			/// </summary>
			protected override MethodCall CreateMethodCall()
			{
				var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
				// The target names the 2D Bool NChan 1Samp NLine .gvi, which this file's name
				// lists as the read that the U8 1Chan NSamp variant is converted to.
				methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Read (Digital 2D Bool NChan 1Samp NLine).gvi");
				return (MethodCall)methodCall;
			}
			#endregion Protected Method(s)
		}
	}
}
