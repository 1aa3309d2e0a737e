/*
 * Replaces DAQmx instrument nodes (InstrumentUse) with method calls that target named .gvi files,
 * and records which terminal of each new call fills which slot. Each resolution's CreateMethodCall
 * adds a MocCommonMethodCall to the context's VirtualInstrument and sets its Target;
 * ConfigureMethodCallAsync then reads that node back through the MethodCall property. For each
 * hotspot it looks up the terminal's identifier and stores it at the index that GetTerminalIndex
 * returns for a paired point, which need not be the same point. The filled list is wrapped in a
 * PersistedNameTerminalMapper and registered in the shared Context.TerminalMapping for the
 * InstrumentUse and the new call.
 */
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Core;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Conversion.Classic.Converters;

namespace NationalInstruments.DAQmx.Conversion
{
    public partial class DaqPluginNodeTransformer
        : StandardVITransform
    {
        internal partial class CreateTaskNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Builds the slot list for this node by hand, with seven hotspot/slot pairs; the node
            /// it reads comes from the MethodCall property, so the terminals it searches are those
            /// of whatever call that property holds.
            /// </summary>
            public override async System.Threading.Tasks.Task ConfigureMethodCallAsync()
            { 
                MethodCall methodCall = MethodCall;
                // Starts as DAQmxTerminalCount null entries, so any slot that no pair below writes
                // stays null in the mapper. An index from GetTerminalIndex outside 0 to count
                // minus one makes the List indexer throw ArgumentOutOfRangeException.
                List<string> persistedTerminalMapping  = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // The result of FirstOrDefault is dereferenced without a check, so each hotspot
                // listed here is expected to match a terminal on the call.
                string terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0,15))).TerminalIdentifier;
                // The lookup point and the slot point differ here: the terminal found at (0, 15)
                // is stored in the slot for (0, 45).
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                // The left-edge terminals shift down one 10-unit row: the one at (0, 25) goes to
                // the (0, 15) slot, and next the one at (0, 35) goes to the (0, 25) slot.
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminalIdentifier;
                // Top-edge terminals at (15, 0) and (25, 0) keep the same point for lookup and
                // slot.
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 0))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 0))] = terminalIdentifier;
                // Registration comes last, after every slot has been written, because the mapper
                // is handed the list as it stands at this call.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }

        /// <summary>
        /// Resolves a node to the "DAQmx Create Watchdog Timer Task" target and maps eight
        /// terminals, one more than the create-task mapping above.
        /// </summary>
        internal class CreateWatchdogTimerTaskNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public CreateWatchdogTimerTaskNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode) {}

            /// <summary>
            /// Adds the node to the current VirtualInstrument before returning it, so the returned
            /// call already belongs to that instrument.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            { 
                MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>(); 
                // The target is identified only by this file name, passed through
                // CreateQualifiedName.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Create Watchdog Timer Task.gvi");
                return methodCall;
            }

            /// <summary>
            /// Follows the same lookup-then-store pattern as the create-task mapping, but with a
            /// different set of left-edge slots and an added bottom terminal.
            /// </summary>
            public override async System.Threading.Tasks.Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = MethodCall;
                // Unwritten slots remain null, as in the other mappings.
                List<string> persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                string terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // The terminal at (50, 15) is paired with the (50, 45) slot on the next line, just
                // as (0, 15) is paired with (0, 45) here.
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                // The left-edge terminals shift two rows, not one as in the create-task mapping:
                // (0, 25) goes to the (0, 5) slot and (0, 35) goes to the (0, 15) slot.
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 0))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 0))] = terminalIdentifier;
                // The bottom-edge terminal at (15, 50) keeps its own point as its slot; it is the
                // only pair on that edge in this file.
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 50))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 50))] = terminalIdentifier;
                // Registers the eight-entry mapping for this InstrumentUse on the shared
                // Context.TerminalMapping.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }

        /// <summary>
        /// Resolves a node to the "DAQmx Create Timing Source (Control Loop From Task)" target and
        /// maps seven terminals.
        /// </summary>
        internal class CreateTimingSourceControlLoopFromTaskNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public CreateTimingSourceControlLoopFromTaskNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode) {}

            /// <summary>
            /// Creates and targets the node in the same way as the other resolutions; only the .gvi
            /// name differs.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Create Timing Source (Control Loop From Task).gvi");
                return methodCall;
            }

            /// <summary>
            /// Its pairs match those of the signal-from-task resolution below line for line, so a
            /// change to one of these mappings may need to be copied to the other.
            /// </summary>
            public override async System.Threading.Tasks.Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = MethodCall;
                List<string> persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // Unlike the two mappings above, (0, 5) is both the lookup hotspot and the slot,
                // so this terminal keeps its position.
                string terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // The terminal at (0, 15) goes to the (0, 45) slot, the same pairing as in every
                // other mapping in this file.
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] = terminalIdentifier;
                // The right-edge terminal at (50, 25) moves up one row, into the (50, 15) slot;
                // (0, 25) on the left, by contrast, stays in place.
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = terminalIdentifier;
                // Registration runs once, after all seven slots are filled.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }

        /// <summary>
        /// Resolves a node to the "DAQmx Create Timing Source (Signal From Task)" target; its
        /// terminal pairs are the same as those of the control-loop resolution.
        /// </summary>
        internal class CreateTimingSourceSignalFromTaskNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public CreateTimingSourceSignalFromTaskNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode) {}

            /// <summary>
            /// Adds a MocCommonMethodCall to the context's VirtualInstrument and points it at the
            /// signal-from-task .gvi.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            { 
                MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>(); 
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Create Timing Source (Signal From Task).gvi");
                return methodCall;
            }

            /// <summary>
            /// Maps seven terminals; every other slot up to DAQmxTerminalCount stays null.
            /// </summary>
            public override async System.Threading.Tasks.Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = MethodCall;
                List<string> persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // (0, 5) and (50, 5) keep their own points as slots.
                string terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] = terminalIdentifier;
                // As in the control-loop mapping, the terminal at (50, 25) lands in the (50, 15)
                // slot.
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = terminalIdentifier;
                // Hands the finished list to the mapper and registers it for this InstrumentUse.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }
        
        internal partial class ReadAnalog1DDBL1ChanNSampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        { 
            /// <summary>
            /// Takes the same context and old node as the other resolutions and passes them to the
            /// base class unchanged.
            /// </summary>
            public ReadAnalog1DDBL1ChanNSampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode) {}

            /// <summary>
            /// Only node creation appears in this class; the call it returns is the one that a
            /// later terminal mapping would read through MethodCall.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            { 
                MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>(); 
                // Points the new call at the "DAQmx Read (Analog 1D DBL 1Chan NSamp)" target,
                // chosen only by this file name.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Read (Analog 1D DBL 1Chan NSamp).gvi");
                return methodCall;
            }
        }
    }
}
