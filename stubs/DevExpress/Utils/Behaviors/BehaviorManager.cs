// Stand-in for DevExpress.Utils.Behaviors.BehaviorManager (DevExpress WinForms, not served): the
// designers create it in the form's container and attach no behaviour to it.
using System.ComponentModel;

namespace DevExpress.Utils.Behaviors
{
    public class BehaviorManager : Component, ISupportInitialize
    {
        public BehaviorManager(IContainer container)
        {
            container.Add(this);
        }

        public void BeginInit() { }

        public void EndInit() { }
    }
}
