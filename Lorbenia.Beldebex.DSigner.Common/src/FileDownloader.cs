using System;
using System.ComponentModel;
using System.Net;
using System.Net.Cache;
using System.IO;
using System.Threading;
using System.Diagnostics;

/// <summary>
/// Predstavuje vysekvenciovy sposob prevzatia vzdialeneho suboru pomocou HttpWebReqest.
/// Pri prevzati subora pouziva spolocnu threadpool.
/// </summary>
internal sealed partial class FileDownloader
{
    private string url = string.Empty;
    private string filePath = string.Empty;

    /// <summary>
    /// Specifies the frequency at which progress events are raised.
    /// </summary>
    private ProgressReportMode reportMode;

    /// <summary>
    /// Returns a URL to a file resource that is retrieved.
    /// </summary>
    public Uri ResponseUri;

    /// <summary>
    /// Gets or sets proxy information for connecting to a proxy server.
    /// </summary>
    private IWebProxy proxy;

    /// <summary>
    /// Gets or sets credential information for this downloader.
    /// </summary>
    private ICredentials credentials;

    /// <summary>
    /// Gets or sets a cache policy for documents retrieved by the downloader.
    /// </summary>
    private RequestCachePolicy cachePolicy;

    /// <summary>
    /// Gets request headers.
    /// </summary>
    private WebHeaderCollection requestHeaders = new WebHeaderCollection();

    /// <summary>
    /// Returns the date used to retrieve only modified data.
    /// </summary>
    private DateTime modifiedSince = DateTime.MinValue;

    /// <summary>
    /// Returns a Boolean value indicating whether the downloader is using the background thread.
    /// </summary>
    private bool busy;

    /// <summary>
    /// Returns the response headers returned following the last request initiation.
    /// </summary>
    private WebHeaderCollection responseHeaders;

    /// <summary>
    /// Returns the object to synchronize progress changed events.
    /// </summary>
    private ISynchronizeInvoke synchronizer;

    /// <summary>
    /// Occurs when download progress changes.
    /// </summary>
    private EventHandler<ProgressEventArgs> progressChanged;

    /// <summary>
    /// Occurs when download is complete.
    /// </summary>
    private EventHandler<FailureEventArgs> downloadCompleted;

    /// <summary>
    /// Pomocna premenna pre ziskanie velkosti subora v case spustenia downloadu.
    /// </summary>
    private long totalBytes;

    /// <summary>
    /// Pomocna premenna pre ziskanie priebehu prevzatia v Byte.
    /// </summary>
    private int downloadedBytes;

    /// <summary>
    /// Pomocna premenna pre ziskanie prerusenia downloadu.
    /// </summary>
    private bool cancelRequested;

    /// <summary>
    /// Pomocna premenna pre ziskanie indikacia o tom, ci sa ma pokracovat v prevzati subora pri vzdialenom subore s rovnakym nazvom.
    /// </summary>
    private bool resume;

    /// <summary>
    /// Pomocna premenna pre prevzatie nastaveni pre stream.
    /// </summary>
    private object userState;

    #region Konstruktor

    /// <summary>
    /// Vytvori novu instanciu FileDownloader.
    /// </summary>
    public FileDownloader()
    {
    }
    #endregion

    #region Priebeh prevzatia

    /// <summary>
    /// Spusti prevzatie dat z URL.
    /// <param name="url">URL </param>
    /// <param name="fileSaveToPath">Subor vo ktorom budu ulozene prevzate data</param>
    /// <param name="stream">Data, netestovane</param>
    /// </summary>
    public void DownloadFileAsync(string url, string fileSaveToPath, object stream)
    {            
        HttpWebRequest httpReq = null;

        var uri = new Uri(url);
        if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)
        {
            throw new Exception(Resource_v4.Localized3);
        }

        this.url = url;
        filePath = fileSaveToPath;
        userState = stream;

