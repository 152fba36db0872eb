using Xunit;

// The engine stand-in keeps one world per process: tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
