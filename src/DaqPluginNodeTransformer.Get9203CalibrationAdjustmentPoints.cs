/*
 * Builds the terminal mapping for the converted 9203 calibration adjustment points call. Each
 * identifier of a terminal on mc is placed in a fixed-size list, at the slot for a connector
 * position. The list is then wrapped in a PersistedNameTerminalMapper and registered for
 * InstrumentUse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.SourceModel;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.Core;

namespace NationalInstruments.DAQmx.Conversion
{
    public partial class DaqPluginNodeTransformer
    {
        internal partial class Get9203CalibrationAdjustmentPointsNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall mc = (MethodCall)this.MethodCall;
                // The list starts with DAQmxTerminalCount null entries so that indexed assignment
                // works, and any slot not assigned below stays null.
                List<String> terminalMap = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                terminalMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminalMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                // Slot and lookup need not share a hotspot: the slot for (0,45) takes the terminal
                // found at (0,15). If no terminal of mc sits at the looked-up hotspot,
                // FirstOrDefault yields null and reading TerminalIdentifier throws.
                terminalMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                terminalMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                terminalMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0))).TerminalIdentifier;
                terminalMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 0))] = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 0))).TerminalIdentifier;
                terminalMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;

                // Runs last, once every slot has been filled.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, mc, new PersistedNameTerminalMapper(terminalMap));
            }
        }
    }
}
