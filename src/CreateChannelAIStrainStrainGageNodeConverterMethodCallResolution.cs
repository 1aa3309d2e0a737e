/*
 * Declares how an old Strain Gage create-channel instrument node becomes a new method call node
 * targeting the named gvi.
 */
using NationalInstruments;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;

namespace NationalInstruments.DAQmx.Conversion
{
    partial class DaqPluginNodeTransformer
    {

        internal partial class CreateChannelAIStrainStrainGageNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Forwards the context and the old node to the base class, which exposes them as
            /// Context and InstrumentUse.
            /// </summary>
            public CreateChannelAIStrainStrainGageNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Targets the gvi by its qualified name, so the resulting call uses that gvi's
                // terminal layout.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName(@"DAQmx Create Channel (AI-Strain-Strain Gage).gvi");
                return methodCall;
            }
        }
    }
}
