// UIBattleManager names this namespace in a using; nothing in src uses a type of it, so it is declared empty.
namespace AutoGenerator.ManualFixedMode
{
}
