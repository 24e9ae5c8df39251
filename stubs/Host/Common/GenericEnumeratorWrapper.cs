// Stand-in for the host program's automation enumerator wrapper handed to scripts as NewEnum.
using System.Collections;

namespace torneTec.Common.Types.Automation
{
    /// <summary>
    /// Passes an enumerator (e.g. a boxed List&lt;T&gt;.Enumerator) on as a plain IEnumerator.
    /// </summary>
    public class GenericEnumeratorWrapper : IEnumerator
    {
        private readonly IEnumerator enumerator;

        public GenericEnumeratorWrapper(IEnumerator enumerator)
        {
            this.enumerator = enumerator;
        }

        public object Current
        {
            get
            {
                return this.enumerator.Current;
            }
        }

        public bool MoveNext()
        {
            return this.enumerator.MoveNext();
        }

        public void Reset()
        {
            this.enumerator.Reset();
        }
    }
}
