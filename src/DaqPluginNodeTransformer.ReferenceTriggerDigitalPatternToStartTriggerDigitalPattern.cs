/*
 * Converts trigger-configuration instrument nodes into calls to DAQmx trigger .gvi files, with one
 * nested resolution class per trigger kind. CreateMethodCall adds a MocCommonMethodCall node to
 * Context.VirtualInstrument and points its Target at a .gvi by qualified name.
 * ConfigureMethodCallAsync reads the terminals of MethodCall and builds a list of terminal
 * identifiers, with each slot index taken from DAQmxConversionHelpers.GetTerminalIndex of a
 * hotspot. It then registers that list with Context.TerminalMapping for the InstrumentUse being
 * converted. MethodCall must already be set when the mapping is built, because its terminals are
 * read.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Core;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;

namespace NationalInstruments.DAQmx.Conversion
{

    /// <summary>
    /// Transforms DAQmx nodes.
    /// </summary>
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        #region Trigger Conversion

        /// <summary>
        /// Handle conversion for the clusters for start and reference trigger.
        /// </summary>
        internal partial class ReferenceTriggerDigitalPatternNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Builds the persisted-name terminal mapping for the digital-pattern reference trigger
            /// call by filling eight slots. The two y=5 hotspots and the two x=15 hotspots keep
            /// their positions, while the left-column and y=45 slots shift to other hotspots. The
            /// method has no await, so it runs to completion synchronously, and any exception it
            /// raises is captured in the returned Task.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                // Holds one slot per DAQmx terminal position, and every slot starts as null. Slots
                // that are not assigned below remain null when the list is handed to the mapper.
                var terminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                // Each lookup needs a terminal at exactly this hotspot on the method call. If none
                // matches, FirstOrDefault yields null, and reading TerminalIdentifier from it
                // throws a NullReferenceException.
                terminalMapping[ DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;

                // The slot index and the looked-up hotspot differ here. The slot computed from
                // (0,45) receives the identifier of the terminal at (0,15), and the slot for
                // (50,45) receives the one at (50,15).
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;

                // Each of these two slots takes the terminal 10 lower in y. The slot for (0,15)
                // gets the terminal at (0,25), and the slot for (0,25) gets the one at (0,35).
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;

                // Both x=15 hotspots map to the same point on each side of the mapping.
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0))).TerminalIdentifier;
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 50))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 50))).TerminalIdentifier;



                // Wraps the filled list in a PersistedNameTerminalMapper and registers it in the
                // shared Context.TerminalMapping for the pair of the source InstrumentUse and the
                // new method call.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalMapping));
            }
        }

        /// <summary>
        /// Handle conversion for the clusters for start and reference trigger.
        /// </summary>
        internal class ReferenceTriggerNoneNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Passes the conversion context and the node being converted straight to the base
            /// resolution.
            /// </summary>
            public ReferenceTriggerNoneNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode) { }

            /// <summary>
            /// Creates the replacement node inside the virtual instrument held by Context.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The target is resolved by the .gvi file name alone, so this string must match
                // the name of the reference-trigger-none .gvi exactly.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Reference Trigger (None).gvi");
                return methodCall;
            }
            
            /// <summary>
            /// Fills only four slots: the two y=5 hotspots map to themselves, and the slots for
            /// (0,45) and (50,45) take the terminals at (0,15) and (50,15). Every other slot stays
            /// null.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                var terminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;

                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;


                // Registers the four-slot list for this node pair in the same way as the other
                // trigger kinds.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalMapping));
            }
        }

        /// <summary>
        /// Handle start conversion for analog edge.
        /// </summary>
        internal class StartTriggerAnalogEdgeNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Passes the conversion context and the node being converted to the base resolution.
            /// </summary>
            public StartTriggerAnalogEdgeNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode) { }

            /// <summary>
            /// Adds a MocCommonMethodCall to the virtual instrument and targets the analog-edge
            /// start trigger .gvi.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Start Trigger (Analog Edge).gvi");
                return methodCall;
            }

            /// <summary>
            /// Fills seven slots. It uses the same y=5 and y=45 pairs as the reference trigger,
            /// plus three left-column slots that each shift down by 10 in y.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                var terminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;

                // The slots for (0,15), (0,25) and (0,35) take the terminals at (0,25), (0,35) and
                // (0,45) in turn.
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                // This is the last slot in the chain. The terminal at (0,45) fills the slot for
                // (0,35), while the slot for (0,45) itself was filled earlier from (0,15).
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;

                // Registers the seven-slot list for the old node and the analog-edge call.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalMapping));
            }
        }

        /// <summary>
        /// Handle start conversion for analog window.
        /// </summary>
        internal class StartTriggerAnalogWindowNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Forwards the context and the old node to the base resolution.
            /// </summary>
            public StartTriggerAnalogWindowNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode) { }

            /// <summary>
            /// Creates the node for the analog-window start trigger .gvi.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Start Trigger (Analog Window).gvi");
                return methodCall;
            }

            /// <summary>
            /// Uses the same seven shifted slots as analog edge, plus one more for (15,0). Eight
            /// slots are filled in all, and the rest stay null.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                var terminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;
                // The (15,0) hotspot maps to itself. No slot is filled for (15,50) here.
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0))).TerminalIdentifier;

                // Registers the eight-slot list for the old node and the analog-window call.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalMapping));
            }
        }

        /// <summary>
        /// Handle start conversion for digital edge (falling/rising).
        /// </summary>
        internal class StartTriggerDigitalEdgeNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Forwards the context and the old node to the base resolution.
            /// </summary>
            public StartTriggerDigitalEdgeNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode) { }

            /// <summary>
            /// Creates the node for the digital-edge start trigger .gvi.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Start Trigger (Digital Edge).gvi");
                return methodCall;
            }

            /// <summary>
            /// Fills six slots: the two y=5 hotspots map to themselves, the two y=45 slots take the
            /// terminals at y=15, and two left-column slots shift by 10.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                var terminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;

                // The slot for (0,15) gets the terminal at (0,25), and the slot for (0,25) gets
                // the one at (0,35). Unlike analog edge, no slot is filled for (0,35).
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                terminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;

                // Registers the six-slot list for the old node and the digital-edge call.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalMapping));
            }
        }


        /// <summary>
        /// Handle start conversion for digital pattern.
        /// </summary>
        internal partial class StartTriggerDigitalPatternNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Forwards the context and the node being converted to the base resolution.
            /// </summary>
            public StartTriggerDigitalPatternNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode) { }

            /// <summary>
            /// Adds a MocCommonMethodCall to the virtual instrument and targets the digital-pattern
            /// start trigger .gvi by qualified name.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Start Trigger (Digital Pattern).gvi");
                return methodCall;
            }
        }
        #endregion
        
    }
}
