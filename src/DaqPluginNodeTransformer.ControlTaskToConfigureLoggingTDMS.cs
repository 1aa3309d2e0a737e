/*
 * Converts old DAQmx instrument nodes into method calls on DAQmx .gvi targets, one nested
 * resolution class per operation. Each class that overrides CreateMethodCall builds a
 * MocCommonMethodCall inside Context.VirtualInstrument and sets its Target to a qualified .gvi
 * name. ConfigureMethodCallAsync then reads MethodCall from the base class and builds a list with
 * one slot per old terminal index. It fills each chosen slot with the identifier of the new
 * terminal found by hotspot, then passes the list to Context.TerminalMapping together with the old
 * InstrumentUse. Old and new hotspots do not always match, so the coordinate pairs in each table
 * define the rewiring.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using NationalInstruments.Core;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.Conversion;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using Task = System.Threading.Tasks.Task;

namespace NationalInstruments.DAQmx.Conversion
{
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        /// <summary>
        /// Resolves an old Control Task node to a call of DAQmx Control Task.gvi, using a five-slot
        /// terminal table.
        /// </summary>
        internal class ControlTaskNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Only forwards the context and the old node to the base class; this class keeps no
            /// state of its own.
            /// </summary>
            public ControlTaskNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) :
                base(context, oldNode)
            {
            }

            protected override MethodCall CreateMethodCall()
            {
                // The node is created through Context.VirtualInstrument so that it is part of the
                // VI being built, and the caller receives it unconfigured apart from its Target.
                var node = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                node.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Control Task.gvi");
                return node;
            }

#pragma warning disable 1998
            public async override Task ConfigureMethodCallAsync()
#pragma warning restore 1998
            {
                var methodCall = MethodCall;
                // The list is pre-filled with DAQmxTerminalCount null entries because the List
                // indexer cannot grow a list: an index from GetTerminalIndex outside that range
                // throws ArgumentOutOfRangeException. Slots that are not assigned below stay null.
                var terminalIndexToWireableIdMap = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                // Slot index comes from the old hotspot and the value from the new node's terminal
                // at the given hotspot; the two top terminals, (0,5) and (50,5), keep the same
                // coordinates on both sides.
                terminalIndexToWireableIdMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminalIndexToWireableIdMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                // Layouts differ here: the old terminal at (0,45) is wired to the new terminal at
                // (0,15), and (50,45) to (50,15). If the new node has no terminal at a given
                // hotspot, FirstOrDefault yields null and reading TerminalIdentifier throws
                // NullReferenceException.
                terminalIndexToWireableIdMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                terminalIndexToWireableIdMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                // The old left terminal at (0,15) moves down to the new hotspot (0,25).
                terminalIndexToWireableIdMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;

                // Hands the finished table to the terminal mapping, keyed by the old
                // InstrumentUse, so wires on the old node can be resolved to the listed new
                // terminal identifiers.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalIndexToWireableIdMap));
            }
        }

        /// <summary>
        /// Resolves an old Control Watchdog Task node to DAQmx Control Watchdog Task.gvi; apart
        /// from the Target, its terminal table matches the Control Task one.
        /// </summary>
        internal class ControlWatchdogTaskNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Forwards the context and the old node to the base class without further work.
            /// </summary>
            public ControlWatchdogTaskNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) :
                base(context, oldNode)
            {
            }

            protected override MethodCall CreateMethodCall()
            {
                var node = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                node.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Control Watchdog Task.gvi");
                return node;
            }

#pragma warning disable 1998
            public async override Task ConfigureMethodCallAsync()
#pragma warning restore 1998
            {
                var methodCall = MethodCall;
                var terminalIndexToWireableIdMap = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                // Same five hotspot pairs as the Control Task table: (0,5) and (50,5) stay put,
                // (0,45)→(0,15), (50,45)→(50,15), and (0,15)→(0,25).
                terminalIndexToWireableIdMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminalIndexToWireableIdMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                terminalIndexToWireableIdMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                terminalIndexToWireableIdMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                terminalIndexToWireableIdMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;

                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalIndexToWireableIdMap));
            }
        }

        internal partial class StopTaskNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Forwards the context and the old node to the base class; nothing else is set up
            /// here.
            /// </summary>
            public StopTaskNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) :
                base(context, oldNode)
            {
            }
        }

        /// <summary>
        /// Resolves an old Start Task node to DAQmx Start Task.gvi, using a four-slot terminal
        /// table.
        /// </summary>
        internal class StartTaskNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Forwards the context and the old node to the base class.
            /// </summary>
            public StartTaskNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) :
                base(context, oldNode)
            {
            }

            protected override MethodCall CreateMethodCall()
            {
                var node = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                node.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Start Task.gvi");
                return node;
            }

#pragma warning disable 1998
            public async override Task ConfigureMethodCallAsync()
#pragma warning restore 1998
            {
                var methodCall = MethodCall;
                var terminalIndexToWireableIdMap = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                // Only four slots are filled for this node, so the slot for the old hotspot (0,15)
                // stays null, unlike in the Control Task table.
                terminalIndexToWireableIdMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminalIndexToWireableIdMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                // Bottom terminals move up: (0,45)→(0,15) and (50,45)→(50,15).
                terminalIndexToWireableIdMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                terminalIndexToWireableIdMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;

                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalIndexToWireableIdMap));
            }
        }

        /// <summary>
        /// Resolves an old Start New File node to DAQmx Start New File.gvi, with the same five
        /// hotspot pairs as Control Task.
        /// </summary>
        internal class StartNewFileNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Forwards the context and the old node to the base class.
            /// </summary>
            public StartNewFileNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) :
                base(context, oldNode)
            {
            }

            protected override MethodCall CreateMethodCall()
            {
                var node = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                node.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Start New File.gvi");
                return node;
            }

#pragma warning disable 1998
            public async override Task ConfigureMethodCallAsync()
#pragma warning restore 1998
            {
                var methodCall = MethodCall;
                var terminalIndexToWireableIdMap = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                terminalIndexToWireableIdMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminalIndexToWireableIdMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                terminalIndexToWireableIdMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                terminalIndexToWireableIdMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                // The old left terminal at (0,15) maps to the new hotspot (0,25), as in Control
                // Task.
                terminalIndexToWireableIdMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;

                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalIndexToWireableIdMap));
            }
        }

        /// <summary>
        /// Resolves an old Is Task Done node to DAQmx Is Task Done.gvi. Four slots match the Start
        /// Task table, and a fifth slot is added on the right side.
        /// </summary>
        internal class IsTaskDoneNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Forwards the context and the old node to the base class.
            /// </summary>
            public IsTaskDoneNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) :
                base(context, oldNode)
            {
            }

            protected override MethodCall CreateMethodCall()
            {
                var node = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                node.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Is Task Done.gvi");
                return node;
            }

#pragma warning disable 1998
            public async override Task ConfigureMethodCallAsync()
#pragma warning restore 1998
            {
                var methodCall = MethodCall;
                var terminalIndexToWireableIdMap = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                terminalIndexToWireableIdMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminalIndexToWireableIdMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                terminalIndexToWireableIdMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                terminalIndexToWireableIdMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                // The fifth slot uses the right-side hotspot (50,25) on both sides, so this
                // terminal keeps its position, unlike the left-side (0,15)→(0,25) shift in the
                // other tables.
                terminalIndexToWireableIdMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 25))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;

                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalIndexToWireableIdMap));
            }
        }

        internal partial class ConfigureLoggingTDMSNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public async override Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                var terminalIndexToWireableIdMap = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                // The first four pairs match the Control Task table: (0,5) and (50,5) unchanged,
                // (0,45)→(0,15), (50,45)→(50,15).
                terminalIndexToWireableIdMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminalIndexToWireableIdMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                terminalIndexToWireableIdMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                terminalIndexToWireableIdMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                // The remaining left terminals each shift down by 10: old (0,15)→(0,25),
                // (0,25)→(0,35), (0,35)→(0,45). For example, a wire on the old (0,25) terminal
                // lands on the new terminal at (0,35).
                terminalIndexToWireableIdMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                terminalIndexToWireableIdMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                terminalIndexToWireableIdMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;
                // The top-edge terminal at (15,0) keeps its coordinates on both sides.
                terminalIndexToWireableIdMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0))).TerminalIdentifier;

                // Registers the eight-slot table for the old InstrumentUse, using the same
                // PersistedNameTerminalMapper as the other resolutions.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalIndexToWireableIdMap));
            }
        }
    }
}
