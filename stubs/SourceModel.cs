// Stand-in for the converter host that loads this plug-in: the new diagram's source model (nodes,
// terminals, wires, property nodes, Build Cluster, constants). Plain working code written from the
// plug-in's calls: a diagram holds the nodes and wires put on it.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.CommonModel;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.Dfir;
using NationalInstruments.Linking;

namespace NationalInstruments.SourceModel
{
    public class Element
    {
        public object Host { get; set; }
    }

    /// <summary>Passed to the Create methods of new nodes.</summary>
    public sealed class ElementCreateInfo
    {
        public static ElementCreateInfo ForNew { get; } = new ElementCreateInfo();
    }

    public enum GrowNodeResizeDirection
    {
        OnlyGrow,
    }

    /// <summary>An end that a wire can be attached to.</summary>
    public interface IWiringEnd
    {
    }

    /// <summary>An element with terminals.</summary>
    public class Wireable : Element
    {
        private readonly List<WireableTerminal> terminals = new List<WireableTerminal>();

        public IEnumerable<WireableTerminal> Terminals => terminals;

        internal T AddTerminal<T>(T terminal)
            where T : WireableTerminal
        {
            terminal.Owner = this;
            terminals.Add(terminal);
            return terminal;
        }

        internal void RemoveTerminal(WireableTerminal terminal) => terminals.Remove(terminal);
    }

    /// <summary>A node of the new diagram.</summary>
    public class Node : Wireable
    {
        public Diagram Diagram { get; internal set; }

        public Rectangle Bounds { get; set; }

        public Label Label { get; set; }

        public virtual string Kind => GetType().Name;

        public override string ToString() => Kind;
    }

    public class Terminal : Element
    {
        public SMPoint Hotspot { get; set; }

        public string TerminalIdentifier { get; set; }
    }

    public class WireableTerminal : Terminal, IWiringEnd
    {
        public WireableTerminal(string identifier, NIType dataType = default, object defaultValue = null)
        {
            TerminalIdentifier = identifier;
            DataType = dataType;
            DefaultValue = defaultValue;
        }

        public Wireable Owner { get; internal set; }

        public Diagram Diagram => (Owner as Node)?.Diagram;

        public NIType DataType { get; set; }

        public object DefaultValue { get; set; }

        public override string ToString() => $"{Owner} '{TerminalIdentifier}'";
    }

    /// <summary>A wire of the new diagram, from a source terminal to a sink terminal.</summary>
    public sealed class Wire
    {
        public Wire(WireableTerminal source, WireableTerminal sink)
        {
            Source = source;
            Sink = sink;
        }

        public WireableTerminal Source { get; }

        public WireableTerminal Sink { get; }

        public override string ToString() => $"{Source} -> {Sink}";
    }

    /// <summary>A diagram: the nodes and wires put on it.</summary>
    public class Diagram : Element
    {
        public List<Node> Nodes { get; } = new List<Node>();

        public List<Wire> Wires { get; } = new List<Wire>();

        public void AddNode(Node node)
        {
            node.Diagram = this;
            Nodes.Add(node);
        }

        public void WireWithin(WireableTerminal source, WireableTerminal sink)
        {
            Wires.Add(new Wire(source, sink));
        }
    }

    /// <summary>A call of a subroutine named by Target; its terminals come from the target's connector pane.</summary>
    public class MethodCall : Node
    {
        public QualifiedName Target { get; set; }

        public override string ToString() => $"{Kind} {Target}";
    }

    /// <summary>A constant of the new diagram; docked to the terminal it feeds, or wired to it.</summary>
    public class Literal : Node
    {
        public Literal(NIType type, object value)
        {
            Type = type;
            Value = value;
            OutputTerminal = AddTerminal(new WireableTerminal("value", type, value));
        }

        public NIType Type { get; }

        public object Value { get; }

        public WireableTerminal OutputTerminal { get; }

        public WireableTerminal DockedTo { get; set; }

        public override string ToString()
        {
            var value = Value is System.Collections.IEnumerable items && !(Value is string) ? "{" + string.Join(", ", items.Cast<object>()) + "}" : Value;
            return $"{Kind} {Type} = {value}" + (DockedTo == null ? string.Empty : $" docked to {DockedTo}");
        }
    }

    /// <summary>What a merge script put on its target (used only by dead code of the plug-in).</summary>
    public class MergeResult
    {
        public MergeResult(IEnumerable<Element> primaryElementsAdded)
        {
            PrimaryElementsAdded = primaryElementsAdded.ToList();
        }

        public IEnumerable<Element> PrimaryElementsAdded { get; }
    }

