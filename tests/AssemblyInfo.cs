using Xunit;

// The add-ins keep static state (Globals.ThisAddIn, the registry): tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
