/*
 * Converts five kinds of counter read nodes into calls of DAQmx Read .gvi methods, with one nested
 * resolution class for each variant and the same shape in every class. Each CreateMethodCall
 * builds a MocCommonMethodCall on the context's virtual instrument and points it at a fixed .gvi
 * qualified name. Each ConfigureMethodCallAsync then reads that call back through the MethodCall
 * property. It fills a list of DAQmxTerminalCount slots with the identifiers of terminals found at
 * fixed hotspots on the new call, and registers a PersistedNameTerminalMapper over that list for
 * the old InstrumentUse and the new call. The classes differ only in the target name and in
 * whether the (0, 25) hotspot is mapped.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;

using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Core;
using NationalInstruments.SourceModel;
using NationalInstruments.MocCommon.SourceModel;

namespace NationalInstruments.DAQmx.Conversion
{
    /// <summary>
    /// The transformer for NC.DAQmx Plugin items.
    /// </summary>
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        /// <summary>
        /// Resolves a node to the "Counter 1D U32 1Chan NSamp" read method and maps seven
        /// terminals, including both (0, 25) and (0, 35) on the left edge.
        /// </summary>
        internal class ReadCounter1DU321ChanNSampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Passes the conversion context and the node being replaced straight to the base. The
            /// base exposes the node later as InstrumentUse when the mapping is registered.
            /// </summary>
            public ReadCounter1DU321ChanNSampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }
            /// <summary>
            /// Creates the node inside Context.VirtualInstrument, so the new call belongs to the
            /// instrument being built and is not a free-standing object.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The qualified name is built from the file name alone. Changing this string
                // changes which method the converted node calls.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Read (Counter 1D U32 1Chan NSamp).gvi");
                return methodCall;
            }

            /// <summary>
            /// Contains no await, so all the work runs synchronously before the returned task
            /// completes. It reads this.MethodCall, so it depends on a call already being in place.
            /// </summary>
            public override async System.Threading.Tasks.Task ConfigureMethodCallAsync()
            {
                // GET THE METHOD CALL FROM THE NEW NODE NOW THAT IT HAS BEEN CREATED
                MethodCall methodCall = this.MethodCall;

                // Starts with one null for every DAQmx terminal slot. Any slot not assigned below
                // stays null in the mapping. PersistedNameTerminalMapper receives this list by
                // position, so its length must stay equal to DAQmxTerminalCount.
                var mappings = new List<string>(Enumerable.Repeat<string>(null, DAQmxConversionHelpers.DAQmxTerminalCount));

                // map each terminal that should remain connected using a string representing the name of the terminal.
                string t = methodCall.Terminals.FirstOrDefault(tt => tt.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                // The slot comes from GetTerminalIndex and not from the order of the statements.
                // If no terminal on the new call has the hotspot, FirstOrDefault returns null and
                // reading TerminalIdentifier throws NullReferenceException.
                mappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = t;
                t = methodCall.Terminals.FirstOrDefault(tt => tt.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                // Right-edge counterpart of the previous pair. The same hotspot (50, 5) is used
                // both for the search and for choosing the slot.
                mappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = t;

                t = methodCall.Terminals.FirstOrDefault(tt => tt.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // The search point and the slot point differ here. The identifier of the terminal
                // at (0, 15) on the new call goes into the slot that GetTerminalIndex gives for
                // (0, 45).
                mappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = t;
                t = methodCall.Terminals.FirstOrDefault(tt => tt.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                // The same offset is used on the right edge. The terminal found at (50, 15) fills
                // the slot for (50, 45), not the slot for (50, 15).
                mappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = t;

                t = methodCall.Terminals.FirstOrDefault(tt => tt.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                // Only the three-sample-dimension variants in this file, which are this class and
                // the two 2D classes, fill the (0, 25) slot. The NChan 1Samp and DBL 1Chan 1Samp
                // classes leave it null.
                mappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = t;
                t = methodCall.Terminals.FirstOrDefault(tt => tt.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                mappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = t;

                t = methodCall.Terminals.FirstOrDefault(tt => tt.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                // The terminal at (50, 25) goes into the slot for (50, 15). That slot is the one
                // left free by the (50, 15) terminal, which was sent to (50, 45) above.
                mappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = t;

                // Create the terminal mapping object.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(mappings));
            }
        }

        /// <summary>
        /// Resolves to the "Counter 1D U32 NChan 1Samp" read method. It maps six terminals, and the
        /// (0, 25) slot stays null.
        /// </summary>
        internal class ReadCounter1DU32NChan1SampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public ReadCounter1DU32NChan1SampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }
            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // This target name is the only difference between this class's CreateMethodCall
                // and the others.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Read (Counter 1D U32 NChan 1Samp).gvi");
                return methodCall;
            }

            /// <summary>
            /// This method follows the same steps as the first class but omits the (0, 25) lookup.
            /// As a result, the mapping gets one fewer non-null slot.
            /// </summary>
            public override async System.Threading.Tasks.Task ConfigureMethodCallAsync()
            {
                // GET THE METHOD CALL FROM THE NEW NODE NOW THAT IT HAS BEEN CREATED
                MethodCall methodCall = this.MethodCall;

                // Unassigned slots stay null, exactly as in the first class.
                var mappings = new List<string>(Enumerable.Repeat<string>(null, DAQmxConversionHelpers.DAQmxTerminalCount));

                // map each terminal that should remain connected using a string representing the name of the terminal.
                string t = methodCall.Terminals.FirstOrDefault(tt => tt.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                mappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = t;
                t = methodCall.Terminals.FirstOrDefault(tt => tt.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                mappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = t;

                t = methodCall.Terminals.FirstOrDefault(tt => tt.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // The terminal at (0, 15) fills the (0, 45) slot here too, so this cross-mapping
                // is the same in every class.
                mappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = t;
                t = methodCall.Terminals.FirstOrDefault(tt => tt.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                mappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = t;

                t = methodCall.Terminals.FirstOrDefault(tt => tt.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                // (0, 35) is mapped directly, with no (0, 25) step before it. Adding one would
                // give the mapping an extra connected terminal.
                mappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = t;

                t = methodCall.Terminals.FirstOrDefault(tt => tt.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                // Again the terminal at (50, 25) fills the (50, 15) slot.
                mappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = t;

                // Create the terminal mapping object.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(mappings));
            }
        }

        /// <summary>
        /// Resolves to the "Counter 2D DBL NChan NSamp" read method. Apart from the target name,
        /// its terminal mapping matches the first class, with seven slots filled.
        /// </summary>
        internal class ReadCounter2DDBLNChanNSampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public ReadCounter2DDBLNChanNSampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }
            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The target name alone separates this from the U32 2D variant below.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Read (Counter 2D DBL NChan NSamp).gvi");
                return methodCall;
            }

            /// <summary>
            /// This method maps the same hotspots to the same slots as the first class's
            /// ConfigureMethodCallAsync. A change to one copy is not carried over to the others.
            /// </summary>
            public override async System.Threading.Tasks.Task ConfigureMethodCallAsync()
            {
                // GET THE METHOD CALL FROM THE NEW NODE NOW THAT IT HAS BEEN CREATED
                MethodCall methodCall = this.MethodCall;

                var mappings = new List<string>(Enumerable.Repeat<string>(null, DAQmxConversionHelpers.DAQmxTerminalCount));

                // map each terminal that should remain connected using a string representing the name of the terminal.
                string t = methodCall.Terminals.FirstOrDefault(tt => tt.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                mappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = t;
                t = methodCall.Terminals.FirstOrDefault(tt => tt.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                mappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = t;

                t = methodCall.Terminals.FirstOrDefault(tt => tt.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // The (0, 15) to (0, 45) slot offset also applies here.
                mappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = t;
                t = methodCall.Terminals.FirstOrDefault(tt => tt.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                mappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = t;

                t = methodCall.Terminals.FirstOrDefault(tt => tt.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                // The (0, 25) terminal is mapped because this is an NSamp variant, in the same way
                // as the other NSamp classes.
                mappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = t;
                t = methodCall.Terminals.FirstOrDefault(tt => tt.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                mappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = t;

                t = methodCall.Terminals.FirstOrDefault(tt => tt.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                // The (50, 25) terminal fills the (50, 15) slot, which is the final assignment
                // before registration.
                mappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = t;

                // Create the terminal mapping object.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(mappings));
            }
        }

        /// <summary>
        /// Resolves to the "Counter 2D U32 NChan NSamp" read method and maps seven terminals,
        /// exactly like the 2D DBL class.
        /// </summary>
        internal class ReadCounter2DU32NChanNSampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public ReadCounter2DU32NChanNSampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }
            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // This is the only line that differs from the 2D DBL class.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Read (Counter 2D U32 NChan NSamp).gvi");
                return methodCall;
            }

            /// <summary>
            /// Each hotspot lookup runs a linear search over methodCall.Terminals and keeps only
            /// the first match, so a duplicate hotspot would map only its first terminal.
            /// </summary>
            public override async System.Threading.Tasks.Task ConfigureMethodCallAsync()
            {
                // GET THE METHOD CALL FROM THE NEW NODE NOW THAT IT HAS BEEN CREATED
                MethodCall methodCall = this.MethodCall;

                var mappings = new List<string>(Enumerable.Repeat<string>(null, DAQmxConversionHelpers.DAQmxTerminalCount));

                // map each terminal that should remain connected using a string representing the name of the terminal.
                string t = methodCall.Terminals.FirstOrDefault(tt => tt.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                mappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = t;
                t = methodCall.Terminals.FirstOrDefault(tt => tt.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                mappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = t;

                t = methodCall.Terminals.FirstOrDefault(tt => tt.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // The terminal at (0, 15) is placed in the (0, 45) slot.
                mappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = t;
                t = methodCall.Terminals.FirstOrDefault(tt => tt.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                mappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = t;

                t = methodCall.Terminals.FirstOrDefault(tt => tt.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                // The (0, 25) slot is filled, consistent with the other NSamp variants.
                mappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = t;
                t = methodCall.Terminals.FirstOrDefault(tt => tt.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                mappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = t;

                t = methodCall.Terminals.FirstOrDefault(tt => tt.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                // The terminal at (50, 25) fills the (50, 15) slot, as in every class.
                mappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = t;

                // Create the terminal mapping object.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(mappings));
            }
        }

        /// <summary>
        /// Resolves to the "Counter DBL 1Chan 1Samp" read method. Like the NChan 1Samp class, it
        /// maps six terminals and leaves (0, 25) null.
        /// </summary>
        internal class ReadCounterDBL1Chan1SampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public ReadCounterDBL1Chan1SampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }
            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // This target name selects the single-channel, single-sample double read.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Read (Counter DBL 1Chan 1Samp).gvi");
                return methodCall;
            }

            /// <summary>
            /// This method has the same six-terminal layout as the NChan 1Samp class, differing
            /// only in the target name that CreateMethodCall sets.
            /// </summary>
            public override async System.Threading.Tasks.Task ConfigureMethodCallAsync()
            {
                // GET THE METHOD CALL FROM THE NEW NODE NOW THAT IT HAS BEEN CREATED
                MethodCall methodCall = this.MethodCall;

                var mappings = new List<string>(Enumerable.Repeat<string>(null, DAQmxConversionHelpers.DAQmxTerminalCount));

                // map each terminal that should remain connected using a string representing the name of the terminal.
                string t = methodCall.Terminals.FirstOrDefault(tt => tt.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                mappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = t;
                t = methodCall.Terminals.FirstOrDefault(tt => tt.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                mappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = t;

                t = methodCall.Terminals.FirstOrDefault(tt => tt.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // The terminal at (0, 15) is placed in the (0, 45) slot, matching the other
                // classes.
                mappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = t;
                t = methodCall.Terminals.FirstOrDefault(tt => tt.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                mappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = t;

                t = methodCall.Terminals.FirstOrDefault(tt => tt.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                // The (0, 35) terminal is mapped without a preceding (0, 25) lookup, just like the
                // other 1Samp class.
                mappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = t;

                t = methodCall.Terminals.FirstOrDefault(tt => tt.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                // The terminal at (50, 25) fills the (50, 15) slot. After this, the list is
                // wrapped in a PersistedNameTerminalMapper and registered for the old node.
                mappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = t;

                // Create the terminal mapping object.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(mappings));
            }
        }
    }
}
