/*
 * Player paddle that rides the Rails at a wrapped position t in [0,1), driven by Rewired input or,
 * for bots, by externalMove. Each Update first syncs the collider and colour with canCollideBall,
 * then turns input into a change of t, then places the paddle between two rail samples at t plus
 * and minus compensator. DOTween effects change its scale and the offsets currentOffset,
 * leftOffset and rightOffset, which UpdatePosition reads every frame. PlayerData.playerID selects
 * the Rewired player and identifies the paddle in the death and hit events.
 */
using System;
using DG.Tweening;
using Rewired;
using UnityEngine;

[RequireComponent(typeof(Collider2D), typeof(MeshRenderer))]
public class Paddle : PongMonoBehaviour {
	/// <summary>
	/// Cleared while the spawn and hide tweens run and set again when the spawn scale ends;
	/// ReadInput ignores input while it is false.
	/// </summary>
	public bool canControl;
	[Header("Player configuration")]
	public PlayerData player;
	public bool canCollideBall = true;

	[Space][Range(0,1)]
	public float t;
	
	[Space]
	public float angularSpeed = 25f;

	public float punchAmplitude = 0.5f;
	public float punchDuration = 0.25f;
	
	[Space]
	public float flashMultiplier = 2f;
	public float flashDuration = 0.25f;

	[Header("Player kick")]
	public bool canKick = true;
	public float kickAmplitude = 0.25f;
	public float kickDuration = 0.5f;
	public int kickVibrato = 10;
	public float kickElasticity = 1f;

	[Header("Prefabs")]
	public GameObject destroyedPlayer;

	/// <summary>
	/// Half the gap, in rail parameter, between the two rail samples that fix the paddle's position
	/// and tilt.
	/// </summary>
	public float compensator = 0.05f;

	[HideInInspector]
	public float externalMove = 0f;
	
	public bool CanCollideBall {
		get { return m_canCollideBall; }
	}

	private Collider2D col;
	/// <summary>
	/// The canCollideBall value last applied to the collider and colour, so UpdateCollider does
	/// work only when the public flag changes.
	/// </summary>
	private bool m_canCollideBall;
	private Rails rails;
	private string axisName;
	/// <summary>
	/// Only the y of each offset is used: currentOffset pushes the whole paddle along its normal,
	/// and leftOffset and rightOffset push the t+compensator and t-compensator samples along their
	/// rail normals.
	/// </summary>
	private Vector3 currentOffset;
	private Vector3 rightOffset;
	private Vector3 leftOffset;
	private Tween _scaleTween;
	private Tween _punchTween;
	private Player m_player;
	private PlayerText m_playerText;
	
	private void Awake () {
		rails = FindObjectOfType<Rails>();
		col = GetComponent<Collider2D>();
		m_playerText = transform.GetComponentInChildren<PlayerText>();
		currentOffset = Vector3.zero;
	}
	
	private void Start () {
		// Rewired must be set up before the first Update, because ReadInput calls GetAxis on
		// m_player.
		SetupRewired();
		if( m_playerText != null ) {
			m_playerText.playerName = player.name;
			m_playerText.playerColor = player.color;
		}

		UpdatePosition();
		axisName = "Player" + player.playerID;

		if( colorChanger != null ) {
			colorChanger.color = player.color;
			if( canCollideBall ) {
				colorChanger.ForceEnableColor();
			} else {
				colorChanger.ForceDisableColor();
			}
			m_canCollideBall = canCollideBall;
		}
		
		if( col != null ) {
			col.enabled = canCollideBall;
		}

		// Spawning starts with control disabled; TweenSpawn gives control back when its scale
		// tween completes.
		TweenSpawn();
	}
	
	private void Update () {
		// The collider is updated before input and position, so the paddle is moved to this
		// frame's t with this frame's collision state.
		UpdateCollider();
		ReadInput();
		UpdatePosition();
	}

	private void OnEnable() {
		EventManager.OnSelectedPaddle.AddListener(OnSelectedPaddle);
	}
	
	private void OnDisable() {
		EventManager.OnSelectedPaddle.RemoveListener(OnSelectedPaddle);
	}

	private void OnDrawGizmos() {
		if( rails != null ) {
			Gizmos.DrawWireSphere(rails.GetRailPoint(t + compensator), 0.1f);
			Gizmos.DrawWireSphere(rails.GetRailPoint(t - compensator), 0.1f);
		}
	}

	private void OnDestroy() {
		if (_scaleTween != null)
			_scaleTween.Kill();
		if (_punchTween != null)
			_punchTween.Kill();
	}

	private void UpdateCollider() {
		if( m_canCollideBall == canCollideBall ) {
			return;
		}
		
		m_canCollideBall = canCollideBall;
		
		if( col != null ) {
			col.enabled = canCollideBall;
		}
		
		if( colorChanger != null ) {
			if( canCollideBall ) {
				colorChanger.EnableColor();
			} else {
				colorChanger.DisableColor();
			}
		}
	}

