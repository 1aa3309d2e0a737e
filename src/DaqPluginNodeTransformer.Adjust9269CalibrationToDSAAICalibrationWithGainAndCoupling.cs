/*
 * Builds replacement method-call nodes for several DAQmx calibration-adjust nodes and connects
 * their terminals to the node being converted. Each resolution class's CreateMethodCall adds a
 * MocCommonMethodCall to the context's virtual instrument and sets its Target to a qualified .gvi
 * name. ConfigureMethodCallAsync then reads terminal identifiers off this.MethodCall by hotspot
 * position and stores them in a fixed-size slot list. Each slot index comes from
 * DAQmxConversionHelpers.GetTerminalIndex of a hotspot that often differs from the one read. The
 * list then goes, with the InstrumentUse passed to the base constructor, to
 * Context.TerminalMapping.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using System.Linq;
using NationalInstruments.Conversion.Classic;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.SourceModel;
using NationalInstruments.Conversion;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.Core;


namespace NationalInstruments.DAQmx.Conversion
{
    [Export(typeof(IBasicObjectConversionTransformer))]
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        internal partial class Adjust9269CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Fills six slots and leaves the rest null. Each slot is keyed by a hotspot, and its
            /// value is the identifier of the call terminal found at a hotspot that may be
            /// different. Because the method has no await, it completes synchronously.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = this.MethodCall;
                // Wrapping a new string array gives a list already holding DAQmxTerminalCount null
                // entries, so indexed assignment works without Add. Any slot not written below
                // stays null.
                List<string> persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // FirstOrDefault yields null when no terminal sits at the hotspot, and reading
                // TerminalIdentifier on that null throws NullReferenceException. Every hotspot
                // read in this file must therefore exist on the target method call.
                String terminalIdentifier = methodCall.Terminals.FirstOrDefault((t) => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault((t) => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault((t) => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // The read and index points differ here. The terminal found at (0, 15) is stored
                // in the slot for (0, 45), not the slot for (0, 15).
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault((t) => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault((t) => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                // This continues the shift, with (0, 25) stored in the slot for (0, 15) and, next,
                // (0, 35) in the slot for (0, 25). Changing one pair without the others can place
                // two identifiers under the same slot or leave a slot null.
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault((t) => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminalIdentifier;
                // The mapping is built last, after every slot has been filled, because the list is
                // handed to the mapper as it stands when it is created.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }

        /// <summary>
        /// Resolves the 9775 adjust node. Its terminal layout matches the other calibration
        /// resolutions plus one more input position.
        /// </summary>
        internal class Adjust9775CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public Adjust9775CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the replacement node inside Context.VirtualInstrument and points it at the
            /// named .gvi. Its Terminals are what ConfigureMethodCallAsync searches by hotspot.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The qualified name must refer to a .gvi whose terminals sit at the hotspots read
                // below, or the lookups there throw.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust 9775 Calibration.gvi");
                return methodCall;
            }

            /// <summary>
            /// Fills seven slots using the same pattern as the other resolutions.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = this.MethodCall;
                List<string> persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                String terminalIdentifier = methodCall.Terminals.FirstOrDefault((t) => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault((t) => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault((t) => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault((t) => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault((t) => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault((t) => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminalIdentifier;
                // The extra seventh pair reads the terminal at (0, 45) and stores it in the slot
                // for (0, 35). Slot (0, 45) was already filled from (0, 15) above, so the two
                // assignments touch different slots.
                terminalIdentifier = methodCall.Terminals.FirstOrDefault((t) => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = terminalIdentifier;
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }

        /// <summary>
        /// Resolves the 4463 adjust node. It uses the same six hotspot pairs as the first
        /// resolution in this file and only targets a different .gvi.
        /// </summary>
        internal class Adjust4463CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public Adjust4463CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust 4463 Calibration.gvi");
                return methodCall;
            }

            /// <summary>
            /// Reads (0,5), (50,5), (0,15), (50,15), (0,25) and (0,35), and stores them under
            /// (0,5), (50,5), (0,45), (50,45), (0,15) and (0,25).
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = this.MethodCall;
                List<string> persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                String terminalIdentifier = methodCall.Terminals.FirstOrDefault((t) => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault((t) => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault((t) => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault((t) => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault((t) => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault((t) => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminalIdentifier;
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }
        /// <summary>
        /// Resolves the 4610 adjust node. Its seven-pair layout is identical to the 9775
        /// resolution.
        /// </summary>
        internal class Adjust4610CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public Adjust4610CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust 4610 Calibration.gvi");
                return methodCall;
            }

            /// <summary>
            /// For example, the call terminal at hotspot (50, 15) lands at index
            /// GetTerminalIndex((50, 45)). The old-node terminal at that position is then matched
            /// to it through the persisted name list.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = this.MethodCall;
                List<string> persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                String terminalIdentifier = methodCall.Terminals.FirstOrDefault((t) => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault((t) => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault((t) => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault((t) => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault((t) => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault((t) => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminalIdentifier;
                // This seventh pair, (0, 45) read into slot (0, 35), is the only difference from
                // the 4463 mapping.
                terminalIdentifier = methodCall.Terminals.FirstOrDefault((t) => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = terminalIdentifier;
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }
        /// <summary>
        /// Resolves the DSA AI adjust node. Its mapping differs from the numbered-module
        /// resolutions at the last two positions.
        /// </summary>
        internal class AdjustDSAAICalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public AdjustDSAAICalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust DSA AI Calibration.gvi");
                return methodCall;
            }

            /// <summary>
            /// Keeps the first four pairs of the other resolutions. It then maps (0, 25) and (15,
            /// 0) onto their own slots instead of shifting them.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = this.MethodCall;
                List<string> persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                String terminalIdentifier = methodCall.Terminals.FirstOrDefault((t) => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault((t) => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault((t) => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault((t) => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault((t) => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                // Unlike the other resolutions, the terminal at (0, 25) stays in slot (0, 25) here
                // rather than moving to (0, 15).
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminalIdentifier;
                // (15, 0) has a zero y-coordinate, unlike every other hotspot in this file. This
                // call's .gvi must expose a terminal at that point, or this lookup throws.
                terminalIdentifier = methodCall.Terminals.FirstOrDefault((t) => t.Hotspot.Equals(new SMPoint(15, 0))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] = terminalIdentifier;
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }
        internal partial class AdjustDSAAICalibrationWithGainAndCouplingNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Passes the context and the InstrumentUse to the base class, which the
            /// ConfigureMethodCallAsync overrides above rely on as Context and InstrumentUse.
            /// </summary>
            public AdjustDSAAICalibrationWithGainAndCouplingNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the call node for the gain-and-coupling variant of the DSA AI adjustment.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Only the Target name separates this node from the plain DSA AI call.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust DSA AI Calibration With Gain and Coupling.gvi");
                return methodCall;
            }
        }
    }
}
