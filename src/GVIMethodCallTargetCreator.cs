/*
 * Builds qualified names under NI, DAQmx and Internal by appending an identifier to those three
 * parts.
 */
using NationalInstruments.Core;
using System.Collections.Generic;

namespace NationalInstruments.DAQmx.Conversion
{
    internal static class GVIMethodCallTargetCreator
    {
        private static List<string> namespaceIdentifiers = new List<string>
        {
            "NI", "DAQmx", "Internal"
        };

        internal static QualifiedName CreateQualifiedName(string identifier)
        {
            // Copying the list on each call keeps the shared prefix unchanged.
            return new QualifiedName(new List<string>(namespaceIdentifiers) { identifier });
        }
    }
}
