/*
 * Converts old DAQmx power-up-state nodes, and a cDAQ sync-port node, into method calls on
 * graphical VIs, and records how each old node's terminals line up with the new call's. Each
 * resolution creates a MocCommonMethodCall on the context's VI and points it at a .gvi target by
 * name. Its ConfigureMethodCallAsync then builds a fixed-length list indexed by old-node terminal
 * slot, filled with identifiers of the new call's terminals found by hotspot. That list is wrapped
 * in a PersistedNameTerminalMapper and registered for the old InstrumentUse. Hotspots often move:
 * old (0,45), for example, is paired with new (0,15).
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Core;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;

namespace NationalInstruments.DAQmx.Conversion
{
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        internal partial class GetPowerUpStatesDigitalPullUpPullDownNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Pairs five old hotspots with terminals of the new call: (0,5) and (50,5) keep their
            /// place, old (0,45) and (50,45) take new (0,15) and (50,15), and old (50,15) takes new
            /// (50,25).
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                // The terminals searched below come from this call, so it must already exist with
                // its terminals in place when this method runs.
                MethodCall methodCall = this.MethodCall;
                // Starts as DAQmxTerminalCount null entries so GetTerminalIndex results can be
                // written by position; any slot no line below sets stays null.
                var mapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // Each pairing needs a terminal at the searched hotspot: FirstOrDefault gives null
                // when none matches, and reading TerminalIdentifier from that would throw.
                mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                // The old (0,45) slot is filled from the new terminal at (0,15), not from any
                // terminal at (0,45).
                mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                // Old (50,15) reads new (50,25), one row lower, because new (50,15) is already
                // taken by old (50,45) above.
                mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                // In the registered list the position is the old slot and the value is the new
                // terminal's identifier, tied to the old InstrumentUse and this method call.
                Context.TerminalMapping.CreateTerminalMappingForNode(
                    InstrumentUse, methodCall, new PersistedNameTerminalMapper(mapping));
            }
        }

        /// <summary>
        /// Converts an old Get Power Up States (Digital) node; its five terminal pairings match the
        /// pull-up/pull-down getter's exactly.
        /// </summary>
        internal class GetPowerUpStatesDigitalNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Hands the conversion context and the old node to the base resolution and stores
            /// nothing else.
            /// </summary>
            public GetPowerUpStatesDigitalNodeConverterMethodCallResolution
                (BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            { }

            /// <summary>
            /// Builds the replacement node for the old one; the caller receives it unconfigured,
            /// with no terminal pairing yet.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                // The node is created on the VI held by the context, so it lives in the VI being
                // converted.
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The target is only a qualified .gvi name; the call's terminals come from that
                // VI, and the hotspots searched later depend on its layout.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Get Power Up States (Digital).gvi");
                return methodCall;
            }

            /// <summary>
            /// Same pairing as the getter above: (0,5) and (50,5) unchanged, old (0,45)/(50,45) to
            /// new (0,15)/(50,15), old (50,15) to new (50,25).
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = this.MethodCall;
                // The list length must cover every index GetTerminalIndex can return for the
                // hotspots used, or the indexed writes below would go out of range.
                var mapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]) ;
                mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                // The one pairing on the right side that shifts: old (50,15) reads the new
                // terminal at (50,25).
                mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                Context.TerminalMapping.CreateTerminalMappingForNode(
                    InstrumentUse, methodCall , new PersistedNameTerminalMapper(mapping));
            }
        }

        /// <summary>
        /// Converts an old Set Power Up States (Analog) node; it fills six slots, one more than the
        /// other setters, all extra pairings on the left side.
        /// </summary>
        internal class SetPowerUpStatesAnalogNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public SetPowerUpStatesAnalogNodeConverterMethodCallResolution
                (BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            { }

            /// <summary>
            /// Creates the analog setter call on the context's VI, targeting its .gvi by qualified
            /// name.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Set Power Up States (Analog).gvi");
                return methodCall;
            }

            /// <summary>
            /// The first four pairings match the getters; the analog setter then adds two left-side
            /// pairings, each shifted down by ten.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = this.MethodCall;
                var mapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]) ;
                mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] =
                   methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                // Old (0,15) reads new (0,25), since new (0,15) was already given to old (0,45)
                // above.
                mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier; 
                // Old (0,25) reads new (0,35), so the chain runs old (0,45)→new (0,15), old
                // (0,15)→new (0,25), old (0,25)→new (0,35).
                mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                // All six filled slots are registered in one mapper; the rest of the list stays
                // null.
                Context.TerminalMapping.CreateTerminalMappingForNode(
                    InstrumentUse, methodCall , new PersistedNameTerminalMapper(mapping));
            }
        }

        /// <summary>
        /// Converts an old Set Power Up States (Digital Logic Family) node with five pairings;
        /// unlike the getters, the fifth pairing is on the left side.
        /// </summary>
        internal class SetPowerUpStatesDigitalLogicFamilyNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public SetPowerUpStatesDigitalLogicFamilyNodeConverterMethodCallResolution
                (BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            { }

            /// <summary>
            /// Creates the logic-family setter call, targeting its .gvi by qualified name.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = 
                    GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Set Power Up States (Digital Logic Family).gvi");
                return methodCall;
            }

            /// <summary>
            /// Pairs (0,5) and (50,5) as is, old (0,45)/(50,45) with new (0,15)/(50,15), and old
            /// (0,15) with new (0,25).
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = this.MethodCall;
                var mapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                // Old (0,15) reads new (0,25); unlike the analog setter, no old (0,25) slot is
                // filled here.
                mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier; 
                
                // Registers the five pairings for the old InstrumentUse and the new call.
                Context.TerminalMapping.CreateTerminalMappingForNode(
                    InstrumentUse, methodCall , new PersistedNameTerminalMapper(mapping));
            }
        }

        /// <summary>
        /// Converts an old Set Power Up States (Digital Pull Up Pull Down) node; its pairings match
        /// the logic-family setter's.
        /// </summary>
        internal class SetPowerUpStatesDigitalPullUpPullDownNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public SetPowerUpStatesDigitalPullUpPullDownNodeConverterMethodCallResolution
                (BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            { }

            /// <summary>
            /// Creates the pull-up/pull-down setter call, targeting its .gvi by qualified name.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = 
                    GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Set Power Up States (Digital Pull Up Pull Down).gvi");
                return methodCall;
            }

            /// <summary>
            /// Five pairings, the last being old (0,15) to new (0,25), as in the logic-family
            /// setter.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = this.MethodCall;
                var mapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]) ;
                mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] =
                  methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] =
                  methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] =
                  methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier; 
                // The mapper receives the whole list, including its null slots.
                Context.TerminalMapping.CreateTerminalMappingForNode(
                    InstrumentUse, methodCall , new PersistedNameTerminalMapper(mapping));
            }
        }

        /// <summary>
        /// Converts an old Set Power Up States (Digital) node, with the same five pairings as the
        /// other digital setters.
        /// </summary>
        internal class SetPowerUpStatesDigitalNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public SetPowerUpStatesDigitalNodeConverterMethodCallResolution
                (BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            { }

            /// <summary>
            /// Creates the digital setter call, targeting its .gvi by qualified name.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Set Power Up States (Digital).gvi");
                return methodCall;
            }

            /// <summary>
            /// The right-side old (50,15) slot is left null here, while the getters fill it from
            /// new (50,25).
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = this.MethodCall;
                var mapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                // Old (0,15) reads new (0,25), the only left-side pairing beyond (0,5) and (0,45).
                mapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] =
                   methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                // Registers the pairings for the old node so its old slots resolve to the new
                // call's terminal identifiers.
                Context.TerminalMapping.CreateTerminalMappingForNode(
                    InstrumentUse, methodCall , new PersistedNameTerminalMapper(mapping));
            }
        }

        internal partial class AreConfiguredCDAQSyncPortsDisconnectedNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Hands the context and the old sync-port node to the base resolution and adds nothing
            /// else.
            /// </summary>
            public AreConfiguredCDAQSyncPortsDisconnectedNodeConverterMethodCallResolution
                (BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            { }
        }
    }
}
