// Stand-in for the converter host that loads this plug-in: the conversion framework the plug-in
// builds on (transformer base classes, context, terminal mapping, method call resolution). Plain
// working code written from the plug-in's calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Conversion.Classic.Reporting;
using NationalInstruments.Conversion.Classic.Types;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.InstrumentFramework.DAQmx.SourceModel;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Envoys;
using Label = NationalInstruments.Conversion.Classic.Heap.Label;
using SMNode = NationalInstruments.SourceModel.Node;
using Terminal = NationalInstruments.Conversion.Classic.Heap.Terminal;

namespace NationalInstruments.Conversion.Classic.Converters
{
    /// <summary>What a transformer works with while it converts one classic object.</summary>
    public class BasicObjectConversionContext
    {
        public BasicObjectConversionContext(ClassicConverter classicConverter, ConvertedVirtualInstrument virtualInstrument, ErrorLog errorLog, TerminalMapping terminalMapping)
        {
            ClassicConverter = classicConverter;
            VirtualInstrument = virtualInstrument;
            ErrorLog = errorLog;
            TerminalMapping = terminalMapping;
        }

        public ClassicConverter ClassicConverter { get; }

        public ConvertedVirtualInstrument VirtualInstrument { get; }

        public ErrorLog ErrorLog { get; }

        public TerminalMapping TerminalMapping { get; }
    }

    /// <summary>Resolves files and converts classic types.</summary>
    public class ClassicConverter
    {
        private static readonly QualifiedName DaqTaskRefnum = new QualifiedName("UDTagRefnum", "NIDAQ", "Task");
        private static readonly QualifiedName DaqChannelRefnum = new QualifiedName("UDTagRefnum", "NIDAQ", "Channel");

        /// <summary>The envoy of an API VI, or null where the name resolves to nothing.</summary>
        public Task<Envoy> ResolveFileAsync(QualifiedName target) => Task.FromResult(DAQmxApi.ResolveVI(target));

        /// <summary>A DAQmx task or channel refnum becomes the API's task or channel class; other types are not converted here.</summary>
        public static NIType ConvertType(BaseType type)
        {
            var name = (type as UserDefinedTagRefnumType)?.TypeQualifiedName;
            if (name == DaqTaskRefnum)
            {
                return NIType.Class(UdrClassTypes.TaskQualifiedName);
            }

            return name == DaqChannelRefnum ? NIType.Class(UdrClassTypes.ChannelQualifiedName) : NIType.Unset;
        }

        public bool TryGetConvertedWireTerminalType(Terminal terminal, out NIType type)
        {
            type = ConvertType(terminal.DataType);
            return !type.IsUnset;
        }
    }

    /// <summary>The VI being built: its block diagram.</summary>
    public class ConvertedVirtualInstrument
    {
        public Diagram BlockDiagram { get; } = new Diagram();

        public Diagram CurrentDiagram => BlockDiagram;

        /// <summary>Makes a node; it goes on the diagram when it is added.</summary>
        public T CreateNode<T>()
            where T : SMNode, new()
        {
            return new T { Host = this };
        }

        public void AddNode(SMNode node, Rectangle bounds, Label label)
        {
            node.Bounds = bounds;
            node.Label = label;
            BlockDiagram.AddNode(node);
        }

        /// <summary>The stand-in applies every change at once, so there is nothing to commit.</summary>
        public void CommitAndBeginNewTransaction()
        {
        }
    }

    public class ErrorLog
    {
        public List<ConversionMessage> Messages { get; } = new List<ConversionMessage>();

        public void LogMessage(ConversionMessage message) => Messages.Add(message);
    }

    /// <summary>Which new terminal each old terminal goes to.</summary>
    public class TerminalMapping
    {
        private readonly Dictionary<Terminal, WireableTerminal> map = new Dictionary<Terminal, WireableTerminal>();

        public void CreateTerminalMapping(Terminal oldTerminal, WireableTerminal newTerminal) => map[oldTerminal] = newTerminal;

        /// <summary>Maps each old terminal to the new one the strategy names; the others are left as they are.</summary>
        public void CreateTerminalMappingForNode(Heap.Node oldNode, SMNode newNode, INodeTerminalMapper strategy)
        {
            for (var i = 0; i < oldNode.Terminals.Count; i++)
            {
                var newTerminal = strategy.MapTerminal(i, newNode);
                if (newTerminal != null)
                {
                    CreateTerminalMapping(oldNode.Terminals[i], newTerminal);
                }
            }
        }

        /// <summary>The new terminal an old one was mapped to; null if none.</summary>
        public WireableTerminal GetTerminal(Terminal oldTerminal) => map.TryGetValue(oldTerminal, out var terminal) ? terminal : null;
    }

    public interface INodeTerminalMapper
    {
        /// <summary>The new node's terminal for old terminal oldIndex, or null.</summary>
        WireableTerminal MapTerminal(int oldIndex, SMNode newNode);
    }

    /// <summary>Maps old terminal i to the new terminal whose identifier is name i; a null name maps nothing.</summary>
    public class PersistedNameTerminalMapper : INodeTerminalMapper
    {
        private readonly List<string> persistedNames;

        public PersistedNameTerminalMapper(IEnumerable<string> persistedNames)
        {
            this.persistedNames = persistedNames.ToList();
        }

        public WireableTerminal MapTerminal(int oldIndex, SMNode newNode)
        {
            var name = oldIndex < persistedNames.Count ? persistedNames[oldIndex] : null;
            return name == null ? null : newNode.Terminals.FirstOrDefault(t => t.TerminalIdentifier == name);
        }
    }

    public class FileDependency
    {
        public FileDependency(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public override string ToString() => Path;
    }

