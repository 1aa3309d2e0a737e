/*
 * Creates the new method call for an old DAQmx instrument node. The node is made on the
 * conversion's virtual instrument and aimed at a .gvi file by qualified name.
 */
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.SourceModel;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.Core;

namespace NationalInstruments.DAQmx.Conversion
{
    public partial class DaqPluginNodeTransformer
    {
        internal partial class CreateChannelTEDSAIForceIEPESensorNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <param name="context">The <see cref="BasicObjectConversionContext"/> of the transformation.</param>
            /// <param name="oldNode">The <see cref="Node"/> to transform to the new style diagram.</param>
            public CreateChannelTEDSAIForceIEPESensorNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode) { }
            /// <summary>
            /// Create the new-style node.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                // The node is created in Context.VirtualInstrument, so it belongs to the diagram
                // being built.
                var newNode = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();

                // The Target is built from the .gvi file name by
                // GVIMethodCallTargetCreator.CreateQualifiedName.
                newNode.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Create Channel (TEDS-AI-Force-IEPE Sensor).gvi");
                return newNode;
            }
        }
    }
}
