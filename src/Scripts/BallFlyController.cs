using Ginsaji2.Logic.DB;
using Ginsaji2.Logic;
using UnityEngine;

public class BallFlySSController : SSController 
{
	public override void Set(object data)
	{
	
	}
}
