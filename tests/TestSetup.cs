using Xunit;

// The stand-ins' test hooks are static and WinForms wants one thread at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
