// CharactorController of the animals (GrowUp turns the small and big models with it): the animal
// models are made facing left, and their callers turn them round to go right.
public class AnimationRotationController : CharactorController
{
	void Awake()
	{
		isGoToLeft = true;
	}
}
