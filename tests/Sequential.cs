using Xunit;

// The sculpting code keeps static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
