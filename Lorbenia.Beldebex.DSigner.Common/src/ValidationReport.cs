/*
 * Collects error and warning messages in two lists. Errors and Warnings hand out the lists
 * themselves, so callers add entries through them, and the checks only test the list counts.
 */
using System.Collections.Generic;

internal sealed class ValidationReport
{
    private List<string> _errors = new List<string>();
    private List<string> _warnings = new List<string>();

    public ValidationReport() { }

    public List<string> Errors()
    {
        return _errors;
    }

    public List<string> Warnings()
    {
        return _warnings;
    }

    public bool HasNoErrors()
    {
        return (_errors.Count == 0);
    }

    public bool HasNoWarnings()
    {
        return (_warnings.Count == 0);
    }

    public bool IsEmpty()
    {
        return (_errors.Count == 0 && _warnings.Count == 0);
    }
}
