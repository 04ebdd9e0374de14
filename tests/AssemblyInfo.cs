// The stand-in engine keeps process-wide state (settings, objects, key state): tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
