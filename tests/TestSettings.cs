using Xunit;

// The engine stand-in and the game's managers are process-wide: tests that run frames must not
// run at the same time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
