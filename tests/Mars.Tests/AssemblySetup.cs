using Xunit;

// The engine stand-in and CompositionRoot are static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
