// Stand-in for the converter host that loads this plug-in: the host's core types (names, points,
// data types, small helpers). Plain working code written from the plug-in's calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments
{
    public static class EnumerableExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source.ToList())
            {
                action(item);
            }
        }
    }

    public static class ObjectExtensions
    {
        public static T With<T>(this T obj, Action<T> action)
        {
            action(obj);
            return obj;
        }
    }
}

namespace NationalInstruments.CommonModel
{
    public enum Direction
    {
        Input,
        Output,
    }
}

namespace NationalInstruments.Composition
{
    /// <summary>The host that composed the plug-ins; exported by the host run.</summary>
    public interface ICompositionHost
    {
    }
}

namespace NationalInstruments.Core
{
    /// <summary>A dotted name made of identifiers, compared by value.</summary>
    public sealed class QualifiedName : IEquatable<QualifiedName>
    {
        public static readonly QualifiedName Empty = new QualifiedName();

        public QualifiedName(IEnumerable<string> identifiers)
        {
            Identifiers = identifiers.ToList();
        }

        public QualifiedName(params string[] identifiers)
            : this((IEnumerable<string>)identifiers)
        {
        }

        public IReadOnlyList<string> Identifiers { get; }

        public bool Equals(QualifiedName other) => other is not null && Identifiers.SequenceEqual(other.Identifiers);

        public override bool Equals(object obj) => Equals(obj as QualifiedName);

        public override int GetHashCode() => string.Join(".", Identifiers).GetHashCode();

        public override string ToString() => string.Join(".", Identifiers);

        public static bool operator ==(QualifiedName a, QualifiedName b) => a is null ? b is null : a.Equals(b);

        public static bool operator !=(QualifiedName a, QualifiedName b) => !(a == b);
    }

    /// <summary>A point on a node's icon or on a diagram.</summary>
    public readonly record struct SMPoint(double X, double Y)
    {
        public override string ToString() => $"({X}, {Y})";
    }
}

namespace NationalInstruments.DataTypes
{
    using NationalInstruments.Core;

    /// <summary>
    /// A data type of the new diagram: unset, a class named by its qualified name, or a cluster of
    /// named number fields.
    /// </summary>
    public readonly struct NIType : IEquatable<NIType>
    {
        private NIType(string kind, QualifiedName className, IReadOnlyList<string> fieldNames)
        {
            Kind = kind;
            ClassName = className;
            FieldNames = fieldNames ?? Array.Empty<string>();
        }

        public static NIType Unset => default;

        public string Kind { get; }

        public QualifiedName ClassName { get; }

        public IReadOnlyList<string> FieldNames { get; }

        public bool IsUnset => Kind == null;

        public static NIType Class(QualifiedName className) => new NIType("Class", className, null);

        public static NIType Cluster(IEnumerable<string> fieldNames) => new NIType("Cluster", null, fieldNames.ToList());

        /// <summary>The class name of a class type; null for any other type.</summary>
        public QualifiedName GetTypeDefinitionQualifiedName() => ClassName;

        /// <summary>A zero per field for a cluster, null (no object) otherwise.</summary>
        public object CreateDefaultValue() => Kind == "Cluster" ? FieldNames.Select(_ => (object)0.0).ToArray() : null;

        public bool Equals(NIType other) => Kind == other.Kind && ClassName == other.ClassName && FieldNames.SequenceEqual(other.FieldNames);

        public override bool Equals(object obj) => obj is NIType other && Equals(other);

        public override int GetHashCode() => HashCode.Combine(Kind, ClassName);

        public override string ToString()
        {
            switch (Kind)
            {
                case null:
                    return "Unset";
                case "Class":
                    return "Class " + ClassName;
                default:
                    return "Cluster {" + string.Join(", ", FieldNames) + "}";
            }
        }
    }
}

namespace NationalInstruments.Dfir
{
    /// <summary>A property that a property node reads or writes, by name.</summary>
    public class PropertyItem
    {
        public PropertyItem(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public override string ToString() => Name;
    }
}
