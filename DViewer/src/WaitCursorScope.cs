/*
 * Switches the WPF mouse override cursor to the wait cursor, and Dispose restores the previous
 * override.
 */
using System;
using System.Windows.Input;

public sealed class WaitCursorScope : IDisposable
{             
    private Cursor previousCursor;

    public WaitCursorScope()
    {            
        previousCursor = Mouse.OverrideCursor;       
        Mouse.OverrideCursor = Cursors.Wait;
    }

    public void Dispose()
    {                   
        Mouse.OverrideCursor = previousCursor;       
    }
}
