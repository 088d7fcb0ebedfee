/*
 * Severity levels, numbered 0 (None) through 4 (Verbose) in declaration order.
 */
namespace Licensing
{
    public enum ErrorLevel{None, Error, Warning, Info, Verbose}
}
