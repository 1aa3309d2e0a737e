/*
 * Replaces classic DAQmx calibration instrument nodes with method call nodes and carries their
 * terminal wiring over. Each nested resolution class handles one calibration routine.
 * CreateMethodCall builds a MocCommonMethodCall on the context's virtual instrument and aims it at
 * a named .gvi target. ConfigureMethodCallAsync searches the terminals on MethodCall by hotspot
 * and fills a slot list of terminal identifiers. It then hands that list, wrapped in a
 * PersistedNameTerminalMapper, together with InstrumentUse to Context.TerminalMapping. MethodCall
 * must already carry its terminals when configuration runs, because every lookup dereferences its
 * search result.
 */
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Core;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;


namespace NationalInstruments.DAQmx.Conversion
{
    /// <summary>
    /// A basic object conversion transformer for compiled context item converters.
    /// </summary>
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        #region Nested Types

        internal partial class Adjust9208GainCalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <inheritdoc />
            public async override Task ConfigureMethodCallAsync()
            {
                // Each search below compares a terminal's Hotspot with a fixed SMPoint through
                // Equals and takes the first match, so a duplicate hotspot would resolve to
                // whichever terminal comes first in Terminals.
                var methodCall = this.MethodCall;

                // Wrapping a null-filled array gives the list DAQmxTerminalCount entries up front,
                // so the indexer assignments below succeed at any slot. Assigning by index into an
                // empty list would throw ArgumentOutOfRangeException. Slots that no line assigns
                // stay null in the list the mapper receives.
                List<string> persistedNameMappings = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                // The slot that GetTerminalIndex returns for (0, 5) receives the identifier of the
                // terminal found at that same point, and the next line does the same for (50, 5).
                // If no terminal has the hotspot, FirstOrDefault yields null and reading
                // TerminalIdentifier throws NullReferenceException.
                persistedNameMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                persistedNameMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;

                // Here slot and lookup point differ. The slot for (0, 45) gets the terminal found
                // at (0, 15), and the slot for (50, 45) gets the one at (50, 15).
                persistedNameMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                persistedNameMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;

                // The lookups move one row: the slot for (0, 15) takes the terminal at (0, 25),
                // and the slot for (0, 25) takes the one at (0, 35). If GetTerminalIndex ever
                // returned the same index for two points, the later assignment would overwrite the
                // earlier one.
                persistedNameMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                persistedNameMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;

                // The mapping is registered only after every slot is filled, so a failed lookup
                // above leaves no mapping for this node. The method contains no await, so it runs
                // to completion synchronously and returns an already completed task.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedNameMappings));
            }
        }

        /// <summary>
        /// Converts the 9208 offset calibration node. Its slot assignments match the 9208 gain
        /// resolution except that nothing fills the slot for (0, 25), leaving five assigned slots.
        /// </summary>
        internal class Adjust9208OffsetCalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="Adjust9208OffsetCalibrationNodeConverterMethodCallResolution"/> class.
            /// </summary>
            /// <param name="context">The parent context.</param>
            /// <param name="oldNode">The node this resolution applies to.</param>
            public Adjust9208OffsetCalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode) { }

            /// <summary>
            /// Creates the method call node that will replace the old node.
            /// </summary>
            /// <returns>The new node.</returns>
            protected override MethodCall CreateMethodCall()
            {
                // The replacement node is created through Context.VirtualInstrument, so it belongs
                // to the instrument being converted.
                var newMethodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // GVIMethodCallTargetCreator builds the target from the .gvi file name string
                // alone. A misspelled name would aim the call at a different routine or at none.
                newMethodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust 9208 Offset Calibration.gvi");
                return newMethodCall;
            }

            /// <inheritdoc />
            async public override Task ConfigureMethodCallAsync()
            {
                var methodCall = this.MethodCall;

                List<string> persistedNameMappings = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                // These two lookups keep the same point for slot and terminal. The three that
                // follow each place a terminal into a slot keyed by a different point.
                persistedNameMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                persistedNameMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;

                persistedNameMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                persistedNameMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;

                // This is the only shifted assignment in the offset layout. The slot for (0, 25)
                // is never written and stays null.
                persistedNameMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;

                // Null slots, such as the one for (0, 25), reach PersistedNameTerminalMapper
                // unchanged inside the list.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedNameMappings));
            }
        }

        /// <summary>
        /// Converts the 9209 gain calibration node. Its seven assigned slots are the most of any
        /// resolution here, one more than the 9208 gain layout.
        /// </summary>
        internal class Adjust9209GainCalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="Adjust9209GainCalibrationNodeConverterMethodCallResolution"/> class.
            /// </summary>
            /// <param name="context">The parent context.</param>
            /// <param name="oldNode">The node this resolution applies to.</param>
            public Adjust9209GainCalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode) { }

            /// <summary>
            /// Creates the method call node that will replace the old node.
            /// </summary>
            /// <returns>The new node.</returns>
            protected override MethodCall CreateMethodCall()
            {
                var newMethodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Only this target string separates the node from the 9209 offset resolution's
                // call. The two CreateMethodCall bodies are otherwise identical.
                newMethodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust 9209 Gain Calibration.gvi");
                return newMethodCall;
            }

            /// <inheritdoc />
            async public override Task ConfigureMethodCallAsync()
            {
                var methodCall = this.MethodCall;

                List<string> persistedNameMappings = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                // The first six assignments repeat the 9208 gain layout point for point. Only the
                // seventh, further down, is new.
                persistedNameMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                persistedNameMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;

                persistedNameMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                persistedNameMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;

                persistedNameMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                persistedNameMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;

                // The slot for (0, 35) is filled from the terminal whose hotspot is (25, 0). It is
                // the only lookup in these layouts whose x is neither 0 nor 50. If the new call
                // has no terminal there, this line throws before the mapping below is registered.
                persistedNameMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 0))).TerminalIdentifier;

                // By this point the list holds seven assigned slots. Every other entry up to
                // DAQmxTerminalCount is still null.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedNameMappings));
            }
        }

        /// <summary>
        /// Converts the 9209 offset calibration node. It uses the same five slot assignments as the
        /// 9208 offset resolution, and only the .gvi target differs.
        /// </summary>
        internal class Adjust9209OffsetCalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="Adjust9209OffsetCalibrationNodeConverterMethodCallResolution"/> class.
            /// </summary>
            /// <param name="context">The parent context.</param>
            /// <param name="oldNode">The node this resolution applies to.</param>
            public Adjust9209OffsetCalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode) { }

            /// <summary>
            /// Creates the method call node that will replace the old node.
            /// </summary>
            /// <returns>The new node.</returns>
            protected override MethodCall CreateMethodCall()
            {
                var newMethodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The target is the 9209 offset routine's .gvi. Its terminal layout below must
                // match the hotspots that this call's terminals actually have.
                newMethodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust 9209 Offset Calibration.gvi");
                return newMethodCall;
            }

            /// <inheritdoc />
            async public override Task ConfigureMethodCallAsync()
            {
                var methodCall = this.MethodCall;

                List<string> persistedNameMappings = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                // As in the other layouts, the slots for (0, 5) and (50, 5) are filled from
                // terminals at those same points.
                persistedNameMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                persistedNameMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;

                persistedNameMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                persistedNameMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;

                // The last assignment here takes the terminal at (0, 25) into the slot for (0,
                // 15). No slot receives a terminal from (0, 35).
                persistedNameMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;

                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedNameMappings));
            }
        }

        /// <summary>
        /// Converts the 9210 calibration node. Its six slot assignments equal those of the 9208
        /// gain resolution, but each class builds its own list, so editing one layout leaves the
        /// other unchanged.
        /// </summary>
        internal class Adjust9210CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="Adjust9210CalibrationNodeConverterMethodCallResolution"/> class.
            /// </summary>
            /// <param name="context">The parent context.</param>
            /// <param name="oldNode">The node this resolution applies to.</param>
            public Adjust9210CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode) { }

            /// <summary>
            /// Creates the method call node that will replace the old node.
            /// </summary>
            /// <returns>The new node.</returns>
            protected override MethodCall CreateMethodCall()
            {
                var newMethodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Names the 9210 routine as the call's target.
                newMethodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust 9210 Calibration.gvi");
                return newMethodCall;
            }

            /// <inheritdoc />
            async public override Task ConfigureMethodCallAsync()
            {
                var methodCall = this.MethodCall;

                List<string> persistedNameMappings = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                // Each lookup repeats the hotspot search from the other resolutions. Any lookup
                // that finds no terminal stops the method before the mapping is registered.
                persistedNameMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                persistedNameMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;

                persistedNameMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                persistedNameMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;

                persistedNameMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                // This line, filling the (0, 25) slot from the terminal at (0, 35), is what
                // separates the 6-slot 9210 layout from the 5-slot offset layouts.
                persistedNameMappings[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;

                // The list is handed over as built, with six assigned entries and the rest null.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedNameMappings));
            }
        }

        internal partial class Adjust9211CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="Adjust9211CalibrationNodeConverterMethodCallResolution"/> class.
            /// </summary>
            /// <param name="context">The parent context.</param>
            /// <param name="oldNode">The node this resolution applies to.</param>
            public Adjust9211CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode) { }

            /// <summary>
            /// Creates the method call node that will replace the old node.
            /// </summary>
            /// <returns>The new node.</returns>
            protected override MethodCall CreateMethodCall()
            {
                // Builds the replacement call for the 9211 routine through
                // Context.VirtualInstrument, in the same way as the other resolutions.
                var newMethodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The name string is passed verbatim to CreateQualifiedName, so it must match the
                // routine's .gvi file name exactly.
                newMethodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust 9211 Calibration.gvi");
                return newMethodCall;
            }
        }

        #endregion
    }
}
