// The start: builds the classic objects named on the command line, runs the host's run on them
// (the host stand-in in stubs/) and prints what the DAQmx plug-in made.
//
// Arguments, one object or wire each (objects are numbered from 1 in the order given):
//   <VI path>[=i,j,...]                 a subVI call; i, j: its wired terminals (0 to 15)
//   prop:<type>:<read|write> <name>;...[=i,j,...]
//                                       a property node on a reference of <type>; its terminals:
//                                       0 reference in, 1 reference out, 2 error in, 3 error out,
//                                       4 and on, the properties
//   wire:<type>-><type>@<object>.<terminal>[,<type>@<object>.<terminal>...]
//                                       a wire from a control of the first type to the sinks named,
//                                       each given the type before its @
// A <type> is Task or Channel (the DAQmx refnums) or any other name.
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Conversion.Classic;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Conversion.Classic.Runner;
using NationalInstruments.Conversion.Classic.Types;
using NationalInstruments.Core;
using NationalInstruments.DAQmx.Conversion;
using NationalInstruments.MocCommon.SourceModel;

var objects = new List<BasicObject>();
var signals = new List<Signal>();
var names = new Dictionary<object, string>();
foreach (var arg in args)
{
    if (arg.StartsWith("wire:"))
    {
        var ends = arg.Substring(5).Split("->");
        var source = new Node(1) { Label = new Label("control") };
        source.Terminals[0].DataType = ParseType(ends[0]);
        var sinks = ends[1].Split(',').Select(sink =>
        {
            var at = sink.Split('@');
            var place = at[1].Split('.').Select(int.Parse).ToArray();
            var terminal = ((Node)objects[place[0] - 1]).Terminals[place[1]];
            terminal.DataType = ParseType(at[0]);
            return terminal;
        });
        var signal = new Signal(source.Terminals[0], sinks.ToArray());
        names[signal] = arg;
        signals.Add(signal);
        continue;
    }

    var wired = arg.Contains('=') ? arg.Substring(arg.LastIndexOf('=') + 1).Split(',', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList() : new List<int>();
    var spec = arg.Contains('=') ? arg.Substring(0, arg.LastIndexOf('=')) : arg;
    Node node;
    if (spec.StartsWith("prop:"))
    {
        var parts = spec.Split(':', 3);
        var properties = parts[2].Split(';').Select(p => p.Trim().Split(' ', 2)).Select(p => (p[1], p[0] == "write")).ToArray();
        node = new PropNode(ParseType(parts[1]), properties) { Label = new Label("Property Node") };
    }
    else
    {
        node = new InstrumentUse(new LVPath(spec));
    }

    foreach (var index in wired)
    {
        new Signal(node.Terminals[index]);
    }

    names[node] = spec;
    objects.Add(node);
}

var host = new ConverterHost(typeof(DaqPluginNodeTransformer).Assembly);
var result = await host.ConvertAsync(objects, signals);

var number = 0;
foreach (var report in result.Objects)
{
    Console.WriteLine($"[{++number}] {names[report.Object]}");
    Console.WriteLine(report.Transformer == null ? "  not claimed by any transformer" : $"  claimed by {report.Transformer.GetType().Name}");
    foreach (var node in report.NodesAdded)
    {
        Console.WriteLine($"  node: {node}");
        foreach (var item in (node as BasePropertyNode)?.PropertyItemTerminalsInSemanticOrder ?? Enumerable.Empty<PropertyItemTerminal>())
        {
            Console.WriteLine($"    item '{item.Property}' ({(item.Direction == NationalInstruments.CommonModel.Direction.Output ? "write" : "read")})");
        }
    }

    report.WiresAdded.ForEach(wire => Console.WriteLine($"  wire: {wire}"));
    report.Landings.ForEach(landing => Console.WriteLine($"  old terminal {landing.Old.Index} -> " + (landing.New?.ToString() ?? "left unmapped")));
    report.Dependencies.ForEach(dependency => Console.WriteLine($"  dependency: {dependency}"));
    report.Messages.ForEach(message => Console.WriteLine($"  message: {message}"));
}

foreach (var signal in signals)
{
    Console.WriteLine($"[{++number}] {names[signal]}");
    var coercions = result.Wires.Where(w => w.Signal == signal).ToList();
    if (coercions.Count == 0)
    {
        Console.WriteLine("  no coercion");
    }

    foreach (var coercion in coercions)
    {
        Console.WriteLine($"  coerced by {coercion.Transformer.GetType().Name}");
        coercion.Ends.ForEach(end => Console.WriteLine($"  wiring end: {end?.ToString() ?? "(none: the sink was not converted)"}"));
        coercion.Messages.ForEach(message => Console.WriteLine($"  message: {message}"));
    }
}

static BaseType ParseType(string name) => name == "Task" || name == "Channel" ? new UserDefinedTagRefnumType(new QualifiedName("UDTagRefnum", "NIDAQ", name)) : new BaseType(name);
