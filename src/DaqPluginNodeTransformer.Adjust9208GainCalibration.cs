/*
 * Sets up creation of a call to the DAQmx Adjust 9208 Gain Calibration.gvi routine for a converted
 * node.
 */
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Core;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;

namespace NationalInstruments.DAQmx.Conversion
{
	partial class DaqPluginNodeTransformer
	{
		internal partial class Adjust9208GainCalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
		{
			public Adjust9208GainCalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
			{
			}

			/// <summary>
			/// Creates the node on the context's VirtualInstrument and sets its target to the
			/// qualified name built for the routine. The returned call therefore refers to that
			/// routine.
			/// </summary>
			protected override MethodCall CreateMethodCall()
			{
			MocCommonMethodCall node = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
			node.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust 9208 Gain Calibration.gvi");
			return node;
		}
	}
}
}
