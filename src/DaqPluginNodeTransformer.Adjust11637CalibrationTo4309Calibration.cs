/*
 * Turns old calibration-adjust DAQmx nodes into method calls on the new diagram. Each nested
 * resolution creates a MocCommonMethodCall node in the context's virtual instrument and points its
 * Target at a named .gvi. In ConfigureMethodCallAsync, it builds a list of terminal identifiers
 * indexed by GetTerminalIndex and registers that list with the context's terminal mapping for the
 * old InstrumentUse. Each entry pairs one hotspot, which chooses the slot, with another hotspot,
 * which finds the new call's terminal, so wires can move when the two connector layouts differ.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.Composition;
using NationalInstruments.Conversion;
using NationalInstruments.Conversion.Classic;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Core;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.VI.SourceModel;
using static NationalInstruments.DAQmx.Conversion.DAQmxConversionHelpers;
using MethodCall = NationalInstruments.SourceModel.MethodCall;

namespace NationalInstruments.DAQmx.Conversion
{
    /// <summary>
    /// Custom node transformer that allows for the customization of DAQmx nodes in Old to New conversion.
    /// </summary>
    [Export(typeof(IBasicObjectConversionTransformer))]
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        #region WFM Usage Analyzer

        #region Adjust11637CalibrationNodeConverter
        internal partial class Adjust11637CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Fills six slots. The (0,5) and (50,5) slots keep their own hotspots. The slots at
            /// (0,45), (50,45), (0,15) and (0,25) take the terminals at (0,15), (50,15), (0,25) and
            /// (0,35). That is, each slot reads the terminal one 10-unit row lower, and the (0,45)
            /// and (50,45) slots wrap around to the second row.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = MethodCall;
                // The list starts with DAQmxTerminalCount null entries, so any slot not assigned
                // below stays null in the mapping. Every index from GetTerminalIndex must fall
                // below that count, or the List indexer throws ArgumentOutOfRangeException.
                var updatedTerminalMap = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                // Each lookup expects the new call to have a terminal at the given hotspot. If
                // FirstOrDefault finds none, it yields null, and reading TerminalIdentifier then
                // throws NullReferenceException.
                updatedTerminalMap[GetTerminalIndex(new SMPoint(0, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                updatedTerminalMap[GetTerminalIndex(new SMPoint(50, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                // The slot is computed from (0,45), but the identifier comes from the new call's
                // terminal at (0,15). This is where the two layouts part ways.
                updatedTerminalMap[GetTerminalIndex(new SMPoint(0, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                updatedTerminalMap[GetTerminalIndex(new SMPoint(50, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                updatedTerminalMap[GetTerminalIndex(new SMPoint(0, 15))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                // This entry is the only one that reads the (0,35) hotspot, which gives this
                // resolution one more mapped slot than the others below.
                updatedTerminalMap[GetTerminalIndex(new SMPoint(0, 25))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;

                // Hands the finished slot list to PersistedNameTerminalMapper and records it
                // against the old InstrumentUse and the new call. So every assignment above must
                // be done before this call.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(updatedTerminalMap));
            }
        }
        #endregion

        #region Adjust4300CalibrationNodeConverter
        /// <summary>
        /// Resolution for the 4300 adjust node. Its terminal map differs from its neighbours
        /// because its (0,25) hotspot maps straight through.
        /// </summary>
        internal class Adjust4300CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Passes the conversion context and the old node to the base class. Context and
            /// InstrumentUse used below come from there.
            /// </summary>
            public Adjust4300CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context,oldNode) {}
            protected override MethodCall CreateMethodCall()
            {
                // The node is created inside the virtual instrument held by the conversion
                // context, not detached, so it already belongs to the new diagram when returned.
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The target is a qualified name built from the .gvi file name alone. The file
                // name is the only thing that changes between the CreateMethodCall overrides here.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName(
                    "DAQmx Adjust 4300 Calibration.gvi");
                return methodCall;
            }
            /// <summary>
            /// Maps five slots: (0,5) and (50,5) keep their hotspots, (0,45) and (50,45) take the
            /// terminals at (0,15) and (50,15), and (0,25) keeps its own hotspot.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = MethodCall;
                // Same null-filled list of DAQmxTerminalCount entries as above. Slots without an
                // assignment stay null.
                var updatedTerminalMap = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                updatedTerminalMap[GetTerminalIndex(new SMPoint(0, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                updatedTerminalMap[GetTerminalIndex(new SMPoint(50, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                // As in the other resolutions, the bottom-row slots read the second-row terminals
                // of the new call.
                updatedTerminalMap[GetTerminalIndex(new SMPoint(0, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                updatedTerminalMap[GetTerminalIndex(new SMPoint(50, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                // Unlike the 4302 through 4305 resolutions, here (0,25) maps to (0,25) and no
                // (0,15) slot is set, so the (0,15) slot stays null.
                updatedTerminalMap[GetTerminalIndex(new SMPoint(0, 25))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;

                // Registers the five-entry map for this old node and the new call.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(updatedTerminalMap));
            }
        }
        #endregion

        #region Adjust4302CalibrationNodeConverter
        /// <summary>
        /// Resolution for the 4302 adjust node. Its terminal layout matches the 4303, 4304 and 4305
        /// resolutions.
        /// </summary>
        internal class Adjust4302CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public Adjust4302CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode) { }
            /// <summary>
            /// Builds the replacement node and aims it at the 4302 .gvi.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName(
                    "DAQmx Adjust 4302 Calibration.gvi");
                return methodCall;
            }
            /// <summary>
            /// Maps five slots. (0,5) and (50,5) stay put; (0,45), (50,45) and (0,15) take the
            /// terminals at (0,15), (50,15) and (0,25).
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = MethodCall;
                var updatedTerminalMap = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                updatedTerminalMap[GetTerminalIndex(new SMPoint(0, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                updatedTerminalMap[GetTerminalIndex(new SMPoint(50, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                // (0,45) in slot terms becomes the (0,15) terminal on the new call.
                updatedTerminalMap[GetTerminalIndex(new SMPoint(0, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                updatedTerminalMap[GetTerminalIndex(new SMPoint(50, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                // The (0,15) slot reads the (0,25) terminal, one row lower. No slot reads (0,35)
                // here.
                updatedTerminalMap[GetTerminalIndex(new SMPoint(0, 15))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;

                // Registers the map, so every assignment above must already be in the list.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(updatedTerminalMap));
            }
        }
        #endregion

        #region Adjust4303CalibrationNodeConverter
        /// <summary>
        /// Resolution for the 4303 adjust node. Apart from the .gvi name, it has the same mapping
        /// as the 4302 resolution.
        /// </summary>
        internal class Adjust4303CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public Adjust4303CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode) { }
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Only the file name passed here separates this node from the 4302 one.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName(
                    "DAQmx Adjust 4303 Calibration.gvi");
                return methodCall;
            }
            /// <summary>
            /// Same five-slot remapping as the 4302 resolution: two top-row slots pass through, and
            /// three slots read one row lower or wrap to the second row.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = MethodCall;
                var updatedTerminalMap = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                updatedTerminalMap[GetTerminalIndex(new SMPoint(0, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                updatedTerminalMap[GetTerminalIndex(new SMPoint(50, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                updatedTerminalMap[GetTerminalIndex(new SMPoint(0, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                updatedTerminalMap[GetTerminalIndex(new SMPoint(50, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                // The (0,15) slot is filled from the (0,25) hotspot, matching the 4302 and 4304
                // resolutions.
                updatedTerminalMap[GetTerminalIndex(new SMPoint(0, 15))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;

                // Registers this resolution's map against the old node.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(updatedTerminalMap));
            }
        }
        #endregion

        #region Adjust4304CalibrationNodeConverter
        /// <summary>
        /// Resolution for the 4304 adjust node, with the same terminal mapping as 4302 and 4303.
        /// </summary>
        internal class Adjust4304CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public Adjust4304CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode) { }
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Aims the new call at the 4304 .gvi.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName(
                    "DAQmx Adjust 4304 Calibration.gvi");
                return methodCall;
            }
            /// <summary>
            /// Builds the same five-entry map as the 4302 resolution before registering it.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = MethodCall;
                var updatedTerminalMap = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                updatedTerminalMap[GetTerminalIndex(new SMPoint(0, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                updatedTerminalMap[GetTerminalIndex(new SMPoint(50, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                updatedTerminalMap[GetTerminalIndex(new SMPoint(0, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                updatedTerminalMap[GetTerminalIndex(new SMPoint(50, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                // The last assigned slot. Any other slot up to DAQmxTerminalCount stays null.
                updatedTerminalMap[GetTerminalIndex(new SMPoint(0, 15))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;

                // Records the mapping for this old node and new call.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(updatedTerminalMap));
            }
        }
        #endregion


        #region Adjust4305CalibrationNodeConverter
        /// <summary>
        /// Resolution for the 4305 adjust node, with the same terminal mapping as 4302 through
        /// 4304.
        /// </summary>
        internal class Adjust4305CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public Adjust4305CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode) { }
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Aims the new call at the 4305 .gvi.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName(
                    "DAQmx Adjust 4305 Calibration.gvi");
                return methodCall;
            }
            /// <summary>
            /// Five-slot mapping identical to the 4302 resolution's.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = MethodCall;
                var updatedTerminalMap = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                updatedTerminalMap[GetTerminalIndex(new SMPoint(0, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                updatedTerminalMap[GetTerminalIndex(new SMPoint(50, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                // Bottom-left slot from the second-row left terminal, as in the neighbouring
                // resolutions.
                updatedTerminalMap[GetTerminalIndex(new SMPoint(0, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                updatedTerminalMap[GetTerminalIndex(new SMPoint(50, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                updatedTerminalMap[GetTerminalIndex(new SMPoint(0, 15))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;

                // Registers the map, pairing the old InstrumentUse with the new call.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(updatedTerminalMap));
            }
        }
        #endregion

        #region Adjust4309CalibrationNodeConverter
        internal partial class Adjust4309CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Forwards the context and old node to the base, like the other constructors here.
            /// </summary>
            public Adjust4309CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode) { }
            /// <summary>
            /// Only node creation and target naming are defined here for the 4309 resolution.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Aims the new call at the 4309 .gvi.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName(
                    "DAQmx Adjust 4309 Calibration.gvi");
                return methodCall;
            }
        }
        #endregion
        #endregion
    }
}
