/*
 * Runs a bulk signing job, DoSignUp.Process, on a BackgroundWorker that starts once the form is
 * first shown, and displays its progress in this window. Each progress report carries a
 * SignUpState, which Progress_Changed turns into label text and a progress bar position. The
 * pause, resume and cancel buttons share the Estado object with the worker. When the work ends,
 * the collected errors or successes are shown in a message form, DialogResult is set to OK or
 * Cancel, and the form closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.SignUp;
using System.Windows.Forms;



using Lorbenia.Sysfra.FrontEnd.Notification;

public sealed partial class SignUpProgressForm : Form
{
    /// <summary>
    /// Passed to Process on the worker thread; the buttons only change its Paused flag.
    /// </summary>
    private readonly Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.Common.ThreadPauseState Estado = new Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.Common.ThreadPauseState();
    private readonly DoSignUp DoSignUp;
    public SignUpProgressForm(DoSignUp doSignUp)
    {

        InitializeComponent();

        // Rebuilds each returned control's font with the form typeface in pixel units, keeping
        // that control's size and style.
        foreach (var control in this.GetChildControls())
        {
            control.Font = new Font(Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.Common.Tools.TipoLetraFormulario, control.Font.Size, control.Font.Style, GraphicsUnit.Pixel);
        }


        label_ProcessingDocument.Text = Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.Common.Tools.FFirmandoTextoFormulario;
        label_CurrentFile.Text = Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.Common.Tools.ArchivoActualTextoFormulario;
        this.DoSignUp = doSignUp;

        Lorbenia.Sysfra.FrontEnd.DesignUtils.Tools.SetForm(this);
        
    }


    private void SignUpProgressForm_Load(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Runs on the UI thread, because BackgroundWorker raises ProgressChanged there.
    /// </summary>
    private void SetProgress(string message, int index, int total)
    {
        Visible = false;
        this.Show(this.Owner);

        // When the total changes, Value is reset first so it is not left above the new Maximum.
        if (progressBar_Signature.Maximum != total)
        {
            progressBar_Signature.Value = 0;
            progressBar_Signature.Maximum = total;
        }

        label_Total.Text = total.ToString();
        label_Index.Text = index.ToString();

        label_currentFile.Text = message;

        // Setting Value one step past the target and then back makes the bar draw the target at
        // once. When index equals Maximum, Maximum is raised for a moment so that index + 1 is a
        // legal Value. For example, with total 5 and index 5: Maximum goes to 6, Value to 6,
        // Maximum back to 5, then Value is set to 5.
        if (index == progressBar_Signature.Maximum)
        {
            progressBar_Signature.Maximum = index + 1;
            progressBar_Signature.Value = index + 1;
            progressBar_Signature.Maximum = index;
        }
        else
        {
            progressBar_Signature.Value = index + 1;
        }

        progressBar_Signature.Value = index;
        progressBar_Signature.Update();
        Refresh();
    }

    /// <summary>
    /// Handed to Process as a callback, so it may be called from the worker thread. Invoke sends
    /// the call to the UI thread and blocks the caller until the dialog closes. The messages are
    /// joined one per line and shown with the error message type.
    /// </summary>
    private void ShowInformationMessage(string title, List<string> messages)
    {
        if (InvokeRequired)
        {
            Invoke(new Action(() => ShowInformationMessage(title, messages)));
            return;
        }
        var message = string.Join(Environment.NewLine, messages);
        MessageForm form = Tools.GetMessageForm(this, title, message,
            Lorbenia.Sysfra.FrontEnd.Notification.Tools.MessageType.Error);

        Lorbenia.Sysfra.FrontEnd.DesignUtils.Tools.SetButtons(form);
        form.ShowDialog(this);
    }

    



    /// <summary>
    /// Starting the worker here ensures the window exists and is painted before progress events
    /// arrive.
    /// </summary>
    private void SignUpProgressForm_Shown(object sender, EventArgs e)
    {
        this.Refresh();
        backgroundWorker_Signature.RunWorkerAsync();
    }

    protected override CreateParams CreateParams
    {
        get
        {
            CreateParams params1 = base.CreateParams;
            params1.ClassStyle |= 0x200;
            return params1;
        }
    }



    /// <summary>
    /// Runs on the worker thread. The worker itself is passed to Process for progress reporting and
    /// cancellation. The out values are packed into e.Result for RunWorkerCompleted.
    /// </summary>
    private void backgroundWorker_Signature_DoWork(object sender, DoWorkEventArgs e)
    {
        
        this.DoSignUp.Process(null, ShowInformationMessage, (BackgroundWorker)sender, Estado, out var errores, out var successes, out var report);
        var r = new SignUpResult
        {
            Errors = errores,
            Successes = successes,
            Report = report,
        };
        e.Result = r;
    }

    private void backgroundWorker_Signature_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        // Reading e.Result when DoWork threw would rethrow, so this path returns before that read.
        if (e.Error != null)
        {
            MessageForm errorForm = Tools.GetMessageForm(this, "Error", e.Error.Message, Tools.MessageType.Error);
            Lorbenia.Sysfra.FrontEnd.DesignUtils.Tools.SetButtons(errorForm);
            errorForm.ShowDialog(this);
            this.DialogResult = DialogResult.Cancel;
            this.Close();
            return;
        }
        var r = (SignUpResult)e.Result;
        // OK only when the error list is empty; any error turns the result into Cancel.
        if(r.Errors.Count == 0)
        {
            var message = string.Join(Environment.NewLine, r.Successes);
            MessageForm form = Tools.GetMessageForm(this, "Informe", message, Tools.MessageType.Information);
            Lorbenia.Sysfra.FrontEnd.DesignUtils.Tools.SetButtons(form);
            form.ShowDialog(this);

            this.DialogResult = DialogResult.OK;
        } else
        {
            var message = string.Join(Environment.NewLine, r.Errors);
            MessageForm form = Tools.GetMessageForm(this, "Error", message, Tools.MessageType.Error);
            Lorbenia.Sysfra.FrontEnd.DesignUtils.Tools.SetButtons(form);
            form.ShowDialog(this);
            this.DialogResult = DialogResult.Cancel;
        }
        

        
        this.Close();
    }

    private void button_Cancel_Click(object sender, EventArgs e)
    {
        // Cancel is shown only while paused, so Paused is cleared together with the cancellation
        // request.
        backgroundWorker_Signature.CancelAsync();
        Estado.Paused = false;
    }

    private void button_Pause_Click(object sender, EventArgs e)
    {
        button_Resume.Visible = true;
        button_Cancel.Visible = true;
        button_Pause.Visible = false;
        Estado.Paused = true;
    }

    private void button_Resume_Click(object sender, EventArgs e)
    {
        button_Resume.Visible = false;
        button_Cancel.Visible = false;
        button_Pause.Visible = true;
        Estado.Paused = false;
    }

    private void Progress_Changed(object sender, ProgressChangedEventArgs e)
    {
        // The user state must be a SignUpState, or this cast throws.
        var userState = (SignUpState)e.UserState;
        this.SetProgress(userState.FileName, userState.CurrentFileIndex, userState.Total);
    }

    /// <summary>
    /// Carries the out values of Process from the worker thread to the UI thread through e.Result.
    /// </summary>
    private sealed class SignUpResult
    {
        public List<string> Errors { get; set; }

        public List<string> Successes { get; set; }

        public Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.Output.DBSReport Report { get; set; }
    }
}
