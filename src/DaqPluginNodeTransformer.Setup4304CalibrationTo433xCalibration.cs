/*
 * Converts several DAQmx calibration-setup nodes into method calls on named .gvi targets, and
 * records how each node's terminals line up with the new call's terminals. Each nested resolution
 * class has the same two steps. CreateMethodCall makes a MocCommonMethodCall on the context's
 * VirtualInstrument and sets its Target to a qualified gvi name. ConfigureMethodCallAsync then
 * looks up the MethodCall's terminals by hotspot and fills a list indexed by
 * DAQmxConversionHelpers.GetTerminalIndex. It registers that list with the context's
 * TerminalMapping together with the InstrumentUse. Classes differ in which hotspots they read and
 * which slots those hotspots land in.
 */
using System.Linq;

namespace NationalInstruments.DAQmx.Conversion
{
    public partial class DaqPluginNodeTransformer : NationalInstruments.Conversion.Classic.Converters.StandardVITransform
    {
        internal partial class Setup4304CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Builds the terminal mapping for the 4304 node from seven hotspot/slot pairs. Each
            /// pair reads a terminal identifier at one point and stores it in the slot that
            /// GetTerminalIndex gives for a second point, which is not always the same point. It
            /// reads the MethodCall property, so a call must already be in place when this runs.
            /// </summary>
            public override async System.Threading.Tasks.Task ConfigureMethodCallAsync()
            {
                NationalInstruments.SourceModel.MethodCall methodCall = MethodCall;
                // The list starts with DAQmxTerminalCount null entries, one per slot. Slots that
                // no pair below fills stay null. A GetTerminalIndex result outside 0 to count
                // minus one would make the list indexer throw ArgumentOutOfRangeException.
                var mapping = new System.Collections.Generic.List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // Takes the first terminal whose Hotspot equals (0,5). If none matches,
                // FirstOrDefault yields null and reading TerminalIdentifier throws, so the
                // target's connector must expose every hotspot used here. This pair and the next
                // keep the terminal in the slot for its own point.
                var terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0f, 5f))).TerminalIdentifier;
                mapping[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0f, 5f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(50f, 5f))).TerminalIdentifier;
                mapping[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50f, 5f))] = terminalIdentifier;
                // Here hotspot and slot differ: the terminal found at (0,15) goes into the slot
                // GetTerminalIndex returns for (0,45). The next two pairs likewise move (50,15) to
                // the (50,45) slot and (0,25) to the (0,15) slot. Slot positions therefore do not
                // follow hotspot positions, and a change to either point alters the mapping.
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0f, 15f))).TerminalIdentifier;
                mapping[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0f, 45f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(50f, 15f))).TerminalIdentifier;
                mapping[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50f, 45f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0f, 25f))).TerminalIdentifier;
                mapping[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0f, 15f))] = terminalIdentifier;
                // The two top-edge hotspots, at y = 0 and x 15 and 25, each map to the slot for
                // their own point.
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(15f, 0f))).TerminalIdentifier;
                mapping[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(15f, 0f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(25f, 0f))).TerminalIdentifier;
                mapping[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(25f, 0f))] = terminalIdentifier;
                // Wraps the filled list in a PersistedNameTerminalMapper and registers it for the
                // pair of the InstrumentUse and the new call. Entries are positional, so an
                // identifier's meaning comes from the slot GetTerminalIndex chose, not from the
                // order of the assignments above.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new NationalInstruments.Conversion.Classic.Converters.PersistedNameTerminalMapper(mapping));
            }
        }
        
        /// <summary>
        /// Resolution for the 4305 node, targeting "DAQmx Setup 4305 Calibration.gvi". Its
        /// configuration uses the same seven hotspot/slot pairs as the 4304 class, including the
        /// crossed moves of (0,15), (50,15) and (0,25).
        /// </summary>
        internal class Setup4305CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public Setup4305CalibrationNodeConverterMethodCallResolution(NationalInstruments.Conversion.Classic.Converters.BasicObjectConversionContext context, NationalInstruments.Conversion.Classic.Heap.InstrumentUse oldNode) : 
                    base(context, oldNode)
            {
            }
            /// <summary>
            /// Creates the node inside Context.VirtualInstrument with CreateNode. It sets Target
            /// through GVIMethodCallTargetCreator.CreateQualifiedName from the gvi file name.
            /// ConfigureMethodCallAsync looks up terminals by hotspot on this returned call.
            /// </summary>
            protected override NationalInstruments.SourceModel.MethodCall CreateMethodCall()
            {
                NationalInstruments.MocCommon.SourceModel.MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<NationalInstruments.MocCommon.SourceModel.MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Setup 4305 Calibration.gvi");
                return methodCall;
            }
            /// <summary>
            /// The hotspot points must match the connector of the 4305 target. A point that target
            /// lacks makes TerminalIdentifier throw before anything is registered with
            /// TerminalMapping.
            /// </summary>
            public override async System.Threading.Tasks.Task ConfigureMethodCallAsync()
            {
                NationalInstruments.SourceModel.MethodCall methodCall = MethodCall;
                var mapping = new System.Collections.Generic.List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                var terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0f, 5f))).TerminalIdentifier;
                mapping[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0f, 5f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(50f, 5f))).TerminalIdentifier;
                mapping[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50f, 5f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0f, 15f))).TerminalIdentifier;
                mapping[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0f, 45f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(50f, 15f))).TerminalIdentifier;
                mapping[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50f, 45f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0f, 25f))).TerminalIdentifier;
                mapping[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0f, 15f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(15f, 0f))).TerminalIdentifier;
                mapping[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(15f, 0f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(25f, 0f))).TerminalIdentifier;
                mapping[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(25f, 0f))] = terminalIdentifier;
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new NationalInstruments.Conversion.Classic.Converters.PersistedNameTerminalMapper(mapping));
            }
        }
        
        /// <summary>
        /// Resolution for the 4322 node, targeting "DAQmx Setup 4322 Calibration.gvi". It reads no
        /// top-edge terminals. Instead it reads a left-edge column at (0,5), (0,15), (0,25), (0,35)
        /// and (0,45), plus (50,5) and (50,15), filling seven slots.
        /// </summary>
        internal class Setup4322CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public Setup4322CalibrationNodeConverterMethodCallResolution(NationalInstruments.Conversion.Classic.Converters.BasicObjectConversionContext context, NationalInstruments.Conversion.Classic.Heap.InstrumentUse oldNode) : 
                    base(context, oldNode)
            {
            }
            /// <summary>
            /// Same construction as the other classes: a MocCommonMethodCall created on the
            /// context's VirtualInstrument, with its Target qualified from the 4322 gvi name.
            /// </summary>
            protected override NationalInstruments.SourceModel.MethodCall CreateMethodCall()
            {
                NationalInstruments.MocCommon.SourceModel.MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<NationalInstruments.MocCommon.SourceModel.MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Setup 4322 Calibration.gvi");
                return methodCall;
            }
            public override async System.Threading.Tasks.Task ConfigureMethodCallAsync()
            {
                NationalInstruments.SourceModel.MethodCall methodCall = MethodCall;
                var mapping = new System.Collections.Generic.List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                var terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0f, 5f))).TerminalIdentifier;
                mapping[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0f, 5f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(50f, 5f))).TerminalIdentifier;
                mapping[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50f, 5f))] = terminalIdentifier;
                // The (0,15) and (50,15) terminals go to the (0,45) and (50,45) slots, as in the
                // 4304 mapping.
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0f, 15f))).TerminalIdentifier;
                mapping[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0f, 45f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(50f, 15f))).TerminalIdentifier;
                mapping[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50f, 45f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0f, 25f))).TerminalIdentifier;
                mapping[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0f, 15f))] = terminalIdentifier;
                // The left-edge hotspots below (0,5) rotate through the same four slots: 15 to 45,
                // 25 to 15, 35 to 25 and 45 to 35, all at x = 0. Changing one pair without the
                // others leaves two terminals in one slot, the later write winning, and one slot
                // null.
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0f, 35f))).TerminalIdentifier;
                mapping[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0f, 25f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0f, 45f))).TerminalIdentifier;
                mapping[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0f, 35f))] = terminalIdentifier;
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new NationalInstruments.Conversion.Classic.Converters.PersistedNameTerminalMapper(mapping));
            }
        }
        
        /// <summary>
        /// Resolution for the 4339 node, targeting "DAQmx Setup 4339 Calibration.gvi". Its mapping
        /// combines the 4322 left-edge rotation with the 4304 top-edge pairs at (15,0) and (25,0),
        /// filling nine slots in all.
        /// </summary>
        internal class Setup4339CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public Setup4339CalibrationNodeConverterMethodCallResolution(NationalInstruments.Conversion.Classic.Converters.BasicObjectConversionContext context, NationalInstruments.Conversion.Classic.Heap.InstrumentUse oldNode) : 
                    base(context, oldNode)
            {
            }
            /// <summary>
            /// Builds the 4339 call the same way as the other CreateMethodCall overrides, so only
            /// the gvi name in Target differs.
            /// </summary>
            protected override NationalInstruments.SourceModel.MethodCall CreateMethodCall()
            {
                NationalInstruments.MocCommon.SourceModel.MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<NationalInstruments.MocCommon.SourceModel.MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Setup 4339 Calibration.gvi");
                return methodCall;
            }
            public override async System.Threading.Tasks.Task ConfigureMethodCallAsync()
            {
                NationalInstruments.SourceModel.MethodCall methodCall = MethodCall;
                var mapping = new System.Collections.Generic.List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                var terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0f, 5f))).TerminalIdentifier;
                mapping[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0f, 5f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(50f, 5f))).TerminalIdentifier;
                mapping[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50f, 5f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0f, 15f))).TerminalIdentifier;
                mapping[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0f, 45f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(50f, 15f))).TerminalIdentifier;
                mapping[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(50f, 45f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0f, 25f))).TerminalIdentifier;
                mapping[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0f, 15f))] = terminalIdentifier;
                // As in the 4322 class, (0,35) and (0,45) shift into the (0,25) and (0,35) slots,
                // completing the left-edge rotation started by the (0,15) and (0,25) pairs.
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0f, 35f))).TerminalIdentifier;
                mapping[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0f, 25f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(0f, 45f))).TerminalIdentifier;
                mapping[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(0f, 35f))] = terminalIdentifier;
                // The top-edge pairs keep their own points as slots, matching the 4304 and 4305
                // mappings.
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(15f, 0f))).TerminalIdentifier;
                mapping[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(15f, 0f))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new NationalInstruments.Core.SMPoint(25f, 0f))).TerminalIdentifier;
                mapping[DAQmxConversionHelpers.GetTerminalIndex(new NationalInstruments.Core.SMPoint(25f, 0f))] = terminalIdentifier;
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new NationalInstruments.Conversion.Classic.Converters.PersistedNameTerminalMapper(mapping));
            }
        }
        
        internal partial class Setup433xCalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public Setup433xCalibrationNodeConverterMethodCallResolution(NationalInstruments.Conversion.Classic.Converters.BasicObjectConversionContext context, NationalInstruments.Conversion.Classic.Heap.InstrumentUse oldNode) : 
                    base(context, oldNode)
            {
            }
            /// <summary>
            /// Creates the call for "DAQmx Setup 433x Calibration.gvi" in the same way as the other
            /// classes: a MocCommonMethodCall on the context's VirtualInstrument, with a qualified
            /// Target.
            /// </summary>
            protected override NationalInstruments.SourceModel.MethodCall CreateMethodCall()
            {
                NationalInstruments.MocCommon.SourceModel.MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<NationalInstruments.MocCommon.SourceModel.MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Setup 433x Calibration.gvi");
                return methodCall;
            }
        }
    }
}
