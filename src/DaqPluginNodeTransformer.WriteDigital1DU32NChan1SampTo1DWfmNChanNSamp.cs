/*
 * Rebuilds DAQmx digital write nodes as method calls that target named .gvi files, and records how
 * each old terminal maps onto the new call. Each nested resolution class can create a
 * MocCommonMethodCall node in the context's virtual instrument and give it a qualified target
 * name. ConfigureMethodCallAsync then reads the MethodCall property, so that call and its
 * Terminals must already exist. It looks up eight terminals by hotspot and stores their
 * identifiers in fixed slots of a list sized DAQmxTerminalCount. It then registers that list for
 * InstrumentUse through PersistedNameTerminalMapper. The three ConfigureMethodCallAsync bodies
 * shown use the same hotspot-to-slot table.
 */
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using System.Threading.Tasks;
using NationalInstruments.Core;

namespace NationalInstruments.DAQmx.Conversion
{
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        #region Write Digital 1D U32 NChan 1Samp
        /// <summary>Converter for "daqmx write (digital 1d u32 nchan 1samp.gvi)".</summary>
        internal partial class WriteDigital1DU32NChan1SampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Builds the terminal mapping for the already created method call; it relies on
            /// MethodCall and its Terminals being set before it runs.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = this.MethodCall;

                // Starts with DAQmxTerminalCount null entries so any slot can be written directly
                // by index; slots that no lookup below fills stay null in the list handed to the
                // mapper.
                List<string> terminalIdentifiers = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                // Every hotspot looked up here must exist on the call: if none matches,
                // FirstOrDefault returns null and reading TerminalIdentifier throws a
                // NullReferenceException.
                string terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // The lookup point and the slot point differ here: the terminal found at (0, 15)
                // is stored in the slot that GetTerminalIndex gives for (0, 45).
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                // Likewise, the terminal at (50, 15) goes to the slot for (50, 45).
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;
                // Here the terminal at (0, 45) is written to the slot for (0, 35), so slot
                // placement does not simply follow the lookup coordinates.
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 35))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 35))] = terminalIdentifier;

                // Hands the filled list to the mapper and registers it for the old InstrumentUse
                // node and the new call, so slot i of the list carries the identifier chosen for
                // that position.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall,
                    new PersistedNameTerminalMapper(terminalIdentifiers));
            }
        }
        #endregion

        #region Write Digital 1D U8 1Chan NSamp
        /// <summary>Converter for "daqmx write (digital 1d u8 1chan nsamp.gvi)"</summary>
        internal class WriteDigital1DU81ChanNSampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {

            /// <summary>
            /// Passes the conversion context and the old node straight to the base resolution; no
            /// state is added here.
            /// </summary>
            public WriteDigital1DU81ChanNSampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode) { }

            /// <summary>
            /// Creates the replacement node inside the context's virtual instrument, so the node
            /// belongs to the diagram being built and is not free-standing.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The target is a qualified name built from the .gvi file name; this string alone
                // selects which write variant the new node calls.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Write (Digital 1D U8 1Chan NSamp).gvi");
                return methodCall;
            }


            /// <summary>
            /// Repeats the eight hotspot lookups and slot writes of the first converter, so a
            /// change to the slot table there must be copied here to keep the variants alike.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = this.MethodCall;

                // Each call to this method builds a fresh list, so mappings from separate nodes do
                // not share slots.
                List<string> terminalIdentifiers = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                string terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // The terminal at (0, 15) lands in the slot for (0, 45), as in the other
                // converters.
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;
                // The terminal at (0, 45) lands in the slot for (0, 35); if GetTerminalIndex gave
                // two points the same index, the later write would overwrite the earlier one.
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 35))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 35))] = terminalIdentifier;

                // Registers the mapping for this node's InstrumentUse once all eight slots have
                // been written.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall,
                    new PersistedNameTerminalMapper(terminalIdentifiers));
            }
        }
        #endregion

        #region Write Digital 1D U8 NChan 1Samp
        /// <summary>Converter for "daqmx write (digital 1d u8 nchan 1samp.gvi)"</summary>
        internal class WriteDigital1DU8NChan1SampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {

            /// <summary>
            /// Only forwards the context and old node to the base class.
            /// </summary>
            public WriteDigital1DU8NChan1SampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode) { }

            /// <summary>
            /// Creates a MocCommonMethodCall in the current virtual instrument and points it at the
            /// U8 NChan 1Samp file.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Only the file name differs from the neighbouring converters; the node type and
                // creation path are the same.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Write (Digital 1D U8 NChan 1Samp).gvi");
                return methodCall;
            }


            /// <summary>
            /// Uses the same eight lookups and slot table as the other converters, including the
            /// swapped slots for (0, 15), (50, 15) and (0, 45).
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = this.MethodCall;

                // Unset slots stay null, as described for the first converter.
                List<string> terminalIdentifiers = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                string terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // The terminal at (0, 15) is placed in the slot for (0, 45).
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;
                // The terminal at (0, 45) is placed in the slot for (0, 35).
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 35))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 35))] = terminalIdentifier;

                // The mapper receives the full list, null gaps included, and is tied to this
                // node's InstrumentUse.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall,
                    new PersistedNameTerminalMapper(terminalIdentifiers));
            }
        }
        #endregion

        #region Write Digital 1D Wfm NChan 1Samp
        /// <summary>Converter for "daqmx write (digital 1d wfm nchan 1samp.gvi)"</summary>
        internal class WriteDigital1DWfmNChan1SampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {

            /// <summary>
            /// Forwards its arguments to DAQmxMethodCallResolution unchanged.
            /// </summary>
            public WriteDigital1DWfmNChan1SampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode) { }

            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Targets the waveform NChan 1Samp file; the node is created the same way as in
                // the U8 converters.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Write (Digital 1D Wfm NChan 1Samp).gvi");
                return methodCall;
            }


            /// <summary>
            /// The mapping is identical to the U8 converters, so the old waveform node's terminals
            /// are placed into the same slots.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = this.MethodCall;

                List<string> terminalIdentifiers = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                string terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // The terminal at (0, 15) is stored in the slot for (0, 45).
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;
                // The terminal at (0, 45) is stored in the slot for (0, 35).
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 35))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 35))] = terminalIdentifier;

                // Ties the finished identifier list to the old node and the new call.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall,
                    new PersistedNameTerminalMapper(terminalIdentifiers));
            }
        }
        #endregion

        #region Write Digital 1D Wfm NChan NSamp
        /// <summary>Converter for "daqmx write (digital 1d wfm nchan nsamp.gvi)"</summary>
        internal partial class WriteDigital1DWfmNChanNSampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {

            /// <summary>
            /// Forwards the context and old node to the base class, which later exposes the created
            /// call through MethodCall.
            /// </summary>
            public WriteDigital1DWfmNChanNSampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode) { }

            /// <summary>
            /// Produces the call node for the waveform NChan NSamp variant within the context's
            /// virtual instrument.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The qualified name built from this file name is what the converted diagram will
                // call.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Write (Digital 1D Wfm NChan NSamp).gvi");
                return methodCall;
            }
        }
        #endregion
    }
}
