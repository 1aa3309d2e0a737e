/*
 * Converts classic DAQmx node uses into method calls by mapping each node's pseudopath to a
 * resolver type. SupportsPath accepts only pseudopaths listed in
 * DeprecatedNodeTransformers.ResolverDictionary or ResolverDictionary. TransformOfTAsync builds a
 * resolver from the same tables and runs its creation and configuration steps in order.
 */
namespace NationalInstruments.DAQmx.Conversion
{
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
using System.Threading.Tasks;
    using NationalInstruments.Conversion.Classic;
    using NationalInstruments.Conversion.Classic.Converters;
    using NationalInstruments.Conversion.Classic.Heap;
    using NationalInstruments.Conversion.Classic.Runner;
    using NationalInstruments.Core;
using NationalInstruments.SourceModel;

    /// <summary>
    /// Transformer for DAQmx VIs.
    /// </summary>
    [Export(typeof(IBasicObjectConversionTransformer))]
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        public override IEnumerable<FileDependency> ObjectDependencies(BasicObject obj)
        {
            // Each converted object depends on the DAQmx API source package for PackageVersion.
            yield return new NextGenFileDependency("ref://NI/daqmx/api-src/" + PackageVersion, QualifiedName.Empty);
        }

        public override bool SupportsPath(LVPath pathToVI)
        {
            // Absolute paths are never handled by this transformer.
            if (!LVPathHelper.IsPseudopath(pathToVI))
            {
                return false;
            }

            return DeprecatedNodeTransformers.ResolverDictionary.ContainsKey(LVPathHelper.LVPathToString(pathToVI)) || ResolverDictionary.ContainsKey(LVPathHelper.LVPathToString(pathToVI));
        }

        protected override async Task TransformOfTAsync(InstrumentUse obj, BasicObjectConversionContext context)
        {
            var resolver = GetNodeResolver(obj, context);

            // A null resolver means the created instance was not a DAQmxMethodCallResolution, so a
            // placeholder is emitted instead.
            if (resolver == null)
            {
                DAQmxConversionHelpers.CreatePlaceholder(obj, context);
                return;
            }

            // This must run first so that resolver.MethodCall.Target exists when the lambda below
            // resolves the file.
            resolver.CreateMethodCallInternal();

            await resolver.CreateMethodCallAsync(
                    () => context.ClassicConverter.ResolveFileAsync(resolver.MethodCall.Target));
            await resolver.ConfigureMethodCallAsync();
        }

        private DAQmxMethodCallResolution GetNodeResolver(InstrumentUse obj, BasicObjectConversionContext context)
        {
            var modelPath = LVPathHelper.LVPathToString(obj.TargetAsPseudopathOrAbsolutePath);

            System.Type resolverType;

            // Deprecated entries take precedence when a path appears in both tables; a path in
            // neither makes the indexer below throw KeyNotFoundException.
            if (DeprecatedNodeTransformers.ResolverDictionary.ContainsKey(modelPath))
            {
                resolverType = DeprecatedNodeTransformers.ResolverDictionary[modelPath];
            }
            else
            {
                resolverType = ResolverDictionary[modelPath];
            }

            // The resolver type needs a constructor taking the context and the node, in that
            // order.
            return System.Activator.CreateInstance(resolverType, context, obj) as DAQmxMethodCallResolution;
        }
    }
}
