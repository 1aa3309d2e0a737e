/*
 * Converts the 9208 calibration adjustment points node into a method call on a .gvi target and
 * maps its terminals. CreateMethodCall makes the call node and names its target.
 * ConfigureMethodCallAsync then pairs five connector slots with the identifiers of the terminals
 * of the call found at fixed hotspots. Unlike the six-slot variants, it leaves slot (0,15)
 * unassigned.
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
        internal class Get9208CalibrationAdjustmentPointsNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public Get9208CalibrationAdjustmentPointsNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode) { }
            protected override MethodCall CreateMethodCall()
            {
                var mc = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Each hotspot looked up in ConfigureMethodCallAsync has to exist on this target's
                // call node.
                mc.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Get 9208 Calibration Adjustment Points.gvi");
                return mc;
            }

            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall mc = (MethodCall)this.MethodCall;
                // There are DAQmxTerminalCount null entries, and only five of them are filled.
                List<String> terminalMap = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                terminalMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminalMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                // Slot (0,45) takes the terminal at (0,15). A hotspot with no terminal makes
                // FirstOrDefault return null and the property read throw.
                terminalMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                terminalMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                // Slot (50,15) takes the terminal at (50,25), one row lower.
                terminalMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;

                // Registers the five-slot list for InstrumentUse and mc.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, mc, new PersistedNameTerminalMapper(terminalMap));
            }
        }
    }
}
