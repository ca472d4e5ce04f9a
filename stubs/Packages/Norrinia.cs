// Stand-in for the Norrinia namespaces that GameController names in its usings: empty.
namespace Norrinia { internal class Unused { } }
namespace Norrinia.Middleware { internal class Unused { } }
namespace Norrinia.Loader { internal class Unused { } }
namespace Norrinia.Documents { internal class Unused { } }
