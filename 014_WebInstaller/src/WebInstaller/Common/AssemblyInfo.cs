using System.Runtime.CompilerServices;

// BootstrapperLogic (003) reads the web-installer container through the internal reader (CustomDllCheck).
[assembly: InternalsVisibleTo("DORSAVEL.GENESIS.Bootstrapper")]
