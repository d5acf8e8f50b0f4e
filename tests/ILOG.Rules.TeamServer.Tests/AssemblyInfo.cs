using Xunit;

// The engine's business object model keeps caches in static tables: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
