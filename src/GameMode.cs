/// <summary>
/// Play modes: GameManager.Rules uses basicRules for Basic and dontTouchRules otherwise.
/// </summary>
public enum GameMode { Basic, DontTouchTheBall }
