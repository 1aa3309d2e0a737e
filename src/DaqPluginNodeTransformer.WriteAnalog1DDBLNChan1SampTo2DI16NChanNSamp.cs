/*
 * Converts old DAQmx write nodes into method calls on named .gvi subVIs and records how the old
 * node's terminals line up with the new node's terminals. CreateMethodCall makes a
 * MocCommonMethodCall in the context's virtual instrument and sets its Target to a qualified name
 * built from one .gvi file name. ConfigureMethodCallAsync finds terminals on the node held in
 * MethodCall by hotspot coordinates. It writes their identifiers into a fixed-size list at slots
 * from DAQmxConversionHelpers.GetTerminalIndex, then registers that list for the old InstrumentUse
 * and the new call. All four configuring methods shown use the same eight lookup and slot point
 * pairs.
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
        /// <summary>
        ///     Converts the WriteAnalog1DDBLNChan1SampNode instances into the correct GVI node and transforms the old terminal
        ///     name references to the new name.
        /// </summary>
        internal partial class WriteAnalog1DDBLNChan1SampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            ///     Configures the GVI node for the writeanalog1ddblnchan1samp node and populates the terminal mapping.
            /// </summary>
            /// <returns>
            ///     A task to asynchronously perform this actions.
            /// </returns>
            public override async Task ConfigureMethodCallAsync()
            {
                // Terminals are looked up on the node held in MethodCall, not on the old
                // InstrumentUse. The old node is used only when the mapping is registered at the
                // end.
                var methodCall = this.MethodCall;

                // Copying a new string array gives the list a Count equal to DAQmxTerminalCount,
                // with every entry null, so the indexer assignments below can write any slot
                // directly. A list created with only a capacity would have Count zero and throw
                // ArgumentOutOfRangeException on the first assignment. Slots that none of the
                // eight steps fill stay null when the list reaches the mapper.
                var terminalMappingList = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // FirstOrDefault returns null when no terminal sits at this hotspot, and reading
                // TerminalIdentifier then throws NullReferenceException, so every lookup point
                // here must match a terminal on the node. Matching against a newly built SMPoint
                // works only because Equals compares coordinates rather than references.
                string lastTerminalMapped = methodCall.Terminals.FirstOrDefault
                    (t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                // The slot is derived from a position, not a running counter. For instance, if
                // GetTerminalIndex gave index 2 for (0, 5), then the identifier of the terminal
                // found at (0, 5) would be stored in entry 2. In this step the lookup point and
                // the slot point are the same.
                terminalMappingList[DAQmxConversionHelpers.
                    GetTerminalIndex(new SMPoint(0, 5))] = lastTerminalMapped;

                // Same pattern on the right edge: the terminal at (50, 5) is stored in the slot
                // for (50, 5). The variable is reused only as a temporary holder between lookup
                // and assignment.
                lastTerminalMapped = methodCall.Terminals.FirstOrDefault
                    (t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                terminalMappingList[DAQmxConversionHelpers.
                    GetTerminalIndex(new SMPoint(50, 5))] = lastTerminalMapped;

                // From here on the lookup point and the slot point can differ, so read each pair
                // as two separate coordinates.
                lastTerminalMapped = methodCall.Terminals.FirstOrDefault
                    (t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // The terminal found at (0, 15) on the new node is filed under the slot
                // GetTerminalIndex gives for (0, 45), not the slot for (0, 15). Changing either
                // coordinate alone moves the identifier to a different entry.
                terminalMappingList[DAQmxConversionHelpers.
                    GetTerminalIndex(new SMPoint(0, 45))] = lastTerminalMapped;

                // Lookup on the right edge at (50, 15).
                lastTerminalMapped = methodCall.Terminals.FirstOrDefault
                    (t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                // Mirrors the left-edge pair above: the terminal found at (50, 15) goes into the
                // slot for (50, 45).
                terminalMappingList[DAQmxConversionHelpers.
                    GetTerminalIndex(new SMPoint(50, 45))] = lastTerminalMapped;

                // Here lookup and slot agree again: the terminal at (0, 25) is stored in the slot
                // for (0, 25).
                lastTerminalMapped = methodCall.Terminals.FirstOrDefault
                    (t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                terminalMappingList[DAQmxConversionHelpers.
                    GetTerminalIndex(new SMPoint(0, 25))] = lastTerminalMapped;

                // (0, 45) is used here as a lookup point, while the earlier step used it only as a
                // slot point. The two uses are independent: lookups read the node's terminals, and
                // slots come from GetTerminalIndex.
                lastTerminalMapped = methodCall.Terminals.FirstOrDefault
                    (t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;
                // The terminal found at (0, 45) is stored in the slot for (0, 35), so the
                // left-edge lookups at y = 15 and 45 end up in slots at y = 45 and 35.
                terminalMappingList[DAQmxConversionHelpers.
                    GetTerminalIndex(new SMPoint(0, 35))] = lastTerminalMapped;

                // The only point off the left and right edges: x = 15 on the top edge, at y = 0.
                // The same point is used for lookup and slot.
                lastTerminalMapped = methodCall.Terminals.FirstOrDefault
                    (t => t.Hotspot.Equals(new SMPoint(15, 0))).TerminalIdentifier;
                terminalMappingList[DAQmxConversionHelpers.
                    GetTerminalIndex(new SMPoint(15, 0))] = lastTerminalMapped;

                // The final pair uses the same point, (50, 35), for lookup and slot. That leaves
                // eight filled entries in a list of DAQmxTerminalCount.
                lastTerminalMapped = methodCall.Terminals.FirstOrDefault
                    (t => t.Hotspot.Equals(new SMPoint(50, 35))).TerminalIdentifier;
                terminalMappingList[DAQmxConversionHelpers.
                    GetTerminalIndex(new SMPoint(50, 35))] = lastTerminalMapped;

                // The mapper is built from the list only after all eight assignments, and it is
                // registered for the pair of old InstrumentUse and new methodCall. Nothing in the
                // method is awaited, so it runs to completion synchronously and returns a task
                // that is already finished.
                this.Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse,
                    methodCall,
                    new PersistedNameTerminalMapper(terminalMappingList));
            }
        }

        /// <summary>
        ///     Converts the WriteAnalog1DWfmNChan1SampNode instances into the correct GVI node and transforms the old terminal
        ///     name references to the new name.
        /// </summary>
        internal class WriteAnalog1DWfmNChan1SampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            ///     Initializes a new instance of the <see cref="WriteAnalog1DWfmNChan1SampNodeConverterMethodCallResolution"/>
            ///     class.
            /// </summary>
            /// <param name="context">Context in which the converter runs.</param>
            /// <param name="oldNode">InstrumentUse node being converted.</param>
            public WriteAnalog1DWfmNChan1SampNodeConverterMethodCallResolution(
                BasicObjectConversionContext context,
                InstrumentUse oldNode)
                : base(context, oldNode) { }

            /// <summary>
            ///     Creates a new MethodCall instance for the writeanalog1dwfmnchan1samp node.
            /// </summary>
            /// <returns>MethodCall instance.</returns>
            protected override MethodCall CreateMethodCall()
            {
                // The node comes from the context's VirtualInstrument rather than a constructor.
                // Its concrete type is MocCommonMethodCall, although the method returns it as the
                // MethodCall base type.
                var methodCall = this.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The subVI is identified only by its file name string, which is passed as
                // written, with spaces, parentheses and the .gvi extension, to build the qualified
                // Target.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName
                (
                    "DAQmx Write (Analog 1D Wfm NChan 1Samp).gvi"
                );

                // No terminals are read or mapped here; every terminal lookup in these classes is
                // in ConfigureMethodCallAsync.
                return methodCall;
            }

            /// <summary>
            ///     Configures the GVI node for the writeanalog1dwfmnchan1samp node and populates the terminal mapping.
            /// </summary>
            /// <returns>
            ///     A task to asynchronously perform this actions.
            /// </returns>
            public override async Task ConfigureMethodCallAsync()
            {
                // Same steps as the configuring method above: look up each hotspot on the node in
                // MethodCall, and store its identifier at the slot GetTerminalIndex gives.
                var methodCall = this.MethodCall;

                // As above, every slot starts out null so that the indexer can write any position.
                // A shorter list would make GetTerminalIndex results past its end throw.
                var terminalMappingList = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // Every hotspot must match a terminal on this node, or dereferencing the null from
                // FirstOrDefault throws before any mapping is registered.
                string lastTerminalMapped = methodCall.Terminals.FirstOrDefault
                    (t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminalMappingList[DAQmxConversionHelpers.
                    GetTerminalIndex(new SMPoint(0, 5))] = lastTerminalMapped;

                lastTerminalMapped = methodCall.Terminals.FirstOrDefault
                    (t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                terminalMappingList[DAQmxConversionHelpers.
                    GetTerminalIndex(new SMPoint(50, 5))] = lastTerminalMapped;

                lastTerminalMapped = methodCall.Terminals.FirstOrDefault
                    (t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // As in the other classes, the terminal at (0, 15) is stored in the slot for (0,
                // 45), and the right-edge pair below does the same with x = 50.
                terminalMappingList[DAQmxConversionHelpers.
                    GetTerminalIndex(new SMPoint(0, 45))] = lastTerminalMapped;

                lastTerminalMapped = methodCall.Terminals.FirstOrDefault
                    (t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                terminalMappingList[DAQmxConversionHelpers.
                    GetTerminalIndex(new SMPoint(50, 45))] = lastTerminalMapped;

                lastTerminalMapped = methodCall.Terminals.FirstOrDefault
                    (t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                terminalMappingList[DAQmxConversionHelpers.
                    GetTerminalIndex(new SMPoint(0, 25))] = lastTerminalMapped;

                lastTerminalMapped = methodCall.Terminals.FirstOrDefault
                    (t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;
                // The terminal at (0, 45) goes to the slot for (0, 35). The pairs are written out
                // separately in each class, so changing one class's coordinates does not change
                // the others.
                terminalMappingList[DAQmxConversionHelpers.
                    GetTerminalIndex(new SMPoint(0, 35))] = lastTerminalMapped;

                lastTerminalMapped = methodCall.Terminals.FirstOrDefault
                    (t => t.Hotspot.Equals(new SMPoint(15, 0))).TerminalIdentifier;
                terminalMappingList[DAQmxConversionHelpers.
                    GetTerminalIndex(new SMPoint(15, 0))] = lastTerminalMapped;

                lastTerminalMapped = methodCall.Terminals.FirstOrDefault
                    (t => t.Hotspot.Equals(new SMPoint(50, 35))).TerminalIdentifier;
                terminalMappingList[DAQmxConversionHelpers.
                    GetTerminalIndex(new SMPoint(50, 35))] = lastTerminalMapped;

                // Registers this class's list for its old InstrumentUse and new call, with no
                // awaited work before the returned task completes.
                this.Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse,
                    methodCall,
                    new PersistedNameTerminalMapper(terminalMappingList));
            }
        }

        /// <summary>
        ///     Converts the WriteAnalog1DWfmNChanNSampNode instances into the correct GVI node and transforms the old terminal
        ///     name references to the new name.
        /// </summary>
        internal class WriteAnalog1DWfmNChanNSampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            ///     Initializes a new instance of the <see cref="WriteAnalog1DWfmNChanNSampNodeConverterMethodCallResolution"/>
            ///     class.
            /// </summary>
            /// <param name="context">Context in which the converter runs.</param>
            /// <param name="oldNode">InstrumentUse node being converted.</param>
            public WriteAnalog1DWfmNChanNSampNodeConverterMethodCallResolution(
                BasicObjectConversionContext context,
                InstrumentUse oldNode)
                : base(context, oldNode) { }

            /// <summary>
            ///     Creates a new MethodCall instance for the writeanalog1dwfmnchannsamp node.
            /// </summary>
            /// <returns>MethodCall instance.</returns>
            protected override MethodCall CreateMethodCall()
            {
                // Same creation steps as the 1D Wfm NChan 1Samp class; only the file name string
                // differs.
                var methodCall = this.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // This name differs from the 1Samp variant only in its sample-count part, so the
                // two classes are told apart by this string alone.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName
                (
                    "DAQmx Write (Analog 1D Wfm NChan NSamp).gvi"
                );

                return methodCall;
            }

            /// <summary>
            ///     Configures the GVI node for the writeanalog1dwfmnchannsamp node and populates the terminal mapping.
            /// </summary>
            /// <returns>
            ///     A task to asynchronously perform this actions.
            /// </returns>
            public override async Task ConfigureMethodCallAsync()
            {
                // The configuration repeats the eight pairs used in the classes above, applied to
                // this class's MethodCall.
                var methodCall = this.MethodCall;

                // The list is sized from DAQmxConversionHelpers.DAQmxTerminalCount, so slot
                // indices are shared across every class that uses that helper.
                var terminalMappingList = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // A missing terminal at any of the eight lookup points throws
                // NullReferenceException here or in a later step, and CreateTerminalMappingForNode
                // is then never reached.
                string lastTerminalMapped = methodCall.Terminals.FirstOrDefault
                    (t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminalMappingList[DAQmxConversionHelpers.
                    GetTerminalIndex(new SMPoint(0, 5))] = lastTerminalMapped;

                lastTerminalMapped = methodCall.Terminals.FirstOrDefault
                    (t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                terminalMappingList[DAQmxConversionHelpers.
                    GetTerminalIndex(new SMPoint(50, 5))] = lastTerminalMapped;

                lastTerminalMapped = methodCall.Terminals.FirstOrDefault
                    (t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // Lookup at (0, 15) with the slot at (0, 45); the slot for (0, 15) itself gets no
                // value from this pair.
                terminalMappingList[DAQmxConversionHelpers.
                    GetTerminalIndex(new SMPoint(0, 45))] = lastTerminalMapped;

                lastTerminalMapped = methodCall.Terminals.FirstOrDefault
                    (t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                terminalMappingList[DAQmxConversionHelpers.
                    GetTerminalIndex(new SMPoint(50, 45))] = lastTerminalMapped;

                lastTerminalMapped = methodCall.Terminals.FirstOrDefault
                    (t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                terminalMappingList[DAQmxConversionHelpers.
                    GetTerminalIndex(new SMPoint(0, 25))] = lastTerminalMapped;

                lastTerminalMapped = methodCall.Terminals.FirstOrDefault
                    (t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;
                // Lookup at (0, 45) with the slot at (0, 35).
                terminalMappingList[DAQmxConversionHelpers.
                    GetTerminalIndex(new SMPoint(0, 35))] = lastTerminalMapped;

                lastTerminalMapped = methodCall.Terminals.FirstOrDefault
                    (t => t.Hotspot.Equals(new SMPoint(15, 0))).TerminalIdentifier;
                terminalMappingList[DAQmxConversionHelpers.
                    GetTerminalIndex(new SMPoint(15, 0))] = lastTerminalMapped;

                lastTerminalMapped = methodCall.Terminals.FirstOrDefault
                    (t => t.Hotspot.Equals(new SMPoint(50, 35))).TerminalIdentifier;
                terminalMappingList[DAQmxConversionHelpers.
                    GetTerminalIndex(new SMPoint(50, 35))] = lastTerminalMapped;

                // The mapping ties this old InstrumentUse to this new method call; the list passed
                // in is not changed after the mapper is built.
                this.Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse,
                    methodCall,
                    new PersistedNameTerminalMapper(terminalMappingList));
            }
        }

        /// <summary>
        ///     Converts the WriteAnalog2DDBLNChanNSampNode instances into the correct GVI node and transforms the old terminal
        ///     name references to the new name.
        /// </summary>
        internal class WriteAnalog2DDBLNChanNSampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            ///     Initializes a new instance of the <see cref="WriteAnalog2DDBLNChanNSampNodeConverterMethodCallResolution"/>
            ///     class.
            /// </summary>
            /// <param name="context">Context in which the converter runs.</param>
            /// <param name="oldNode">InstrumentUse node being converted.</param>
            public WriteAnalog2DDBLNChanNSampNodeConverterMethodCallResolution(
                BasicObjectConversionContext context,
                InstrumentUse oldNode)
                : base(context, oldNode) { }

            /// <summary>
            ///     Creates a new MethodCall instance for the WriteAnalog2DDBLNChanNSamp node.
            /// </summary>
            /// <returns>MethodCall instance.</returns>
            protected override MethodCall CreateMethodCall()
            {
                // Created like the other CreateMethodCall overrides, through the context's
                // VirtualInstrument.
                var methodCall = this.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The 2D DBL variant names its own .gvi file; the rest of the method matches the
                // 1D classes.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName
                (
                    "DAQmx Write (Analog 2D DBL NChan NSamp).gvi"
                );

                return methodCall;
            }

            /// <summary>
            ///     Configures the GVI node for the WriteAnalog2DDBLNChanNSamp node and populates the terminal mapping.
            /// </summary>
            /// <returns>
            ///     A task to asynchronously perform this actions.
            /// </returns>
            public override async Task ConfigureMethodCallAsync()
            {
                // The configuration for the 2D DBL node uses the same eight coordinate pairs as
                // the 1D classes, including the pairs whose lookup and slot points differ.
                var methodCall = this.MethodCall;

                // Every slot starts null; after the eight assignments, the entries not assigned
                // still hold null.
                var terminalMappingList = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // Each lookup needs a terminal at exactly this point on the 2D DBL node, because
                // the Equals comparison must match both coordinates.
                string lastTerminalMapped = methodCall.Terminals.FirstOrDefault
                    (t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminalMappingList[DAQmxConversionHelpers.
                    GetTerminalIndex(new SMPoint(0, 5))] = lastTerminalMapped;

                lastTerminalMapped = methodCall.Terminals.FirstOrDefault
                    (t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                terminalMappingList[DAQmxConversionHelpers.
                    GetTerminalIndex(new SMPoint(50, 5))] = lastTerminalMapped;

                lastTerminalMapped = methodCall.Terminals.FirstOrDefault
                    (t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // Again the terminal at (0, 15) is filed under the slot for (0, 45).
                terminalMappingList[DAQmxConversionHelpers.
                    GetTerminalIndex(new SMPoint(0, 45))] = lastTerminalMapped;

                lastTerminalMapped = methodCall.Terminals.FirstOrDefault
                    (t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                terminalMappingList[DAQmxConversionHelpers.
                    GetTerminalIndex(new SMPoint(50, 45))] = lastTerminalMapped;

                lastTerminalMapped = methodCall.Terminals.FirstOrDefault
                    (t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                terminalMappingList[DAQmxConversionHelpers.
                    GetTerminalIndex(new SMPoint(0, 25))] = lastTerminalMapped;

                lastTerminalMapped = methodCall.Terminals.FirstOrDefault
                    (t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;
                // Again the terminal at (0, 45) is filed under the slot for (0, 35).
                terminalMappingList[DAQmxConversionHelpers.
                    GetTerminalIndex(new SMPoint(0, 35))] = lastTerminalMapped;

                lastTerminalMapped = methodCall.Terminals.FirstOrDefault
                    (t => t.Hotspot.Equals(new SMPoint(15, 0))).TerminalIdentifier;
                terminalMappingList[DAQmxConversionHelpers.
                    GetTerminalIndex(new SMPoint(15, 0))] = lastTerminalMapped;

                lastTerminalMapped = methodCall.Terminals.FirstOrDefault
                    (t => t.Hotspot.Equals(new SMPoint(50, 35))).TerminalIdentifier;
                terminalMappingList[DAQmxConversionHelpers.
                    GetTerminalIndex(new SMPoint(50, 35))] = lastTerminalMapped;

                // Registration is the last step and happens only if all eight lookups succeed; it
                // completes synchronously like the others.
                this.Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse,
                    methodCall,
                    new PersistedNameTerminalMapper(terminalMappingList));
            }
        }

        /// <summary>
        ///     Converts the WriteAnalog2DI16NChanNSampNode instances into the correct GVI node and transforms the old terminal
        ///     name references to the new name.
        /// </summary>
        internal partial class WriteAnalog2DI16NChanNSampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            ///     Initializes a new instance of the <see cref="WriteAnalog2DI16NChanNSampNodeConverterMethodCallResolution"/>
            ///     class.
            /// </summary>
            /// <param name="context">Context in which the converter runs.</param>
            /// <param name="oldNode">InstrumentUse node being converted.</param>
            public WriteAnalog2DI16NChanNSampNodeConverterMethodCallResolution(
                BasicObjectConversionContext context,
                InstrumentUse oldNode)
                : base(context, oldNode) { }

            /// <summary>
            ///     Creates a new MethodCall instance for the WriteAnalog2DI16NChanNSamp node.
            /// </summary>
            /// <returns>MethodCall instance.</returns>
            protected override MethodCall CreateMethodCall()
            {
                // The 2D I16 variant's method call is created the same way as the other variants,
                // in the context's virtual instrument.
                var methodCall = this.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The I16 file name is the fourth .gvi target in this file, and its string is
                // again passed through CreateQualifiedName unchanged.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName
                (
                    "DAQmx Write (Analog 2D I16 NChan NSamp).gvi"
                );

                // Returns the new call with only its Target set.
                return methodCall;
            }
        }
    }
}