	private void SetupRewired() {
		m_player = ReInput.players.GetPlayer(player.playerID);
		AssignControls();
	}

	private void AssignControls() {
		// Clearing every map and the keyboard and mouse flags first keeps a previous layout from
		// staying bound when the input mode changes.
		m_player.controllers.maps.ClearAllMaps();
		m_player.controllers.hasKeyboard = false;
		m_player.controllers.hasMouse = false;

		switch( player.inputMode ) {
			case InputType.ArrowLayout:
				m_player.controllers.hasKeyboard = true;
				m_player.controllers.maps.LoadMap(ControllerType.Keyboard, 0, "Default", "ArrowLayout", true);
			break;

			case InputType.ADLayout:
				m_player.controllers.hasKeyboard = true;
				m_player.controllers.maps.LoadMap(ControllerType.Keyboard, 0, "Default", "ADLayout", true);
			break;

			case InputType.ZXLayout:
				m_player.controllers.hasKeyboard = true;
				m_player.controllers.maps.LoadMap(ControllerType.Keyboard, 0, "Default", "ZXLayout", true);
			break;

			case InputType.MouseLayout:
				m_player.controllers.hasMouse = true;
				m_player.controllers.maps.LoadMap(ControllerType.Mouse, 0, "Default", "MouseLayout", true);
			break;

			case InputType.LeftJoyLayout:
				// Both joystick layouts bind the first joystick and differ only in the map loaded; two
				// players share the pad, so neither takes it from the other.
				m_player.controllers.AddController(ReInput.controllers.Joysticks[0], false);
				m_player.controllers.maps.LoadMap(ControllerType.Joystick, 0, "Default", "LeftJoyLayout", true);
			break;

			case InputType.RightJoyLayout:
				m_player.controllers.AddController(ReInput.controllers.Joysticks[0], false);
				m_player.controllers.maps.LoadMap(ControllerType.Joystick, 0, "Default", "RightJoyLayout", true);
			break;

			// Bots get no controller or map; ReadInput reads externalMove for them instead.
			case InputType.BotControlled:
			break;
		}
	}
	
	private void ReadInput() {
		if( canControl == false ) {
			return;
		}

		float input = 0;
		
		if( player.inputMode == InputType.BotControlled ) {
			input = externalMove;
		}
		else {
			input = m_player.GetAxis("Move");
		}
		
		input = Mathf.Clamp(input, -1, 1);
		// angularSpeed is in degrees per second, turned into a fraction of a full turn. Example:
		// input 1, angularSpeed 25 and deltaTime 0.02 lower t by about 0.00139. Positive input
		// lowers t.
		t -= (input * angularSpeed / 360 * Time.deltaTime);

		// The two checks wrap t into [0,1): 1.03 becomes 0.03, -0.02 becomes 0.98, and 0.3 goes to
		// -0.7 and back to 0.3.
		if( t > 0 ) {
			t--;
		}

		if( t < 0 ) {
			t++;
		}
	}

	private void UpdatePosition() {
		if( rails == null ) {
			return;
		}

		// Two rail points at t±compensator (0.55 and 0.45 when t is 0.5 and compensator 0.05) are
		// pushed out by the kick offsets. The paddle sits at their midpoint, faces the normal of
		// the segment between them, and is pushed along that normal by the punch offset.
		Vector3 nextNormal = rails.GetRailNormal(t + compensator);
		Vector3 lastNormal = rails.GetRailNormal(t - compensator);
		Vector3 nextPoint = rails.GetRailPoint(t + compensator) + (nextNormal * leftOffset.y);
		Vector3 lastPoint = rails.GetRailPoint(t - compensator) + (lastNormal * rightOffset.y);

		Vector3 normal = Utils.NormalFromSegment(lastPoint, nextPoint);
		Vector3 point = (nextPoint + lastPoint) / 2;
		Vector3 finalPoint = point + normal * currentOffset.y;
		// A paddle that can't collide is set 0.05 off the z plane of the paddles that can.
		finalPoint.z = !canCollideBall ? 0.05f : 0;

		transform.position = finalPoint;
		transform.up = normal;
	}

	/// <summary>
	/// Spawns the destroyed-player prefab tinted with the player colour, announces the death by
	/// playerID, sends a flash wave from the origin, then removes the paddle.
	/// </summary>
	public void DestroyPlayer() {
		SpawnPlayerPrefab(destroyedPlayer, transform.position, transform.rotation);
		EventManager.OnPlayerDeath.Invoke(player.playerID);
		EventManager.OnFlashWave.Invoke(new WaveMessage(Vector3.zero, CurrentColor, 32));
		Destroy(gameObject);

	}

