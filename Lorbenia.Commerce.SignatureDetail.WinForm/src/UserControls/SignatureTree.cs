using Lorbenia.Commerce.SignatureDetail.BOC;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Lorbenia.Commerce.SignatureDetail.WinForm.UserControls
{
    /// <summary>
    /// The signatures of the documents, each with its time stamps below it. Selecting a signature
    /// or a time stamp notifies the observers with it. A document notified by the document tree
    /// narrows the tree to the signatures of that document.
    /// </summary>
    public class SignatureTree : UserControl, ISubject, IObserver
    {
        private readonly TreeView treeView = new TreeView { Dock = DockStyle.Fill, HideSelection = false };
        private readonly List<IObserver> _observers = new List<IObserver>();

        public SignatureTree()
        {
            treeView.AfterSelect += (sender, e) => Notify(e.Node.Tag);
            Controls.Add(treeView);
        }

        /// <summary>
        /// A signature over several documents is listed once.
        /// </summary>
        public void CreateTree(List<Document> signedDocuments)
        {
            treeView.BeginUpdate();
            treeView.Nodes.Clear();
            foreach (Signature signature in signedDocuments.SelectMany(d => d.Signatures).Distinct())
            {
                TreeNode node = treeView.Nodes.Add("Podpis: " + (DetailList.Name(signature.Certificate) ?? signature.ID));
                node.Tag = signature;
                foreach (TimeStamp timeStamp in signature.TimeStamps)
                {
                    node.Nodes.Add(new TreeNode("Časová pečiatka: " + DetailList.Time(timeStamp.Time)) { Tag = timeStamp });
                }
            }
            treeView.ExpandAll();
            treeView.EndUpdate();
        }

        public void Update(object obj)
        {
            Document document = obj as Document;
            if (document != null)
            {
                CreateTree(new List<Document> { document });
            }
        }

        public void Update(object obj, string customXSLT)
        {
            Update(obj);
        }

        public void Clear()
        {
            treeView.Nodes.Clear();
        }

        public void Attach(IObserver observer)
        {
            _observers.Add(observer);
        }

        public void Detach(IObserver observer)
        {
            _observers.Remove(observer);
        }

        public void Notify(object obj)
        {
            foreach (IObserver observer in _observers)
            {
                observer.Update(obj);
            }
        }
    }
}
