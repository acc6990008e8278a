/// <summary>
/// The game's namespace, opened with `using FoodVenture;` by some restaurant-2 scripts; none of
/// its types are in this part of the program.
/// </summary>
namespace FoodVenture {
}
