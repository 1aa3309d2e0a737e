/*
 * Converts DAQmx digital write nodes into method calls, with one nested resolution class per write
 * variant, each deriving from DAQmxMethodCallResolution. Where a class defines CreateMethodCall,
 * it adds a MocCommonMethodCall node to Context.VirtualInstrument and points its Target at the
 * .gvi named for that variant. Where a class defines ConfigureMethodCallAsync, it picks the
 * terminals of the MethodCall property by hotspot position and writes their identifiers into a
 * fixed-length list, with slots chosen by DAQmxConversionHelpers.GetTerminalIndex. That list goes
 * to Context.TerminalMapping as a PersistedNameTerminalMapper, which ties the terminals of
 * InstrumentUse to those of the method call. The configure step reads MethodCall, so that property
 * must already hold a call when it runs.
 */
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Conversion.Classic.Converters;
using MocCommonSourceModel = NationalInstruments.MocCommon.SourceModel;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.SourceModel;
using NationalInstruments.Core;

namespace NationalInstruments.DAQmx.Conversion
{
    /// <summary>
    /// The DAQmx Plugin Node has an associated VI called DaqPluginNode.gvi. This VI is transformed into an instrument
    /// use node that contains a bunch of Xnodes and subinstrumentusenodes in it. This class contains method call 
    /// resolutions and helper functions for transforming those nodes.
    /// </summary>
	public partial class DaqPluginNodeTransformer : StandardVITransform
	{
	#region DAQmxMethodCallResolution Classes
	#region Class WriteDigital2DU8NChanNSampNodeConverterMethodCallResolution

