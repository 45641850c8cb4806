// The engine's state is static, so tests never run side by side.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
