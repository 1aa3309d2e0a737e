/*
 * Converts an old Sound Pressure Microphone create-channel instrument node into a call to the
 * named gvi. CreateMethodCall builds the call node, and ConfigureMethodCallAsync then reads that
 * call's terminals. ConfigureMethodCallAsync fills a slot list indexed by old terminal position
 * with identifiers of new terminals found by hotspot. Two old output positions are sent together
 * through the merged-cluster helper to one new terminal. The filled list is then registered as the
 * old node's terminal mapping.
 */
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;
using System.ComponentModel.Composition;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System;
using NationalInstruments.Core;

namespace NationalInstruments.DAQmx.Conversion
{
    partial class DaqPluginNodeTransformer
    {
        /// <summary>
        /// Unlike the other converters, this one maps most terminals one-to-one and merges only a
        /// single pair of outputs.
        /// </summary>
        internal class CreateChannelAISoundPressureMicrophoneNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Passes the conversion context and the old node to the base class unchanged. The base
            /// class exposes them here as Context and InstrumentUse.
            /// </summary>
            public CreateChannelAISoundPressureMicrophoneNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the new call node inside the context's virtual instrument.
            /// ConfigureMethodCallAsync later reads this node through MethodCall, so its terminals
            /// must already exist with the expected hotspots.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Points the node at the gvi by its qualified file name. The hotspots used below
                // must match that gvi's connector layout.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName(@"DAQmx Create Channel (AI-Sound Pressure-Microphone).gvi");
                return methodCall;
            }

            public async override Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = MethodCall;
                // Starts with one null per old terminal slot. Slots that are never assigned, such
                // as old (25,0), stay null.
                List<string> persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                List<int> addMethodWireList;

                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                //Physical Channel Name - ANameIn
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                //Physical Channel Name Out - ANameOut
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                //Max - Maximum
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                // Old slot (0,25) takes the new terminal one row lower, at (0,35).
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                // Old slot (0,35) likewise shifts to new (0,45).
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;
                //Microphone Sensitivity
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0))).TerminalIdentifier;
                //Per value - Units
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35, 0))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 0))).TerminalIdentifier;
                // Old (15,50) and (25,50) keep the same positions on the new call.
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 50))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 50))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 50))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 50))).TerminalIdentifier;
                //MicrophoneIn - MicrophoneOut
                WireableTerminal MicrophoneOut_NewNode = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(35, 50)));
                // Old right-side positions (50,15) and (50,25) are merged into the new (35,50)
                // terminal instead of each getting their own slot.
                addMethodWireList = new List<int> {
                    DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15)),
                    DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 25))
                };
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, addMethodWireList, InstrumentUse, MicrophoneOut_NewNode);

                // Built from the final list after the awaited wiring, so the mapping covers every
                // slot assigned above.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }
    }
}
