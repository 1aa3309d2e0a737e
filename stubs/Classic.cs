// Stand-in for the converter host that loads this plug-in: the classic VI's objects (paths, nodes,
// terminals, wires, types) and the conversion messages. Plain working code written from the
// plug-in's calls and from what the host run needs.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using NationalInstruments.Conversion.Classic.Types;
using NationalInstruments.Core;

namespace NationalInstruments.Conversion.Classic
{
    /// <summary>A classic path: absolute, or a pseudopath such as &lt;vilib&gt;:\DAQmx\....</summary>
    public class LVPath
    {
        public LVPath(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public override string ToString() => Path;
    }

    public static class LVPathHelper
    {
        /// <summary>A pseudopath starts with a symbolic root in angle brackets, e.g. &lt;vilib&gt;:.</summary>
        public static bool IsPseudopath(this LVPath path)
        {
            var text = path.Path ?? string.Empty;
            var end = text.IndexOf(">:", StringComparison.Ordinal);
            return text.StartsWith("<", StringComparison.Ordinal) && end > 1;
        }

        public static string LVPathToString(this LVPath path) => path.Path;
    }
}

namespace NationalInstruments.Conversion.Classic.Types
{
    /// <summary>A classic data type, known by its name.</summary>
    public class BaseType
    {
        public BaseType(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public override string ToString() => Name;
    }

    /// <summary>A user-defined tag refnum, such as UDTagRefnum.NIDAQ.Task.</summary>
    public class UserDefinedTagRefnumType : BaseType
    {
        public UserDefinedTagRefnumType(QualifiedName typeQualifiedName)
            : base(typeQualifiedName.ToString())
        {
            TypeQualifiedName = typeQualifiedName;
        }

        public QualifiedName TypeQualifiedName { get; }
    }
}

namespace NationalInstruments.Conversion.Classic.Heap
{
    /// <summary>Any object of a classic diagram.</summary>
    public class BasicObject
    {
    }

    public class Label
    {
        public Label(string text)
        {
            Text = text;
        }

        public string Text { get; }

        public override string ToString() => Text;
    }

    /// <summary>A classic node: its terminals in connector order, bounds and label.</summary>
    public class Node : BasicObject
    {
        public Node(int terminalCount)
        {
            Terminals = Enumerable.Range(0, terminalCount).Select(i => new Terminal(this, i)).ToList();
        }

        public IList<Terminal> Terminals { get; }

        public Label Label { get; set; }

        public Rectangle Bounds { get; set; }
    }

    /// <summary>A subVI call, with the 16 terminals of the standard connector pane.</summary>
    public class InstrumentUse : Node
    {
        public const int ConnectorPaneTerminalCount = 16;

        public InstrumentUse(LVPath target)
            : base(ConnectorPaneTerminalCount)
        {
            TargetAsPseudopathOrAbsolutePath = target;
            Label = new Label(FileName);
        }

        public LVPath TargetAsPseudopathOrAbsolutePath { get; }

        public string FileName => TargetAsPseudopathOrAbsolutePath.Path.Split('\\', '/').Last();
    }

    /// <summary>
    /// A classic property node. Its terminals: 0 reference in, 1 reference out, 2 error in,
    /// 3 error out, then one per property in order.
    /// </summary>
    public class PropNode : Node
    {
        public PropNode(BaseType referenceInType, params (string Name, bool Write)[] properties)
            : base(4 + properties.Length)
        {
            ReferenceInType = referenceInType;
            ReferenceInTerminal.DataType = referenceInType;
            ReferenceOutTerminal.DataType = referenceInType;
            Properties = properties.Select((p, i) => new PropNodeItem(p.Name, p.Write, Terminals[4 + i])).ToList();
        }

        public BaseType ReferenceInType { get; }

        public IList<PropNodeItem> Properties { get; }

        public Terminal ReferenceInTerminal => Terminals[0];

        public Terminal ReferenceOutTerminal => Terminals[1];

        public Terminal ErrorInTerminal => Terminals[2];

        public Terminal ErrorOutTerminal => Terminals[3];
    }

    /// <summary>One property of a classic property node: read, or written when Write is set.</summary>
    public class PropNodeItem
    {
        public PropNodeItem(string name, bool write, Terminal terminal)
        {
            Name = name;
            Write = write;
            Terminal = terminal;
        }

        public string Name { get; }

        public bool Write { get; }

        public Terminal Terminal { get; }
    }

    /// <summary>A terminal of a classic node.</summary>
    public class Terminal
    {
        public Terminal(Node owner, int index)
        {
            Owner = owner;
            Index = index;
        }

        public Node Owner { get; }

        public int Index { get; }

        public BaseType DataType { get; set; }

        /// <summary>The wire attached to this terminal; null when it is unwired.</summary>
        public Signal OwnerSignal { get; internal set; }
    }

    /// <summary>A classic wire from one source terminal to its sink terminals.</summary>
    public class Signal
    {
        public Signal(Terminal source, params Terminal[] sinks)
        {
            Source = source;
            Sinks = sinks;
            foreach (var terminal in sinks.Prepend(source))
            {
                terminal.OwnerSignal = this;
            }
        }

        public Terminal Source { get; }

        public IReadOnlyList<Terminal> Sinks { get; }
    }
}

namespace NationalInstruments.Conversion.Classic.Reporting
{
    public enum MessageLevel
    {
        Info,
        Warning,
        Error,
    }

    public class MessageTag
    {
    }

    /// <summary>The scope a message is captured in; the stand-in has one, global.</summary>
    public class ConversionInfoCapture
    {
        public static ConversionInfoCapture Global { get; } = new ConversionInfoCapture();
    }

    public class ConversionMessage
    {
        public ConversionMessage(string messageId, string messageText, MessageLevel level, MessageTag[] messageTags, ConversionInfoCapture capture)
        {
            MessageId = messageId;
            MessageText = messageText;
            Level = level;
        }

        public string MessageId { get; }

        public string MessageText { get; }

        public MessageLevel Level { get; }

        public override string ToString() => $"{Level} {MessageId}: {MessageText}";
    }

    public static class ConversionMessageFactory
    {
        public static ConversionMessage SubVIReplacedWithPlaceholderNode(string fileName)
        {
            return new ConversionMessage("SubVIReplacedWithPlaceholderNode", $"The subVI {fileName} could not be converted and was replaced with a placeholder node.", MessageLevel.Warning, Array.Empty<MessageTag>(), ConversionInfoCapture.Global);
        }
    }
}
