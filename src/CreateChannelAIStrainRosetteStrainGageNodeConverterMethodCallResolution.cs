/*
 * Converts an old Rosette Strain Gage create-channel instrument node into a call to the named gvi.
 * CreateMethodCall makes the node, and ConfigureMethodCallAsync maps old terminal slots to
 * identifiers of the new node's terminals, which it finds by hotspot. Old excitation terminals
 * (15,0) and (25,0) are merged into one new terminal. Old slot (25,50) is then pointed at new
 * (25,0), and the list is registered as the terminal mapping.
 */
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;
using System.ComponentModel.Composition;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.Core;

namespace NationalInstruments.DAQmx.Conversion
{    
    partial class DaqPluginNodeTransformer
    {

        /// <summary>
        /// Nested in the transformer and instantiated with a context and the old node, like the
        /// other method call resolutions.
        /// </summary>
        internal class CreateChannelAIStrainRosetteStrainGageNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public CreateChannelAIStrainRosetteStrainGageNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// The node is created in the context's virtual instrument before configuration, which
            /// reads its terminals.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The hotspots used in ConfigureMethodCallAsync assume the connector layout of
                // this gvi.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName(@"DAQmx Create Channel (AI-Strain-Rosette Strain Gage).gvi");
                return methodCall;
            }

            public async override System.Threading.Tasks.Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = MethodCall;
                // Holds one entry per old terminal slot, with null as the default for any slot
                // never assigned.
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
                //Resolution - NominalGageResistance 
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                //GageFactor
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;

                // This new terminal is the single target for both old top terminals in the wiring
                // call below.
                WireableTerminal v3_ExcitationAmplitude_NewNode = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0)));
                addMethodWireList = new List<int> {
                    DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0)),
                    DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 0))
                };
                // Awaited so the merged wiring is finished before the remaining slots are
                // assigned.
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, addMethodWireList, InstrumentUse, v3_ExcitationAmplitude_NewNode);
                // Old slot (25,50) is mapped to new (25,0), a different side of the node. This
                // lets the two nodes differ in where that connection sits.
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 50))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 0))).TerminalIdentifier;
                // Old (35,50) maps to the same position on the new call.
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35, 50))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(35, 50))).TerminalIdentifier;

                // The mapper is given the list as filled, and any nulls left in it stay in place.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }
    }
}
