/*
 * Converts five kinds of single-sample DAQmx read nodes into method calls on matching .gvi targets
 * and records how the new call's terminals line up for the terminal mapping. Each nested
 * resolution type follows the same two steps: CreateMethodCall adds a MocCommonMethodCall to the
 * context's virtual instrument and names its target, and ConfigureMethodCallAsync later reads that
 * call's terminals back by hotspot. The identifiers found are written into a list at indexes from
 * DAQmxConversionHelpers.GetTerminalIndex, often under a different point than the one they were
 * found at. The list is then handed to the context's terminal mapping through a
 * PersistedNameTerminalMapper. The three counter pulse types place seven identifiers; the counter
 * U32 and digital Boolean types place six.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Core;
using NationalInstruments.MocCommon;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.VI;
using NationalInstruments.VI.SourceModel;
using NationalInstruments.Conversion.Classic.Heap;

namespace NationalInstruments.DAQmx.Conversion
{
    /// <summary>
    /// A converter transform to transform DAQmx Read, Create, and Destroy nodes
    /// </summary>
    public partial class DaqPluginNodeTransformer: StandardVITransform
    {
        /// <summary>
        /// Resolves a counter pulse frequency read node; its terminal placement is identical to the
        /// pulse ticks and pulse time resolutions below, and only the target name differs.
        /// </summary>
        internal class ReadCounterPulseFreq1Chan1SampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Adds no state of its own; both arguments go straight to the base constructor.
            /// </summary>
            public ReadCounterPulseFreq1Chan1SampNodeConverterMethodCallResolution(
                BasicObjectConversionContext context,
                InstrumentUse oldNode) : base(context, oldNode)
            {

            }

            /// <summary>
            /// Creates the replacement node inside Context.VirtualInstrument, so the call belongs
            /// to the diagram being built; the target is set only as a qualified name built from
            /// the .gvi file name through GVIMethodCallTargetCreator.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var mc = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                mc.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Read (Counter Pulse Freq 1 Chan 1 Samp).gvi");
                return mc;
            }

            public async override Task ConfigureMethodCallAsync()
            {
                // Works on the call already held in MethodCall rather than creating a new one, so
                // the hotspots below are those of the target named in CreateMethodCall.
                var methodCall = MethodCall;
                // Preallocates DAQmxTerminalCount null entries so slots can be assigned by index
                // in any order; an entry that no step below assigns stays null in the list passed
                // to the mapper.
                var terminals = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                
                // Each lookup takes the first terminal of the new call whose Hotspot equals the
                // given point and keeps its TerminalIdentifier; if the call has no terminal at
                // that point, FirstOrDefault returns null and reading TerminalIdentifier throws a
                // NullReferenceException, so every hotspot used here must exist on the target.
                string persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                // The top pair, (0,5) and (50,5), uses the same point for the lookup and for the
                // slot.
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0,5))] = persistedName;
                persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50,5))] = persistedName;

                // From here the lookup and slot points differ: the identifier found at hotspot
                // (0,15) is stored in the slot GetTerminalIndex gives for (0,45), and the one
                // found at (50,15) in the slot for (50,45). Changing either point of a pair
                // changes which slot the identifier lands in.
                persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0,45))] = persistedName;
                persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50,45))] = persistedName;
                
                // (0,35) keeps its own point, while on the right side each identifier moves up one
                // row: the one found at (50,25) goes to the slot for (50,15).
                persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = persistedName;
                persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = persistedName;
                
                // The seventh identifier, found at (50,35), fills the slot for (50,25), which the
                // previous step vacated.
                persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 35))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 25))] = persistedName;
                // Registers the mapping between the original InstrumentUse and the new call only
                // after every slot has been written, since the finished list is given to the
                // PersistedNameTerminalMapper constructor.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse,
                    methodCall,
                    new PersistedNameTerminalMapper(terminals));
            }
        }

        /// <summary>
        /// Resolves a counter pulse ticks read node; it repeats the pulse frequency layout of seven
        /// identifiers with only the target file name changed.
        /// </summary>
        internal class ReadCounterPulseTicks1Chan1SampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public ReadCounterPulseTicks1Chan1SampNodeConverterMethodCallResolution(
                BasicObjectConversionContext context,
                InstrumentUse oldNode) : base(context, oldNode)
            {

            }

            protected override MethodCall CreateMethodCall()
            {
                var mc = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The file name is passed through as written, with "1Chan" lacking the space used
                // in the frequency target's name.
                mc.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Read (Counter Pulse Ticks 1Chan 1Samp).gvi");
                return mc;
            }

            public async override Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                var terminals = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                string persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = persistedName;
                persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = persistedName;

                // As in the frequency resolution, the identifiers at (0,15) and (50,15) are stored
                // under the slots for (0,45) and (50,45).
                persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = persistedName;
                persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = persistedName;

                persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = persistedName;
                // Found at (50,25), stored under (50,15); the next step fills (50,25) from
                // (50,35).
                persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = persistedName;

                persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 35))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 25))] = persistedName;
                // Called once all seven slots are set, with the same mapper type as the other
                // resolutions.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse,
                    methodCall,
                    new PersistedNameTerminalMapper(terminals));
            }
        }
        /// <summary>
        /// Resolves a counter pulse time read node with the same seven-identifier layout as the
        /// frequency and ticks resolutions.
        /// </summary>
        internal class ReadCounterPulseTime1Chan1SampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public ReadCounterPulseTime1Chan1SampNodeConverterMethodCallResolution(
                BasicObjectConversionContext context,
                InstrumentUse oldNode) : base(context, oldNode)
            {

            }

            protected override MethodCall CreateMethodCall()
            {
                var mc = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Only this qualified name separates the node from the ticks resolution.
                mc.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Read (Counter Pulse Time 1Chan 1Samp).gvi");
                return mc;
            }

            public async override Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                var terminals = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                string persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = persistedName;
                persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = persistedName;

                persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // The left identifier found at (0,15) is moved to the slot for (0,45); the right
                // one at (50,15) follows to (50,45).
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = persistedName;
                persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = persistedName;

                persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = persistedName;
                persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = persistedName;

                // The last identifier, found at (50,35), goes to the slot for (50,25).
                persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 35))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 25))] = persistedName;
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse,
                    methodCall,
                    new PersistedNameTerminalMapper(terminals));
            }
        }
        /// <summary>
        /// Resolves a counter U32 read node; it makes only six lookups, omitting the (50,35) one
        /// the pulse resolutions make, so the slot for (50,25) stays null in its list.
        /// </summary>
        internal class ReadCounterU321Chan1SampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public ReadCounterU321Chan1SampNodeConverterMethodCallResolution(
                BasicObjectConversionContext context,
                InstrumentUse oldNode) : base(context, oldNode)
            {

            }

            protected override MethodCall CreateMethodCall()
            {
                var mc = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Names the U32 single-sample target that supplies the hotspots used below.
                mc.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Read (Counter U32 1Chan 1Samp).gvi");
                return mc;
            }

            public async override Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                var terminals = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                string persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = persistedName;
                persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = persistedName;

                persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // Same row change as the pulse resolutions: (0,15) is placed under (0,45) and
                // (50,15) under (50,45).
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = persistedName;
                persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = persistedName;

                persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = persistedName;
                // The identifier found at (50,25) moves to the slot for (50,15), and nothing
                // follows to fill (50,25).
                persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = persistedName;

                // Registers the mapping with six filled slots; every other entry of the list is
                // still null.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse,
                    methodCall,
                    new PersistedNameTerminalMapper(terminals));
            }
        }
        /// <summary>
        /// Resolves a digital 1D Boolean read node with the same six-identifier layout as the U32
        /// resolution.
        /// </summary>
        internal class ReadDigital1DBool1Chan1SampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public ReadDigital1DBool1Chan1SampNodeConverterMethodCallResolution(
                BasicObjectConversionContext context,
                InstrumentUse oldNode) : base(context, oldNode)
            {

            }

            protected override MethodCall CreateMethodCall()
            {
                var mc = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Names the digital Boolean target whose terminals the next method reads by
                // hotspot.
                mc.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Read (Digital 1D Bool 1Chan 1Samp).gvi");
                return mc;
            }

            public async override Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                var terminals = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                string persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = persistedName;
                persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = persistedName;

                persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // The identifier at hotspot (0,15) is stored in the slot for (0,45), and the one
                // at (50,15) in the slot for (50,45).
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = persistedName;
                persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = persistedName;

                persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = persistedName;
                // Found at (50,25) and placed under (50,15), leaving the slot for (50,25) null as
                // in the U32 resolution.
                persistedName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = persistedName;

                // Hands the six-identifier list to the mapper for the original node and the new
                // call.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse,
                    methodCall,
                    new PersistedNameTerminalMapper(terminals));
            }
        }
    }
}
