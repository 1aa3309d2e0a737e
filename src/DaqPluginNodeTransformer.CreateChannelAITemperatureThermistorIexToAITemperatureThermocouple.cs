/*
 * Converts old DAQmx create-channel nodes for thermistor and thermocouple temperature channels
 * into method calls on the context's virtual instrument. Each CreateMethodCall builds a
 * MocCommonMethodCall whose target is a named .gvi. Each ConfigureMethodCallAsync then reads the
 * new call's terminals by hotspot and records which new terminal stands for each old terminal
 * position. Some pairs of old positions are passed to the merged-cluster helper instead. The
 * finished mapping is then registered with Context.TerminalMapping. Context, InstrumentUse and
 * MethodCall come from the DAQmxMethodCallResolution base.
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

namespace NationalInstruments.DAQmx.Conversion
{
    #region Create Channel customs

    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        #region Core

        internal partial class CreateChannelAITemperatureThermistorIexNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Uses the MethodCall already on this resolution, so it expects that call to exist
            /// with its terminals in place before it runs.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = MethodCall;

                // One slot per DAQmx terminal position, all null at first; slots that are never
                // assigned below stay null in the mapping.
                List<string> persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                // Each line indexes the slot by the old node's hotspot and fills it with the
                // identifier of the new call's terminal at the given hotspot, so the two points
                // may differ.
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                // The four left-side inputs rotate. Old (0,45) takes new (0,15); old (0,15),
                // (0,25) and (0,35) take new (0,25), (0,35) and (0,45).
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;

                // New terminal that receives the old (15,0) and (25,0) positions; those two slots
                // get no persisted name here.
                WireableTerminal mergedClusterTerminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0)));
                List<int> mergedClusterElements = new List<int>() { DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0)), DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 0)) };
                // Awaited before the next mapping so the helper finishes with the context before
                // more slots are filled.
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, mergedClusterElements, InstrumentUse, mergedClusterTerminal);

                // Old (35,0) takes the new (25,0) terminal, which is also a hotspot of the old
                // pair just passed to the helper.
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35, 0))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 0))).TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 50))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 50))).TerminalIdentifier;

                // Old positions (25,50) and (50,35) are handed to the helper with the new (35,50)
                // terminal.
                WireableTerminal positionTerminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(35, 50)));
                List<int> positionElements = new List<int>() { DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 50)), DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 35)) };
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, positionElements, InstrumentUse, positionTerminal);

                // Runs last, after both helper calls, so the mapper gets the list with every slot
                // assigned above.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }

        /// <summary>
        /// Same as the Iex resolution, but it has its own constructor and CreateMethodCall, and it
        /// maps one more terminal.
        /// </summary>
        internal class CreateChannelAITemperatureThermistorVexNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public CreateChannelAITemperatureThermistorVexNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
                {
                }

                protected override MethodCall CreateMethodCall()
                {
                    MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                    // The call targets the Vex thermistor .gvi by qualified name.
                    methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Create Channel (AI-Temperature-Thermistor-Vex).gvi");

                    return methodCall;
                }
                /// <summary>
                /// Follows the same step order as the Iex version: fill slots, pass the first pair,
                /// fill more slots, pass the second pair, then register.
                /// </summary>
                public override async Task ConfigureMethodCallAsync()
                {
                    MethodCall methodCall = MethodCall;

                    List<string> persistedTerminalMapping = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                    persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                    persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                    // Same left-side rotation as the Iex version: old (0,45) to new (0,15), and
                    // old (0,15), (0,25) and (0,35) each move down one row.
                    persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                    persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                    persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                    persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                    persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;

                    WireableTerminal mergedClusterTerminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0)));
                    List<int> mergedClusterElements = new List<int>() { DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0)), DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 0)) };
                    await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, mergedClusterElements, InstrumentUse, mergedClusterTerminal);

                    // Old (35,0) takes new (25,0), the same as in the Iex version.
                    persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35, 0))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 0))).TerminalIdentifier;
                    // This mapping is not in the Iex version. Old (35,50) takes the new (35,0)
                    // terminal, while new (35,50) goes to the second helper call.
                    persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35, 50))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(35, 0))).TerminalIdentifier;
                    persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 50))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 50))).TerminalIdentifier;

                    // The helper receives the new (35,50) terminal for old positions (25,50) and
                    // (50,35). That terminal is a different one from the new (35,0) terminal
                    // mapped just above.
                    WireableTerminal positionTerminal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(35, 50)));
                    List<int> positionElements = new List<int>() { DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 50)), DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 35)) };
                    await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, positionElements, InstrumentUse, positionTerminal);

                    // The mapping is built from the finished list after both awaited helper calls.
                    Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));
                }
        }

        internal partial class CreateChannelAITemperatureThermocoupleNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Passes the context and old node to the base; no state of its own.
            /// </summary>
            public CreateChannelAITemperatureThermocoupleNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Only builds the node here; this part of the class does not override
            /// ConfigureMethodCallAsync.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The call targets the thermocouple .gvi by qualified name.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Create Channel (AI-Temperature-Thermocouple).gvi");

                return methodCall;
            }
        }
        #endregion
    }

    #endregion


}