    public class MergeScript
    {
        private MergeScript(object result)
        {
            Result = result;
        }

        public object Result { get; }

        public static MergeScript FromResult(object scriptBuildResult, object host) => new MergeScript(scriptBuildResult);
    }

    public class MergeScriptResolver
    {
        private readonly MergeScript script;

        public MergeScriptResolver(MergeScript script, object host)
        {
            this.script = script;
        }

        /// <summary>Puts the script's node on the target diagram.</summary>
        public MergeResult Merge(Element target)
        {
            var added = new List<Element>();
            if (script.Result is Node node && target is Diagram diagram)
            {
                diagram.AddNode(node);
                added.Add(node);
            }

            return new MergeResult(added);
        }
    }
}

namespace NationalInstruments.SourceModel.Envoys
{
    /// <summary>A resolved subroutine: its name and the terminals of its connector pane.</summary>
    public class Envoy
    {
        public Envoy(QualifiedName name, IEnumerable<WireableTerminal> connectorPane)
        {
            Name = name;
            ConnectorPane = connectorPane.ToList();
        }

        public QualifiedName Name { get; }

        /// <summary>Templates of the terminals; each call receives copies of them.</summary>
        public IReadOnlyList<WireableTerminal> ConnectorPane { get; }
    }
}

namespace NationalInstruments.VI.SourceModel
{
    using NationalInstruments.SourceModel;

    /// <summary>Bundles its element inputs, in order, into the cluster at its output.</summary>
    public class BuildCluster : Node
    {
        private readonly List<WireableTerminal> elementInputs = new List<WireableTerminal>();

        private BuildCluster()
        {
            ClusterOutTerminal = AddTerminal(new WireableTerminal("cluster out"));
            SetVerticalChunkCount(1, GrowNodeResizeDirection.OnlyGrow);
        }

        public WireableTerminal ClusterOutTerminal { get; }

        public int ElementInputCount => elementInputs.Count;

        public static BuildCluster Create(ElementCreateInfo info) => new BuildCluster();

        /// <summary>Grows the node to count element inputs; it never shrinks.</summary>
        public void SetVerticalChunkCount(int count, GrowNodeResizeDirection direction)
        {
            while (elementInputs.Count < count)
            {
                elementInputs.Add(AddTerminal(new WireableTerminal("element " + elementInputs.Count)));
            }
        }

        public WireableTerminal GetElementInTerminal(int index) => elementInputs[index];
    }
}

namespace NationalInstruments.MocCommon.SourceModel
{
    using NationalInstruments.SourceModel;

    public class MocCommonMethodCall : MethodCall
    {
    }

    public sealed class DefaultPropertyNodeTypeHelperProvider
    {
        public static DefaultPropertyNodeTypeHelperProvider Singleton { get; } = new DefaultPropertyNodeTypeHelperProvider();
    }

    /// <summary>Limits a property node to one group of its type's properties.</summary>
    public class DefaultPropertyNodeFilterProvider
    {
        public DefaultPropertyNodeFilterProvider(DefaultPropertyNodeTypeHelperProvider helperProvider, string group)
        {
            Group = group;
        }

        public string Group { get; }
    }

    /// <summary>The type a property node works on, with its filter.</summary>
    public class PropertyNodeInstance
    {
        public PropertyNodeInstance(NIType type, NIType secondType, DefaultPropertyNodeFilterProvider filterProvider)
        {
            Type = type;
            FilterProvider = filterProvider;
        }

        public NIType Type { get; }

        public DefaultPropertyNodeFilterProvider FilterProvider { get; }

        public override string ToString() => Type + (FilterProvider == null ? string.Empty : $" [{FilterProvider.Group}]");
    }

    /// <summary>A terminal of a property node that reads (Input) or writes (Output) one property.</summary>
    public class PropertyItemTerminal : WireableTerminal
    {
        public PropertyItemTerminal(string identifier)
            : base(identifier)
        {
        }

        public PropertyItem Property { get; set; }

        public Direction Direction { get; set; }

        public override string ToString() => $"{Owner} item '{Property}' ({(Direction == Direction.Output ? "write" : "read")})";
    }

    /// <summary>
    /// A property node: instance and error terminals, and its property item terminals (one chunk
    /// each; a new node has one).
    /// </summary>
    public class BasePropertyNode : Node
    {
        private readonly List<PropertyItemTerminal> items = new List<PropertyItemTerminal>();
        private PropertyNodeInstance instance;
        private bool hasErrorTerminals = true;

