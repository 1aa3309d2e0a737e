/*
 * Converts calls to the DAQmx Configure Input Buffer and Configure Output Buffer VIs into a single
 * property node on the DAQmx Task type. SupportsPath accepts a VI only when its pseudopath text
 * matches one of the two constants. TransformOfTAsync then resolves the Task type and builds a
 * property node with one buffer-size item, chosen by that same path. It places the node where the
 * call was and maps five of the old call's terminals onto it by fixed index.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.Conversion.Classic;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.DAQmx.ConversionUtilities;
using NationalInstruments.Dfir;
using NationalInstruments.InstrumentFramework.DAQmx.SourceModel;
using NationalInstruments.Linking;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Envoys;
using NationalInstruments.DataTypes;

namespace NationalInstruments.DAQmx.Conversion
{
    /// <summary>
    /// Transformer to convert buffer nodes in 2009
    /// </summary>
    [Export(typeof(IBasicObjectConversionTransformer))]
    public class BufferNodeTransformer : StandardVITransform
    {
        /// <summary>
        /// SupportsPath checks paths against this list. It can name the constants declared below
        /// because const values are fixed at compile time, so field initialization order does not
        /// matter.
        /// </summary>
        private readonly IReadOnlyList<string> bufferViList = new List<string>()
        {
            ConfigureInputBuffer,
            ConfigureOutputBuffer,
        };

        private const string ConfigureInputBuffer = @"<vilib>:\DAQmx\configure\buffer.llb\DAQmx Configure Input Buffer.vi";
        private const string ConfigureOutputBuffer = @"<vilib>:\DAQmx\configure\buffer.llb\DAQmx Configure Output Buffer.vi";

        /// <inheritdoc />
        public override bool SupportsPath(LVPath pathToVI)
        {
            // Both tests must pass. A path with matching text that is not a pseudopath is
            // rejected, and the match uses default string equality, so it is exact and
            // case-sensitive.
            return pathToVI.IsPseudopath() && bufferViList.Contains(pathToVI.LVPathToString());
        }

        /// <summary>
        /// Transforms the source node to the target node
        /// </summary>
        /// <param name="obj">The source node</param>
        /// <param name="context">Basic object conversion context</param>
        /// <returns>Target node</returns>
        protected override async Task TransformOfTAsync(InstrumentUse obj, BasicObjectConversionContext context)
        {
            // The Task type is looked up through the block diagram's dependency scope, and First
            // throws if the lookup yields nothing.
            var taskNamedType = await (await context.VirtualInstrument.BlockDiagram.GetDependencyResolutionScope().ResolveAsync(UdrClassTypes.TaskQualifiedName)).First().GetTypeFromSignatureCacheAsync();

            var bufferPropertyNode = PropertyNode.Create(ElementCreateInfo.ForNew);
            bufferPropertyNode.Instance = new PropertyNodeInstance(taskNamedType, NIType.Unset, new DefaultPropertyNodeFilterProvider(DefaultPropertyNodeTypeHelperProvider.Singleton, "Advanced_Buffer"));

            // The first item in semantic order is reused as the buffer-size item, and the branch
            // below sets its property.
            PropertyItemTerminal bufferSizePropertyItemTerminal = bufferPropertyNode.PropertyItemTerminalsInSemanticOrder.First();

            if (obj.TargetAsPseudopathOrAbsolutePath.LVPathToString() == ConfigureInputBuffer)
            {
                bufferSizePropertyItemTerminal.Property = new PropertyItem("Input_BufSize_186C");
            }
            else if (obj.TargetAsPseudopathOrAbsolutePath.LVPathToString() == ConfigureOutputBuffer)
            {
                bufferSizePropertyItemTerminal.Property = new PropertyItem("Output_BufSize_186D");
            }
            else
            {
                // Reached only for a target other than the two buffer VIs.
                throw new NotImplementedException("Attempted to convert non supported node.");
            }

            bufferPropertyNode.AddTerminal(bufferSizePropertyItemTerminal);
            // Every item terminal, including the buffer-size one, is set to Output direction.
            bufferPropertyNode.PropertyItemTerminalsInSemanticOrder.ForEach(t => t.Direction = NationalInstruments.CommonModel.Direction.Output);
            context.VirtualInstrument.AddNode(bufferPropertyNode, obj.Bounds, obj.Label);
            
            // Old terminals are mapped by fixed index: 0 to task in, 4 to task out, 11 to error
            // in, 15 to error out, and 7 to the buffer-size item.
            context.TerminalMapping.CreateTerminalMapping(obj.Terminals[0], bufferPropertyNode.InstanceInTerminal);
            context.TerminalMapping.CreateTerminalMapping(obj.Terminals[4], bufferPropertyNode.InstanceOutTerminal);
            context.TerminalMapping.CreateTerminalMapping(obj.Terminals[11], bufferPropertyNode.ErrorInTerminal);
            context.TerminalMapping.CreateTerminalMapping(obj.Terminals[15], bufferPropertyNode.ErrorOutTerminal);
            context.TerminalMapping.CreateTerminalMapping(obj.Terminals[7], bufferSizePropertyItemTerminal);
        }
    }
}
