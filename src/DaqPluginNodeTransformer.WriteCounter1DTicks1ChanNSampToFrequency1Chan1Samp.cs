/*
 * Converts DAQmx counter-write nodes into method calls on the new diagram, with one nested
 * resolution class per node variant. Where a CreateMethodCall is shown, it adds a
 * MocCommonMethodCall to the context's virtual instrument and sets its Target to a named .gvi
 * file. Each ConfigureMethodCallAsync finds terminals on the method call by connector hotspot. It
 * writes each terminal's identifier into a fixed-size list, at the slot
 * DAQmxConversionHelpers.GetTerminalIndex returns for a hotspot, and registers that list as the
 * terminal mapping for the InstrumentUse being converted. The four mapping bodies repeat the same
 * eight hotspot-to-slot pairs, so a connector layout change has to be made in each of them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.Conversion; 
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;
using Terminal = NationalInstruments.SourceModel.Terminal;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Core;
using ClassicHeap = NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Composition;
using System.ComponentModel.Composition.Hosting;
using ClassicTypes = NationalInstruments.Conversion.Classic.Types;

namespace NationalInstruments.DAQmx.Conversion
{
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        #region WriteCounter1DTicks1ChanNSamp
        internal partial class WriteCounter1DTicks1ChanNSampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Fills a slot list from the terminals of the method call held in MethodCall, then
            /// registers it with the context's TerminalMapping.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                #region Manual terminal mapping
                MethodCall methodCall = this.MethodCall;
                // Starts with DAQmxTerminalCount null entries, so the indexes assigned below
                // replace nulls in place. Slots that no line below fills stay null, and an index
                // outside the list would throw ArgumentOutOfRangeException.
                List<string> persistedNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // Takes the first terminal whose Hotspot equals (0, 5). If none matches,
                // FirstOrDefault yields null and the next line throws NullReferenceException, so
                // the target .gvi must have a terminal at every hotspot looked up here.
                Terminal terminal = ((Wireable)(methodCall)).Terminals.Where((t) => { return (t).Hotspot.Equals(new SMPoint(0, 5)); }).FirstOrDefault();
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminal.TerminalIdentifier;
                terminal = ((Wireable)(methodCall)).Terminals.Where((t) => { return (t).Hotspot.Equals(new SMPoint(50, 5)); }).FirstOrDefault();
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminal.TerminalIdentifier;
                // The lookup point and the slot point differ in this pair and the next. The
                // terminal found at (0, 15) is stored in the slot GetTerminalIndex gives for (0,
                // 45), and (50, 15) goes to the slot for (50, 45). Changing either side of a pair
                // changes where that identifier lands.
                terminal = ((Wireable)(methodCall)).Terminals.Where((t) => { return (t).Hotspot.Equals(new SMPoint(0, 15)); }).FirstOrDefault();
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminal.TerminalIdentifier;
                terminal = ((Wireable)(methodCall)).Terminals.Where((t) => { return (t).Hotspot.Equals(new SMPoint(50, 15)); }).FirstOrDefault();
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminal.TerminalIdentifier;
                terminal = ((Wireable)(methodCall)).Terminals.Where((t) => { return (t).Hotspot.Equals(new SMPoint(0, 25)); }).FirstOrDefault();
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminal.TerminalIdentifier;
                // The lookup at (0, 45) fills the slot for (0, 35), while the lookup at (0, 15)
                // above filled the slot for (0, 45).
                terminal = ((Wireable)(methodCall)).Terminals.Where((t) => { return (t).Hotspot.Equals(new SMPoint(0, 45)); }).FirstOrDefault();
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = terminal.TerminalIdentifier;
                // (15, 0) and (50, 35) use the same point for lookup and slot, as (0, 5), (50, 5)
                // and (0, 25) do.
                terminal = ((Wireable)(methodCall)).Terminals.Where((t) => { return (t).Hotspot.Equals(new SMPoint(15, 0)); }).FirstOrDefault();
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] = terminal.TerminalIdentifier;
                terminal = ((Wireable)(methodCall)).Terminals.Where((t) => { return (t).Hotspot.Equals(new SMPoint(50, 35)); }).FirstOrDefault();
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 35))] = terminal.TerminalIdentifier;
                // Passes the filled list, wrapped in a PersistedNameTerminalMapper, to link
                // this.InstrumentUse with the method call. Nothing after this call reads or
                // changes persistedNames.
                this.Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedNames));
                #endregion
            }
        }
        #endregion

        #region WriteCounter1DTime1ChanNSamp
        /// <summary>
        /// Resolves the Counter 1D Time 1Chan NSamp write variant. It creates a method call
        /// targeting that variant's .gvi and maps terminals with the same hotspot pairs as the
        /// other variants here.
        /// </summary>
        internal class WriteCounter1DTime1ChanNSampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Hands the conversion context and the InstrumentUse being converted to the base
            /// class, with no further setup.
            /// </summary>
            public WriteCounter1DTime1ChanNSampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Builds the replacement node: a MocCommonMethodCall created by the virtual instrument
            /// in Context, with Target set from a .gvi file name.
            /// </summary>
            protected override NationalInstruments.SourceModel.MethodCall CreateMethodCall()
            {
                MocCommonMethodCall newMethodCall = this.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The file name decides which .gvi the call targets. That file's terminals must
                // sit at the hotspots ConfigureMethodCallAsync looks up, or the lookups there come
                // back null.
                newMethodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Write (Counter 1D Time 1Chan NSamp).gvi");


                // Returned with only Target set; terminal mapping is done separately in
                // ConfigureMethodCallAsync.
                return newMethodCall;
            }

            /// <summary>
            /// Uses the same eight lookups as the Ticks 1Chan NSamp variant, including the three
            /// whose slot point differs from the lookup point.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                #region Manual terminal mapping
                MethodCall methodCall = this.MethodCall;
                // One entry per DAQmx terminal slot, all null until assigned below.
                List<string> persistedNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                Terminal terminal = ((Wireable)(methodCall)).Terminals.Where((t) => { return (t).Hotspot.Equals(new SMPoint(0, 5)); }).FirstOrDefault();
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminal.TerminalIdentifier;
                terminal = ((Wireable)(methodCall)).Terminals.Where((t) => { return (t).Hotspot.Equals(new SMPoint(50, 5)); }).FirstOrDefault();
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminal.TerminalIdentifier;
                // Example: a terminal with Hotspot (0, 15) ends up at
                // persistedNames[GetTerminalIndex((0, 45))], not at the index for (0, 15).
                terminal = ((Wireable)(methodCall)).Terminals.Where((t) => { return (t).Hotspot.Equals(new SMPoint(0, 15)); }).FirstOrDefault();
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminal.TerminalIdentifier;
                terminal = ((Wireable)(methodCall)).Terminals.Where((t) => { return (t).Hotspot.Equals(new SMPoint(50, 15)); }).FirstOrDefault();
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminal.TerminalIdentifier;
                terminal = ((Wireable)(methodCall)).Terminals.Where((t) => { return (t).Hotspot.Equals(new SMPoint(0, 25)); }).FirstOrDefault();
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminal.TerminalIdentifier;
                // Stores the (0, 45) terminal in the (0, 35) slot, as the other variants do.
                terminal = ((Wireable)(methodCall)).Terminals.Where((t) => { return (t).Hotspot.Equals(new SMPoint(0, 45)); }).FirstOrDefault();
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = terminal.TerminalIdentifier;
                terminal = ((Wireable)(methodCall)).Terminals.Where((t) => { return (t).Hotspot.Equals(new SMPoint(15, 0)); }).FirstOrDefault();
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] = terminal.TerminalIdentifier;
                terminal = ((Wireable)(methodCall)).Terminals.Where((t) => { return (t).Hotspot.Equals(new SMPoint(50, 35)); }).FirstOrDefault();
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 35))] = terminal.TerminalIdentifier;
                // Registers this variant's list for its InstrumentUse; each conversion builds its
                // own list.
                this.Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedNames));
                #endregion
            }
        }
        #endregion

        #region WriteCounter1DTimeNChan1Samp
        /// <summary>
        /// Resolves the Counter 1D Time NChan 1Samp write variant. It creates a method call for its
        /// .gvi and maps its terminals by the shared hotspot pairs.
        /// </summary>
        internal class WriteCounter1DTimeNChan1SampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Only forwards the context and node to DAQmxMethodCallResolution.
            /// </summary>
            public WriteCounter1DTimeNChan1SampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates a MocCommonMethodCall in the context's virtual instrument and targets the
            /// NChan 1Samp time .gvi.
            /// </summary>
            protected override NationalInstruments.SourceModel.MethodCall CreateMethodCall()
            {
                MocCommonMethodCall newMethodCall = this.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // This .gvi must expose terminals at all eight hotspots used below, because each
                // lookup result is dereferenced without a null check.
                newMethodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Write (Counter 1D Time NChan 1Samp).gvi");


                return newMethodCall;
            }

            /// <summary>
            /// Builds the mapping with the same eight pairs as the 1Chan variants, so a terminal
            /// moved in one .gvi needs its own change here.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                #region Manual terminal mapping
                MethodCall methodCall = this.MethodCall;
                // Sized by DAQmxTerminalCount so every slot index GetTerminalIndex returns can be
                // written directly.
                List<string> persistedNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                Terminal terminal = ((Wireable)(methodCall)).Terminals.Where((t) => { return (t).Hotspot.Equals(new SMPoint(0, 5)); }).FirstOrDefault();
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminal.TerminalIdentifier;
                terminal = ((Wireable)(methodCall)).Terminals.Where((t) => { return (t).Hotspot.Equals(new SMPoint(50, 5)); }).FirstOrDefault();
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminal.TerminalIdentifier;
                terminal = ((Wireable)(methodCall)).Terminals.Where((t) => { return (t).Hotspot.Equals(new SMPoint(0, 15)); }).FirstOrDefault();
                // The (0, 15) terminal fills the (0, 45) slot, and the next lookup moves (50, 15)
                // to the (50, 45) slot.
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminal.TerminalIdentifier;
                terminal = ((Wireable)(methodCall)).Terminals.Where((t) => { return (t).Hotspot.Equals(new SMPoint(50, 15)); }).FirstOrDefault();
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminal.TerminalIdentifier;
                terminal = ((Wireable)(methodCall)).Terminals.Where((t) => { return (t).Hotspot.Equals(new SMPoint(0, 25)); }).FirstOrDefault();
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminal.TerminalIdentifier;
                terminal = ((Wireable)(methodCall)).Terminals.Where((t) => { return (t).Hotspot.Equals(new SMPoint(0, 45)); }).FirstOrDefault();
                // The (0, 45) terminal goes to the (0, 35) slot.
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = terminal.TerminalIdentifier;
                terminal = ((Wireable)(methodCall)).Terminals.Where((t) => { return (t).Hotspot.Equals(new SMPoint(15, 0)); }).FirstOrDefault();
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] = terminal.TerminalIdentifier;
                terminal = ((Wireable)(methodCall)).Terminals.Where((t) => { return (t).Hotspot.Equals(new SMPoint(50, 35)); }).FirstOrDefault();
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 35))] = terminal.TerminalIdentifier;
                // Hands the completed list to the context's TerminalMapping for this node.
                this.Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedNames));
                #endregion
            }
        }
        #endregion

        #region WriteCounter1DTicksNChan1Samp
        /// <summary>
        /// Resolves the Counter 1DTicks NChan 1Samp write variant, using the same creation and
        /// mapping steps as the classes above.
        /// </summary>
        internal class WriteCounter1DTicksNChan1SampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Only passes the context and the InstrumentUse to the base class.
            /// </summary>
            public WriteCounter1DTicksNChan1SampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the replacement MocCommonMethodCall in the context's virtual instrument.
            /// </summary>
            protected override NationalInstruments.SourceModel.MethodCall CreateMethodCall()
            {
                MocCommonMethodCall newMethodCall = this.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Here the file name spells "1DTicks" without a space, and the string has to match
                // the .gvi name exactly for the qualified name to point at it.
                newMethodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Write (Counter 1DTicks NChan 1Samp).gvi");


                return newMethodCall;
            }

            /// <summary>
            /// Applies the shared eight-pair hotspot mapping to this variant's method call.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                #region Manual terminal mapping
                MethodCall methodCall = this.MethodCall;
                // Entries start null; only the eight slots assigned below receive identifiers.
                List<string> persistedNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                Terminal terminal = ((Wireable)(methodCall)).Terminals.Where((t) => { return (t).Hotspot.Equals(new SMPoint(0, 5)); }).FirstOrDefault();
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminal.TerminalIdentifier;
                terminal = ((Wireable)(methodCall)).Terminals.Where((t) => { return (t).Hotspot.Equals(new SMPoint(50, 5)); }).FirstOrDefault();
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminal.TerminalIdentifier;
                terminal = ((Wireable)(methodCall)).Terminals.Where((t) => { return (t).Hotspot.Equals(new SMPoint(0, 15)); }).FirstOrDefault();
                // As in the other variants, (0, 15) maps to the (0, 45) slot and (50, 15) maps to
                // the (50, 45) slot.
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminal.TerminalIdentifier;
                terminal = ((Wireable)(methodCall)).Terminals.Where((t) => { return (t).Hotspot.Equals(new SMPoint(50, 15)); }).FirstOrDefault();
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminal.TerminalIdentifier;
                terminal = ((Wireable)(methodCall)).Terminals.Where((t) => { return (t).Hotspot.Equals(new SMPoint(0, 25)); }).FirstOrDefault();
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminal.TerminalIdentifier;
                terminal = ((Wireable)(methodCall)).Terminals.Where((t) => { return (t).Hotspot.Equals(new SMPoint(0, 45)); }).FirstOrDefault();
                // Stores the (0, 45) terminal under the (0, 35) slot; (15, 0) and (50, 35) follow
                // with matching points.
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = terminal.TerminalIdentifier;
                terminal = ((Wireable)(methodCall)).Terminals.Where((t) => { return (t).Hotspot.Equals(new SMPoint(15, 0)); }).FirstOrDefault();
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] = terminal.TerminalIdentifier;
                terminal = ((Wireable)(methodCall)).Terminals.Where((t) => { return (t).Hotspot.Equals(new SMPoint(50, 35)); }).FirstOrDefault();
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 35))] = terminal.TerminalIdentifier;
                // Registers the list for this InstrumentUse through the context's TerminalMapping.
                this.Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedNames));
                #endregion
            }
        }
        #endregion

        #region WriteCounterFrequency1Chan1Samp
        internal partial class WriteCounterFrequency1Chan1SampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Passes the context and the InstrumentUse to the base class with no other setup.
            /// </summary>
            public WriteCounterFrequency1Chan1SampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates a MocCommonMethodCall in the context's virtual instrument for the frequency
            /// write variant.
            /// </summary>
            protected override NationalInstruments.SourceModel.MethodCall CreateMethodCall()
            {
                MocCommonMethodCall newMethodCall = this.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Targets the Counter Frequency 1Chan 1Samp .gvi by building a qualified name from
                // its file name.
                newMethodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Write (Counter Frequency 1Chan 1Samp).gvi");


                // Returns the node with its Target set and nothing else configured.
                return newMethodCall;
            }
        }
        #endregion

    }
}
