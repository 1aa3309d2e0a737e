/*
 * Builds replacement method calls for legacy DAQmx channel-creation instrument nodes and maps the
 * old node's terminals onto them. Each nested resolution class creates a MocCommonMethodCall on
 * the context's virtual instrument and sets its Target to a specific DAQmx Create Channel .gvi.
 * Its ConfigureMethodCallAsync then reads the terminals of MethodCall by hotspot position and
 * records their identifiers in a slot list indexed by GetTerminalIndex. That list is wrapped in a
 * PersistedNameTerminalMapper and registered through Context.TerminalMapping for the InstrumentUse
 * being replaced. The accelerometer variant also routes pairs of slots into single terminals
 * through WireTogetherMergedClusterAsync before it registers the mapping.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.Core;
using NationalInstruments.Conversion;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;
using static NationalInstruments.DAQmx.Conversion.DAQmxConversionHelpers;
using NationalInstruments.DAQmx;

namespace NationalInstruments.DAQmx.Conversion
{
    /// <summary>
    /// This converter takes depracated control Instrument Node and convert it to 
    /// a new DAQmx Task Configuration and Control Function Node.
    /// </summary>
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        /// <summary>
        /// Method call resolution for a change in method call target.
        /// </summary>
        internal partial class CreateChannelDIDigitalInputNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Configure method call after creation.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                // The list starts with DAQmxTerminalCount null entries, so any slot index that
                // GetTerminalIndex returns can be written directly. Slots that are never assigned
                // below stay null in the mapping.
                var persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                string terminalId = null;
                // Each pair of lines finds the new call's terminal at one hotspot and stores its
                // identifier in the slot that GetTerminalIndex gives for a second point.
                // FirstOrDefault returns null when no terminal sits at that hotspot, and reading
                // TerminalIdentifier would then throw, so the target must expose every one of
                // these positions.
                terminalId = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                persistedTerminalMapping[GetTerminalIndex(new SMPoint(0, 5))] = terminalId;
                terminalId = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                persistedTerminalMapping[GetTerminalIndex(new SMPoint(50, 5))] = terminalId;
                // The left column is shifted: the new terminal at (0,15) fills the slot of (0,45),
                // and the terminals at (0,25), (0,35) and (0,45) below fill the slots of (0,15),
                // (0,25) and (0,35).
                terminalId = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                persistedTerminalMapping[GetTerminalIndex(new SMPoint(0, 45))] = terminalId;
                // On the right side, the new terminal at (50,15) likewise fills the slot of
                // (50,45) rather than its own.
                terminalId = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                persistedTerminalMapping[GetTerminalIndex(new SMPoint(50, 45))] = terminalId;
                terminalId = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                persistedTerminalMapping[GetTerminalIndex(new SMPoint(0, 15))] = terminalId;
                terminalId = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                persistedTerminalMapping[GetTerminalIndex(new SMPoint(0, 25))] = terminalId;
                terminalId = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;
                persistedTerminalMapping[GetTerminalIndex(new SMPoint(0, 35))] = terminalId;
                // Registers the slot list for InstrumentUse against the new call, where each list
                // index is a slot and each string is a terminal identifier of the new call.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }

        /// <summary>
        /// Method call resolution for a change in method call target.
        /// </summary>
        internal class CreateChannelDODigitalOutputNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Constructor for CreateChannelDODigitalOutputNodeConverterMethodCallResolution.
            /// </summary>
            /// <param name="context">Context</param>
            /// <param name="oldNode">Old node instance id.</param>
            public CreateChannelDODigitalOutputNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Create method call.
            /// </summary>
            /// <returns>Method call.</returns>
            protected override MethodCall CreateMethodCall()
            {
                // Creates the replacement node inside the context's virtual instrument and points
                // it, by qualified name, at the DO Digital Output channel-creation .gvi.
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Create Channel (DO-Digital Output).gvi");
                return methodCall;
            }

            /// <summary>
            /// Configure method call after creation.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                var persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                string terminalId = null;
                
                // The hotspot-to-slot table is the same as in the digital input resolution,
                // including the shifted left column and the (50,15) terminal landing in the
                // (50,45) slot.
                terminalId = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                persistedTerminalMapping[GetTerminalIndex(new SMPoint(0, 5))] = terminalId;
                terminalId = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                persistedTerminalMapping[GetTerminalIndex(new SMPoint(50, 5))] = terminalId;
                terminalId = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                persistedTerminalMapping[GetTerminalIndex(new SMPoint(0, 45))] = terminalId;
                terminalId = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                persistedTerminalMapping[GetTerminalIndex(new SMPoint(50, 45))] = terminalId;
                terminalId = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                persistedTerminalMapping[GetTerminalIndex(new SMPoint(0, 15))] = terminalId;
                terminalId = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                persistedTerminalMapping[GetTerminalIndex(new SMPoint(0, 25))] = terminalId;
                terminalId = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;
                persistedTerminalMapping[GetTerminalIndex(new SMPoint(0, 35))] = terminalId;
                // All seven entries are in place before the mapper is built; the remaining slots
                // stay null.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }

        /// <summary>
        /// Method call resolution for a change in method call target.
        /// </summary>
        internal class CreateChannelTEDSAIAccelerationAccelerometerNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Constructor for CreateChannelTEDSAIAccelerationAccelerometerNodeConverterMethodCallResolution.
            /// </summary>
            /// <param name="context">Context</param>
            /// <param name="oldNode">Old node instance id.</param>
            public CreateChannelTEDSAIAccelerationAccelerometerNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Create method call.
            /// </summary>
            /// <returns>Method call.</returns>
            protected override MethodCall CreateMethodCall()
            {
                // Builds the same kind of node as the other resolutions, differing only in the
                // TEDS accelerometer target.
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Create Channel (TEDS-AI-Acceleration-Accelerometer).gvi");
                return methodCall;
            }

            /// <summary>
            /// Configure method call after creation.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                var persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                string terminalId = null;
                // The first seven entries repeat the shared table: the (0,15) terminal goes to the
                // (0,45) slot, (50,15) to (50,45), and the lower left terminals each move up one
                // slot.
                terminalId = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                persistedTerminalMapping[GetTerminalIndex(new SMPoint(0, 5))] = terminalId;
                terminalId = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                persistedTerminalMapping[GetTerminalIndex(new SMPoint(50, 5))] = terminalId;
                terminalId = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                persistedTerminalMapping[GetTerminalIndex(new SMPoint(0, 45))] = terminalId;
                terminalId = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                persistedTerminalMapping[GetTerminalIndex(new SMPoint(50, 45))] = terminalId;
                terminalId = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                persistedTerminalMapping[GetTerminalIndex(new SMPoint(0, 15))] = terminalId;
                terminalId = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                persistedTerminalMapping[GetTerminalIndex(new SMPoint(0, 25))] = terminalId;
                terminalId = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;
                persistedTerminalMapping[GetTerminalIndex(new SMPoint(0, 35))] = terminalId;
                // The new terminal at (15,0) is not stored in persistedTerminalMapping. The slots
                // of (15,0) and (25,0) are left null there and are handed, together with this
                // terminal, to WireTogetherMergedClusterAsync.
                var tempterminalWire = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0)));
                var tempPersitedTerminalId = new List<int> {
                    GetTerminalIndex(new SMPoint(15, 0)),
                    GetTerminalIndex(new SMPoint(25, 0))
                };
                // This is awaited before the lookups that follow, so the first merge is complete
                // before the next terminals are read.
                await WireTogetherMergedClusterAsync(Context, tempPersitedTerminalId, InstrumentUse, tempterminalWire);

                // The new terminal at (25,0) takes the slot of (35,0), while the terminal at
                // (15,50) keeps its own slot.
                terminalId = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 0))).TerminalIdentifier;
                persistedTerminalMapping[GetTerminalIndex(new SMPoint(35, 0))] = terminalId;
                terminalId = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 50))).TerminalIdentifier;
                persistedTerminalMapping[GetTerminalIndex(new SMPoint(15, 50))] = terminalId;

                // The right-side slots of (50,15) and (50,25) were not filled above, because the
                // new (50,15) terminal went to the (50,45) slot. They are passed together with the
                // new bottom terminal at (35,50).
                var tempterminalInput = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(35, 50)));
                var tempPersitedTerminalInput = new List<int> {
                    GetTerminalIndex(new SMPoint(50, 15)),
                    GetTerminalIndex(new SMPoint(50, 25)),
                };
                // The second merge uses the same context and InstrumentUse as the first, so both
                // act on the same old node.
                await WireTogetherMergedClusterAsync(Context, tempPersitedTerminalInput, InstrumentUse, tempterminalInput);
                // The mapping is registered only after both awaited merges have finished, and it
                // contains just the slots filled by the direct lookups.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }
        
        /// <summary>
        /// Method call resolution for a change in method call target.
        /// </summary>
        internal partial class CreateChannelTEDSAIBridgeNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Constructor for CreateChannelTEDSAIBridgeNodeConverterMethodCallResolution.
            /// </summary>
            /// <param name="context">Context</param>
            /// <param name="oldNode">Old node instance id.</param>
            public CreateChannelTEDSAIBridgeNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Create method call.
            /// </summary>
            /// <returns>Method call.</returns>
            protected override MethodCall CreateMethodCall()
            {
                // Only the target differs from the other resolutions: here it is the
                // TEDS-AI-Bridge channel-creation .gvi, given by qualified name.
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Create Channel (TEDS-AI-Bridge).gvi");
                return methodCall;
            }
        }
    }
}
