using System.ComponentModel.Composition;
using System.Runtime.Versioning;
using NationalInstruments.Conversion.Classic;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.SourceModel;
using NationalInstruments.VI.SourceModel;

namespace NationalInstruments.DAQmx.Conversion
{
    [Export(typeof(IBasicObjectConversionTransformer))]
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
    }
}
