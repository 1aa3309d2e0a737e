/*
 * Converts the 9212 calibration adjustment points node into a method call on a .gvi target and
 * maps its terminals. CreateMethodCall makes the call node and sets its target.
 * ConfigureMethodCallAsync reads the call through the MethodCall property and looks up its
 * terminals by hotspot, so it depends on a call whose terminals sit at the coordinates it names.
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
        internal class Get9212CalibrationAdjustmentPointsNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public Get9212CalibrationAdjustmentPointsNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode) { }
            protected override MethodCall CreateMethodCall()
            {
                var mc = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The hotspots paired in ConfigureMethodCallAsync belong to this target, so
                // changing the file name means rechecking each pair.
                mc.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Get 9212 Calibration Adjustment Points.gvi");
                return mc;
            }

            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall mc = (MethodCall)this.MethodCall;
                // The list holds DAQmxTerminalCount null entries, and slots not set below stay
                // null in the mapper.
                List<String> terminalMap = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                terminalMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminalMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                // The slot for (0,45) takes the terminal of mc at (0,15). A missing terminal makes
                // FirstOrDefault return null and the property read throw.
                terminalMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                terminalMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                // Slot (0,15) takes the terminal at (0,25), one row lower, so the slot and lookup
                // coordinates here differ on purpose.
                terminalMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                terminalMap[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;

                // Registers the filled list for InstrumentUse and mc, after all six slots are set.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, mc, new PersistedNameTerminalMapper(terminalMap));
            }
        }
    }
}
