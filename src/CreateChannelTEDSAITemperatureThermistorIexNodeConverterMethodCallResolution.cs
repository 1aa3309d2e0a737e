/*
 * Sets up the terminal mapping and wiring for the DAQmx method call in MethodCall, working with
 * the InstrumentUse node and Context from the DAQmxMethodCallResolution base.
 * ConfigureMethodCallAsync finds terminals on the call by hotspot and writes each terminal's
 * identifier into a fixed-size list, at the slot that GetTerminalIndex computes from a point that
 * can differ from the hotspot read. The task and error-in pairs go to the merged-cluster wiring
 * helper instead. The list is registered with Context.TerminalMapping only after both awaited
 * wiring steps finish.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Envoys;
using NationalInstruments.Core;
using NationalInstruments.Conversion.Classic.Converters;

namespace NationalInstruments.DAQmx.Conversion
{
    partial class DaqPluginNodeTransformer
    {
        internal partial class CreateChannelTEDSAITemperatureThermistorIexNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Each FirstOrDefault lookup needs a terminal at that exact hotspot. If none matches,
            /// reading TerminalIdentifier from the null result throws NullReferenceException, so
            /// every point here must match the call's connector layout.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = MethodCall;
                // The list starts with DAQmxTerminalCount null entries, so any slot can be written
                // by index. Slots that no line below assigns are still null when the list reaches
                // PersistedNameTerminalMapper.
                List<string> persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                string terminalIdentifier;

                // Add terminal mapping
                // status? | 0, 0 | 0, 5 |
                // channel | 50,0 | 50, 5 |
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalIdentifier;

                // Add terminal mapping
                // physical channel? | 0, 15 | 0, 45 |
                // name to assign | 50,15 | 50,45 |
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // The point shifts here: the terminal found at (0, 15) is stored in the slot for
                // (0, 45), and the one at (50, 15) in the slot for (50, 45).
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalIdentifier;

                // Add terminal mapping
                // RTD | 0, 25 | 0, 15 |
                // A | 0, 35| 0, 25 |
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminalIdentifier;

                // Add terminal mapping
                // | 0, 45 | 0, 35 |
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = terminalIdentifier;

                #region Add Wiring

                // task | 15, 0 | 25, 0 | task
                WireableTerminal match = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0)));
                // Slot indices, not terminals, are the targets, so one helper call covers both
                // positions with the terminal at (15, 0).
                List<int> targetIndices = new List<int>
                {
                    DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0)),
                    DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 0))
                };
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, targetIndices, InstrumentUse, match);

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 0))).TerminalIdentifier;
                // The call's terminal at (25, 0) is recorded one step to the right, in the slot
                // for (35, 0).
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35, 0))] = terminalIdentifier;

                // error in | 25, 50 | 35, 50 | error in
                match = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(35, 50)));
                targetIndices = new List<int>
                {
                    DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 50)),
                    DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 35))
                };
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, targetIndices, InstrumentUse, match);

                #endregion

                // This runs last, so the mapper receives the list only after every slot write and
                // both awaited wiring calls.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }
    }
}
