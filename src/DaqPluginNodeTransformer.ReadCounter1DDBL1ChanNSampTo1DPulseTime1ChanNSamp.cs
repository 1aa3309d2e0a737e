/*
 * Defines resolution classes that each replace an old InstrumentUse node with a new method-call
 * node and then rebuild that node's terminal connections. Where a class defines CreateMethodCall,
 * it adds a MocCommonMethodCall through Context.VirtualInstrument and sets its target from a .gvi
 * file name. ConfigureMethodCallAsync then fills a list of terminal identifiers. Each slot's
 * position comes from a point passed to GetTerminalIndex, and each identifier comes from the new
 * node's terminal at a hotspot point. The filled list goes, wrapped in a
 * PersistedNameTerminalMapper, to Context.TerminalMapping. The classes share no state with each
 * other and read Context, InstrumentUse and MethodCall from their base class.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.Core;
using NationalInstruments.Conversion;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.MocCommon;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;

namespace NationalInstruments.DAQmx.Conversion
{
    // This converter transformer will get run when loading a converter db file to LV2017. Nodes converted to DAQmx will regain their terminals.
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        internal partial class ReadCounter1DDBL1ChanNSampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Fills seven slots, one per lookup block, and then registers the mapping. The method
            /// contains no await, so its work runs synchronously and the task it returns is already
            /// complete.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                // Reads the MethodCall property once, so every lookup lambda below searches the
                // terminals of the same node.
                var methodCall = MethodCall;
                // Builds a list of DAQmxTerminalCount entries, all null, because a List built from
                // an array has Count equal to the array length and so accepts indexed writes in
                // any order. Slots that no block assigns stay null. An index from GetTerminalIndex
                // at or beyond DAQmxTerminalCount would throw ArgumentOutOfRangeException.
                var ordinalTerminalIds = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                    // input, top (LV2017+)
                    var ordinalTerminalIndex0 = DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5));
                    // FirstOrDefault returns null when no terminal has hotspot (0, 5), and reading
                    // TerminalIdentifier on null throws NullReferenceException. The new node must
                    // therefore expose a terminal at each hotspot looked up here.
                    var ordinalTerminalIdentifier0 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                    // If two blocks resolve to the same index, the later assignment overwrites the
                    // earlier one.
                    ordinalTerminalIds[ordinalTerminalIndex0] = ordinalTerminalIdentifier0;

                    // input, second from top (LV2017+)
                    var ordinalTerminalIndex1 = DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5));
                    var ordinalTerminalIdentifier1 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                    ordinalTerminalIds[ordinalTerminalIndex1] = ordinalTerminalIdentifier1;

                    // operation (output), top (LV2017+)
                    var ordinalTerminalIndex2 = DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45));
                    // Each block uses two separate points. The point given to GetTerminalIndex,
                    // here (0, 45), picks the slot, and the point compared with Hotspot, here (0,
                    // 15), picks the terminal, so changing one does not change the other.
                    var ordinalTerminalIdentifier2 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                    ordinalTerminalIds[ordinalTerminalIndex2] = ordinalTerminalIdentifier2;

                    // operation (output), second from top (LV2017+)
                    var ordinalTerminalIndex3 = DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45));
                    // The slot comes from (50, 45) while the terminal is found at hotspot (50,
                    // 15).
                    var ordinalTerminalIdentifier3 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                    ordinalTerminalIds[ordinalTerminalIndex3] = ordinalTerminalIdentifier3;

                    // error in/out, top (LV2017+)
                    var ordinalTerminalIndex4 = DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25));
                    var ordinalTerminalIdentifier4 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                    ordinalTerminalIds[ordinalTerminalIndex4] = ordinalTerminalIdentifier4;

                    // error in/out, bottom (LV2017+)
                    var ordinalTerminalIndex5 = DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35));
                    var ordinalTerminalIdentifier5 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                    ordinalTerminalIds[ordinalTerminalIndex5] = ordinalTerminalIdentifier5;

                    // copy of operation (input), top (LV2017+)
                    var ordinalTerminalIndex6 = DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15));
                    // The slot comes from (50, 15) and the terminal from hotspot (50, 25).
                    var ordinalTerminalIdentifier6 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                    ordinalTerminalIds[ordinalTerminalIndex6] = ordinalTerminalIdentifier6;

                // The list is handed over in slot order, and the mapping links the old
                // InstrumentUse node to the new method call. A lookup that throws above ends the
                // method before this line, so no mapping is registered for the node in that case.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(ordinalTerminalIds));   // LV2017+ to LVCurrent
            }
        }

            // Read Counter 1D DBL NChan 1Samp
        internal class ReadCounter1DDBLNChan1SampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Adds no state of its own; the context and the old node go straight to the base
            /// constructor.
            /// </summary>
            public ReadCounter1DDBLNChan1SampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            protected override MethodCall CreateMethodCall()
            {
                // Creates the node through Context.VirtualInstrument and returns it without
                // storing it here.
                var newNode = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Across the classes shown, this .gvi name string is the only difference between
                // their CreateMethodCall bodies.
                newNode.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Read (Counter 1D DBL NChan 1Samp).gvi");
                return newNode;
            }

            /// <summary>
            /// Has the same layout as the first configuration except that no block handles the top
            /// error terminal at (0, 25). Only six slots are filled, and the slot for (0, 25) keeps
            /// its null default.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                // A fresh list is built on each call, so no slot values carry over from an earlier
                // run.
                var ordinalTerminalIds = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                    // input, top (LV2017+)
                    var ordinalTerminalIndex0 = DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5));
                    // For example, the slot that GetTerminalIndex gives for (0, 5) receives the
                    // identifier of the first terminal whose hotspot equals (0, 5); later matches
                    // are ignored.
                    var ordinalTerminalIdentifier0 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                    ordinalTerminalIds[ordinalTerminalIndex0] = ordinalTerminalIdentifier0;

                    // input, second from top (LV2017+)
                    var ordinalTerminalIndex1 = DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5));
                    var ordinalTerminalIdentifier1 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                    ordinalTerminalIds[ordinalTerminalIndex1] = ordinalTerminalIdentifier1;

                    // operation (output), top (LV2017+)
                    var ordinalTerminalIndex2 = DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45));
                    // The slot comes from (0, 45) while the terminal is found at hotspot (0, 15).
                    var ordinalTerminalIdentifier2 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                    ordinalTerminalIds[ordinalTerminalIndex2] = ordinalTerminalIdentifier2;

                    // operation (output), second from top (LV2017+)
                    var ordinalTerminalIndex3 = DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45));
                    // The slot comes from (50, 45) while the terminal is found at hotspot (50,
                    // 15).
                    var ordinalTerminalIdentifier3 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                    ordinalTerminalIds[ordinalTerminalIndex3] = ordinalTerminalIdentifier3;

                    // error in/out, bottom (LV2017+)
                    var ordinalTerminalIndex5 = DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35));
                    // Because nothing here looks up (0, 25), this node does not need a terminal at
                    // that hotspot for the method to finish.
                    var ordinalTerminalIdentifier5 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                    ordinalTerminalIds[ordinalTerminalIndex5] = ordinalTerminalIdentifier5;

                    // copy of operation (input), top (LV2017+)
                    var ordinalTerminalIndex6 = DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15));
                    // The slot comes from (50, 15) and the terminal from hotspot (50, 25), the
                    // same pairing the first configuration uses.
                    var ordinalTerminalIdentifier6 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                    ordinalTerminalIds[ordinalTerminalIndex6] = ordinalTerminalIdentifier6;

                // The mapper receives a list in which the (0, 25) slot is null alongside any other
                // slots that no block fills.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(ordinalTerminalIds));   // LV2017+ to LVCurrent
            }

        }

            // Read Counter 1D Pulse Freq 1 Chan NSamp
        internal class ReadCounter1DPulseFreq1ChanNSampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Passes its arguments to the base constructor and keeps nothing itself.
            /// </summary>
            public ReadCounter1DPulseFreq1ChanNSampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Builds the replacement node the same way as the previous class, differing only in
            /// the target name.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var newNode = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The qualified name is built from this file-name string, which selects the node's
                // callee.
                newNode.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Read (Counter 1D Pulse Freq 1 Chan NSamp).gvi");
                return newNode;
            }

            /// <summary>
            /// Uses the same seven-block table as the first configuration, with both error
            /// terminals at (0, 25) and (0, 35).
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                var ordinalTerminalIds = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                    // input, top (LV2017+)
                    var ordinalTerminalIndex0 = DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5));
                    // Any hotspot missing from the new node makes this and the following lookups
                    // throw NullReferenceException before the mapping is registered.
                    var ordinalTerminalIdentifier0 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                    ordinalTerminalIds[ordinalTerminalIndex0] = ordinalTerminalIdentifier0;

                    // input, second from top (LV2017+)
                    var ordinalTerminalIndex1 = DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5));
                    var ordinalTerminalIdentifier1 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                    ordinalTerminalIds[ordinalTerminalIndex1] = ordinalTerminalIdentifier1;

                    // operation (output), top (LV2017+)
                    var ordinalTerminalIndex2 = DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45));
                    // The slot comes from (0, 45) while the terminal is found at hotspot (0, 15).
                    var ordinalTerminalIdentifier2 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                    ordinalTerminalIds[ordinalTerminalIndex2] = ordinalTerminalIdentifier2;

                    // operation (output), second from top (LV2017+)
                    var ordinalTerminalIndex3 = DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45));
                    // The slot comes from (50, 45) while the terminal is found at hotspot (50,
                    // 15).
                    var ordinalTerminalIdentifier3 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                    ordinalTerminalIds[ordinalTerminalIndex3] = ordinalTerminalIdentifier3;

                    // error in/out, top (LV2017+)
                    var ordinalTerminalIndex4 = DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25));
                    var ordinalTerminalIdentifier4 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                    ordinalTerminalIds[ordinalTerminalIndex4] = ordinalTerminalIdentifier4;

                    // error in/out, bottom (LV2017+)
                    var ordinalTerminalIndex5 = DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35));
                    var ordinalTerminalIdentifier5 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                    ordinalTerminalIds[ordinalTerminalIndex5] = ordinalTerminalIdentifier5;

                    // copy of operation (input), top (LV2017+)
                    var ordinalTerminalIndex6 = DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15));
                    // The slot comes from (50, 15) and the terminal from hotspot (50, 25).
                    var ordinalTerminalIdentifier6 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                    ordinalTerminalIds[ordinalTerminalIndex6] = ordinalTerminalIdentifier6;

                // Registers the mapping from the old InstrumentUse node to this new call, using
                // the list with all seven looked-up slots filled.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(ordinalTerminalIds));   // LV2017+ to LVCurrent
            }

        }

            // Read Counter 1D Pulse Ticks 1Chan NSamp
        internal class ReadCounter1DPulseTicks1ChanNSampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Passes its arguments to the base constructor and holds no fields of its own.
            /// </summary>
            public ReadCounter1DPulseTicks1ChanNSampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the replacement node in Context.VirtualInstrument and returns it.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var newNode = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Sets the target from this file-name string; otherwise this body matches the
                // other CreateMethodCall bodies.
                newNode.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Read (Counter 1D Pulse Ticks 1Chan NSamp).gvi");
                return newNode;
            }

            /// <summary>
            /// Fills the same seven slots as the other seven-block configurations, so the points in
            /// each block here must match those of the new node for the lookups to succeed.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                var ordinalTerminalIds = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                    // input, top (LV2017+)
                    var ordinalTerminalIndex0 = DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5));
                    // The identifier taken here is whatever TerminalIdentifier the first terminal
                    // at hotspot (0, 5) holds; no check is made on its value before it is stored.
                    var ordinalTerminalIdentifier0 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                    ordinalTerminalIds[ordinalTerminalIndex0] = ordinalTerminalIdentifier0;

                    // input, second from top (LV2017+)
                    var ordinalTerminalIndex1 = DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5));
                    var ordinalTerminalIdentifier1 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                    ordinalTerminalIds[ordinalTerminalIndex1] = ordinalTerminalIdentifier1;

                    // operation (output), top (LV2017+)
                    var ordinalTerminalIndex2 = DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45));
                    // The slot comes from (0, 45) while the terminal is found at hotspot (0, 15).
                    var ordinalTerminalIdentifier2 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                    ordinalTerminalIds[ordinalTerminalIndex2] = ordinalTerminalIdentifier2;

                    // operation (output), second from top (LV2017+)
                    var ordinalTerminalIndex3 = DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45));
                    // The slot comes from (50, 45) while the terminal is found at hotspot (50,
                    // 15).
                    var ordinalTerminalIdentifier3 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                    ordinalTerminalIds[ordinalTerminalIndex3] = ordinalTerminalIdentifier3;

                    // error in/out, top (LV2017+)
                    var ordinalTerminalIndex4 = DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25));
                    var ordinalTerminalIdentifier4 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                    ordinalTerminalIds[ordinalTerminalIndex4] = ordinalTerminalIdentifier4;

                    // error in/out, bottom (LV2017+)
                    var ordinalTerminalIndex5 = DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35));
                    var ordinalTerminalIdentifier5 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                    ordinalTerminalIds[ordinalTerminalIndex5] = ordinalTerminalIdentifier5;

                    // copy of operation (input), top (LV2017+)
                    var ordinalTerminalIndex6 = DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15));
                    // The slot comes from (50, 15) and the terminal from hotspot (50, 25).
                    var ordinalTerminalIdentifier6 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                    ordinalTerminalIds[ordinalTerminalIndex6] = ordinalTerminalIdentifier6;

                // Hands the filled list to the mapper and registers the mapping for this node
                // pair.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(ordinalTerminalIds));   // LV2017+ to LVCurrent
            }

        }

            // Read Counter 1D Pulse Time 1Chan NSamp
        internal class ReadCounter1DPulseTime1ChanNSampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Passes its arguments to the base constructor unchanged.
            /// </summary>
            public ReadCounter1DPulseTime1ChanNSampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the node and sets its target, following the same steps as the other classes.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var newNode = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // This file-name string is the only part of node creation that differs between the
                // classes shown.
                newNode.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Read (Counter 1D Pulse Time 1Chan NSamp).gvi");
                return newNode;
            }

            /// <summary>
            /// Fills seven slots, with the slot points and hotspot points paired the same way as in
            /// the other seven-block configurations.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                var ordinalTerminalIds = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                    // input, top (LV2017+)
                    var ordinalTerminalIndex0 = DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5));
                    // A missing terminal at hotspot (0, 5) throws here, before any slot is
                    // written.
                    var ordinalTerminalIdentifier0 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                    ordinalTerminalIds[ordinalTerminalIndex0] = ordinalTerminalIdentifier0;

                    // input, second from top (LV2017+)
                    var ordinalTerminalIndex1 = DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5));
                    var ordinalTerminalIdentifier1 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                    ordinalTerminalIds[ordinalTerminalIndex1] = ordinalTerminalIdentifier1;

                    // operation (output), top (LV2017+)
                    var ordinalTerminalIndex2 = DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45));
                    // The slot comes from (0, 45) while the terminal is found at hotspot (0, 15).
                    var ordinalTerminalIdentifier2 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                    ordinalTerminalIds[ordinalTerminalIndex2] = ordinalTerminalIdentifier2;

                    // operation (output), second from top (LV2017+)
                    var ordinalTerminalIndex3 = DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45));
                    // The slot comes from (50, 45) while the terminal is found at hotspot (50,
                    // 15).
                    var ordinalTerminalIdentifier3 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                    ordinalTerminalIds[ordinalTerminalIndex3] = ordinalTerminalIdentifier3;

                    // error in/out, top (LV2017+)
                    var ordinalTerminalIndex4 = DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25));
                    var ordinalTerminalIdentifier4 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                    ordinalTerminalIds[ordinalTerminalIndex4] = ordinalTerminalIdentifier4;

                    // error in/out, bottom (LV2017+)
                    var ordinalTerminalIndex5 = DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35));
                    var ordinalTerminalIdentifier5 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                    ordinalTerminalIds[ordinalTerminalIndex5] = ordinalTerminalIdentifier5;

                    // copy of operation (input), top (LV2017+)
                    var ordinalTerminalIndex6 = DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15));
                    // The slot comes from (50, 15) and the terminal from hotspot (50, 25).
                    var ordinalTerminalIdentifier6 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                    ordinalTerminalIds[ordinalTerminalIndex6] = ordinalTerminalIdentifier6;

                // Runs only after all seven lookups succeed, so the mapper always receives a list
                // whose seven looked-up slots are filled.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(ordinalTerminalIds));   // LV2017+ to LVCurrent
            }
        }
    }
}
