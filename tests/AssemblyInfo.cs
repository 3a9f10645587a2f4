using Xunit;

// The desktop stand-in reads its state file from a process-wide setting, and the service is one per
// process, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
