using Xunit;

// The tests share the (Mono-emulated) registry and the Oracle stand-in's folder: they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
