/*
 * Trace event kinds, each tagged with a Description attribute; for ValueChange, ExceptionThrown,
 * MethodEntered and MethodExited, that text differs from the member name.
 */
using System;

namespace Licensing
{
    public enum TraceEventKind{
        [System.ComponentModel.Description("Information")]Information,
        [System.ComponentModel.Description("Value")]ValueChange,
        [System.ComponentModel.Description("Exception")]ExceptionThrown,
        [System.ComponentModel.Description("EnterMethod")]MethodEntered,
        [System.ComponentModel.Description("ExitMethod")]MethodExited
    }
}
