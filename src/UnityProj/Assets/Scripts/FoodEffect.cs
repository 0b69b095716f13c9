/// <summary>
/// Harvest multiplier of an AgriProduct: none, x2 (worker effect or event), x3 (both).
/// </summary>
public enum FoodEffect
{
	Effect_none,
	Effect_x2,
	Effect_x3
}
