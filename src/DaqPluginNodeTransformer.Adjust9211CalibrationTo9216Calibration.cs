/*
 * Converts DAQmx adjust-calibration nodes into method calls on the new diagram, with one nested
 * resolution class per module model. The 9212 to 9216 classes each create a MocCommonMethodCall on
 * the context's VirtualInstrument and set its Target to a qualified name built from a .gvi file
 * name. Each ConfigureMethodCallAsync then looks up terminals of MethodCall by hotspot and writes
 * their identifiers into a fixed-length list, at slots chosen by
 * DAQmxConversionHelpers.GetTerminalIndex. It then registers a PersistedNameTerminalMapper that
 * links the InstrumentUse to the new call. The 9212, 9214 and 9215 versions repeat the 9211
 * terminal layout, and the 9213 version adds two terminals on the top edge.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.VI.SourceModel;

namespace NationalInstruments.DAQmx.Conversion
{
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        internal partial class Adjust9211CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Builds the terminal map for the 9211 call. Each step finds the terminal whose
            /// Hotspot equals a point on the new node and stores its TerminalIdentifier. The point
            /// passed to GetTerminalIndex is not always the point that was matched, so a terminal
            /// can land in a slot that belongs to another position. Only six slots are filled, and
            /// every other entry stays null when the list reaches the mapper.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                // The list is built from an array of DAQmxTerminalCount nulls, so it already has
                // that many entries and the indexer assignments below replace them instead of
                // appending. GetTerminalIndex must return a value in 0..DAQmxTerminalCount-1,
                // because the List indexer throws ArgumentOutOfRangeException outside that range.
                var terminalIdentifiers = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // A terminal must exist at each queried hotspot. FirstOrDefault returns null when
                // no terminal matches, and reading TerminalIdentifier from null throws
                // NullReferenceException. The match uses exact equality of float points, so a
                // hotspot at (0, 5.0001) would not be found.
                string terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 5f))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 5f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 5f))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 5f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 15f))).TerminalIdentifier;
                // Here the slot comes from a different point than the match. The terminal found at
                // (0,15) is stored in the slot GetTerminalIndex gives for (0,45). Likewise, the
                // next pair stores the (50,15) terminal in the slot for (50,45).
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 45f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 15f))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 45f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 25f))).TerminalIdentifier;
                // The remaining two left-edge terminals each go to the slot 10 units higher. The
                // (0,25) terminal fills the slot for (0,15), and the (0,35) terminal fills the
                // slot for (0,25). Since (0,15) was matched above but its slot point was (0,45),
                // no slot is written twice.
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 15f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 35f))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 25f))] = terminalIdentifier;
                // Registration comes last, so the mapper is built from the list after all six
                // identifiers are written. The mapping ties InstrumentUse, the node being
                // converted, to methodCall, the node created for it.
                base.Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalIdentifiers));
            }
        }

        /// <summary>
        /// Resolves the 9212 node. It creates a call to the 9212 .gvi and maps terminals with the
        /// same six-point layout as the 9211 resolution.
        /// </summary>
        internal class Adjust9212CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Passes the context and the node being converted straight to the base class. No state
            /// of its own is kept.
            /// </summary>
            public Adjust9212CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the replacement node in the context's VirtualInstrument and points it at the
            /// .gvi to call. Only the file name string differs between the classes, so changing one
            /// target leaves the others unchanged.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall ret = base.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                ret.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust 9212 Calibration.gvi");
                return ret;
            }

            /// <summary>
            /// Repeats the 9211 steps exactly: the same four remapped points and the same two
            /// unchanged points on row 5. Each class holds its own copy, so a change to this layout
            /// has to be made in every class that should follow it.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                var terminalIdentifiers = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                string terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 5f))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 5f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 5f))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 5f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 15f))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 45f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 15f))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 45f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 25f))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 15f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 35f))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 25f))] = terminalIdentifier;
                base.Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalIdentifiers));
            }
        }

        /// <summary>
        /// Resolves the 9213 node. It creates a call to the 9213 .gvi and maps eight terminals: the
        /// six-point layout used by 9211 plus two terminals on the top edge.
        /// </summary>
        internal class Adjust9213CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public Adjust9213CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall ret = base.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                ret.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust 9213 Calibration.gvi");
                return ret;
            }

            /// <summary>
            /// Fills the same six slots as the 9211 version first, then the two top-edge slots. The
            /// null-hotspot precondition applies to all eight lookups, so a 9213 call missing a
            /// terminal at (15,0) or (25,0) throws before any mapping is registered.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                var terminalIdentifiers = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                string terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 5f))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 5f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 5f))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 5f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 15f))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 45f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 15f))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 45f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 25f))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 15f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 35f))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 25f))] = terminalIdentifier;
                // The two top-edge terminals keep their own positions. The (15,0) terminal goes to
                // the slot for (15,0), and the (25,0) terminal goes to the slot for (25,0), unlike
                // the remapped side terminals above.
                terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(15f, 0f))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15f, 0f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(25f, 0f))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25f, 0f))] = terminalIdentifier;
                // Registers the mapping with eight filled slots, two more than the other
                // resolutions.
                base.Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalIdentifiers));
            }
        }

        /// <summary>
        /// Resolves the 9214 node. It targets the 9214 .gvi and uses the same six-terminal layout
        /// as 9211 and 9212.
        /// </summary>
        internal class Adjust9214CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public Adjust9214CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall ret = base.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                ret.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust 9214 Calibration.gvi");
                return ret;
            }

            /// <summary>
            /// Uses the same lookup order and slot points as the 9211 version. The (0,15), (50,15),
            /// (0,25) and (0,35) terminals move to the slots for (0,45), (50,45), (0,15) and
            /// (0,25).
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                var terminalIdentifiers = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                string terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 5f))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 5f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 5f))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 5f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 15f))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 45f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 15f))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 45f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 25f))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 15f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 35f))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 25f))] = terminalIdentifier;
                base.Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalIdentifiers));
            }
        }

        /// <summary>
        /// Resolves the 9215 node. It targets the 9215 .gvi and uses the same six-terminal layout
        /// as 9211, 9212 and 9214.
        /// </summary>
        internal class Adjust9215CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public Adjust9215CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall ret = base.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                ret.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust 9215 Calibration.gvi");
                return ret;
            }

            /// <summary>
            /// Uses the same mapping as the 9211 version. The (0,5) and (50,5) terminals keep their
            /// own slots, and the other four move to the slots listed there.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                var terminalIdentifiers = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                string terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 5f))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 5f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 5f))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 5f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 15f))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 45f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(50f, 15f))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 45f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 25f))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 15f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault((WireableTerminal t) => t.Hotspot.Equals(new SMPoint(0f, 35f))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 25f))] = terminalIdentifier;
                base.Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalIdentifiers));
            }
        }

        internal partial class Adjust9216CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Like the other constructors, it only forwards the context and the node being
            /// converted to DAQmxMethodCallResolution.
            /// </summary>
            public Adjust9216CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the 9216 call node. This class is partial, and its shown part sets only the
            /// call target and has no terminal configuration.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall ret = base.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                ret.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust 9216 Calibration.gvi");
                return ret;
            }
        }
    }
}
