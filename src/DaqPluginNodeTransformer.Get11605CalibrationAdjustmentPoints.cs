/*
 * Declares the constructor of the nested 11605 calibration-points resolution, passing the
 * conversion context and the old InstrumentUse unchanged to DAQmxMethodCallResolution.
 */
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Core;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;

namespace NationalInstruments.DAQmx.Conversion
{
    /// <summary>
    /// Use for specific cases that common can't handle.
    /// </summary>
    public partial class DaqPluginNodeTransformer
    {
        internal partial class Get11605CalibrationAdjustmentPointsNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Keeps no fields of its own; all state handed in is owned by the base class.
            /// </summary>
            public Get11605CalibrationAdjustmentPointsNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }
        }
    }
}
