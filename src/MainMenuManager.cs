/*
 * Switches between the main, player-selection and credit panels, and starts or quits the game.
 * Every action returns early once interactable is false. PlayGame and Quit clear that flag, fade
 * the screen with a DOTween sequence, wait 1.25 seconds, then load the Game scene or quit. Before
 * loading, player names, enabled flags and the game mode are copied into a GameConfigurator found
 * in the scene, if there is one.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuManager : MonoBehaviour
{
	public GameObject mainMenu, playerSelector, creditMenu;

	[Space]
	public PlayerSelector player1;
	public PlayerSelector player2;
	public PlayerSelector player3;
	public PlayerSelector player4;

	[Space]
	public GameModeSelector modeSelector;

	public bool interactable = true;

	/// <summary>
	/// DOTween sequences run on scaled time by default, so a timeScale left at 0 would stall the
	/// fade sequences below. All panels are switched on here, and Start hides the two secondary
	/// ones again.
	/// </summary>
	private void Awake()
	{
		Time.timeScale = 1;
		mainMenu.SetActive(true);
		playerSelector.SetActive(true);
		creditMenu.SetActive(true);
	}

	void Start()
	{
		mainMenu.SetActive(true);
		playerSelector.SetActive(false);
		creditMenu.SetActive(false);
	}

	public void MainMenuToPlayerSelector()
	{
		if(!interactable)
		{
			return;
		}
		mainMenu.SetActive(false);
		playerSelector.SetActive(true);
	}

	public void MainMenuToCredits()
	{
		if(!interactable)
		{
			return;
		}
		mainMenu.SetActive(false);
		creditMenu.SetActive(true);
	}

	public void CreditsToMainMenu()
	{
		if(!interactable)
		{
			return;
		}
		mainMenu.SetActive(true);
		creditMenu.SetActive(false);
	}

	public void PlayerSelectorToMainMenu()
	{
		if(!interactable)
		{
			return;
		}
		mainMenu.SetActive(true);
		playerSelector.SetActive(false);
	}

	public void PlayGame()
	{
		if(!interactable)
		{
			return;
		}
		// Cleared before the sequence starts so repeated clicks during the fade cannot queue a
		// second scene load. Nothing in this class sets it back.
		interactable = false;
		SetupConfigurator();
		Sequence s = DOTween.Sequence();
		s.AppendCallback(Singleton<FadeImage>.Instance.DoFadeIn);
		s.AppendInterval(1.25f);
		s.AppendCallback(() =>
		{
			SceneManager.LoadScene("Game");
		});
	}

	private void SetupConfigurator()
	{
		// With no GameConfigurator in the scene, the settings are skipped and the Game scene loads
		// without them.
		GameConfigurator gm = FindObjectOfType<GameConfigurator>();

		if(gm != null)
		{
			// Players 1 to 4 map to entries 0 to 3, so playerConfiguration needs at least four
			// entries.
			ConfiguratePlayer(gm.playerConfig.playerConfiguration[0], player1.PlayerName, player1.enabledToPlay);
			ConfiguratePlayer(gm.playerConfig.playerConfiguration[1], player2.PlayerName, player2.enabledToPlay);
			ConfiguratePlayer(gm.playerConfig.playerConfiguration[2], player3.PlayerName, player3.enabledToPlay);
			ConfiguratePlayer(gm.playerConfig.playerConfiguration[3], player4.PlayerName, player4.enabledToPlay);

			gm.playerConfig.gameMode = modeSelector.gameMode;
		}
	}

	void ConfiguratePlayer(PlayerData conf, string name, bool enabled)
	{
		conf.name = name;
		conf.enabled = enabled;
	}

	public void Quit()
	{
		if(!interactable)
		{
			return;
		}
		interactable = false;
		Sequence s = DOTween.Sequence();
		s.AppendCallback(Singleton<FadeImage>.Instance.DoFadeIn);
		s.AppendInterval(1.25f);
		// Application.Quit does nothing in the editor.
		s.AppendCallback(Application.Quit);
	}
}
