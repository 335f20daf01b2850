using Xunit;

// The library's state is process-wide (one LandaNexApp, one core), so its tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
