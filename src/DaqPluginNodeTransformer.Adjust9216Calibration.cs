/*
 * Maps the terminals of a converted Adjust 9216 Calibration method call onto connector slots.
 * ConfigureMethodCallAsync finds six terminals on MethodCall by hotspot, writes each identifier
 * into a fixed-size slot list, and passes that list to the context's terminal mapping for the old
 * InstrumentUse.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Core;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Conversion.Classic;
using NationalInstruments.Composition;

namespace NationalInstruments.DAQmx.Conversion
{
    /// <exclude />
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        internal partial class Adjust9216CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
        
            /// <summary>
            /// Configure the contents of a method call to match the Node's VIs inputs.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
        		var methodCall = MethodCall;
        		// The list starts with DAQmxTerminalCount nulls so the indexed writes below have
        		// slots to fill; an empty list would throw on the first write. Slots that nothing
        		// writes to stay null.
        		var terminalIdentifiers = new List<string>( new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
        		// FirstOrDefault yields null when no terminal has this hotspot, and reading
        		// TerminalIdentifier would then throw, so all six hotspots must exist on the
        		// method call.
        		var terminal0 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0F,5F)));
        		terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0F,5F))] = terminal0.TerminalIdentifier; 
        		var terminal1 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50F,5F)));
        		terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50F,5F))] = terminal1.TerminalIdentifier; 
        		var terminal2 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0F,15F)));
        		// From here the search point and the slot point differ: the terminal at (0,15)
        		// lands in the slot for (0,45), and (50,15) lands in the slot for (50,45).
        		terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0F,45F))] = terminal2.TerminalIdentifier; 
        		var terminal3 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50F,15F)));
        		terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50F,45F))] = terminal3.TerminalIdentifier; 
        		var terminal4 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0F,25F)));
        		// Likewise (0,25) fills the slot for (0,15), and (0,35) then fills the slot for
        		// (0,25).
        		terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0F,15F))] = terminal4.TerminalIdentifier; 
        		var terminal5 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0F,35F)));
        		terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0F,25F))] = terminal5.TerminalIdentifier; 
                // This runs last, so the mapper receives the list with every slot already set.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalIdentifiers));
            }
        }
}
}