    public class NextGenFileDependency : FileDependency
    {
        public NextGenFileDependency(string path, QualifiedName name)
            : base(path)
        {
            Name = name;
        }

        public QualifiedName Name { get; }
    }

    /// <summary>Converts classic objects that it claims.</summary>
    public interface IBasicObjectConversionTransformer
    {
        bool ShouldTransform(BasicObject obj);

        Task TransformAsync(BasicObject obj, BasicObjectConversionContext context);

        IEnumerable<FileDependency> ObjectDependencies(BasicObject obj);
    }

    /// <summary>Claims the objects of type T for which ShouldTransformOfT is true.</summary>
    public abstract class SingleTypeConversionTransformer<T> : IBasicObjectConversionTransformer
        where T : BasicObject
    {
        public bool ShouldTransform(BasicObject obj) => obj is T typed && ShouldTransformOfT(typed);

        public Task TransformAsync(BasicObject obj, BasicObjectConversionContext context) => TransformOfTAsync((T)obj, context);

        public virtual IEnumerable<FileDependency> ObjectDependencies(BasicObject obj) => Enumerable.Empty<FileDependency>();

        protected virtual bool ShouldTransformOfT(T obj) => true;

        protected abstract Task TransformOfTAsync(T obj, BasicObjectConversionContext context);
    }

    /// <summary>Claims subVI calls whose path it supports.</summary>
    public abstract class StandardVITransform : SingleTypeConversionTransformer<InstrumentUse>
    {
        public abstract bool SupportsPath(LVPath pathToVI);

        protected override bool ShouldTransformOfT(InstrumentUse obj) => SupportsPath(obj.TargetAsPseudopathOrAbsolutePath);
    }

    /// <summary>Coerces classic wires whose ends convert to types that don't meet.</summary>
    public interface IWireCoercionTransformer
    {
        bool ShouldInsertCoercion(BaseType originalSourceType, BaseType originalSinkType, NIType convertedSourceType, NIType convertedSinkType);

        Task HandleConversionPhase(BasicObjectConversionContext context, Signal signal, IEnumerable<Terminal> sinksToCoerce, SMPoint position);

        IEnumerable<IWiringEnd> HandleWiringPhase(BasicObjectConversionContext context, Signal signal, IEnumerable<Terminal> sinksToCoerce, Diagram diagram, SMPoint position);
    }

    /// <summary>
    /// Builds a method call for an old node: resolves its target, creates the call, gives it the
    /// target's terminals, puts it on the diagram and lets the subclass configure it.
    /// </summary>
    public abstract class MethodCallResolution
    {
        private readonly Diagram diagram;

        protected MethodCallResolution(BasicObjectConversionContext context, BasicObject oldNode, Diagram diagram)
        {
            Context = context;
            this.diagram = diagram;
        }

        public BasicObjectConversionContext Context { get; }

        public string DomainName { get; protected set; }

        protected abstract Label MethodCallLabel { get; }

        protected abstract Rectangle MethodCallBounds { get; }

        /// <summary>Resolves the target; a target that resolves to nothing gets a placeholder.</summary>
        public async Task CreateMethodCallAsync(Func<Task<Envoy>> resolveEnvoy)
        {
            var envoy = await resolveEnvoy();
            var methodCall = envoy == null ? null : CreateMethodCall(envoy);
            if (methodCall == null)
            {
                CreatePlaceholder();
                return;
            }

            foreach (var pin in envoy.ConnectorPane)
            {
                methodCall.AddTerminal(new WireableTerminal(pin.TerminalIdentifier, pin.DataType, pin.DefaultValue) { Hotspot = pin.Hotspot });
            }

            methodCall.Bounds = MethodCallBounds;
            methodCall.Label = MethodCallLabel;
            diagram.AddNode(methodCall);
            ConfigureMethodCall(envoy, methodCall);
        }

        protected abstract MethodCall CreateMethodCall(Envoy envoy);

        protected abstract void ConfigureMethodCall(Envoy envoy, MethodCall methodCall);

        protected abstract void CreatePlaceholder();
    }

    /// <summary>Stands on the new diagram for a subVI that could not be converted.</summary>
    public class PlaceholderNode : SMNode
    {
        public PlaceholderNode(string fileName)
        {
            FileName = fileName;
        }

        public string FileName { get; }

        public override string ToString() => $"{Kind} {FileName}";
    }

    public static class InstrumentUseExtensions
    {
        public static void ReplaceWithPlaceholderNode(this InstrumentUse instrumentUse, BasicObjectConversionContext context, string fileName, ConversionMessage message)
        {
            context.VirtualInstrument.AddNode(new PlaceholderNode(fileName), instrumentUse.Bounds, instrumentUse.Label);
            context.ErrorLog.LogMessage(message);
        }
    }

    public static class ClassicConversionHelpers
    {
        /// <summary>A property node over type; the caller puts it on a diagram.</summary>
        public static BasePropertyNode CreatePropertyNode(BasicObjectConversionContext context, NIType type)
        {
            var node = PropertyNode.Create(ElementCreateInfo.ForNew);
            node.Instance = new PropertyNodeInstance(type, NIType.Unset, null);
            return node;
        }

        /// <summary>Puts a constant of type holding defaultValue beside terminal's node, docked to the terminal or wired to it.</summary>
        public static Task CreateAndWireOrDockConstantToTerminalAsync(BasicObjectConversionContext context, NIType type, Rectangle bounds, WireableTerminal terminal, bool dock, object defaultValue)
        {
            var constant = new Literal(type, defaultValue) { Bounds = bounds };
            terminal.Diagram.AddNode(constant);
            if (dock)
            {
                constant.DockedTo = terminal;
            }
            else
            {
                terminal.Diagram.WireWithin(constant.OutputTerminal, terminal);
            }

            return Task.CompletedTask;
        }
    }
}
