using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class AppJobsTest : GameTest
{
	[Fact]
	public void AdCarTextsAreFetchedOnFirstRunAndKept()
	{
		UseServer();
		Add<APIManager>("ApiManager");
		Add<SystemManager>();
		Add<PrManager>();

		// The saved date is the signal to wait for before the ad-car list is read.
		RunUntil(() => PlayerPrefs.HasKey("last_pr_date"));

		Dictionary<string, DAdCar> list = new AdCarDataList().GetList();
		Assert.Equal(3, list.Count);
		Assert.Equal(3, list["1"].priority);
	}
}
