/*
 * Drives whole races through the static Play helpers and checks what they leave behind. Each test
 * starts with Launch or Race, feeds Do a list of steps, commands such as "accellDown" mixed with
 * "wait" times, and reads the result from Road, Hero, Menu, Credits, the "[sound]" lines that Said
 * returns and static fields of the game classes. Traffic and Walker place the cars and walkers
 * that the assertions follow, and AdsStandIn flags and Road.totalScore are set directly before the
 * steps that depend on them.
 */
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class GameTests
{
	[Fact]
	public void TheRaceCountsDownWithTheChosenCarOnFiveChunks()
	{
		Launch(true, "Amazon Fire Game Controller");
		Do("startGame", "wait 0.1");
		Assert.Equal(5, Road.roads.Count);
		Assert.False(Road.accel.activeSelf);
		Assert.False(Road.brake.activeSelf);
		Assert.Equal("3", Text(Road.countdown));
		Assert.Contains("[sound] countdown", Said());
		Do("wait 1");
		Assert.Equal("2", Text(Road.countdown));
		Do("wait 1");
		Assert.Equal("1", Text(Road.countdown));
		// Control is still locked at "1"; gameEnabled turns true only once the label reads Go!!!,
		// after three one-second waits.
		Assert.False(Hero.gameEnabled);
		Do("wait 1");
		Assert.Equal("Go!!!", Text(Road.countdown));
		Assert.True(Hero.gameEnabled);
		Do("accellDown", "wait 1");
		Assert.False(Road.countdown.activeSelf);
		Assert.Contains("[sound] engine3", Said());
	}

	[Fact]
	public void TheCarSpeedsUpToItsTopCoastsDownToFifteenAndBrakes()
	{
		Race();
		Do("accellDown", "wait 4");
		// The range lets carSpeed sit just over 40 after four seconds of throttle; at that speed
		// the label must read 120.
		Assert.InRange(Hero.carSpeed, 40f, 40.25f);
		Assert.Equal("120", Text(Road.speed));
		Assert.False(Road.highSpeed.activeSelf);
		Do("wait 3");
		Assert.True(Road.highSpeed.activeSelf);
		Do("accellUp", "wait 2");
		// Precision 0 rounds both values to whole numbers, so anything from about 37.5 to 38.5
		// passes after two seconds off the throttle from 40.
		Assert.Equal(38f, Hero.carSpeed, 0);
		Assert.False(Road.highSpeed.GetComponent<SFAnimatorLeft>().visible);
		Do("brakeDown");
		Assert.True(Road.trailLeft.GetComponent<TrailRenderer>().enabled);
		Do("wait 2");
		Assert.True(Hero.carSpeed <= 0f);
		Assert.False(Road.trailLeft.GetComponent<TrailRenderer>().enabled);
		Do("brakeUp", "wait 1");
		Assert.True(Hero.carSpeed <= 0f);
	}

	[Fact]
	public void TheRoadIsRecycledWithTrafficAndWalkersAndWhatIsLeftBehindIsCleared()
	{
		Race();
		Do("accellDown", "wait 6");
		Assert.Equal(5, Road.roads.Count);
		// After six seconds of driving the first chunk sits past z 44 while the count is still
		// five, so chunks are reused rather than added.
		Assert.True(Road.roads.First.Value.position.z > 44f);
		GameObject[] traffic = GameObject.FindGameObjectsWithTag("npc_car");
		Assert.NotEmpty(traffic);
		Assert.NotEmpty(GameObject.FindGameObjectsWithTag("people"));
		float heroZ = Hero.transform.position.z;
		// Every car and walker must lie less than two chunk lengths behind the hero: z > heroZ - 2
		// * chunkSize.
		Assert.All(traffic.Concat(GameObject.FindGameObjectsWithTag("people")), g => Assert.True(g.transform.position.z > heroZ - 2f * RoadManager.chunkSize));
	}

	[Fact]
	public void DistanceScoresFromTwentyAndASideSwipeAddsAHundred()
	{
		Race();
		Do("wait 2");
		// Two seconds without throttle score nothing, so the 100 seen next comes from the swipe
		// alone.
		Assert.Equal(0f, Road.totalScore);
		GameObject npc = Traffic(-2.4f, -2f);
		Do("wait 0.1");
		Assert.Equal(100f, Road.totalScore);
		Assert.Equal(0f, npc.GetComponent<NpcCar>().carSpeed);
		Assert.NotNull(GameObject.Find("ScoreAnim(Clone)"));
		Assert.False(Hero.carBroken);
		Do("accellDown", "wait 2");
		Assert.True(Road.totalScore > 110f);
		Assert.Null(GameObject.Find("ScoreAnim(Clone)"));
	}

	[Fact]
	public void HittingAWalkerTakesAHundredFlattensHimAndLeavesBloodForThreeSeconds()
	{
		Race();
		Road.totalScore = 60f;
		GameObject walker = Walker(3.5f);
		Do("wait 0.1");
		// 60 minus the 100 penalty stops at 0 rather than going to -40; the later walker shows 250
		// - 100 = 150.
		Assert.Equal(0f, Road.totalScore);
		Assert.Equal(0.1f, walker.transform.localScale.y);
		Assert.Equal(0f, walker.GetComponent<People>().manSpeed);
		Assert.False(walker.GetComponent<Animator>().enabled);
		Assert.Matches(@"\[sound\] smash[1-5]", Said());
		Assert.NotNull(GameObject.Find("TextAnim(Clone)"));
		GameObject blood = GameObject.Find("Blood(Clone)");
		Assert.NotNull(blood);
		Do("wait 3");
		Assert.False(blood.activeSelf);
		Assert.Null(GameObject.Find("TextAnim(Clone)"));
		Road.totalScore = 250f;
		Walker(3.5f);
		Do("wait 0.1");
		Assert.Equal(150f, Road.totalScore);
	}

	[Fact]
	public void AHeavyObstacleIsTippedOverAndALightOneIsPushed()
	{
		Race();
		// Child 0 of a chunk is the heavy obstacle and child 1 the light one with a Rigidbody; the
		// first chunk whose heavy obstacle is ahead of the hero is used.
		Transform heavy = Road.roads.Select(r => r.GetChild(0)).First(o => o.position.z > Hero.transform.position.z);
		Rigidbody light = heavy.parent.GetChild(1).GetComponent<Rigidbody>();
		light.velocity = new Vector3(0f, 0f, 2f);
		Hero.transform.position = heavy.position + new Vector3(-1.5f, 0.5f, -3.5f);
		Do("wait 0.2");
		// Only the x parts are compared, to four places: Euler(89, 0, 0).x is sin(44.5°), about
		// 0.7009, so the heavy obstacle must tip nearly 90° about x.
		Assert.Equal(Quaternion.Euler(89f, 0f, 0f).x, heavy.rotation.x, 4);
		Hero.transform.position = light.transform.position + new Vector3(1.5f, 0.5f, -3.5f);
		Do("wait 0.2");
		Assert.True(light.velocity.z > 2f);
	}

	[Fact]
	public void TrafficAndWalkersMoveSlowBehindEachOtherStopAndFreezeWhilePaused()
	{
		Race();
		GameObject front = Traffic(-7f, 40f);
		GameObject back = Traffic(-7f, 34f);
		Do("wait 0.1");
		float frontSpeed = front.GetComponent<NpcCar>().carSpeed;
		Assert.InRange(frontSpeed, 5f, 8f);
		float z = front.transform.position.z;
		Do("wait 1");
		// With precision 0, the front car's new z and its old z plus its speed must round to the
		// same whole number after one second.
		Assert.Equal(z + frontSpeed, front.transform.position.z, 0);
		back.transform.position = front.transform.position - new Vector3(0f, 0f, 5f);
		Do("wait 0.1");
		// Five units behind the front car, the back car slows to exactly one below the front car's
		// speed.
		Assert.Equal(frontSpeed - 1f, back.GetComponent<NpcCar>().carSpeed);
		GameObject walker = Walker(30f);
		z = walker.transform.position.z;
		Do("wait 1");
		Assert.Equal(z + 2.5f, walker.transform.position.z, 1);
		Do("gamePause");
		z = walker.transform.position.z;
		Do("wait 1");
		Assert.Equal(z, walker.transform.position.z);
		Assert.False(walker.GetComponent<Animator>().enabled);
		Do("gameUnPause", "wait 0.1");
		Assert.True(walker.GetComponent<Animator>().enabled);
		GameObject stopped = Traffic(0f, -8f);
		Do("wait 0.1");
		stopped.transform.position = Hero.transform.position - new Vector3(0f, 0f, 3f);
		Do("wait 0.1");
		Assert.Equal(0f, stopped.GetComponent<NpcCar>().carSpeed);
		Transform obstacle = Road.roads.Last.Value.GetChild(0);
		GameObject blocked = Walker(60f);
		blocked.transform.position = obstacle.position;
		GameObject parked = Traffic(-7f, 60f);
		parked.transform.position = obstacle.parent.GetChild(1).position;
		Do("wait 0.1");
		Assert.Equal(0f, blocked.GetComponent<People>().manSpeed);
		Assert.False(blocked.GetComponent<Animator>().enabled);
		Assert.Equal(0f, parked.GetComponent<NpcCar>().carSpeed);
		GameObject run = Walker(20f);
		run.transform.position = front.transform.position;
		Do("wait 0.1");
		Assert.Equal(0.1f, run.transform.localScale.y);
		Assert.False(run.GetComponent<Animator>().enabled);
	}

	[Fact]
	public void ARearEndCrashEndsTheRaceWithScoreOverAHundredInCredits()
	{
		Race();
		// With both ad flags false the crash leads straight to the game-over screen instead of an
		// extra-life offer.
		AdsStandIn.unityAdsReady = AdsStandIn.adColonyReady = false;
		Road.totalScore = 5321f;
		Traffic(0f, 8f);
		Do("wait 1");
		Assert.True(Hero.carBroken);
		Assert.Equal(0f, Hero.carSpeed);
		Assert.NotEmpty(GameObject.FindGameObjectsWithTag("particle"));
		Assert.Contains("[sound] crash", Said());
		Do("wait 2.5");
		Assert.True(Road.gameoverBg.activeSelf);
		Assert.Equal("53", Text(Road.moneyEarned));
		Assert.Equal("5321", Text(Road.scoreEarned));
		// 5321 points give 53 credits, a hundredth of the score as a whole number, while the
		// leaderboard receives the full 5321.
		Assert.Equal(53, Credits);
		Assert.Equal(5321, PlayGamesPlatform.Instance.scores[GameConstants.gPlayLeaderboard]);
		Assert.Contains(GameConstants.gPlayAchievments[1], PlayGamesPlatform.Instance.achievements);
		Assert.DoesNotContain(GameConstants.gPlayAchievments[2], PlayGamesPlatform.Instance.achievements);
		Launch(false);
		Assert.Equal("53", Text(Menu.myMoney));
	}

	[Fact]
	public void WatchingTheExtraLifeVideoContinuesTheRaceAndKeepsTheTrafficAhead()
	{
		Race();
		GameObject npc = Traffic(0f, 8f);
		GameObject far = Traffic(-6.5f, 60f);
		Do("wait 3");
		Assert.True(Road.extraLife.activeSelf);
		Assert.True(RoadManager.gameIsPaused);
		Do("wait 2.5");
		Transform filler = Road.extraLifeProgress.GetComponent<UIProgressBar>().filler;
		float share = filler.localScale.x;
		Do("wait 1");
		// The bar shrinks by 0.2 of its length per second, so a full bar would empty in five
		// seconds.
		Assert.Equal(share - 0.2f, filler.localScale.x, 2);
		Do("playVideoOffer", "wait 1");
		Assert.False(Hero.carBroken);
		Assert.False(RoadManager.gameIsPaused);
		Assert.False(Road.extraLife.activeSelf);
		Assert.True(far.activeSelf);
		Assert.Empty(GameObject.FindGameObjectsWithTag("particle"));
		Do("accellDown", "wait 1");
		Assert.True(Hero.carSpeed > 5f);
	}

	[Fact]
	public void RefusingOrSkippingTheExtraLifeShowsTheGameOverScreen()
	{
		Race();
		Traffic(0f, 8f);
		Do("wait 3", "rejectVideoButton", "wait 0.5");
		Assert.False(Road.extraLife.activeSelf);
		Assert.True(Road.gameoverBg.activeSelf);
		Race();
		AdsStandIn.skipped = true;
		Traffic(0f, 8f);
		Do("wait 3", "playVideoOffer", "wait 0.5");
		Assert.True(Road.gameoverBg.activeSelf);
		Assert.True(Hero.carBroken);
	}

	[Fact]
	public void PauseRestartAndExit()
	{
		Launch();
		Do("startGame", "wait 1", "gamePause");
		Assert.False(RoadManager.gameIsPaused);
		Do("wait 3.5", "gamePause");
		Assert.True(RoadManager.gameIsPaused);
		Assert.True(Road.pauseBg.activeSelf);
		Vector3 p = Hero.transform.position;
		Do("wait 1");
		Assert.Equal(p, Hero.transform.position);
		Do("gameUnPause", "wait 1");
		Assert.False(Road.pauseBg.activeSelf);
		Assert.True(Hero.transform.position.z > p.z);
		Do("accellDown", "wait 2", "gamePause", "gameReset", "wait 0.1");
		Assert.Equal("3", Text(Road.countdown));
		Assert.Equal(0f, Road.roads.First.Value.position.z);
		// Reset puts the countdown back to 3, the first chunk back at z 0 and the hero between z 3
		// and 4.
		Assert.InRange(Hero.transform.position.z, 3f, 4f);
		Assert.False(Hero.gameEnabled);
		Do("wait 3.5", "gameExit", "wait 0.5");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.NotNull(Menu);
	}

	[Fact]
	public void AVideoAfterTheRaceGivesCredits()
	{
		Race();
		AdsStandIn.unityAdsReady = AdsStandIn.adColonyReady = false;
		Traffic(0f, 8f);
		Do("wait 4");
		int credits = Credits;
		AdsStandIn.unityAdsReady = true;
		Do("getVideoCoins");
		// A Unity Ads video gives 15 credits and an AdColony one gives AdColony.reward.
		Assert.Equal(credits + 15, Credits);
		AdsStandIn.unityAdsReady = false;
		AdsStandIn.adColonyReady = true;
		Do("getVideoCoins");
		Assert.Equal(credits + 15 + AdColony.reward, Credits);
	}
}
