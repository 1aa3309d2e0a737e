/*
 * Converts classic DAQmx read nodes into method calls on named .gvi targets and records how each
 * old terminal carries over to the new node. Each nested resolution class, where shown, creates a
 * MocCommonMethodCall on the context's VirtualInstrument and points its Target at one fixed .gvi
 * name. ConfigureMethodCallAsync then fills a slot list by looking up terminals on the new call by
 * hotspot. The list is handed to the context's TerminalMapping through a
 * PersistedNameTerminalMapper. The classes share no state beyond the context and instrument use
 * passed to the base class.
 */
using System.Linq;

namespace NationalInstruments.DAQmx.Conversion
{
    [System.ComponentModel.Composition.Export(typeof(NationalInstruments.Conversion.Classic.Converters.IBasicObjectConversionTransformer))]
    public partial class DaqPluginNodeTransformer : NationalInstruments.Conversion.Classic.Converters.StandardVITransform
    {
        internal partial class ReadDigitalWfm1ChanNSampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Reads this.MethodCall and dereferences it at once, so the method call must already
            /// be set before this runs. It fills seven slots of the mapper and leaves every other
            /// slot null.
            /// </summary>
            public override async System.Threading.Tasks.Task ConfigureMethodCallAsync()
            {
                NationalInstruments.SourceModel.MethodCall methodCall = this.MethodCall;
                // The list starts with DAQmxTerminalCount null entries, so indexed assignment
                // works for any index GetTerminalIndex returns below that count. Slots that are
                // never assigned stay null.
                var mapper = new System.Collections.Generic.List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // FirstOrDefault returns null when no terminal sits at the hotspot. Reading
                // TerminalIdentifier then throws a NullReferenceException, so the target .gvi must
                // expose a terminal at each hotspot searched here.
                string id = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 5))).TerminalIdentifier;
                mapper[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 5))] = id;
                id = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(50, 5))).TerminalIdentifier;
                mapper[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50, 5))] = id;
                // The lookup point and the slot point differ here. The terminal found at (0, 15)
                // on the new call is stored in the slot for (0, 45).
                id = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 15))).TerminalIdentifier;
                mapper[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 45))] = id;
                id = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(50, 15))).TerminalIdentifier;
                mapper[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50, 45))] = id;
                id = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 25))).TerminalIdentifier;
                mapper[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 25))] = id;
                id = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 35))).TerminalIdentifier;
                mapper[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 35))] = id;
                // Found at (50, 25) but stored in the slot for (50, 15). Together with the earlier
                // (50, 15) to (50, 45) move, this shifts the right-side terminals between
                // positions.
                id = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(50, 25))).TerminalIdentifier;
                mapper[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50, 15))] = id;
                // Registers the finished slot list for this instrument use and method call, after
                // all seven lookups have run. Any change to the hotspots above must be made before
                // this call.
                this.Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, methodCall, new NationalInstruments.Conversion.Classic.Converters.PersistedNameTerminalMapper(mapper));
            }
        }

        /// <summary>
        /// Maps a classic node onto the "DAQmx Read (Raw 1D I16).gvi" target. It uses the same
        /// seven-terminal hotspot remapping as the other read resolutions in this class.
        /// </summary>
        internal class ReadRaw1DI16NodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Adds no state and passes the conversion context and the old instrument use straight
            /// to DAQmxMethodCallResolution.
            /// </summary>
            public ReadRaw1DI16NodeConverterMethodCallResolution(NationalInstruments.Conversion.Classic.Converters.BasicObjectConversionContext context, NationalInstruments.Conversion.Classic.Heap.InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Builds the replacement node inside the context's VirtualInstrument and names its
            /// target by a fixed file name.
            /// </summary>
            protected override NationalInstruments.SourceModel.MethodCall CreateMethodCall()
            {
                NationalInstruments.MocCommon.SourceModel.MocCommonMethodCall methodCall = this.Context.VirtualInstrument.CreateNode<NationalInstruments.MocCommon.SourceModel.MocCommonMethodCall>();
                // The qualified name comes only from this literal. Renaming the .gvi file means
                // changing this string.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Read (Raw 1D I16).gvi");
                return methodCall;
            }

            /// <summary>
            /// Same lookup and slot pattern as the other read resolutions. Lookups at (0, 5), (50,
            /// 5), (0, 25) and (0, 35) keep their own slot. (0, 15) moves to (0, 45), (50, 15) to
            /// (50, 45), and (50, 25) to (50, 15).
            /// </summary>
            public override async System.Threading.Tasks.Task ConfigureMethodCallAsync()
            {
                NationalInstruments.SourceModel.MethodCall methodCall = this.MethodCall;
                var mapper = new System.Collections.Generic.List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                string id = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 5))).TerminalIdentifier;
                mapper[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 5))] = id;
                id = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(50, 5))).TerminalIdentifier;
                mapper[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50, 5))] = id;
                // A terminal at (0, 15) on the I16 call lands in the slot returned by
                // GetTerminalIndex for (0, 45), not for (0, 15).
                id = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 15))).TerminalIdentifier;
                mapper[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 45))] = id;
                id = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(50, 15))).TerminalIdentifier;
                mapper[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50, 45))] = id;
                id = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 25))).TerminalIdentifier;
                mapper[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 25))] = id;
                id = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 35))).TerminalIdentifier;
                mapper[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 35))] = id;
                // Reuses the id variable. Each assignment overwrites the previous identifier, so
                // the slot write on the next line must follow its own lookup.
                id = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(50, 25))).TerminalIdentifier;
                mapper[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50, 15))] = id;
                // Hands the slot list to the context so terminals of the old instrument use can be
                // tied to the I16 method call.
                this.Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, methodCall, new NationalInstruments.Conversion.Classic.Converters.PersistedNameTerminalMapper(mapper));
            }
        }

        /// <summary>
        /// Maps a classic node onto the "DAQmx Read (Raw 1D I32).gvi" target with the same hotspot
        /// remapping as the I16 resolution.
        /// </summary>
        internal class ReadRaw1DI32NodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public ReadRaw1DI32NodeConverterMethodCallResolution(NationalInstruments.Conversion.Classic.Converters.BasicObjectConversionContext context, NationalInstruments.Conversion.Classic.Heap.InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the node the same way as the I16 resolution, differing only in the target
            /// file name.
            /// </summary>
            protected override NationalInstruments.SourceModel.MethodCall CreateMethodCall()
            {
                NationalInstruments.MocCommon.SourceModel.MocCommonMethodCall methodCall = this.Context.VirtualInstrument.CreateNode<NationalInstruments.MocCommon.SourceModel.MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Read (Raw 1D I32).gvi");
                return methodCall;
            }

            /// <summary>
            /// Uses identical hotspot pairs to the I16 version. A layout change on one raw read
            /// target has to be repeated in each copy.
            /// </summary>
            public override async System.Threading.Tasks.Task ConfigureMethodCallAsync()
            {
                NationalInstruments.SourceModel.MethodCall methodCall = this.MethodCall;
                var mapper = new System.Collections.Generic.List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                string id = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 5))).TerminalIdentifier;
                mapper[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 5))] = id;
                id = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(50, 5))).TerminalIdentifier;
                mapper[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50, 5))] = id;
                // The left terminal at (0, 15) is stored in the (0, 45) slot here as well.
                id = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 15))).TerminalIdentifier;
                mapper[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 45))] = id;
                id = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(50, 15))).TerminalIdentifier;
                mapper[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50, 45))] = id;
                id = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 25))).TerminalIdentifier;
                mapper[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 25))] = id;
                id = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 35))).TerminalIdentifier;
                mapper[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 35))] = id;
                id = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(50, 25))).TerminalIdentifier;
                mapper[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50, 15))] = id;
                this.Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, methodCall, new NationalInstruments.Conversion.Classic.Converters.PersistedNameTerminalMapper(mapper));
            }
        }

        /// <summary>
        /// Maps a classic node onto the "DAQmx Read (Raw 1D I8).gvi" target with the same
        /// seven-slot remapping.
        /// </summary>
        internal class ReadRaw1DI8NodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public ReadRaw1DI8NodeConverterMethodCallResolution(NationalInstruments.Conversion.Classic.Converters.BasicObjectConversionContext context, NationalInstruments.Conversion.Classic.Heap.InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the node in the context's VirtualInstrument and sets the I8 target name.
            /// </summary>
            protected override NationalInstruments.SourceModel.MethodCall CreateMethodCall()
            {
                NationalInstruments.MocCommon.SourceModel.MocCommonMethodCall methodCall = this.Context.VirtualInstrument.CreateNode<NationalInstruments.MocCommon.SourceModel.MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Read (Raw 1D I8).gvi");
                return methodCall;
            }

            /// <summary>
            /// Performs the same seven lookups in the same order. A missing terminal at any hotspot
            /// throws before CreateTerminalMappingForNode is reached, so no partial mapping is
            /// registered.
            /// </summary>
            public override async System.Threading.Tasks.Task ConfigureMethodCallAsync()
            {
                NationalInstruments.SourceModel.MethodCall methodCall = this.MethodCall;
                var mapper = new System.Collections.Generic.List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                string id = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 5))).TerminalIdentifier;
                mapper[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 5))] = id;
                id = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(50, 5))).TerminalIdentifier;
                mapper[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50, 5))] = id;
                // Moves the (0, 15) terminal into the (0, 45) slot, matching the other raw read
                // resolutions.
                id = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 15))).TerminalIdentifier;
                mapper[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 45))] = id;
                id = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(50, 15))).TerminalIdentifier;
                mapper[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50, 45))] = id;
                id = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 25))).TerminalIdentifier;
                mapper[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 25))] = id;
                id = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0, 35))).TerminalIdentifier;
                mapper[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0, 35))] = id;
                id = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(50, 25))).TerminalIdentifier;
                mapper[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50, 15))] = id;
                this.Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, methodCall, new NationalInstruments.Conversion.Classic.Converters.PersistedNameTerminalMapper(mapper));
            }
        }

        internal partial class ReadRaw1DU16NodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Passes the context and old instrument use straight to the base class, like the other
            /// resolutions.
            /// </summary>
            public ReadRaw1DU16NodeConverterMethodCallResolution(NationalInstruments.Conversion.Classic.Converters.BasicObjectConversionContext context, NationalInstruments.Conversion.Classic.Heap.InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the U16 read node. Its terminal mapping is not configured in this class
            /// body.
            /// </summary>
            protected override NationalInstruments.SourceModel.MethodCall CreateMethodCall()
            {
                NationalInstruments.MocCommon.SourceModel.MocCommonMethodCall methodCall = this.Context.VirtualInstrument.CreateNode<NationalInstruments.MocCommon.SourceModel.MocCommonMethodCall>();
                // Sets the target to the fixed "DAQmx Read (Raw 1D U16).gvi" name.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Read (Raw 1D U16).gvi");
                return methodCall;
            }
        }
    }
}
