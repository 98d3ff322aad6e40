// Stand-in for DevExpress.XtraEditors.SplitContainerControl (DevExpress WinForms, not served): a
// plain WinForms SplitContainer; the splitter position is the distance of the splitter.
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class SplitContainerControl : SplitContainer, ISupportInitialize
    {
        public int SplitterPosition
        {
            get { return SplitterDistance; }
            set { SplitterDistance = value; }
        }

        void ISupportInitialize.BeginInit() { }

        void ISupportInitialize.EndInit() { }
    }
}
