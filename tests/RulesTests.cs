/*
 * Calls the round rules directly, as the GameManager would, inside a round the host started, and
 * waits short spans so destruction and round ends take effect. The tests check the reset of the
 * wall count on a save, the clone points at 25, 75 and 150 wall hits, and the repeat of rounds
 * until the limit sends the host back to the menu.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The rules that the rounds rest on, called as the GameManager calls them, in a round that the host started.
public class RulesTests : Host {
	[Fact]
	public void BasicLonePlayerSaveResetsTheWallCountAndTheThirdHitEndsTheRound() {
		GameManager game = Play(1);
		BasicRules rules = game.basicRules;
		Paddle lone = rules.SelectedPlayer;
		rules.OnBallHitRails();
		rules.OnBallHitRails();
		rules.OnBallHitPlayer();
		// A save resets the count to 0, and a lone player stays the defender.
		Assert.Equal(0, rules.currentBallTouches);
		Assert.Equal(lone, rules.SelectedPlayer);
		rules.OnBallHitRails();
		rules.OnBallHitRails();
		Run("wait 0.017");
		Assert.True(lone != null);
		rules.OnBallHitRails();
		Run("wait 0.017");
		// The third wall hit knocks out the lone player, so no one wins and no win is logged.
		Assert.True(lone == null);
		Assert.Empty(rules.Winner);
		Assert.Contains("OnRoundGameOver", Log);
		Assert.DoesNotContain("OnPlayerWin", Log);
	}

	[Fact]
	public void DontTouchClonesTheBallAt25And75And150WallHitsAndAnUnknownIdRemovesNoOne() {
		GameManager game = Play(2, GameMode.DontTouchTheBall);
		DontTouchRules rules = game.dontTouchRules;
		// This query is lazy: the 150 calls run only at ToArray below, before OnPlayerHitBall(7).
		var clonedAt = Enumerable.Range(1, 150).Where(hit => {
			int before = Object.FindObjectsOfType<Ball>().Length;
			rules.OnBallHitRails();
			return Object.FindObjectsOfType<Ball>().Length > before;
		});
		Assert.Equal(new[] { 25, 75, 150 }, clonedAt.ToArray());
		// No paddle has id 7, so both paddles remain.
		rules.OnPlayerHitBall(7);
		Run("wait 0.017");
		Assert.Equal(2, Object.FindObjectsOfType<Paddle>().Length);
	}

	[Fact]
	public void RoundsRepeatUntilTheRoundLimitThenTheMenuLoads() {
		GameManager game = Play(2);
		for (int round = 1; round <= 3; round++) {
			Assert.Equal(2, Object.FindObjectsOfType<Paddle>().Length);
			for (int hit = 0; hit < 3; hit++)
				game.basicRules.OnBallHitRails();
			Run("wait 0.5");
			Assert.Empty(Object.FindObjectsOfType<Paddle>());
			Assert.Empty(Object.FindObjectsOfType<Ball>());
			// Three wall hits end each round. The third round is the last, and 1.3 s later the
			// menu loads with one configurator.
			Assert.Equal(round < 3, game.basicRules.CanPlayAnotherRound);
			Run("wait 1.6");
		}
		Assert.Equal("Game", Engine.Scene);
		Run("wait 1.3");
		Assert.Equal("MainMenu", Engine.Scene);
		Assert.Single(Object.FindObjectsOfType<GameConfigurator>());
	}
}
