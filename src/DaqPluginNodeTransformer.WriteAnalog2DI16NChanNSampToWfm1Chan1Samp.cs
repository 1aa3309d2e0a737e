/*
 * Builds replacement method-call nodes for old InstrumentUse nodes, one nested resolution class
 * per DAQmx write variant. In each class, CreateMethodCall makes a MocCommonMethodCall on the
 * context's virtual instrument and aims it at a fixed .gvi name through
 * GVIMethodCallTargetCreator. ConfigureMethodCallAsync then finds terminals on that call by
 * hotspot position. It stores each terminal's identifier in a fixed-size list, at the slot
 * DAQmxConversionHelpers.GetTerminalIndex gives for a hotspot. The list is handed to a
 * PersistedNameTerminalMapper and registered with the context's TerminalMapping for the old node
 * and the new call. ConfigureMethodCallAsync reads this.MethodCall, so that call must be set, with
 * every hotspot it queries, before the method runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.Conversion.Classic;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Core;
using NationalInstruments.SourceModel;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.MocCommon;

namespace NationalInstruments.DAQmx.Conversion
{
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        internal partial class WriteAnalog2DI16NChanNSampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {

            /// <inheritdoc/>
            public override async Task ConfigureMethodCallAsync()
            {
                // moccall is the call that stands in for this.InstrumentUse, and it is the only
                // source of the identifiers gathered below.
                var moccall = this.MethodCall;
                // Wrapping an array of DAQmxTerminalCount nulls gives the list that many entries
                // at once, so the indexed assignments below work. A list built with only a
                // capacity would have zero entries, and every assignment would throw
                // ArgumentOutOfRangeException. Slots that no line writes keep null.
                List<string> terminals = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                
                
                // Each lookup takes the first terminal whose Hotspot equals the point. Its
                // identifier is read on the next line with no null check, so the call must expose
                // a terminal at this exact point.
                var terminal = moccall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new Core.SMPoint(0, 5)));
                string oldName = terminal.TerminalIdentifier;
                // For the first two points, the slot comes from the same hotspot that was looked
                // up, so the identifier keeps its position's index.
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new Core.SMPoint(0, 5))] = oldName;
                terminal = moccall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new Core.SMPoint(50, 5)));
                oldName = terminal.TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new Core.SMPoint(50, 5))] = oldName;
                
                // From here the looked-up point and the slot point differ. The terminal found at
                // (0, 15) is filed under the index GetTerminalIndex returns for (0, 45).
                terminal = moccall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new Core.SMPoint(0, 15)));
                oldName = terminal.TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new Core.SMPoint(0, 45))] = oldName;
                // In the same way, the terminal at (50, 15) is filed under the index for (50, 45).
                terminal = moccall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new Core.SMPoint(50, 15)));
                oldName = terminal.TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new Core.SMPoint(50, 45))] = oldName;
                
                // (0, 25) is looked up and filed under its own point.
                terminal = moccall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new Core.SMPoint(0, 25)));
                oldName = terminal.TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new Core.SMPoint(0, 25))] = oldName;
                // The terminal at (0, 45) goes to the slot for (0, 35). The (0, 45) slot holds the
                // identifier read at (0, 15) instead.
                terminal = moccall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new Core.SMPoint(0, 45)));
                oldName = terminal.TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new Core.SMPoint(0, 35))] = oldName;

                // (15, 0) is the only queried point with a zero vertical coordinate, and it is
                // filed under its own index.
                terminal = moccall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new Core.SMPoint(15, 0)));
                oldName = terminal.TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new Core.SMPoint(15, 0))] = oldName;
               
                // (50, 35) is filed under its own index. No line writes the slots for (0, 15) or
                // (50, 15) by their own points, so they stay null unless GetTerminalIndex maps
                // another point to them.
                terminal = moccall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new Core.SMPoint(50, 35)));
                oldName = terminal.TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new Core.SMPoint(50, 35))] = oldName;

                // Registers the finished list for the pair of old node and new call. The mapper
                // gets the list as built, so its entry order must follow GetTerminalIndex's
                // numbering.
                this.Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, this.MethodCall, new PersistedNameTerminalMapper(terminals));
            }
          
        }
        /// <summary>
        /// Resolves a node into a call on the I32 2D NChan NSamp .gvi, using the same eight lookups
        /// and the same slot pairing as the I16 variant above.
        /// </summary>
        internal class WriteAnalog2DI32NChanNSampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// The constructor only forwards the context and the old node to the base class and
            /// keeps no state of its own.
            /// </summary>
            public WriteAnalog2DI32NChanNSampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <inheritdoc/>
            protected override NationalInstruments.SourceModel.MethodCall CreateMethodCall()
            {
                // CreateNode makes the node on the context's VirtualInstrument. The cast restates
                // the type already given as the generic argument.
                MocCommonMethodCall methodCall = (NationalInstruments.MocCommon.SourceModel.MocCommonMethodCall)this.Context.VirtualInstrument.CreateNode<NationalInstruments.MocCommon.SourceModel.MocCommonMethodCall>();
                // The target is set from a fixed file name, so this class always produces a call
                // to the same .gvi.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Write (Analog 2D I32 NChan NSamp).gvi");
                return methodCall;
            }
            /// <inheritdoc/>
            public override async Task ConfigureMethodCallAsync()
            {
                // Repeats the lookup-and-file sequence against this call's terminals, so the
                // mapping is only as complete as this call's hotspot set.
                var moccall = this.MethodCall;
                List<string> terminals = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                
                
                // If two terminals shared a hotspot, FirstOrDefault would pick the earlier one in
                // Terminals order, and the later one would never be mapped.
                var terminal = moccall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new Core.SMPoint(0, 5)));
                string oldName = terminal.TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new Core.SMPoint(0, 5))] = oldName;
                terminal = moccall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new Core.SMPoint(50, 5)));
                oldName = terminal.TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new Core.SMPoint(50, 5))] = oldName;

                terminal = moccall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new Core.SMPoint(0, 15)));
                oldName = terminal.TerminalIdentifier;
                // The read is at (0, 15), but the write uses the (0, 45) index, as in every
                // variant here.
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new Core.SMPoint(0, 45))] = oldName;
                terminal = moccall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new Core.SMPoint(50, 15)));
                oldName = terminal.TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new Core.SMPoint(50, 45))] = oldName;

                terminal = moccall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new Core.SMPoint(0, 25)));
                oldName = terminal.TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new Core.SMPoint(0, 25))] = oldName;
                // The read is at (0, 45), but the write uses the (0, 35) index.
                terminal = moccall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new Core.SMPoint(0, 45)));
                oldName = terminal.TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new Core.SMPoint(0, 35))] = oldName;

                terminal = moccall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new Core.SMPoint(15, 0)));
                oldName = terminal.TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new Core.SMPoint(15, 0))] = oldName;

                terminal = moccall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new Core.SMPoint(50, 35)));
                oldName = terminal.TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new Core.SMPoint(50, 35))] = oldName;

                // Only the final list reaches the mapper. The order of the assignments above
                // matters only if GetTerminalIndex gives two points the same slot, in which case
                // the later write wins.
                this.Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, this.MethodCall, new PersistedNameTerminalMapper(terminals));
            }
        }
        /// <summary>
        /// Resolves a node into a call on the U16 2D NChan NSamp .gvi. Apart from the target name,
        /// its code matches the I32 class.
        /// </summary>
        internal class WriteAnalog2DU16NChanNSampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// This constructor also just forwards both arguments to DAQmxMethodCallResolution.
            /// </summary>
            public WriteAnalog2DU16NChanNSampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <inheritdoc/>
            protected override NationalInstruments.SourceModel.MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCall = (NationalInstruments.MocCommon.SourceModel.MocCommonMethodCall)this.Context.VirtualInstrument.CreateNode<NationalInstruments.MocCommon.SourceModel.MocCommonMethodCall>();
                // Only this string separates this class's CreateMethodCall from the I32 one.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Write (Analog 2D U16 NChan NSamp).gvi");
                return methodCall;
            }
            /// <inheritdoc/>
            public override async Task ConfigureMethodCallAsync()
            {
                var moccall = this.MethodCall;
                // Every one of the DAQmxTerminalCount entries starts as null, not as an empty
                // string.
                List<string> terminals = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                
                
                var terminal = moccall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new Core.SMPoint(0, 5)));
                string oldName = terminal.TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new Core.SMPoint(0, 5))] = oldName;
                terminal = moccall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new Core.SMPoint(50, 5)));
                oldName = terminal.TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new Core.SMPoint(50, 5))] = oldName;

                // Worked case: the identifier of the terminal at (0, 15) ends up in
                // terminals[GetTerminalIndex(new SMPoint(0, 45))].
                terminal = moccall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new Core.SMPoint(0, 15)));
                oldName = terminal.TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new Core.SMPoint(0, 45))] = oldName;
                terminal = moccall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new Core.SMPoint(50, 15)));
                oldName = terminal.TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new Core.SMPoint(50, 45))] = oldName;

                terminal = moccall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new Core.SMPoint(0, 25)));
                oldName = terminal.TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new Core.SMPoint(0, 25))] = oldName;
                // Worked case: the identifier of the terminal at (0, 45) ends up in
                // terminals[GetTerminalIndex(new SMPoint(0, 35))].
                terminal = moccall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new Core.SMPoint(0, 45)));
                oldName = terminal.TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new Core.SMPoint(0, 35))] = oldName;

                terminal = moccall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new Core.SMPoint(15, 0)));
                oldName = terminal.TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new Core.SMPoint(15, 0))] = oldName;

                terminal = moccall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new Core.SMPoint(50, 35)));
                oldName = terminal.TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new Core.SMPoint(50, 35))] = oldName;

                // The same mapper type and registration call are used as in the 2D variants.
                this.Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, this.MethodCall, new PersistedNameTerminalMapper(terminals));
            }
        }
        /// <summary>
        /// Resolves a node into a call on the DBL 1Chan 1Samp .gvi. It is single-sample by name,
        /// yet it queries the same eight hotspots with the same pairing as the 2D classes.
        /// </summary>
        internal class WriteAnalogDBL1Chan1SampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public WriteAnalogDBL1Chan1SampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <inheritdoc/>
            protected override NationalInstruments.SourceModel.MethodCall CreateMethodCall()
            {
                // The node is created on the virtual instrument held by this resolution's context.
                MocCommonMethodCall methodCall = (NationalInstruments.MocCommon.SourceModel.MocCommonMethodCall)this.Context.VirtualInstrument.CreateNode<NationalInstruments.MocCommon.SourceModel.MocCommonMethodCall>();
                // This class's fixed target differs from the 2D classes only in the file name.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Write (Analog DBL 1Chan 1Samp).gvi");
                return methodCall;
            }
            /// <inheritdoc/>
            public override async Task ConfigureMethodCallAsync()
            {
                // The terminals read here come from the DBL call that CreateMethodCall targets, so
                // that .gvi must offer all eight queried hotspots.
                var moccall = this.MethodCall;
                List<string> terminals = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                
                
                // (0, 5) and (50, 5) are filed under their own indices here as well.
                var terminal = moccall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new Core.SMPoint(0, 5)));
                string oldName = terminal.TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new Core.SMPoint(0, 5))] = oldName;
                terminal = moccall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new Core.SMPoint(50, 5)));
                oldName = terminal.TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new Core.SMPoint(50, 5))] = oldName;

                // The crossed pairing of (0, 15) with the (0, 45) slot is kept for this
                // single-sample variant too.
                terminal = moccall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new Core.SMPoint(0, 15)));
                oldName = terminal.TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new Core.SMPoint(0, 45))] = oldName;
                terminal = moccall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new Core.SMPoint(50, 15)));
                oldName = terminal.TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new Core.SMPoint(50, 45))] = oldName;

                terminal = moccall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new Core.SMPoint(0, 25)));
                oldName = terminal.TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new Core.SMPoint(0, 25))] = oldName;
                // (0, 45) again lands in the (0, 35) slot.
                terminal = moccall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new Core.SMPoint(0, 45)));
                oldName = terminal.TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new Core.SMPoint(0, 35))] = oldName;

                terminal = moccall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new Core.SMPoint(15, 0)));
                oldName = terminal.TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new Core.SMPoint(15, 0))] = oldName;

                terminal = moccall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new Core.SMPoint(50, 35)));
                oldName = terminal.TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new Core.SMPoint(50, 35))] = oldName;

                // Registering the mapping is the last step, so any exception in the lookups above
                // leaves this node without a mapping.
                this.Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, this.MethodCall, new PersistedNameTerminalMapper(terminals));
            }
        }
        internal partial class WriteAnalogWfm1Chan1SampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// The constructor forwards the context and the old InstrumentUse to the base class
            /// unchanged.
            /// </summary>
            public WriteAnalogWfm1Chan1SampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <inheritdoc/>
            protected override NationalInstruments.SourceModel.MethodCall CreateMethodCall()
            {
                // The node is created the same way as in the other variants, through the generic
                // CreateNode on the context's virtual instrument.
                MocCommonMethodCall methodCall = (NationalInstruments.MocCommon.SourceModel.MocCommonMethodCall)this.Context.VirtualInstrument.CreateNode<NationalInstruments.MocCommon.SourceModel.MocCommonMethodCall>();
                // The target is the Wfm 1Chan 1Samp .gvi, fixed by this string.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Write (Analog Wfm 1Chan 1Samp).gvi");
                return methodCall;
            }

        }
    }
}
