/*
 * Converts DAQmx digital read nodes from an old diagram into method calls on the new virtual
 * instrument, with one nested resolution class per read variant. CreateMethodCall adds a
 * MocCommonMethodCall node to Context.VirtualInstrument and points its Target at a named .gvi.
 * ConfigureMethodCallAsync then reads that MethodCall's terminals, so it depends on the call
 * having been created first. It finds each terminal identifier by hotspot position on the new node
 * and stores it in a fixed-size list, at the slot GetTerminalIndex gives for a second position
 * that can differ from the first. That list goes to a PersistedNameTerminalMapper, which links the
 * old InstrumentUse to the new node's terminals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Core;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;
using System.ComponentModel.Composition;
using System.Threading.Tasks;

namespace NationalInstruments.DAQmx.Conversion
{
public partial class DaqPluginNodeTransformer : StandardVITransform
{
internal partial class ReadDigitalU161Chan1SampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
{
/// <summary>
/// Fills six slots of the list from MethodCall's terminals and registers the list as the terminal
/// mapping for InstrumentUse. Slots that no assignment reaches keep their null default.
/// </summary>
public override async Task ConfigureMethodCallAsync()
{
    var target = MethodCall;
    
    // Sizing the list from a string array gives DAQmxTerminalCount null entries up front, so the
    // indexer assignments below work without Add. An index at or past that count would throw
    // ArgumentOutOfRangeException.
    List<string> terminals = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
    // Terminals are matched by exact SMPoint equality on Hotspot, and the first match wins when
    // several terminals share a point.
    string name1 = target.Terminals.FirstOrDefault(
    t=>t.Hotspot.Equals(new SMPoint(0,5))).TerminalIdentifier;
    terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = name1;
    string name3 = target.Terminals.FirstOrDefault(
    t=>t.Hotspot.Equals(new SMPoint(50,5))).TerminalIdentifier;
    terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))]= name3;
    string name5 = target.Terminals.FirstOrDefault(
    t=>t.Hotspot.Equals(new SMPoint(0,15))).TerminalIdentifier;
    // The slot comes from (0, 45) even though the terminal was found at (0, 15). The new node's
    // terminal at (0, 15) is therefore stored where GetTerminalIndex places (0, 45).
    terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = name5;
    string name7 = target.Terminals.FirstOrDefault(
    t=>t.Hotspot.Equals(new SMPoint(50,15))).TerminalIdentifier;
    // Same shift on the right edge: the terminal found at (50, 15) fills the (50, 45) slot.
    terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))]= name7;
    string name9 = target.Terminals.FirstOrDefault(
    t=>t.Hotspot.Equals(new SMPoint(0,35))).TerminalIdentifier;
    terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = name9;
    string name11 = target.Terminals.FirstOrDefault(
    t=>t.Hotspot.Equals(new SMPoint(50,25))).TerminalIdentifier;
    // The terminal found at (50, 25) is stored in the (50, 15) slot, 10 units higher. By contrast,
    // (0, 5), (50, 5) and (0, 35) use the same point for lookup and slot.
    terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))]= name11;
    

    // The mapper receives the list only after all six slots are written, so any new terminal
    // assignment belongs above this call.
    Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, target, 
    new PersistedNameTerminalMapper(terminals));
}
}
/// <summary>
/// Resolution for the Digital U32 1Chan 1Samp read. Its terminal lookups and slot points are
/// identical to those of the U16 variant above.
/// </summary>
internal class ReadDigitalU321Chan1SampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
{
/// <summary>
/// Hands the conversion context and the old node to the base class; the constructor stores nothing
/// itself.
/// </summary>
public ReadDigitalU321Chan1SampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
: base(context, oldNode) { }

protected override MethodCall CreateMethodCall()
{
    // The node is created on the VirtualInstrument held by Context, and ConfigureMethodCallAsync
    // later reads its terminals through MethodCall.
    var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
    
    // The target is built from the .gvi file name alone. Changing this string changes which subVI
    // is called, and the hotspots in ConfigureMethodCallAsync must then match that subVI's
    // terminal layout.
    methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Read (Digital U32 1Chan 1Samp).gvi");                    

    return methodCall;
}

/// <summary>
/// Performs the same six lookups and slot shifts as the U16 version; only the called .gvi differs.
/// </summary>
public override async Task ConfigureMethodCallAsync()
{
    var target = MethodCall;
    
    List<string> terminals = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
    string name1 = target.Terminals.FirstOrDefault(
    t=>t.Hotspot.Equals(new SMPoint(0,5))).TerminalIdentifier;
    terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = name1;
    string name3 = target.Terminals.FirstOrDefault(
    t=>t.Hotspot.Equals(new SMPoint(50,5))).TerminalIdentifier;
    terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))]= name3;
    string name5 = target.Terminals.FirstOrDefault(
    t=>t.Hotspot.Equals(new SMPoint(0,15))).TerminalIdentifier;
    // Found at (0, 15), stored in the (0, 45) slot, as in the other single-sample reads.
    terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = name5;
    string name7 = target.Terminals.FirstOrDefault(
    t=>t.Hotspot.Equals(new SMPoint(50,15))).TerminalIdentifier;
    terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))]= name7;
    string name9 = target.Terminals.FirstOrDefault(
    t=>t.Hotspot.Equals(new SMPoint(0,35))).TerminalIdentifier;
    terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = name9;
    string name11 = target.Terminals.FirstOrDefault(
    t=>t.Hotspot.Equals(new SMPoint(50,25))).TerminalIdentifier;
    terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))]= name11;
    

    // Registers the mapping from the old InstrumentUse to this U32 call.
    Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, target, 
    new PersistedNameTerminalMapper(terminals));
}
}
/// <summary>
/// Resolution for the Digital U8 1Chan 1Samp read. Apart from the .gvi name, it is built the same
/// way as the U32 class.
/// </summary>
internal class ReadDigitalU81Chan1SampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
{
public ReadDigitalU81Chan1SampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
: base(context, oldNode) { }

protected override MethodCall CreateMethodCall()
{
    var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
    
    // Only this file name separates the U8 call from the U16 and U32 calls.
    methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Read (Digital U8 1Chan 1Samp).gvi");                    

    return methodCall;
}

/// <summary>
/// Uses the same hotspot-to-slot table as the other scalar single-sample reads.
/// </summary>
public override async Task ConfigureMethodCallAsync()
{
    var target = MethodCall;
    
    List<string> terminals = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
    string name1 = target.Terminals.FirstOrDefault(
    t=>t.Hotspot.Equals(new SMPoint(0,5))).TerminalIdentifier;
    terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = name1;
    string name3 = target.Terminals.FirstOrDefault(
    t=>t.Hotspot.Equals(new SMPoint(50,5))).TerminalIdentifier;
    terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))]= name3;
    string name5 = target.Terminals.FirstOrDefault(
    t=>t.Hotspot.Equals(new SMPoint(0,15))).TerminalIdentifier;
    // Same cross-row placement: a terminal at (0, 15) fills the slot GetTerminalIndex gives for
    // (0, 45).
    terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = name5;
    string name7 = target.Terminals.FirstOrDefault(
    t=>t.Hotspot.Equals(new SMPoint(50,15))).TerminalIdentifier;
    terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))]= name7;
    string name9 = target.Terminals.FirstOrDefault(
    t=>t.Hotspot.Equals(new SMPoint(0,35))).TerminalIdentifier;
    terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = name9;
    string name11 = target.Terminals.FirstOrDefault(
    t=>t.Hotspot.Equals(new SMPoint(50,25))).TerminalIdentifier;
    terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))]= name11;
    

    Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, target, 
    new PersistedNameTerminalMapper(terminals));
}
}
/// <summary>
/// Resolution for the Digital Wfm 1Chan 1Samp read. It keeps the six-terminal layout of the scalar
/// variants despite returning a waveform.
/// </summary>
internal class ReadDigitalWfm1Chan1SampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
{
public ReadDigitalWfm1Chan1SampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
: base(context, oldNode) { }

protected override MethodCall CreateMethodCall()
{
    var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
    
    // Targets the waveform single-sample .gvi.
    methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Read (Digital Wfm 1Chan 1Samp).gvi");                    

    return methodCall;
}

/// <summary>
/// The lookup points and slot points are the same as in the U8, U16 and U32 reads.
/// </summary>
public override async Task ConfigureMethodCallAsync()
{
    var target = MethodCall;
    
    List<string> terminals = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
    string name1 = target.Terminals.FirstOrDefault(
    t=>t.Hotspot.Equals(new SMPoint(0,5))).TerminalIdentifier;
    terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = name1;
    string name3 = target.Terminals.FirstOrDefault(
    t=>t.Hotspot.Equals(new SMPoint(50,5))).TerminalIdentifier;
    terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))]= name3;
    string name5 = target.Terminals.FirstOrDefault(
    t=>t.Hotspot.Equals(new SMPoint(0,15))).TerminalIdentifier;
    // Found at (0, 15), stored in the (0, 45) slot.
    terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = name5;
    string name7 = target.Terminals.FirstOrDefault(
    t=>t.Hotspot.Equals(new SMPoint(50,15))).TerminalIdentifier;
    terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))]= name7;
    string name9 = target.Terminals.FirstOrDefault(
    t=>t.Hotspot.Equals(new SMPoint(0,35))).TerminalIdentifier;
    terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = name9;
    string name11 = target.Terminals.FirstOrDefault(
    t=>t.Hotspot.Equals(new SMPoint(50,25))).TerminalIdentifier;
    // Found at (50, 25), stored in the (50, 15) slot.
    terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))]= name11;
    

    Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, target, 
    new PersistedNameTerminalMapper(terminals));
}
}
/// <summary>
/// Resolution for the Digital Wfm 1Chan NSamp Duration read, the one variant here that maps seven
/// terminals.
/// </summary>
internal class ReadDigitalWfm1ChanNSampDurationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
{
public ReadDigitalWfm1ChanNSampDurationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
: base(context, oldNode) { }

protected override MethodCall CreateMethodCall()
{
    var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
    
    // The target name includes Duration, which separates this call from the plain NSamp waveform
    // read below.
    methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Read (Digital Wfm 1Chan NSamp Duration).gvi");                    

    return methodCall;
}

/// <summary>
/// Adds a lookup at (0, 25) to the six used by the single-sample reads. That point serves as both
/// lookup and slot, so it fills a slot the other variants leave null.
/// </summary>
public override async Task ConfigureMethodCallAsync()
{
    var target = MethodCall;
    
    List<string> terminals = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
    string name1 = target.Terminals.FirstOrDefault(
    t=>t.Hotspot.Equals(new SMPoint(0,5))).TerminalIdentifier;
    terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = name1;
    string name3 = target.Terminals.FirstOrDefault(
    t=>t.Hotspot.Equals(new SMPoint(50,5))).TerminalIdentifier;
    terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))]= name3;
    string name5 = target.Terminals.FirstOrDefault(
    t=>t.Hotspot.Equals(new SMPoint(0,15))).TerminalIdentifier;
    terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = name5;
    string name7 = target.Terminals.FirstOrDefault(
    t=>t.Hotspot.Equals(new SMPoint(50,15))).TerminalIdentifier;
    terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))]= name7;
    // The extra input: (0, 25) is both where the terminal is found and where it is stored.
    string name9 = target.Terminals.FirstOrDefault(
    t=>t.Hotspot.Equals(new SMPoint(0,25))).TerminalIdentifier;
    terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = name9;
    string name11 = target.Terminals.FirstOrDefault(
    t=>t.Hotspot.Equals(new SMPoint(0,35))).TerminalIdentifier;
    // Unlike the single-sample reads, this lookup at (0, 35) comes after the (0, 25) one.
    terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))]= name11;
    string name13 = target.Terminals.FirstOrDefault(
    t=>t.Hotspot.Equals(new SMPoint(50,25))).TerminalIdentifier;
    // The terminal found at (50, 25) again fills the (50, 15) slot.
    terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))]= name13;
    

    // The mapper receives seven filled slots here rather than six.
    Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, target, 
    new PersistedNameTerminalMapper(terminals));
}
}
internal partial class ReadDigitalWfm1ChanNSampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
{
/// <summary>
/// Passes the context and old node to the base class, as the other resolutions do.
/// </summary>
public ReadDigitalWfm1ChanNSampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
: base(context, oldNode) { }

protected override MethodCall CreateMethodCall()
{
    var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
    
    // Targets the plain NSamp waveform read, without a duration.
    methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Read (Digital Wfm 1Chan NSamp).gvi");                    

    return methodCall;
}
}
}
}
