using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using Lorbenia.Beldebex.DViewerW.Utils;

[DebuggerStepThrough]
[GeneratedCode("System.Web.Services", "4.0.30319.1")]
[WebServiceBinding(Namespace = "http://www.vendor.example/", Name = "UpdaterSoap")]
public sealed class UpdaterClient : SoapHttpClientProtocol
{
    private System.Threading.SendOrPostCallback updateVisualizationsOperationCompleted;

    private bool useDefaultCredentialsSetExplicitly;

    private UpdateEventHandler updateVisualizationsCompleted;

    public UpdaterClient(string url)
    {
        SetUrl(url);
        if (IsLocalFileSystemWebService(GetUrl()))
        {
            SetUseDefaultCredentials(true);
            useDefaultCredentialsSetExplicitly = false;
        }
        else
        {
            useDefaultCredentialsSetExplicitly = true;
        }
    }

    public string GetUrl()
    {
        return Url;
    }

    public void SetUrl(string url)
    {
        if (IsLocalFileSystemWebService(Url) && !useDefaultCredentialsSetExplicitly && !IsLocalFileSystemWebService(url))
        {
            UseDefaultCredentials = false;
        }
        Url = url;
    }

    public bool GetUseDefaultCredentials()
    {
        return UseDefaultCredentials;
    }

    public void SetUseDefaultCredentials(bool value)
    {
        UseDefaultCredentials = value;
        useDefaultCredentialsSetExplicitly = true;
    }

    public void AddUpdateVisualizationsCompleted(UpdateEventHandler value)
    {
        UpdateEventHandler updateEventHandler = updateVisualizationsCompleted;
        UpdateEventHandler updateEventHandler2;
        do
        {
            updateEventHandler2 = updateEventHandler;
            UpdateEventHandler value2 = (UpdateEventHandler)Delegate.Combine(updateEventHandler2, value);
            updateEventHandler = System.Threading.Interlocked.CompareExchange(ref updateVisualizationsCompleted, value2, updateEventHandler2);
        }
        while ((object)updateEventHandler != updateEventHandler2);
    }

    public void RemoveUpdateVisualizationsCompleted(UpdateEventHandler value)
    {
        UpdateEventHandler updateEventHandler = updateVisualizationsCompleted;
        UpdateEventHandler updateEventHandler2;
        do
        {
            updateEventHandler2 = updateEventHandler;
            UpdateEventHandler value2 = (UpdateEventHandler)Delegate.Remove(updateEventHandler2, value);
            updateEventHandler = System.Threading.Interlocked.CompareExchange(ref updateVisualizationsCompleted, value2, updateEventHandler2);
        }
        while ((object)updateEventHandler != updateEventHandler2);
    }

    [SoapDocumentMethod("http://www.vendor.example/UpdateVisualizations", RequestNamespace = "http://www.vendor.example/", ResponseNamespace = "http://www.vendor.example/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
    public UpdateResult UpdateVisualizations(string version)
    {
        return (UpdateResult)Invoke("UpdateVisualizations", new object[1]
        {
            version
        })[0];
    }

    public void UpdateVisualizationsAsync(string version)
    {
        UpdateVisualizationsAsyncWithState(version, null);
    }

    public void UpdateVisualizationsAsyncWithState(string version, object userState)
    {
        if (updateVisualizationsOperationCompleted == null)
        {
            updateVisualizationsOperationCompleted = OnUpdateVisualizationsOperationCompleted;
        }
        InvokeAsync("UpdateVisualizations", new object[1]
        {
            version
        }, updateVisualizationsOperationCompleted, userState);
    }

    private void OnUpdateVisualizationsOperationCompleted(object arg)
    {
        if (updateVisualizationsCompleted != null)
        {
            InvokeCompletedEventArgs invokeCompletedEventArgs = (InvokeCompletedEventArgs)arg;
            updateVisualizationsCompleted(this, new UpdateCompletedEventArgs(invokeCompletedEventArgs.Results, invokeCompletedEventArgs.Error, invokeCompletedEventArgs.Cancelled, invokeCompletedEventArgs.UserState));
        }
    }

    public void CancelUpdateVisualizations(object userState)
    {
        CancelAsync(userState);
    }

    private bool IsLocalFileSystemWebService(string url)
    {
        if (url == null || url == string.Empty)
        {
            return false;
        }
        Uri uri = new Uri(url);
        if (uri.Port >= 1024 && string.Compare(uri.Host, "localHost", StringComparison.OrdinalIgnoreCase) == 0)
        {
            return true;
        }
        return false;
    }
}

[GeneratedCode("System.Web.Services", "4.0.30319.1")]
[DebuggerStepThrough]
public sealed class UpdateCompletedEventArgs : AsyncCompletedEventArgs
{
    private object[] results;

    internal UpdateCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
        : base(exception, cancelled, userState)
    {
        this.results = results;
    }

    public UpdateResult GetResult()
    {
        RaiseExceptionIfNecessary();
        return (UpdateResult)results[0];
    }
}
