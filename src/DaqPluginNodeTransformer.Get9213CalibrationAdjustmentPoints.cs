/*
 * Creates the method call node for the 9213 calibration adjustment points conversion, targeting a
 * named .gvi inside the context's virtual instrument.
 */
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.SourceModel;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.Core;

namespace NationalInstruments.DAQmx.Conversion
{
    public partial class DaqPluginNodeTransformer
    {
        internal partial class Get9213CalibrationAdjustmentPointsNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public Get9213CalibrationAdjustmentPointsNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode) { }
            protected override MethodCall CreateMethodCall()
            {
                var mc = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The target is a qualified name built from the .gvi file name, and it decides
                // which routine the call node invokes.
                mc.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Get 9213 Calibration Adjustment Points.gvi");
                return mc;
            }
        }
    }
}
