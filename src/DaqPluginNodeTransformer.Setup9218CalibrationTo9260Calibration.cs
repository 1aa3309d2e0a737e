/*
 * Converts old instrument-use nodes into method calls on named .gvi files and records how the old
 * node's terminals pair with the new call's terminals. Each nested resolution class is built from
 * a conversion context and the old InstrumentUse. CreateMethodCall makes a MocCommonMethodCall on
 * the context's VirtualInstrument and sets its target to a qualified .gvi name.
 * ConfigureMethodCallAsync reads MethodCall and fills a list with one slot per DAQmx terminal
 * index, putting each found terminal's identifier at the index GetTerminalIndex returns for a
 * paired point. It then registers that list with the context's TerminalMapping through a
 * PersistedNameTerminalMapper, and any slot it never assigns stays null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Core;
using NationalInstruments.SourceModel;
using NationalInstruments.MocCommon.SourceModel;

namespace NationalInstruments.DAQmx.Conversion
{
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        internal partial class Setup9218CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Builds the 9218 terminal map from eight hotspot lookups on the new call. Four of
            /// them store the identifier under their own point. The other four store it under a
            /// different point, so a terminal's slot can differ from where it sits.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = this.MethodCall;

                // Copying an array of DAQmxTerminalCount nulls gives the list that many entries up
                // front. Indexed assignment below needs this, because list[i] = x throws
                // ArgumentOutOfRangeException when i is not below Count, and an empty list would
                // fail on the first write.
                List<string> list = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // FirstOrDefault yields null when no terminal has this hotspot, and reading
                // TerminalIdentifier on null then throws NullReferenceException. So every hotspot
                // queried here has to be present on the created call.
                string terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // From here the lookup point and the slot point differ. The terminal at (0, 15)
                // goes to the slot for (0, 45). Then (50, 15) goes to (50, 45), (0, 25) to (0,
                // 15), and (0, 35) to (0, 25).
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0))).TerminalIdentifier;
                // Points with y of 0 keep their own slots, so (15, 0) and (25, 0) map to
                // themselves.
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 0))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 0))] = terminalIdentifier;

                // Passes the filled list, with null in every slot not assigned above, to the
                // context's TerminalMapping for this old node and the new call.
                this.Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, methodCall, new PersistedNameTerminalMapper(list));
            }
        }

        /// <summary>
        /// Resolves the 9219 node by the same scheme as the 9218 one, with one more terminal in its
        /// map.
        /// </summary>
        internal class Setup9219CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public Setup9219CalibrationNodeConverterMethodCallResolution(
                BasicObjectConversionContext context,
                InstrumentUse oldNode)
                : base(context, oldNode)
            { }

            /// <summary>
            /// Creates the call node and sets only its target name. Terminal pairing is done
            /// separately in ConfigureMethodCallAsync.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCall = this.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Setup 9219 Calibration.gvi");
                return methodCall;
            }

            /// <summary>
            /// Makes nine lookups: the eight used for 9218, plus the point (0, 45).
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = this.MethodCall;

                List<string> list = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                string terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;
                // The extra terminal, found at (0, 45), is stored at the slot for (0, 35). Traced
                // down the x = 0 points, each stored point is 10 lower in y than its lookup point:
                // (0, 25) goes to (0, 15), (0, 35) to (0, 25) and (0, 45) to (0, 35). The
                // exception is (0, 15), which goes to (0, 45).
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 0))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 0))] = terminalIdentifier;

                // Registers the nine-entry mapping for this old node and the 9219 call.
                this.Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, methodCall, new PersistedNameTerminalMapper(list));
            }
        }

        /// <summary>
        /// Resolves the 9242 node against its own .gvi, with a smaller terminal map than 9218.
        /// </summary>
        internal class Setup9242CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public Setup9242CalibrationNodeConverterMethodCallResolution(
                BasicObjectConversionContext context,
                InstrumentUse oldNode)
                : base(context, oldNode)
            { }

            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCall = this.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Setup 9242 Calibration.gvi");
                return methodCall;
            }

            /// <summary>
            /// Makes six lookups: the 9218 set without the points (15, 0) and (25, 0). The slots
            /// for those two points, and the slot for (0, 35), stay null in the list.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = this.MethodCall;

                List<string> list = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                string terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // The same remapping as in the other classes applies here, so the terminal found
                // at (0, 15) lands in the slot for (0, 45).
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminalIdentifier;

                // Registers the six-entry mapping for this old node and the 9242 call.
                this.Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, methodCall, new PersistedNameTerminalMapper(list));
            }
        }

        /// <summary>
        /// Resolves the 9244 node. Its terminal map matches the 9242 one; the two classes differ
        /// only in the .gvi name passed to CreateQualifiedName.
        /// </summary>
        internal class Setup9244CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public Setup9244CalibrationNodeConverterMethodCallResolution(
                BasicObjectConversionContext context,
                InstrumentUse oldNode)
                : base(context, oldNode)
            { }

            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCall = this.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Setup 9244 Calibration.gvi");
                return methodCall;
            }

            /// <summary>
            /// Makes the same six hotspot-to-slot pairings as the 9242 resolution.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = this.MethodCall;

                List<string> list = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                string terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                list[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminalIdentifier;

                // Registers the six-entry mapping for this old node and the 9244 call.
                this.Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, methodCall, new PersistedNameTerminalMapper(list));
            }
        }

        internal partial class Setup9260CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Passes the conversion context and the old node to the base class unchanged, like the
            /// other resolution classes here.
            /// </summary>
            public Setup9260CalibrationNodeConverterMethodCallResolution(
                BasicObjectConversionContext context,
                InstrumentUse oldNode)
                : base(context, oldNode)
            { }

            /// <summary>
            /// Creates the call node on the context's VirtualInstrument and targets the 9260 .gvi
            /// by qualified name. Terminal pairing for this class is not done in this method.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCall = this.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Setup 9260 Calibration.gvi");
                return methodCall;
            }
        }
    }
}
