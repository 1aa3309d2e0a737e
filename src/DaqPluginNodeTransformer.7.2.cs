using System.ComponentModel.Composition;
using NationalInstruments.Conversion.Classic.Converters;

namespace NationalInstruments.DAQmx.Conversion
{
  [Export(typeof(IBasicObjectConversionTransformer))]
  public partial class DaqPluginNodeTransformer : StandardVITransform
  {
  }
}
