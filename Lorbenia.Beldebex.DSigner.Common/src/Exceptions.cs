using System;

/// <summary>
/// EventArgs object Progress event-u
/// </summary>
internal sealed class ProgressEventArgs : EventArgs
{
    /// <summary>
    /// Aktualna hodnota
    /// </summary>
    private int _value;
    /// <summary>
    /// Maximum
    /// </summary>
    private int _max;
    /// <summary>
    /// Etapa priebehu
    /// </summary>
    private int _stage;
    /// <summary>
    /// Rychlost priebehu
    /// </summary>
    private long _rate;
    /// <summary>
    /// Stavovy objekt volajuceho
    /// </summary>
    private object _state;

    /// <summary>
    /// Konstruktor udalosti Progress
    /// </summary>
    /// <param name="p_progress">priebeh - aktualna hodnota</param>
    /// <param name="p_max">maximum celeho procesu</param>
    /// <param name="p_stage">etapa priebehu</param>
    /// <param name="p_rate">rychlost priebehu</param>
    /// <param name="p_state">stavovy objekt volajuceho</param>
    public ProgressEventArgs(int p_progress, int p_max, int p_stage, long p_rate, object p_state)
    {
        _value = p_progress;
        _max = p_max;
        _stage = p_stage;
        _rate = p_rate;
        _state = p_state;
    }
    /// <summary>
    /// Vrati aktualny priebeh
    /// </summary>
    /// <returns>aktualny priebeh</returns>
    public int Done()
    {
        return _value;
    }

    /// <summary>
    /// Vrati max. hodnotu celeho procesu
    /// </summary>
    /// <returns>maximalna hodnota procesu</returns>
    public int Total()
    {
        return _max;
    }

    /// <summary>
    /// Vrati hodnotu v procentach
    /// </summary>
    /// <returns>hodnota v procentach (0 az 100), pokial max je 0, tak -1</returns>
    public int PercentComplete()
    {
        if (_max > 0)
        {
            // Rounded up, so 1 of 3 reports 34; a value above the maximum gives more than 100.
            return (int)Math.Ceiling(_value / (double)_max * 100);
        }
        // -1 signals that the total is unknown.
        return -1;
    }

    /// <summary>
    /// Vrati etapu priebehu
    /// </summary>
    /// <returns>etapa priebehu</returns>
    public int Stage()
    {
        return _stage;
    }

    /// <summary>
    /// Vrati odhadovany cas v sekundach
    /// </summary>
    /// <returns>odhadovany cas v sekundach</returns>
    public int SecondsRemaining()
    {
        if (Rate() > 0)
        {
            // Remaining units divided by rate, rounded up; for example 10 remaining at rate 3
            // gives 4.
            return (int)Math.Ceiling((_max - _value) / (double)Rate());
        }
        // Zero means no estimate, not that the work is finished.
        return 0;
    }

    /// <summary>
    /// Vrati rychlost priebehu
    /// </summary>
    /// <returns>rychlost priebehu</returns>
    public long Rate()
    {
        return _rate;
    }

    /// <summary>
    /// Vrati stavovy objekt volajuceho
    /// </summary>
    /// <returns>stavovy objekt</returns>
    public object State()
    {
        return _state;
    }
}


/// <summary>
/// EventArgs object Error event-u
/// </summary>
internal sealed class FailureEventArgs : EventArgs
{
    /// <summary>
    /// Vyvolana vynimka
    /// </summary>
    private Exception _exception;
    /// <summary>
    /// Hodnota true, ak moze pokracovat
    /// </summary>
    private bool _canContinue;
    /// <summary>
    /// Objekt posielana spat pri volani callbacku
    /// </summary>
    private object _callbackObject;


    /// <summary>
    /// Konstruktor udalosti chyby
    /// </summary>
    public FailureEventArgs(Exception p_exception, bool p_canContinue, object p_callbackObject)
    {
        _exception = p_exception;
        _canContinue = p_canContinue;
        _callbackObject = p_callbackObject;

    }

    /// <summary>
    /// Vrati vyvolanu vynimku
    /// </summary>
    /// <returns>vynimka</returns>
    public Exception Error()
    {
        return _exception;
    }

    /// <summary>
    /// Vrati, ci sa da jeste pokracovat
    /// </summary>
    /// <returns>true, len kedy moze pokracovat</returns>
    public bool Retryable()
    {
        // True means the failed operation may be retried.
        return _canContinue;
    }

    /// <summary>
    /// Returns the object the caller supplied for the callback, unchanged.
    /// </summary>
    public object State()
    {
        return _callbackObject;
    }
}

/// <summary>
/// Vynimka pri chybnych vstupnych udajoch
/// </summary>
[Serializable]
internal sealed class ValidationException : BridgeException
{
    public ValidationException() { }
    public ValidationException(string p_message) : base(p_message) { }
    public ValidationException(string p_message, System.Exception p_inner) : base(p_message, p_inner) { }
    protected ValidationException(
        System.Runtime.Serialization.SerializationInfo p_info,
        System.Runtime.Serialization.StreamingContext p_context)
        : base(p_info, p_context) { }
}

/// <summary>
/// Vynimka pri chybe prenosu
/// </summary>
[Serializable]
internal sealed class TransportException : BridgeException
{
    public TransportException() { }
    public TransportException(string p_message) : base(p_message) { }
    public TransportException(string p_message, System.Exception p_inner) : base(p_message, p_inner) { }
    protected TransportException(
        System.Runtime.Serialization.SerializationInfo p_info,
        System.Runtime.Serialization.StreamingContext p_context)
        : base(p_info, p_context) { }
}

/// <summary>
/// Holds the request and caller state together for one HTTP exchange.
/// </summary>
internal sealed class RequestContext
{
    /// <summary>
    /// URL poziadavky (Request URL)
    /// </summary>
    private string _url;

    /// <summary>
    /// HttpRequest poziadavky
    /// </summary>
    private System.Net.HttpWebRequest _webRequest;

    /// <summary>
    /// true, pokial sa ma spojenie udrzat
    /// </summary>
    private bool _keepAlive;

    /// <summary>
    /// Stavovy objekt volajuceho
    /// </summary>
    private object _callback;

    /// <summary>
    /// Konstruktor
    /// </summary>
    public RequestContext(string p_url, System.Net.HttpWebRequest p_webRequest, bool p_keepAlive, object p_callback)
    {
        _url = p_url;
        _webRequest = p_webRequest;
        _keepAlive = p_keepAlive;
        _callback = p_callback;
    }

    public string Url() { return _url; }
    public System.Net.HttpWebRequest Request() { return _webRequest; }
    public bool KeepAlive() { return _keepAlive; }
    public object UserState() { return _callback; }
}
