/*
 * Converts an old Resistance create-channel instrument node into a call to a new method, recording
 * which terminal on the new call each old terminal slot maps to. The work is in
 * ConfigureMethodCallAsync. It fills a list with one entry per old terminal slot, each holding a
 * new terminal's identifier. Two groups of old terminals are handed to the merged-cluster wiring
 * helper along with a single new terminal. At the end the list is registered with the context's
 * terminal mapping for the old node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Core;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;

namespace NationalInstruments.DAQmx.Conversion
{
    partial class DaqPluginNodeTransformer
    {
        internal partial class CreateChannelAIResistanceNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Each mapping line finds the new terminal by its hotspot with FirstOrDefault and
            /// reads TerminalIdentifier. If the target has no terminal at that hotspot, this throws
            /// a NullReferenceException, so every hotspot used here must exist on the target.
            /// </summary>
            public async override Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = MethodCall;
                // The list has one slot per old terminal and starts filled with nulls. A slot that
                // no line below assigns stays null in the mapper.
                List<string> persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                List<int> addMethodWireList;

                // Slot indices come from positions on the old node and values from positions on
                // the new call. The two may differ: for example, old slot (0,45) is given the new
                // terminal at (0,15).
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                //Physical Channel Name - ANameIn
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                //Physical Channel Name Out - ANameOut
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                //Min - Minimum
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                //Max - Maximum
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                //Resolution - ResistanceConfiguration
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;

                // The new terminal at (15,0) is the single destination for the two old excitation
                // terminals listed next.
                WireableTerminal v3_ExcitationAmplitude_NewNode = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0)));
                addMethodWireList = new List<int> {
                    DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0)),
                    DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 0))
                };
                // Awaited before the code goes on, so the wiring for old (15,0) and (25,0) is
                // finished before any later mapping or wiring step runs.
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, addMethodWireList, InstrumentUse, v3_ExcitationAmplitude_NewNode);
                // Old slot (35,0) is mapped to new (25,0), even though old (25,0) itself was sent
                // to the merged wiring above rather than given a slot.
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35, 0))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 0))).TerminalIdentifier;

                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 50))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 50))).TerminalIdentifier;
                // Old terminals (25,50) and (50,35) both feed this new (35,50) terminal through
                // the merged-cluster helper, so neither gets an entry in the slot list.
                WireableTerminal ExcitationValue_NewNode = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(35, 50)));
                addMethodWireList = new List<int> {
                    DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 50)),
                    DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 35))
                };
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, addMethodWireList, InstrumentUse, ExcitationValue_NewNode);

                // Registered only after every slot has been set, including slot (35,0), which is
                // filled after the first await.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }
    }
}
