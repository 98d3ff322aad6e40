/*
 * Shows a translated status line and an optional message. When a CancellationTokenSource is
 * supplied, pressing Escape cancels it and closes the window.
 */
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ViewerControls;

internal sealed partial class WaitWindow : System.Windows.Window
{
	private System.Threading.CancellationTokenSource cancellationSource;

	private bool isCancellable;

	public WaitWindow(string message = null, System.Threading.CancellationTokenSource cancellation = null)
	{
		InitializeComponent();
		statusLabel.Content = (object)Localizer.Translate(StringTable.Get(1964049170));
		// A null or whitespace message keeps the text defined in the markup.
		if (!string.IsNullOrWhiteSpace(message))
		{
			messageText.Text = message;
		}
		if (cancellation != null)
		{
			cancellationSource = cancellation;
			isCancellable = true;
		}
	}

	private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
	{
		// Escape is ignored when no token source was supplied.
		if (isCancellable && e.Key == System.Windows.Input.Key.Escape)
		{
			cancellationSource.Cancel();
			Close();
		}
	}
}
