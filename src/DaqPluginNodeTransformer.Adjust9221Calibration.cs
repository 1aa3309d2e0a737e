/*
 * Builds the method call node for an Adjust 9221 Calibration node: CreateMethodCall creates a
 * MocCommonMethodCall in the context's virtual instrument and targets DAQmx Adjust 9221
 * Calibration.gvi by qualified name.
 */
using System.ComponentModel.Composition;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Core;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Conversion.Classic;
using NationalInstruments.Composition;

namespace NationalInstruments.DAQmx.Conversion
{
    /// <exclude />
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        internal partial class Adjust9221CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Forwards the context and the old node to the base constructor unchanged.
            /// </summary>
            public Adjust9221CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {}
        
            /// <summary>
            /// Create a method call node.
            /// </summary>
            /// <returns>A configured, unbound method call node.</returns>
            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCallNode = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Only the target name is set, so the node is returned unbound.
                methodCallNode.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust 9221 Calibration.gvi");
                return methodCallNode;
            }
        }
}
}