	public void QuitPlayer() {
		// Shrinks to nothing in 0.1 s before destroying, and stores the tween in _scaleTween so
		// OnDestroy can kill it.
		_scaleTween = transform.DOScale(Vector3.zero, 0.1f)
			.OnComplete(() => {
				Destroy(gameObject);
			});
	}

	public void Punch(float multiplier = 0.5f) {
		Sequence seq = DOTween.Sequence();
		
		// Punches the paddle along its normal by -punchAmplitude × multiplier (-0.25 with the
		// defaults of 0.5 and 0.5), with 8 vibrations and elasticity 1, while a scale punch runs
		// alongside it.
		seq.Append(DOTween.Punch(() => currentOffset, x => currentOffset = x, new Vector3(0, -punchAmplitude * multiplier, 0), punchDuration, 8, 1));
		seq.Join(transform.DOPunchScale(new Vector3(0.2f, -0.02f, 0), punchDuration, 8, 1));

		colorChanger.FlashOn(flashMultiplier, flashDuration);

		_punchTween = seq;
	}

	public void KickRight() {
		// Bounces the t-compensator end of the paddle outward, which tilts the paddle for
		// kickDuration.
		DOTween.Punch(() => rightOffset, x => rightOffset = x, new Vector3(0, kickAmplitude, 0), kickDuration, kickVibrato, kickElasticity);
	}

	public void KickLeft() {
		// Bounces the t+compensator end of the paddle outward, which tilts the paddle the other
		// way.
		DOTween.Punch(() => leftOffset, x => leftOffset = x, new Vector3(0, kickAmplitude, 0), kickDuration, kickVibrato, kickElasticity);
	}

	/// <summary>
	/// Starts at zero X scale and grows to 2 over 0.75 s with an elastic ease; input is enabled
	/// only when the grow completes. The tween is returned so callers can wait on it.
	/// </summary>
	public Tween TweenSpawn() {
		EventManager.OnWave.Invoke(new WaveMessage(transform.position, CurrentColor, 2));
		canControl = false;
		ShowName();
		transform.localScale = new Vector3(0, 0.2f, 0.2f);
		_scaleTween = transform.DOScaleX(2, 0.75f)
			.SetEase(Ease.OutElastic)
			.OnComplete(() => {
				canControl = true;
			});
		return _scaleTween;
	}

	public Tween TweenHide() {
		HideName();
		canControl = false;
		// Control stays off after hiding; only a new TweenSpawn turns it back on.
		return transform.DOScaleX(0, 0.25f)
			.SetEase(Ease.OutSine);
	}

	/* Events -----------------------------------------------------------------------*/
	public void ShowName() {
		if( m_playerText != null ) {
			m_playerText.DoShow();
		}
	}

	public void HideName() {
		if( m_playerText != null ) {
			m_playerText.Hide();
		}
	}

	private void SpawnPlayerPrefab(GameObject prefab, Vector3 position, Quaternion rotation) {
		GameObject obj = Instantiate(prefab, transform.position, transform.rotation);
		ParticleSystem particles = obj.GetComponent<ParticleSystem>();

		if( particles != null ) {
			var main = particles.main;
			main.startColor = player.color;
		}
	}
	
	/// <summary>
	/// Announces the hit by playerID, sends a wave from the paddle and plays a punch with the
	/// default multiplier of 0.5.
	/// </summary>
	public void OnBallHit() {
		EventManager.OnPlayerHitBall.Invoke(player.playerID);
		EventManager.OnWave.Invoke(new WaveMessage(transform.position, CurrentColor, 4));
		Punch();
	}

	public void OnSelectedPaddle(Paddle player) {
		// Only the selected paddle keeps ball collision and every other one drops it;
		// UpdateCollider applies the change on the next frame.
		canCollideBall = player == this;
	}
}

[Serializable]
public class PlayerData {
	public int playerID;
	public InputType inputMode;
	public bool enabled;
	public string name = "Player";
	public Color color = Color.cyan;

	public override bool Equals(object obj) {
		if( obj == null ) {
			return false;
		}
		if( !(obj is PlayerData) ) {
			return false;
		}
		PlayerData other = (PlayerData) obj;

		if( other == null) {
			return false;
		}

		return this.playerID == other.playerID;
	}

	public override int GetHashCode() {
		return playerID.GetHashCode();
	}

	/// <summary>
	/// With a GameManager present, a player is playing only if the config lists it as available and
	/// a current paddle has its ID. Otherwise only the GameConfigurator's availability counts, and
	/// the result is false when neither exists.
	/// </summary>
	public static bool IsPlaying(int playerID) {
		if( GameManager.Instance != null ) {
			return GameManager.Instance.playerConfig.IsAvailablePlayer(playerID) && GameManager.Instance.currentPaddles.Find(x => x.player.playerID == playerID) != null;
		}
		
		if( GameConfigurator.Instance != null ) {
			return GameConfigurator.Instance.playerConfig.IsAvailablePlayer(playerID);
		}

		return false;
	}
}
