/*
 * Supplies the method call for converting a TEDS torque-bridge node. CreateMethodCall creates a
 * MocCommonMethodCall in the context's VirtualInstrument and sets its Target to the qualified name
 * of the matching DAQmx Create Channel gvi. The constructor only passes the conversion context and
 * the InstrumentUse node to DAQmxMethodCallResolution.
 */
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
        internal partial class CreateChannelTEDSAITorqueBridgeNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public CreateChannelTEDSAITorqueBridgeNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall vexNodeConverterMethodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                vexNodeConverterMethodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Create Channel (TEDS-AI-Torque-Bridge).gvi");
                return vexNodeConverterMethodCall;
            }
        }
    }
}
