/*
 * Converts four DAQmx nodes of a source diagram, each held as an InstrumentUse, into method calls
 * on a new diagram, with one nested resolution class per node kind. For each kind,
 * CreateMethodCall makes a MocCommonMethodCall through the context's virtual instrument and sets
 * its target to a named .gvi. ConfigureMethodCallAsync then pairs the new call's terminals with
 * the source node's terminal slots. The pairing is a list of terminal identifiers sized to
 * DAQmxTerminalCount and indexed by GetTerminalIndex, which is wrapped in a
 * PersistedNameTerminalMapper and registered with the context against the source InstrumentUse.
 */
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Core;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace NationalInstruments.DAQmx.Conversion
{
  
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        #region WaitForNextSampleClockNode Converter
        internal partial class WaitForNextSampleClockNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Builds the replacement node for the wait-for-next-sample-clock node. The context's
            /// VirtualInstrument creates it, and its target is set before it is returned.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                
                // The target is a qualified name built from the .gvi file name alone.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Wait For Next Sample Clock.gvi");
                return methodCall;
            }
            
            /// <summary>
            /// The method contains no await, so it runs to its end synchronously before the task is
            /// returned. It reads the node through MethodCall rather than creating one.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                // There is one slot per possible terminal position. The new string[] starts every
                // slot as null, and positions this node does not use stay null in the mapping.
                var portMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                
                string terminalIdentifier;
                
                // Each pair of lines finds the new call's terminal by its hotspot, then stores its
                // identifier in the slot that GetTerminalIndex gives for a point. The created node
                // must have a terminal at every hotspot listed here, because FirstOrDefault
                // finding no match leaves no terminal to read TerminalIdentifier from.
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                portMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                portMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // Here the lookup hotspot and the slot point differ: the terminal at (0, 15) fills
                // the slot of (0, 45). The next pair does the same on the right edge, storing (50,
                // 15) in the slot of (50, 45).
                portMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                portMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                portMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                // The right-edge terminal at (50, 25) fills the slot of (50, 15). No earlier pair
                // names (50, 15) as its slot point, because the terminal found there went to the
                // slot of (50, 45).
                portMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = terminalIdentifier;
                // The mapper receives the list, so slot order is what ties each new terminal to
                // the source node's matching position. The mapping is recorded for InstrumentUse
                // together with the new call.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(portMapping));
            }
        }
        #endregion
        
        #region TimingBurstExportClockNode Converter
        /// <summary>
        /// Uses the same two steps for the burst export clock timing node, whose call also has
        /// terminals on the top and bottom edges.
        /// </summary>
        internal class TimingBurstExportClockNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Passes the conversion context and the source node straight to the base resolution;
            /// the class adds no state of its own.
            /// </summary>
            public TimingBurstExportClockNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }
            
            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                
                // The target differs from the wait converter's only in the .gvi name.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Timing (Burst Export Clock).gvi");
                return methodCall;
            }
            
            /// <summary>
            /// Maps eleven terminals spread over the left, right, top and bottom edges.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                // The list starts all-null at DAQmxTerminalCount entries, so unused slots pass to
                // the mapper as null.
                var portMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                
                string terminalIdentifier;
                
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                portMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                portMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // As in the wait converter, the terminal at (0, 15) goes to the slot of (0, 45),
                // and the next pair sends (50, 15) to the slot of (50, 45).
                portMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                portMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                // The left column rotates: (0, 25) fills the slot of (0, 15), (0, 35) fills (0,
                // 25), and (0, 45) fills (0, 35). Together with (0, 15) going to (0, 45), each of
                // the four left slot points is named exactly once.
                portMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                portMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;
                portMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0))).TerminalIdentifier;
                // Top-edge (y = 0) and bottom-edge (y = 50) terminals use the same point for both
                // lookup and slot.
                portMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 0))).TerminalIdentifier;
                portMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 0))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 50))).TerminalIdentifier;
                portMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 50))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 50))).TerminalIdentifier;
                portMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 50))] = terminalIdentifier;
                // Registers the eleven-entry mapping for the source node and the new call.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(portMapping));
            }
        }
        #endregion
        
        
        #region TimingBurstImportClockNode Converter
        /// <summary>
        /// Converts the burst import clock timing node. Its terminal pairing matches the burst
        /// export converter pair for pair; only the target .gvi differs.
        /// </summary>
        internal class TimingBurstImportClockNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public TimingBurstImportClockNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }
            
            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                
                // The import-clock .gvi name is the only thing setting this node apart from the
                // export version.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Timing (Burst Import Clock).gvi");
                return methodCall;
            }
            
            /// <summary>
            /// Uses the same eleven pairs as the export version, so a change to one pairing usually
            /// has to be mirrored in the other to keep them alike.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                var portMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                
                string terminalIdentifier;
                
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                portMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                portMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // The right edge has only two pairs here: (50, 5) keeps its own slot, while (50,
                // 15) moves to the slot of (50, 45).
                portMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                portMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                // This is the same left-column rotation as in the export converter, running from
                // (0, 25) through (0, 45) into the slots one step up.
                portMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                portMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;
                portMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0))).TerminalIdentifier;
                portMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 0))).TerminalIdentifier;
                portMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 0))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 50))).TerminalIdentifier;
                portMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 50))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 50))).TerminalIdentifier;
                portMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 50))] = terminalIdentifier;
                // Registers the mapping against the source InstrumentUse, exactly as the other
                // converters do.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(portMapping));
            }
        }
        #endregion
        
        #region TimingChangeDetectionNode Converter
        /// <summary>
        /// Converts the change detection timing node, whose call has terminals on the left, right
        /// and top edges only.
        /// </summary>
        internal class TimingChangeDetectionNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public TimingChangeDetectionNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }
            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                
                // Sets the target to the change-detection .gvi; the creation step is otherwise the
                // same as in the other converters.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Timing (Change Detection).gvi");
                return methodCall;
            }
            
            /// <summary>
            /// Maps eight terminals. Unlike the burst converters, (0, 25) and (0, 35) keep their
            /// own slots here.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                var portMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                
                string terminalIdentifier;
                
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                portMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                portMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // The terminals at (0, 15) and (50, 15) are stored in the slots of (0, 45) and
                // (50, 45). No pair here names (0, 15) or (50, 15) as a slot point, so those slots
                // stay null.
                portMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                portMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                // The left terminals at (0, 25) and (0, 35) map straight across without rotation,
                // because (0, 45) is not looked up on this node.
                portMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                portMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = terminalIdentifier;
                // Only the top edge is used; no bottom-edge points (y = 50) are mapped, so the
                // slots for those points keep null.
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0))).TerminalIdentifier;
                portMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 0))).TerminalIdentifier;
                portMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 0))] = terminalIdentifier;
                // Hands the eight filled slots, with the rest null, to the mapper and registers it
                // for the source node.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(portMapping));
            }
        }
        #endregion
    }
}