        protected BasePropertyNode()
        {
            InstanceInTerminal = AddTerminal(new WireableTerminal("reference in"));
            InstanceOutTerminal = AddTerminal(new WireableTerminal("reference out"));
            ErrorInTerminal = AddTerminal(new WireableTerminal("error in"));
            ErrorOutTerminal = AddTerminal(new WireableTerminal("error out"));
            SetVerticalChunkCount(1, GrowNodeResizeDirection.OnlyGrow);
        }

        public PropertyNodeInstance Instance
        {
            get => instance;
            set
            {
                instance = value;
                InstanceInTerminal.DataType = value.Type;
                InstanceOutTerminal.DataType = value.Type;
            }
        }

        public WireableTerminal InstanceInTerminal { get; }

        public WireableTerminal InstanceOutTerminal { get; }

        /// <summary>Null while the node has no error terminals.</summary>
        public WireableTerminal ErrorInTerminal { get; private set; }

        public WireableTerminal ErrorOutTerminal { get; private set; }

        public bool HasErrorTerminals
        {
            get => hasErrorTerminals;
            set
            {
                if (value == hasErrorTerminals)
                {
                    return;
                }

                hasErrorTerminals = value;
                if (value)
                {
                    ErrorInTerminal = AddTerminal(new WireableTerminal("error in"));
                    ErrorOutTerminal = AddTerminal(new WireableTerminal("error out"));
                }
                else
                {
                    RemoveTerminal(ErrorInTerminal);
                    RemoveTerminal(ErrorOutTerminal);
                    ErrorInTerminal = ErrorOutTerminal = null;
                }
            }
        }

        /// <summary>The properties of the instance type: one per field of a cluster.</summary>
        public IEnumerable<PropertyItem> Properties => (Instance?.Type.FieldNames ?? new string[0]).Select(name => new PropertyItem(name));

        public IEnumerable<PropertyItemTerminal> PropertyItemTerminalsInSemanticOrder => items;

        public IEnumerable<PropertyItemTerminal> PropertyItemTerminalsInSourceModelOrder => items;

        public void AddTerminal(PropertyItemTerminal terminal)
        {
            if (!items.Contains(terminal))
            {
                items.Add(AddTerminal<PropertyItemTerminal>(terminal));
            }
        }

        /// <summary>Grows the node to count property item terminals; it never shrinks.</summary>
        public void SetVerticalChunkCount(int count, GrowNodeResizeDirection direction)
        {
            while (items.Count < count)
            {
                AddTerminal(new PropertyItemTerminal("item " + items.Count));
            }
        }

        public override string ToString() => $"{Kind} on {Instance}";
    }

    public class PropertyNode : BasePropertyNode
    {
        public static PropertyNode Create(ElementCreateInfo info) => new PropertyNode();
    }

    public class CreateLiteralContext
    {
        public CreateLiteralContext(IQualifiedScope scope, NIType type, object defaultValue)
        {
            Type = type;
            DefaultValue = defaultValue;
        }

        public NIType Type { get; }

        public object DefaultValue { get; }
    }

    /// <summary>Builds constants (used only by dead code of the plug-in).</summary>
    public class LiteralBuilder
    {
        public static LiteralBuilder GetLiteralBuilder(object host) => new LiteralBuilder();

        public Task<object> CreateLiteralAsync(CreateLiteralContext context) => Task.FromResult<object>(new Literal(context.Type, context.DefaultValue));
    }
}

namespace NationalInstruments.Linking
{
    using NationalInstruments.InstrumentFramework.DAQmx.SourceModel;
    using NationalInstruments.SourceModel;

    public interface IQualifiedScope
    {
    }

    public interface IResolvedDependency
    {
        Task<NIType> GetTypeFromSignatureCacheAsync();
    }

    public interface IDependencyResolutionScope
    {
        Task<IEnumerable<IResolvedDependency>> ResolveAsync(QualifiedName name);
    }

    public static class DependencyResolutionExtensions
    {
        /// <summary>The scope a diagram resolves names in: the DAQmx API's classes.</summary>
        public static IDependencyResolutionScope GetDependencyResolutionScope(this Diagram diagram) => new ApiScope();

        private sealed class ApiScope : IDependencyResolutionScope
        {
            public Task<IEnumerable<IResolvedDependency>> ResolveAsync(QualifiedName name)
            {
                var type = DAQmxApi.ResolveClass(name);
                IEnumerable<IResolvedDependency> found = type.IsUnset ? new IResolvedDependency[0] : new[] { new Resolved(type) };
                return Task.FromResult(found);
            }
        }

        private sealed class Resolved : IResolvedDependency
        {
            private readonly NIType type;

            public Resolved(NIType type)
            {
                this.type = type;
            }

            public Task<NIType> GetTypeFromSignatureCacheAsync() => Task.FromResult(type);
        }
    }
}
