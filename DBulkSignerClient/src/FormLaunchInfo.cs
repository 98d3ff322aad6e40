/*
 * Holds a form and the start position to open it with, set internally and read publicly through
 * paired getter and setter methods.
 */
using System.Windows.Forms;

internal sealed class FormLaunchInfo
{
	public Form GetForm()
	{
		return this.form;
	}

	internal void SetForm(Form value)
	{
		this.form = value;
	}

	public FormStartPosition GetStartPosition()
	{
		return this.startPosition;
	}

	internal void SetStartPosition(FormStartPosition value)
	{
		this.startPosition = value;
	}

	private Form form;

	private FormStartPosition startPosition;
}
