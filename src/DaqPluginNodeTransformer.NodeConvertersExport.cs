using System.Diagnostics.CodeAnalysis;
using NationalInstruments.Conversion;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Core;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.DAQmx;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Envoys;
using NationalInstruments.VI.SourceModel;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;

namespace NationalInstruments.DAQmx.Conversion
{
    /// <summary>
    /// Trasnformer for node Converters.
    /// </summary>
    [Export(typeof(IBasicObjectConversionTransformer))]
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
    }
}
