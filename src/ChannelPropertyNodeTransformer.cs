using NationalInstruments.Composition;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Conversion.Classic.Reporting;
using NationalInstruments.DAQmx.ConversionUtilities;
using System.ComponentModel.Composition;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.MocCommon.SourceModel;

namespace NationalInstruments.DAQmx.Conversion
{
    /// <summary>
    /// Convert Channel Property Nodes
    /// </summary>
    [Export(typeof(IBasicObjectConversionTransformer))]
    public class ChannelPropertyNodeTransformer : SingleTypeConversionTransformer<PropNode>
    {
        /// <summary>
        /// Set by MEF
        /// </summary>
        [Import]
        public ICompositionHost Host { get; set; }

        /// <summary>
        /// Return true if the PropNode is using a Channel as a reference input.
        /// </summary>
        /// <param name="obj">PropNode</param>
        /// <returns>Returns if the transformer should be appliped</returns>
        protected override bool ShouldTransformOfT(PropNode obj)
        {
            // Only nodes whose reference input is a DAQmx channel are handled; all other property
            // nodes are left to other transformers.
            return (obj.ReferenceInType.IsDaqChannelType());
        }

        /// <summary>
        /// Transforms the source node to the target node
        /// </summary>
        /// <param name="obj">The source node</param>
        /// <param name="context">Basic object conversion context</param>
        /// <returns>Target node</returns>
        protected override async Task TransformOfTAsync(PropNode obj, BasicObjectConversionContext context)
        {
            // Conversion creates the new property nodes first, so the warning below can depend on
            // whether any were produced.
            var propertyNodes = await obj.ConvertPropertyNode(context);
            await AddCastNodes(context, obj, propertyNodes);
        }

        /// <summary>
        /// Adds a warning since we currently know there is an issue that can't be easily resolved at convert time
        /// </summary>
        /// <param name="context">Basic object conversion context</param>
        /// <param name="originalPropertyNode">The original property node from the v/i</param>
        /// <param name="convertedPropertyNodes">The converted property nodes</param>
        /// <returns>A task that completes once the warning is logged</returns>
        private async Task AddCastNodes(
            BasicObjectConversionContext context,
            PropNode originalPropertyNode,
            IEnumerable<PropertyNode> convertedPropertyNodes)
        {
            // The warning is logged only when at least one property node was created; no nodes
            // means no message.
            if (convertedPropertyNodes.Any())
            {
                context.ErrorLog.LogMessage(DAQmxConversionMessageFactory.ChannelPropertyError());
            }

            // await so the method is async. this is needed to keep the signatures correct
            await Task.FromResult(0);
        }
    }
}
