/*
 * Creates a method call for an Adjust 9220 Calibration node and links its terminals to the old
 * node. CreateMethodCall places a MocCommonMethodCall that targets DAQmx Adjust 9220
 * Calibration.gvi in the context's virtual instrument. ConfigureMethodCallAsync looks up six
 * terminals on MethodCall by hotspot, files their identifiers under connector slots, and passes
 * the list to the context's terminal mapping.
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
        internal class Adjust9220CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Passes the conversion context and the old node to the base class; nothing else is
            /// set up.
            /// </summary>
            public Adjust9220CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {}
        
            /// <summary>
            /// Create a method call node.
            /// </summary>
            /// <returns>A configured, unbound method call node.</returns>
            protected override MethodCall CreateMethodCall()
            {
                // The node is made through Context.VirtualInstrument, which ties it to the
                // instrument under conversion.
                MocCommonMethodCall methodCallNode = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Only the target name is assigned; the node is returned unbound, as the summary
                // states.
                methodCallNode.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust 9220 Calibration.gvi");
                return methodCallNode;
            }
        
            /// <summary>
            /// Configure the contents of a method call to match the Node's VIs inputs.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
        		var methodCall = MethodCall;
        		// The DAQmxTerminalCount nulls give every slot an index the indexer can write to;
        		// slots that nothing fills are passed on as null.
        		var terminalIdentifiers = new List<string>( new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
        		// The match is on the exact hotspot. Without a match, FirstOrDefault returns null
        		// and reading TerminalIdentifier on the next line throws.
        		var terminal0 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0F,5F)));
        		terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0F,5F))] = terminal0.TerminalIdentifier; 
        		var terminal1 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50F,5F)));
        		terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50F,5F))] = terminal1.TerminalIdentifier; 
        		var terminal2 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0F,15F)));
        		// From here the hotspot and the slot differ: the terminal at (0,15) is filed under
        		// the slot for (0,45), and (50,15) under the slot for (50,45).
        		terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0F,45F))] = terminal2.TerminalIdentifier; 
        		var terminal3 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50F,15F)));
        		terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50F,45F))] = terminal3.TerminalIdentifier; 
        		var terminal4 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0F,25F)));
        		// Then (0,25) is filed under the slot for (0,15), and (0,35) under the slot for
        		// (0,25).
        		terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0F,15F))] = terminal4.TerminalIdentifier; 
        		var terminal5 = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0F,35F)));
        		terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0F,25F))] = terminal5.TerminalIdentifier; 
                // This is called after all six slots are set, so the mapper reads the complete
                // list.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalIdentifiers));
            }
        }
}
}
