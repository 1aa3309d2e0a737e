/*
 * Rebuilds DAQmx calibration-adjust nodes as method calls and carries their wiring across by
 * matching terminal positions. Each nested resolution class extends DAQmxMethodCallResolution.
 * Where shown, CreateMethodCall adds a MocCommonMethodCall to the context's virtual instrument and
 * points its Target at a qualified .gvi name. ConfigureMethodCallAsync then reads the MethodCall
 * property, finds terminals on it by hotspot, and records their identifiers in a fixed-size list
 * indexed by DAQmxConversionHelpers.GetTerminalIndex. That list and the old InstrumentUse go to
 * the context's terminal mapping through a PersistedNameTerminalMapper, so the configure step
 * relies on MethodCall already holding a node with terminals at the searched hotspots.
 */
using NationalInstruments.Conversion.Classic;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Core;
using NationalInstruments.Linking;
using NationalInstruments.SourceModel;
using NationalInstruments.VI;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System;
using NationalInstruments.Conversion;
using Node = NationalInstruments.Conversion.Classic.Heap.Node;
using NationalInstruments.MocCommon.SourceModel;

namespace NationalInstruments.DAQmx.Conversion
{
    /// <summary>
    /// Converts DAQmx plugin nodes.
    /// </summary>
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        /// <summary>
        /// A method call resolution specific to the Adjust 9231 Calibration node.
        /// </summary>
        internal partial class Adjust9231CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <inheritdoc />
            public override async Task ConfigureMethodCallAsync()
            {
                // Read once into a local so that every lookup below searches the Terminals of the
                // same node.
                var methodCall = MethodCall;

                // Starts with DAQmxTerminalCount null entries because the List indexer only
                // accepts indexes below Count, so each GetTerminalIndex result must fall in 0 to
                // DAQmxTerminalCount - 1. Slots that no lookup fills reach the mapper as null.
                var namesForTerminals = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // Takes the first terminal whose Hotspot equals (0, 5). TerminalIdentifier is read
                // from the FirstOrDefault result without a check, so the new call must expose a
                // terminal at every hotspot searched here.
                var newTerminalId = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                // The slot is picked by the hotspot passed to GetTerminalIndex, not by where the
                // terminal sits in Terminals. For the two top hotspots, (0, 5) here and (50, 5)
                // next, the searched point and the slot point are the same.
                namesForTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = newTerminalId;

                newTerminalId = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                namesForTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = newTerminalId;

                newTerminalId = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // From here on the searched and slot points differ. The new terminal at (0, 15)
                // fills the slot for (0, 45), (50, 15) fills (50, 45), (0, 25) fills (0, 15) and
                // (0, 35) fills (0, 25). Editing either point of a pair moves the identifier to a
                // different slot.
                namesForTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = newTerminalId;

                newTerminalId = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                namesForTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = newTerminalId;

                newTerminalId = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                // Fills the (0, 15) slot with the terminal found lower down at (0, 25), so the two
                // points in each pair must be changed together.
                namesForTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = newTerminalId;

                newTerminalId = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                namesForTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = newTerminalId;

                // Hands the old InstrumentUse, the new call and the filled list to the terminal
                // mapping. With no await in the body, the method runs to completion synchronously
                // and returns a completed task, or a faulted one if a lookup throws.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(namesForTerminals));
            }
        }

        /// <summary>
        /// This Method Call Resolution specific to 9232 calibration node.
        /// </summary>
        internal class Adjust9232CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Constructor to initiate Adjust9232 calibration method call strategy.
            /// </summary>
            /// <param name="context">The basic object conversion context.</param>
            /// <param name="oldNode">The old non VI node.</param>
            public Adjust9232CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <inheritdoc/>
            protected override MethodCall CreateMethodCall()
            {
                // Creates the node inside Context.VirtualInstrument, the instrument being
                // converted. Among the CreateMethodCall overrides here, the Target string is the
                // only difference.
                MocCommonMethodCall node = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // CreateQualifiedName turns the .gvi file name into the Target that this call
                // refers to.
                node.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust 9232 Calibration.gvi");
                return node;
            }

            /// <inheritdoc />
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;

                // Repeats the 9231 table exactly: six lookups, with the two top points kept and
                // the four lower ones remapped to other slots.
                var namesForTerminals = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                var newTerminalId = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                namesForTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = newTerminalId;

                newTerminalId = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                namesForTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = newTerminalId;

                newTerminalId = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // Remapped pair: the terminal at (0, 15) goes to the slot for (0, 45).
                namesForTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = newTerminalId;

                newTerminalId = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                namesForTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = newTerminalId;

                newTerminalId = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                namesForTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = newTerminalId;

                newTerminalId = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                namesForTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = newTerminalId;

                // InstrumentUse and methodCall are the two ends of the mapping, and the list
                // decides which slot each identifier lands in.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(namesForTerminals));
            }
        }

        /// <summary>
        /// This Method Call Resolution specific to 9234 Gain calibration node.
        /// </summary>
        internal class Adjust9234GainCalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Constructor to initiate Adjust9234 gain calibration method call strategy.
            /// </summary>
            /// <param name="context">The basic object conversion context.</param>
            /// <param name="oldNode">The old non VI node.</param>
            public Adjust9234GainCalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <inheritdoc/>
            protected override MethodCall CreateMethodCall()
            {
                // Same creation pattern, pointing the new node at the 9234 gain .gvi.
                MocCommonMethodCall node = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                node.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust 9234 Gain Calibration.gvi");
                return node;
            }

            /// <inheritdoc />
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;

                // Builds the same six-entry hotspot table as the 9231 and 9232 resolutions, so any
                // change to one table has to be weighed against the others.
                var namesForTerminals = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                var newTerminalId = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                namesForTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = newTerminalId;

                newTerminalId = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                namesForTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = newTerminalId;

                newTerminalId = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // Remapped pair: (0, 15) on the new call fills the (0, 45) slot.
                namesForTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = newTerminalId;

                newTerminalId = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                namesForTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = newTerminalId;

                newTerminalId = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                namesForTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = newTerminalId;

                newTerminalId = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                namesForTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = newTerminalId;

                // Registers the mapping synchronously, as the other resolutions do.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(namesForTerminals));
            }
        }

        /// <summary>
        /// This Method Call Resolution specific to 9234 Offset calibration node.
        /// </summary>
        internal class Adjust9234OffsetCalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Constructor to initiate Adjust9234 offset calibration method call strategy.
            /// </summary>
            /// <param name="context">The basic object conversion context.</param>
            /// <param name="oldNode">The old non VI node.</param>
            public Adjust9234OffsetCalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <inheritdoc/>
            protected override MethodCall CreateMethodCall()
            {
                // Same creation pattern, pointing the new node at the 9234 offset .gvi.
                MocCommonMethodCall node = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                node.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust 9234 Offset Calibration.gvi");
                return node;
            }

            /// <inheritdoc />
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;

                // Unlike the other tables here, this one has five lookups. Nothing is searched at
                // (0, 35), so the slot for (0, 25) stays null in the list given to the mapper.
                var namesForTerminals = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                var newTerminalId = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                namesForTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = newTerminalId;

                newTerminalId = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                namesForTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = newTerminalId;

                newTerminalId = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                namesForTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = newTerminalId;

                newTerminalId = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                namesForTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = newTerminalId;

                // Last lookup in this table: (0, 25) fills the (0, 15) slot, matching the other
                // resolutions up to this point.
                newTerminalId = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                namesForTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = newTerminalId;

                // The list still has DAQmxTerminalCount entries, one of them left unfilled
                // compared with the six-lookup resolutions.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(namesForTerminals));
            }
        }

        /// <summary>
        /// Method Call Resolution specific to 9238 Adjust Calibration node.
        /// </summary>
        internal class Adjust9238CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Constructor to initiate Adjust9238 calibration method call strategy.
            /// </summary>
            /// <param name="context">The basic object conversion context.</param>
            /// <param name="oldNode">The old non VI node.</param>
            public Adjust9238CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <inheritdoc/>
            protected override MethodCall CreateMethodCall()
            {
                // Same creation pattern, pointing the new node at the 9238 .gvi.
                MocCommonMethodCall node = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                node.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust 9238 Calibration.gvi");
                return node;
            }

            /// <inheritdoc />
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;

                // Same six-entry table as the 9231, 9232 and 9234 gain resolutions, including the
                // lookup at (0, 35) that the offset resolution leaves out.
                var namesForTerminals = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                var newTerminalId = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                namesForTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = newTerminalId;

                newTerminalId = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                namesForTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = newTerminalId;

                // Remapped pair: (0, 15) on the new call fills the (0, 45) slot.
                newTerminalId = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                namesForTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = newTerminalId;

                newTerminalId = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                namesForTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = newTerminalId;

                newTerminalId = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                namesForTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = newTerminalId;

                // (0, 35) fills the (0, 25) slot, the one that stays null in the 9234 offset
                // resolution.
                newTerminalId = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                namesForTerminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = newTerminalId;

                // Registers the mapping for the 9238 node, with the same synchronous completion as
                // the others.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(namesForTerminals));
            }
        }

        /// <summary>
        /// Method Call Resolution specific to 9239 Calibration node.
        /// </summary>
        internal partial class Adjust9239CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Constructor to initiate Adjust9239 calibration method call strategy.
            /// </summary>
            /// <param name="context">The basic object conversion context.</param>
            /// <param name="oldNode">The old non VI node.</param>
            public Adjust9239CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <inheritdoc/>
            protected override MethodCall CreateMethodCall()
            {
                // Same creation pattern, pointing the new node at the 9239 .gvi.
                MocCommonMethodCall node = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                node.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust 9239 Calibration.gvi");
                return node;
            }
        }
    }
}
