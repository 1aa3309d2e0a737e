using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.DataTypes;
using NationalInstruments.Dfir;
using NationalInstruments.InstrumentFramework.DAQmx.SourceModel;
using NationalInstruments.Linking;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;

namespace NationalInstruments.DAQmx.ConversionUtilities
{
    /// <summary>
    /// Converts classic DAQmx channel property nodes.
    /// </summary>
    internal static class PropertyNodeConversionExtensions
    {
        /// <summary>
        /// Replaces a classic channel property node with a property node on the DAQmx channel
        /// class: one property item per classic property, in order, with its name and direction
        /// (a written property writes, Output; a read one reads, Input). The reference, error and
        /// property terminals of the classic node are mapped to the new ones.
        /// </summary>
        /// <param name="propNode">The classic property node</param>
        /// <param name="context">Basic object conversion context</param>
        /// <returns>The property nodes made</returns>
        public static async Task<IEnumerable<PropertyNode>> ConvertPropertyNode(this PropNode propNode, BasicObjectConversionContext context)
        {
            // Resolved as BufferNodeTransformer resolves the task class; First() throws if the
            // name does not resolve.
            var channelNamedType = await (await context.VirtualInstrument.BlockDiagram.GetDependencyResolutionScope().ResolveAsync(UdrClassTypes.ChannelQualifiedName)).First().GetTypeFromSignatureCacheAsync();

            var propertyNode = PropertyNode.Create(ElementCreateInfo.ForNew);
            propertyNode.Instance = new PropertyNodeInstance(channelNamedType, NIType.Unset, null);
            propertyNode.SetVerticalChunkCount(propNode.Properties.Count, GrowNodeResizeDirection.OnlyGrow);

            var itemTerminals = propertyNode.PropertyItemTerminalsInSemanticOrder.ToList();
            for (int i = 0; i < propNode.Properties.Count; i++)
            {
                itemTerminals[i].Property = new PropertyItem(propNode.Properties[i].Name);
                itemTerminals[i].Direction = propNode.Properties[i].Write ? NationalInstruments.CommonModel.Direction.Output : NationalInstruments.CommonModel.Direction.Input;
                propertyNode.AddTerminal(itemTerminals[i]);
            }

            context.VirtualInstrument.AddNode(propertyNode, propNode.Bounds, propNode.Label);

            context.TerminalMapping.CreateTerminalMapping(propNode.ReferenceInTerminal, propertyNode.InstanceInTerminal);
            context.TerminalMapping.CreateTerminalMapping(propNode.ReferenceOutTerminal, propertyNode.InstanceOutTerminal);
            context.TerminalMapping.CreateTerminalMapping(propNode.ErrorInTerminal, propertyNode.ErrorInTerminal);
            context.TerminalMapping.CreateTerminalMapping(propNode.ErrorOutTerminal, propertyNode.ErrorOutTerminal);
            for (int i = 0; i < propNode.Properties.Count; i++)
            {
                context.TerminalMapping.CreateTerminalMapping(propNode.Properties[i].Terminal, itemTerminals[i]);
            }

            return new[] { propertyNode };
        }
    }
}
