// Stand-in for the host program's automation scope flag: marks the calls made from scripts.
using System;

namespace torneTec.Common.Automation
{
    /// <summary>
    /// While an instance created with true is not disposed, IsAutomated is true on its thread; one
    /// created with false ends the scopes around it until it is disposed (the host's own calls).
    /// </summary>
    public class AutomationFlag : IDisposable
    {
        [ThreadStatic]
        private static int automatedScopes;

        private bool counted;

        private int suspendedScopes;

        public AutomationFlag(bool automated)
        {
            if (automated)
            {
                automatedScopes++;
                this.counted = true;
            }
            else
            {
                this.suspendedScopes = automatedScopes;
                automatedScopes = 0;
            }
        }

        /// <summary>
        /// Gets whether the current thread is inside an automation scope.
        /// </summary>
        public static bool IsAutomated
        {
            get
            {
                return automatedScopes > 0;
            }
        }

        /// <summary>
        /// Ends the scope.
        /// </summary>
        public void Dispose()
        {
            if (this.counted)
            {
                this.counted = false;
                automatedScopes--;
            }
            automatedScopes += this.suspendedScopes;
            this.suspendedScopes = 0;
        }
    }
}
