/*
 * Defines an attribute that carries one integer column index, fixed by its constructor.
 */
namespace Lorbenia.eDesk.Tools.Attributes
{

    public class ColumnIndexAttribute : System.Attribute
    {
        public ColumnIndexAttribute(int index)
        {
            this.Index = index;
        }

        /// <summary>
        /// The private setter means only this class can change it.
        /// </summary>
        public int Index { get; private set;  }

    }

}
