// Stands in for SDK namespaces the game only imports (Parse, P31RestKit, com.ootii.Messages,
// SolrofenInApp): an empty declaration each is enough for the using lines.
namespace Parse {
}

namespace P31RestKit {
}

namespace com.ootii.Messages {
}

namespace SolrofenInApp {
}