        httpReq = (HttpWebRequest)WebRequest.Create(new Uri(url));
        httpReq.Credentials = GetCredentials();                
        httpReq.AllowAutoRedirect = true;
        // ReadWriteTimeout covers each read or write on the response stream, separately from the
        // 30 s wait for the response itself.
        httpReq.ReadWriteTimeout = 30000;
        httpReq.Proxy = GetProxy();
        httpReq.KeepAlive = false;
        httpReq.Headers = GetRequestHeaders();

        // DateTime.MinValue means no date was set, so the If-Modified-Since header is sent only
        // for a real date.
        if (GetModifiedSince() != DateTime.MinValue)
        {
            httpReq.IfModifiedSince = GetModifiedSince();
        }

        httpReq.CachePolicy = GetCachePolicy();

        // Resume asks only for the bytes after the current file length; if the file is missing the
        // whole resource is requested and written from offset zero.
        if (resume)
        {
            FileInfo fi = new FileInfo(fileSaveToPath);
            if (fi.Exists)
            {
                httpReq.AddRange(fi.Length);
            }
        }

        busy = true;
        cancelRequested = false;
       
        var state = new RequestContext(fileSaveToPath, httpReq, resume, stream);
        // The wait handle is watched for 30000 ms, once only; if no response has arrived by then,
        // TimeoutCallback aborts the request and EndGetResponse in DataRequestResult throws, which
        // ends in a failed completion.
        ThreadPool.RegisterWaitForSingleObject(httpReq.BeginGetResponse(new AsyncCallback(DataRequestResult), state).AsyncWaitHandle, TimeoutCallback, state, 30000, true);
    }

    #endregion

    #region Asynchronne spracovanie threadpoolu

    /// <summary>
    /// Pomocna metoda pre asynchronne volanie threadpool.
    /// <param name="ar">IAsyncResult</param>
    /// </summary>
    void DataRequestResult(IAsyncResult ar)
    {
        var state = (RequestContext)ar.AsyncState;
        FileStream fs = null;
        Stopwatch stopWatch;
        int addTime;
        HttpWebResponse httpResp = null;

        stopWatch = new Stopwatch();

        try
        {
            int count, downloadBytes, downloadTime, downloadAverage, lastDownloadTime;
            byte[] downloadBuffer = new byte[8192];

            downloadBytes = 0;
            downloadTime = 0;
            downloadAverage = 0;
            lastDownloadTime = 0;
            addTime = 0;

            httpResp = (HttpWebResponse)state.Request().EndGetResponse(ar);
            ResponseUri = httpResp.ResponseUri;
            responseHeaders = httpResp.Headers;

            // Only 200 and 206 are treated as data; any other status completes with its name as
            // the exception text and no file is opened.
            if (httpResp.StatusCode != HttpStatusCode.OK && httpResp.StatusCode != HttpStatusCode.PartialContent)
            {
                OnDownloadCompleted(new FailureEventArgs(new Exception(httpResp.StatusCode.ToString()), false, state.UserState()));
                return;
            }

            if (state.KeepAlive() && httpResp.StatusCode == HttpStatusCode.PartialContent)
            {
                // In resume mode the existing file is opened without truncation and totalBytes is
                // left from the earlier run, so progress keeps counting against the first
                // response's full length.
                fs = new FileStream(state.Url(), FileMode.OpenOrCreate, FileAccess.Write);
            }
            else
            {
                // A fresh download truncates any existing file; ContentLength is -1 when the
                // server sends no length, and that value then reaches progress events as the
                // total.
                fs = new FileStream(state.Url(), FileMode.Create, FileAccess.Write);
                totalBytes = httpResp.ContentLength;
            }

            // Writing always starts at the end, so on resume new bytes follow the part already on
            // disk, which matches the range requested by AddRange.
            fs.Seek(0L, System.IO.SeekOrigin.End);

            stopWatch.Start();

            using (Stream stream = httpResp.GetResponseStream())
            {
                do
                {
                    count = stream.Read(downloadBuffer, 0, downloadBuffer.Length);
                    if (count > 0)
                    {
                        fs.Write(downloadBuffer, 0, count);
                        // downloadedBytes is a field and is never reset, so after a resume it
                        // keeps the total across runs; downloadBytes is local and counts only this
                        // run, which is why the average uses it.
                        downloadedBytes += count;
                        downloadBytes += count;

                        switch (GetReportMode())
                        {
                            case ProgressReportMode.EveryByteRead:

                                // Elapsed seconds are rounded to a whole number, so the average
                                // stays 0 until about half a second has passed; for example
                                // 1,048,576 bytes after 2 s gives 524288 bytes per second.
                                downloadTime = System.Convert.ToInt32(stopWatch.Elapsed.TotalSeconds);

                                if (downloadTime > 0)
                                {
                                    downloadAverage = downloadBytes / downloadTime;
                                }

                                OnProgressChanged(new ProgressEventArgs(downloadedBytes, (int)totalBytes, downloadTime, downloadAverage, state.UserState()));
                                break;

                            case ProgressReportMode.EveryHalfSecond:

                                // addTime remembers when the last report was sent, so a report
                                // goes out at most every 500 ms while data keeps arriving.
                                if ((stopWatch.ElapsedMilliseconds - addTime) >= 500)
                                {
                                    addTime = (int)stopWatch.ElapsedMilliseconds;
                                    downloadTime = System.Convert.ToInt32(stopWatch.Elapsed.TotalSeconds);

                                    if (downloadTime > 0)
                                    {
                                        downloadAverage = downloadBytes / downloadTime;
                                    }

                                    OnProgressChanged(new ProgressEventArgs(downloadedBytes, (int)totalBytes, downloadTime, downloadAverage, state.UserState()));
                                }

                                break;

                            case ProgressReportMode.EverySecond:

                                if ((stopWatch.ElapsedMilliseconds - addTime) >= 1000)
                                {
                                    addTime = (int)stopWatch.ElapsedMilliseconds;
                                    downloadTime = System.Convert.ToInt32(stopWatch.Elapsed.TotalSeconds);

                                    if (downloadTime > 0)
                                    {
                                        downloadAverage = downloadBytes / downloadTime;
                                    }

                                    OnProgressChanged(new ProgressEventArgs(downloadedBytes, (int)totalBytes, downloadTime, downloadAverage, state.UserState()));
                                }

                                break;

                            default:
                                break;
                        }

                        // Cancellation is checked only after a chunk has been written, so up to
                        // one 8192-byte buffer more may reach the file.
                        if (cancelRequested)
                        {
                            break;
                        }
                    }
                }
                while (count != 0);
            }

            // A final progress event is always raised so the caller sees the last count even when
            // the chosen mode skipped the latest chunks.
            OnProgressChanged(new ProgressEventArgs(downloadedBytes, (int)totalBytes, (int)stopWatch.Elapsed.TotalSeconds, downloadAverage, state.UserState()));

            if (fs != null)
            {
                fs.Flush();
                fs.Close();
                fs = null;
            }

            stopWatch.Reset();
            stopWatch = null;
            // busy is cleared before the completion event so a handler can call ResumeAsync
            // without hitting the busy check.
            busy = false;

            if (cancelRequested)
            {
                OnDownloadCompleted(new FailureEventArgs(null, true, state.UserState()));
            }
            else
            {
                OnDownloadCompleted(new FailureEventArgs(null, false, state.UserState()));
            }
        }
        catch (Exception ex)
        {
            if (fs != null)
            {
                fs.Flush();
                fs.Close();
                fs = null;
            }

            stopWatch.Reset();
            stopWatch = null;
            busy = false;
            OnDownloadCompleted(new FailureEventArgs(ex, false, state.UserState()));
        }
    }

    /// <summary>
    /// Pomocna metoda pre asynchronne volanie thraedpool.
    /// <param name="state">stav</param>
    /// <param name="timedOut">pocet bytov</param>
    /// </summary>
    private void TimeoutCallback(object state, bool timedOut)
    {
        // The wait is registered with executeOnlyOnce, so this runs once, either on timeout or
        // when the response signals; only the timeout case aborts.
        if (timedOut)
        {
            if (state is RequestContext httpRequestState)
            {
                if (httpRequestState != null)
                {
                    // Abort the request if the timer fires.
                    httpRequestState.Request().Abort();
                }
            }
        }
    }

    #endregion

    #region Praca s parametrami downloadu

    /// <summary>
    /// Prerusi download
    /// </summary> 
    public void CancelAsync()
    {
        // Only sets a flag; the read loop stops after its current chunk and then completes with
        // the cancelled flag set.
        cancelRequested = true;
    }

    /// <summary>
    /// Zacne znovu prevzatie dat z URL
    /// </summary>
    public void ResumeAsync()
    {
        if (busy)
        {
            throw new Exception(Resource_v4.Localized28);
        }

        // The check fails only when both the address and the path are empty, so it guards a
        // downloader that never started a download.
        if (string.IsNullOrEmpty(url) && string.IsNullOrEmpty(filePath))
        {
            throw new Exception(Resource_v4.Localized29);
        }

        // The resume flag stays set after this call, so later DownloadFileAsync calls on this
        // instance also append to an existing file.
        resume = true;
        DownloadFileAsync(url, filePath, userState);
    }

    /// <summary>
    /// Ziska frekvenciu hlasenia priebehu prevzatia.
    /// </summary>
    internal ProgressReportMode GetReportMode()
    {
        return reportMode;
    }

    /// <summary>
    /// Nastavi frekvenciu hlasenia priebehu prevzatia.
    /// </summary>
    internal void SetReportMode(ProgressReportMode value)
    {
        reportMode = value;
    }

    /// <summary>
    /// Ziska / nastavi informacie proxy pre pripojenie na www server.
    /// </summary>
    public IWebProxy GetProxy()
    {
        return proxy;
    }

    /// <summary>
    /// Ziska / nastavi informacie proxy pre pripojenie na www server.
    /// </summary>
    public void SetProxy(IWebProxy value)
    {
        proxy = value;
    }

    /// <summary>
    /// Ziska informacie o overovani  na www serveri.
    /// </summary>
    public ICredentials GetCredentials()
    {
        return credentials;
    }

    /// <summary>
    /// Ziska informacie o overovani  na www serveri.
    /// </summary>
    public void SetCredentials(ICredentials value)
    {
        credentials = value;
    }

    /// <summary>
    /// Ziska / nastavi informacie o cache.
    /// </summary>
    public RequestCachePolicy GetCachePolicy()
    {
        return cachePolicy;
    }

    /// <summary>
    /// Ziska / nastavi informacie o cache.
    /// </summary>
    public void SetCachePolicy(RequestCachePolicy rcp)
    {
        cachePolicy = rcp;
    }

    /// <summary>
    /// Ziska informacie o request headers.
    /// </summary>
    public WebHeaderCollection GetRequestHeaders()
    {
        return requestHeaders;
    }

    /// <summary>
    /// Ziska / nastavi informacie o datume pre ziskanie iba zmenenych dat.
    /// </summary>
    public DateTime GetModifiedSince()
    {
        return modifiedSince;
    }

    /// <summary>
    /// Ziska / nastavi informacie o datume pre ziskanie iba zmenenych dat.
    /// </summary>
    public void SetModifiedSince(DateTime value)
    {
        modifiedSince = value;
    }

    /// <summary>
    /// Ziska informacie o vlaknach, ci prevzem je spustene na pozadi.
    /// </summary>
    public bool IsBusy()
    {
       return busy;
    }

    /// <summary>
    /// Ziska informacie o hlavickach na www serveri.
    /// </summary>
    public WebHeaderCollection GetResponseHeaders()
    {
        return responseHeaders;
    }

    #endregion

    #region Priebeh downloadu

    /// <summary>
    /// Ziska / nastavi informacie pre synchronizaciu prevzatia.
    /// </summary>
    public ISynchronizeInvoke GetSynchronizer()
    {
        return synchronizer;
    }

    /// <summary>
    /// Ziska / nastavi informacie pre synchronizaciu prevzatia.
    /// </summary>
    public void SetSynchronizer(ISynchronizeInvoke value)
    {
        synchronizer = value;
    }

    /// <summary>
    /// Udalost pre zmenu priebehu prevzatia.
    /// </summary>
    public void AddDownloadCompleted(EventHandler<ProgressEventArgs> handler)
    {
        // Lock-free add: the combined delegate is stored only if the field still holds the value
        // it was built from, otherwise the loop retries with the newer value.
        EventHandler<ProgressEventArgs> eventHandler = this.progressChanged;

        EventHandler<ProgressEventArgs> eventHandler2;

        do
        {
            eventHandler2 = eventHandler;
            EventHandler<ProgressEventArgs> value = (EventHandler<ProgressEventArgs>)System.Delegate.Combine(eventHandler2, handler);
            eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler<ProgressEventArgs>>(ref this.progressChanged, value, eventHandler2);
        }
        while (eventHandler != eventHandler2);
    }

    /// <summary>
    /// Udalost pre zmenu priebehu prevzatia.
    /// </summary>
    public void RemoveDownloadCompleted(EventHandler<ProgressEventArgs> handler)
    {
        EventHandler<ProgressEventArgs> eventHandler = this.progressChanged;

        EventHandler<ProgressEventArgs> eventHandler2;

        do
        {
            eventHandler2 = eventHandler;
            EventHandler<ProgressEventArgs> value = (EventHandler<ProgressEventArgs>)System.Delegate.Remove(eventHandler2, handler);
            eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler<ProgressEventArgs>>(ref this.progressChanged, value, eventHandler2);
        }
        while (eventHandler != eventHandler2);
    }

    /// <summary>
    /// Vyvola udalost pre priebeh prevzatia.
    /// </summary>
    protected void OnProgressChanged(ProgressEventArgs e)
    {
        // When a synchronizer is set and a thread switch is needed, the call is marshalled and
        // re-entered on the owner's thread, and the handlers run there.
        if (GetSynchronizer() != null && GetSynchronizer().InvokeRequired)
        {
            GetSynchronizer().Invoke(new ProgressCallback(OnProgressChanged), new Object[] { e });
        }
        else
        {
            if (progressChanged != null)
            {
                progressChanged(this, e);
            }
        }
    }

    /// <summary>
    /// Udalost pre ukoncenie prevzatia.
    /// </summary>
    public void AddDownloadCompleted(EventHandler<FailureEventArgs> handler)
    {
        EventHandler<FailureEventArgs> eventHandler = this.downloadCompleted;

        EventHandler<FailureEventArgs> eventHandler2;

        do
        {
            eventHandler2 = eventHandler;
            EventHandler<FailureEventArgs> value = (EventHandler<FailureEventArgs>)System.Delegate.Combine(eventHandler2, handler);
            eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler<FailureEventArgs>>(ref this.downloadCompleted, value, eventHandler2);
        }
        while (eventHandler != eventHandler2);
       
    }

    /// <summary>
    /// Udalost pre ukoncenie prevzatia.
    /// </summary>
    public void RemoveDownloadCompleted(EventHandler<FailureEventArgs> handler)
    {
        EventHandler<FailureEventArgs> eventHandler = this.downloadCompleted;

        EventHandler<FailureEventArgs> eventHandler2;

        do
        {
            eventHandler2 = eventHandler;
            EventHandler<FailureEventArgs> value = (EventHandler<FailureEventArgs>)System.Delegate.Remove(eventHandler2, handler);
            eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler<FailureEventArgs>>(ref this.downloadCompleted, value, eventHandler2);
        }
        while (eventHandler != eventHandler2);

    }

    /// <summary>
    /// Vyvola udalost pre ukoncenie prevzatia.
    /// </summary>
    protected void OnDownloadCompleted(FailureEventArgs e)
    {
        // Completion follows the same marshalling as progress, so handlers may touch UI objects
        // owned by the synchronizer's thread.
        if (GetSynchronizer() != null && GetSynchronizer().InvokeRequired)
        {
            GetSynchronizer().Invoke(new DownloadCompletedCallback(OnDownloadCompleted), new Object[] { e });
        }
        else
        {
            if (downloadCompleted != null)
            {
                downloadCompleted(this, e);
            }
        }
    }

    private delegate void DownloadCompletedCallback(FailureEventArgs e);

    private delegate void ProgressCallback(ProgressEventArgs e);

    #endregion
}
