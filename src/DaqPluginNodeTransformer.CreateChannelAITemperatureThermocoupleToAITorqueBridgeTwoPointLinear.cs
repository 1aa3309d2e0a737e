/*
 * Converts DAQmx create-channel nodes into method calls on named .gvi targets by rebuilding how
 * their terminals line up. The resolution classes create a MocCommonMethodCall on the context's
 * virtual instrument and set its Target to a qualified .gvi name. Their ConfigureMethodCallAsync
 * methods fill a list of terminal identifiers: the slot computed from one hotspot receives the
 * identifier of the call's terminal at another hotspot. Between two batches of slots, an awaited
 * helper call folds two top-edge slots into one merged-cluster terminal. The finished list is then
 * handed to the context's terminal mapping for the InstrumentUse and the call.
 */
#pragma warning disable 1591

#region usings
using NationalInstruments.Conversion.Classic.Heap;
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.SourceModel;
using NationalInstruments.Conversion;
using System.ComponentModel.Composition;
using NationalInstruments.Core;
using NationalInstruments.MocCommon.SourceModel;
using System.Threading.Tasks;
using NationalInstruments.MocCommon;
using System.Drawing.Imaging;
#endregion

namespace NationalInstruments.DAQmx.Conversion
{
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        #region Changes from Converter to Create Channels in core 11.x
        internal partial class CreateChannelAITemperatureThermocoupleNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Builds the slot-to-terminal list for the converted call. Each slot index comes from
            /// DAQmxConversionHelpers.GetTerminalIndex of one point, and each value is the
            /// TerminalIdentifier of the MethodCall terminal whose Hotspot equals another point.
            /// Every looked-up hotspot must be present on MethodCall, because FirstOrDefault yields
            /// null and reading TerminalIdentifier from it would then throw.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                // Pre-sized with DAQmxTerminalCount null entries so slots can be written by index
                // in any order; slots that are never assigned stay null.
                var persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // Points (0, 5) and (50, 5) use the same point for the slot and for the terminal
                // lookup.
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                // From here the points differ. The slot for (0, 45) receives the terminal found at
                // (0, 15), and the left column shifts the same way below: (0, 25) goes to slot (0,
                // 15), (0, 35) to slot (0, 25) and (0, 45) to slot (0, 35).
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // The right-side terminal at (50, 15) is stored in slot (50, 45).
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;
                // The call's terminal at (15, 0) is the merge target. Slots (15, 0) and (25, 0)
                // are never filled in persistedTerminalMapping here, so those two positions reach
                // the call only through WireTogetherMergedClusterAsync.
                var mergedCluster = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0)));
                var indexes = new List<int>() { DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0)), DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 0)) };
                // Awaited before the remaining slots are filled, so the wiring has completed
                // before CreateTerminalMappingForNode runs.
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, indexes, InstrumentUse, mergedCluster);

                // Second batch: the terminal at (25, 0) goes to slot (25, 50), (15, 50) to slot
                // (50, 15) and (25, 50) to slot (50, 35), while (35, 50) keeps the same point on
                // both sides.
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 50))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 0))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 50))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 35))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 50))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35, 50))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(35, 50))).TerminalIdentifier;

                // Runs last, so every slot assigned above is already in the list when the
                // PersistedNameTerminalMapper is built for the InstrumentUse and methodCall pair.
                Context.TerminalMapping.CreateTerminalMappingForNode(
                    InstrumentUse,
                    methodCall,
                    new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }

        /// <summary>
        /// Produces a DAQmx Create Channel (AI-Torque-Bridge-Polynomial).gvi call. Its first batch
        /// of slots and its merged-cluster step match the thermocouple resolution above; only the
        /// later slots differ.
        /// </summary>
        internal class CreateChannelAITorqueBridgePolynomialNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Passes the context and the InstrumentUse being converted straight to the base class
            /// and keeps no state of its own.
            /// </summary>
            public CreateChannelAITorqueBridgePolynomialNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {

            }
            /// <summary>
            /// Creates the node on Context.VirtualInstrument and points its Target at the qualified
            /// name of the .gvi file.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var newMethodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                newMethodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Create Channel (AI-Torque-Bridge-Polynomial).gvi");
                return newMethodCall;
            }

            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                var persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // The first seven slots follow the same pattern as the thermocouple resolution.
                // For example, slot (0, 45) again receives the terminal at (0, 15).
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;
                // Slots (15, 0) and (25, 0) are merged into the terminal at (15, 0), unchanged
                // from the thermocouple step.
                var mergedCluster = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0)));
                var indexes = new List<int>() { DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0)), DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 0)) };
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, indexes, InstrumentUse, mergedCluster);

                // Unlike the thermocouple case, the terminal at (25, 0) lands in slot (35, 0), and
                // (15, 50) and (35, 50) map to their own points. No value is written for slots
                // (25, 50), (50, 15) or (50, 35).
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35, 0))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 0))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 50))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 50))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35, 50))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(35, 50))).TerminalIdentifier;

                Context.TerminalMapping.CreateTerminalMappingForNode(
                    InstrumentUse,
                    methodCall,
                    new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }

        /// <summary>
        /// Follows the polynomial resolution slot for slot; only the target .gvi name differs.
        /// </summary>
        internal class CreateChannelAITorqueBridgeTableNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public CreateChannelAITorqueBridgeTableNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {

            }
            /// <summary>
            /// Same construction as the other resolutions, with the table .gvi name as the Target.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var newMethodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                newMethodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Create Channel (AI-Torque-Bridge-Table).gvi");
                return newMethodCall;
            }

            /// <summary>
            /// Fills the same slots from the same hotspots as the polynomial version, so a change
            /// to one layout usually has to be mirrored in the other.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                var persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;

                // As above, the terminal at (15, 0) receives the merged pair of slots (15, 0) and
                // (25, 0) before the later slots are set.
                var mergedCluster = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0)));
                var indexes = new List<int>() { DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0)), DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 0)) };
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, indexes, InstrumentUse, mergedCluster);

                // The terminal at (25, 0) is stored in slot (35, 0), and the bottom terminals keep
                // their own points.
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35, 0))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 0))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 50))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 50))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35, 50))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(35, 50))).TerminalIdentifier;

                // Registers the completed list for this InstrumentUse and method call.
                Context.TerminalMapping.CreateTerminalMappingForNode(
                    InstrumentUse,
                    methodCall,
                    new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }

        internal partial class CreateChannelAITorqueBridgeTwoPointLinearNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Hands the context and the InstrumentUse straight to the base class, like the other
            /// resolutions.
            /// </summary>
            public CreateChannelAITorqueBridgeTwoPointLinearNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {

            }
            /// <summary>
            /// Creates the call on Context.VirtualInstrument with the two-point-linear .gvi as its
            /// Target.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var newMethodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                newMethodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Create Channel (AI-Torque-Bridge-Two-Point-Linear).gvi");
                return newMethodCall;
            }
        }
        #endregion

    }
}
