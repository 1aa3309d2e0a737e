using System.Diagnostics.CodeAnalysis;
using NationalInstruments.Conversion;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Core;
using NationalInstruments.Compiler;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Design;
using NationalInstruments.DAQmx;
using NationalInstruments.InstrumentFramework.Common.SourceModel;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Creators;
using NationalInstruments.SourceModel.Envoys;
using NationalInstruments.VI.SourceModel;
using NationalInstruments.VIAnalysis;
using NationalInstruments.VI.SMCreators;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using NationalInstruments.DAQmx.ConversionPlugin;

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