	/// <summary>
	/// Resolves DAQmx Write (Digital 2D U8 NChan NSamp) nodes.
	/// </summary>
	internal partial class WriteDigital2DU8NChanNSampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
    {
        /// <summary>
        /// Configures the method call async.
        /// </summary>
        public async override Task ConfigureMethodCallAsync()
        {
            // The method call is read once into a local, so every hotspot lookup below and the
            // final mapping call work on the same object.
            var oldMethodCall = MethodCall;
             // The list is given DAQmxTerminalCount null entries up front. The List indexer can
             // only overwrite existing slots, so without this pre-sizing each assignment below
             // would throw ArgumentOutOfRangeException. Slots that no line below fills stay null
             // in the list handed to the mapper.
             var convertedTerminalMap = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]) ;
            // Terminals are matched by exact hotspot coordinates through FirstOrDefault. If no
            // terminal of the call sits at the point, convertedTerm is null and reading
            // TerminalIdentifier on the next line throws NullReferenceException, so every hotspot
            // searched here must exist on the call. If two terminals shared a hotspot, only the
            // first in Terminals order would be used.
            var convertedTerm = oldMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5)));
            // The slot comes from passing a point to GetTerminalIndex, so the returned index, not
            // the order of these statements, decides where each identifier lands. If two points
            // gave the same index, the later assignment would overwrite the earlier identifier.
            convertedTerminalMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = convertedTerm.TerminalIdentifier;
            
			convertedTerm = oldMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5)));
            convertedTerminalMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = convertedTerm.TerminalIdentifier;
            
			convertedTerm = oldMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15)));
            convertedTerminalMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = convertedTerm.TerminalIdentifier;
            
			convertedTerm = oldMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15)));
            convertedTerminalMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = convertedTerm.TerminalIdentifier;
            
			convertedTerm = oldMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25)));
            convertedTerminalMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = convertedTerm.TerminalIdentifier;
            
			convertedTerm = oldMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45)));
            convertedTerminalMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = convertedTerm.TerminalIdentifier;
            
			convertedTerm = oldMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0)));
            convertedTerminalMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] = convertedTerm.TerminalIdentifier;
            
			convertedTerm = oldMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 35)));
            convertedTerminalMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 35))] = convertedTerm.TerminalIdentifier;
            
          // The mapper is built from the whole list, null slots included, and the mapping is
          // recorded against InstrumentUse together with oldMethodCall. It therefore has to come
          // after every slot assignment above, or the unwritten identifiers would be missing from
          // the mapping.
          Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, oldMethodCall, new PersistedNameTerminalMapper((IEnumerable<string>)convertedTerminalMap));
        }
    }
	#endregion // WriteDigital2DU8NChanNSampNodeConverterMethodCallResolution

	#region Class WriteDigitalBool1Line1PointNodeConverterMethodCallResolution

	/// <summary>
	/// Resolves DAQmx Write (Digital Bool 1Line 1Point) nodes.
	/// </summary>
	internal class WriteDigitalBool1Line1PointNodeConverterMethodCallResolution : DAQmxMethodCallResolution
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WriteDigitalBool1Line1PointNodeConverterMethodCallResolution"/> class.
        /// </summary>
        public WriteDigitalBool1Line1PointNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
        {
        }

        /// <summary>
        /// Creates the method call.
        /// </summary>
        protected override MethodCall CreateMethodCall()
        {
            // The node is created through Context.VirtualInstrument, the instrument this
            // conversion writes into, rather than being taken from the old node.
            var methodCall = Context.VirtualInstrument.CreateNode<MocCommonSourceModel.MocCommonMethodCall>();
            // The target is given only as a .gvi file name, which
            // GVIMethodCallTargetCreator.CreateQualifiedName turns into the qualified name the
            // Target property takes. Changing this string changes which VI the new call refers to.
            methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Write (Digital Bool 1Line 1Point).gvi");
            // The node is returned with only its Target set; terminal mapping is done separately
            // in ConfigureMethodCallAsync.
            return methodCall;
        }

        /// <summary>
        /// Configures the method call async.
        /// </summary>
        public async override Task ConfigureMethodCallAsync()
        {
			// The hotspots searched and the points passed to GetTerminalIndex here are the same as
			// in the 2D U8 resolution above, so both variants fill the same slots of the mapping
			// list.
			var oldMethodCall = MethodCall;
			var convertedTerminalMap = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]) ;
            // Each FirstOrDefault scans Terminals from the start. The eight lookups together cost
            // eight passes over the collection, with no result shared between them.
            var convertedTerm = oldMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5)));
            convertedTerminalMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = convertedTerm.TerminalIdentifier;
            
			convertedTerm = oldMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5)));
            convertedTerminalMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = convertedTerm.TerminalIdentifier;
            
			convertedTerm = oldMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15)));
            convertedTerminalMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = convertedTerm.TerminalIdentifier;
            
			convertedTerm = oldMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15)));
            convertedTerminalMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = convertedTerm.TerminalIdentifier;
            
			convertedTerm = oldMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25)));
            convertedTerminalMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = convertedTerm.TerminalIdentifier;
            
			convertedTerm = oldMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45)));
            convertedTerminalMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = convertedTerm.TerminalIdentifier;
            
			convertedTerm = oldMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0)));
            convertedTerminalMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] = convertedTerm.TerminalIdentifier;
            
			convertedTerm = oldMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 35)));
            convertedTerminalMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 35))] = convertedTerm.TerminalIdentifier;
            
          // In this class, as in the U16 and U32 resolutions, the mapping step is identical in
          // form. Between these three classes, only the .gvi name set in CreateMethodCall differs.
          Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, oldMethodCall, new PersistedNameTerminalMapper((IEnumerable<string>)convertedTerminalMap));
        }
    }
	#endregion // WriteDigitalBool1Line1PointNodeConverterMethodCallResolution

	#region Class WriteDigitalU161Chan1SampNodeConverterMethodCallResolution

	/// <summary>
	/// Resolves DAQmx Write (Digital U16 1Chan 1Samp) nodes.
	/// </summary>
	internal class WriteDigitalU161Chan1SampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WriteDigitalU161Chan1SampNodeConverterMethodCallResolution"/> class.
        /// </summary>
        public WriteDigitalU161Chan1SampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
        {
        }

        /// <summary>
        /// Creates the method call.
        /// </summary>
        protected override MethodCall CreateMethodCall()
        {
            // Apart from the target name, this body matches the other CreateMethodCall overrides
            // in this file: create a MocCommonMethodCall in the context's virtual instrument, set
            // Target, return it.
            var methodCall = Context.VirtualInstrument.CreateNode<MocCommonSourceModel.MocCommonMethodCall>();
            methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Write (Digital U16 1Chan 1Samp).gvi");
            return methodCall;
        }

        /// <summary>
        /// Configures the method call async.
        /// </summary>
        public async override Task ConfigureMethodCallAsync()
        {
			// This override repeats the hotspot-to-slot lookups of the Boolean variant unchanged.
			// A change to one hotspot or slot has to be made in every copy to keep the variants
			// producing the same mapping layout.
			var oldMethodCall = MethodCall;
			var convertedTerminalMap = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]) ;
            // The first lookup searches for the point (0, 5) and stores its identifier at the slot
            // GetTerminalIndex returns for that same point, so the slot follows the hotspot
            // directly.
            var convertedTerm = oldMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5)));
            convertedTerminalMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = convertedTerm.TerminalIdentifier;
            
			convertedTerm = oldMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5)));
            convertedTerminalMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = convertedTerm.TerminalIdentifier;
            
			convertedTerm = oldMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15)));
            convertedTerminalMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = convertedTerm.TerminalIdentifier;
            
			convertedTerm = oldMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15)));
            convertedTerminalMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = convertedTerm.TerminalIdentifier;
            
			convertedTerm = oldMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25)));
            convertedTerminalMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = convertedTerm.TerminalIdentifier;
            
			convertedTerm = oldMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45)));
            convertedTerminalMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = convertedTerm.TerminalIdentifier;
            
			convertedTerm = oldMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0)));
            convertedTerminalMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] = convertedTerm.TerminalIdentifier;
            
			convertedTerm = oldMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 35)));
            convertedTerminalMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 35))] = convertedTerm.TerminalIdentifier;
            
          // The single mapping call at the end registers all eight identifiers at once. Any slot
          // left null because a lookup was removed would still be passed through to the
          // PersistedNameTerminalMapper.
          Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, oldMethodCall, new PersistedNameTerminalMapper((IEnumerable<string>)convertedTerminalMap));
        }
    }
	#endregion // WriteDigitalU161Chan1SampNodeConverterMethodCallResolution

	#region Class WriteDigitalU321Chan1SampNodeConverterMethodCallResolution

	/// <summary>
	/// Resolves DAQmx Write (Digital U32 1Chan 1Samp) nodes.
	/// </summary>
	internal class WriteDigitalU321Chan1SampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WriteDigitalU321Chan1SampNodeConverterMethodCallResolution"/> class.
        /// </summary>
        public WriteDigitalU321Chan1SampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
        {
        }

        /// <summary>
        /// Creates the method call.
        /// </summary>
        protected override MethodCall CreateMethodCall()
        {
            // A fresh node is created on every call; this override does not look for an existing
            // method call in the virtual instrument before adding one.
            var methodCall = Context.VirtualInstrument.CreateNode<MocCommonSourceModel.MocCommonMethodCall>();
            methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Write (Digital U32 1Chan 1Samp).gvi");
            return methodCall;
        }

        /// <summary>
        /// Configures the method call async.
        /// </summary>
        public async override Task ConfigureMethodCallAsync()
        {
			// As in the other variants, the local holds the MethodCall property so the lookups and
			// the mapping use one reference throughout.
			var oldMethodCall = MethodCall;
			// The list length is fixed by DAQmxTerminalCount, independent of how many terminals
			// the call actually has. Indices returned by GetTerminalIndex must stay below that
			// count for the assignments to succeed.
			var convertedTerminalMap = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]) ;
            var convertedTerm = oldMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5)));
            convertedTerminalMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = convertedTerm.TerminalIdentifier;
            
			convertedTerm = oldMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5)));
            convertedTerminalMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = convertedTerm.TerminalIdentifier;
            
			convertedTerm = oldMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15)));
            convertedTerminalMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = convertedTerm.TerminalIdentifier;
            
			convertedTerm = oldMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15)));
            convertedTerminalMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = convertedTerm.TerminalIdentifier;
            
			convertedTerm = oldMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25)));
            convertedTerminalMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = convertedTerm.TerminalIdentifier;
            
			convertedTerm = oldMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45)));
            convertedTerminalMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = convertedTerm.TerminalIdentifier;
            
			convertedTerm = oldMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0)));
            convertedTerminalMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] = convertedTerm.TerminalIdentifier;
            
			convertedTerm = oldMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 35)));
            convertedTerminalMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 35))] = convertedTerm.TerminalIdentifier;
            
          // After the mapping is created the method ends without further work, so the returned
          // Task finishes once CreateTerminalMappingForNode returns.
          Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, oldMethodCall, new PersistedNameTerminalMapper((IEnumerable<string>)convertedTerminalMap));
        }
    }
	#endregion // WriteDigitalU321Chan1SampNodeConverterMethodCallResolution

	#region Class WriteDigitalU81Chan1SampNodeConverterMethodCallResolution

	/// <summary>
	/// Resolves DAQmx Write (Digital U8 1Chan 1Samp) nodes.
	/// </summary>
	internal partial class WriteDigitalU81Chan1SampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WriteDigitalU81Chan1SampNodeConverterMethodCallResolution"/> class.
        /// </summary>
        public WriteDigitalU81Chan1SampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
        {
        }

        /// <summary>
        /// Creates the method call.
        /// </summary>
        protected override MethodCall CreateMethodCall()
        {
            // The U8 single-channel resolution builds its node the same way. It differs from the
            // U16 and U32 resolutions only in the .gvi name passed to CreateQualifiedName.
            var methodCall = Context.VirtualInstrument.CreateNode<MocCommonSourceModel.MocCommonMethodCall>();
            // The string names the U8 write VI file, including its extension. It is passed to
            // CreateQualifiedName exactly as written, with no path or other prefix added here.
            methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Write (Digital U8 1Chan 1Samp).gvi");
            return methodCall;
        }
    }
	#endregion // WriteDigitalU81Chan1SampNodeConverterMethodCallResolution
	#endregion // DAQmxMethodCallResolution Classes
	}
}
