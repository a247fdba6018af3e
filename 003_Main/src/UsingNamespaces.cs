// Namespaces that the master data files import (`using ChoiceLogic;`, `using AcGame;`) but take no
// type from. Declared here, empty, so that those imports resolve.
namespace ChoiceLogic
{
}

namespace AcGame
{
}
