/*
 * Drives one die on screen: the roll-in animation from beyond the right screen edge, the face
 * orientation for a rolled value, and the selected or held look when the player clicks it. A roll
 * runs as SetFace, then SetTargetPos, then StartAnimateRollDice; IsRolling stays true until that
 * coroutine ends or is stopped. Selection goes through SetSelected, which tells the GUI controller
 * and then swaps material, shadow, outline, glow, particles, sound and yaw together. The roll and
 * selection coroutines keep their handles so they can be cut short and snapped to their end poses,
 * as OnDisable and Reset do.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DiceVisual : MonoBehaviour
{
	/// <summary>
	/// Raised by OnMouseDown after a click has toggled the selection.
	/// </summary>
	public event System.Action<DiceVisual> diceClicked;

	private bool selected;
	public bool locked = false;
	public DiceValue face;
	public AudioManager audio;
	private MeshRenderer mr;
	private Material originalMaterial;
	public Material highlightMaterial;
	public GameObject particleSystemPrefab;
	public ParticleSystem particleSystemInstance;
	public AnimationCurve diceHeightCurve;
	public AnimationCurve diceHeightCurveAlt1;
	public AnimationCurve diceHeightCurveAlt2;
	public AnimationCurve diceRollTranslationCurve;
	public int particleSelectionBurst = 10;
	public float diceRollingTime = 1;
	public float diceMaxHeight = 1.5f;
	public float diceRotationSpeedFrom = 3.5f;
	public float diceRotationSpeedTo = 4.5f;
	private Transform parentTransform;
	public float radius2D;
	public GlowScript glowScript;
	private ParticleSystem[] childParticleSystems;
	public ParticleSystem groundParticleSystems;
	public OutlineEffect outline;
	public Material dropGlowMaterial;
	public Material dropShadowMaterial;
	public DropShadow dropShadow;

	/// <summary>
	/// Found in Awake; its game state decides whether clicks and the Selected setter have any
	/// effect.
	/// </summary>
	YatzyGUIController guiController;

	/// <summary>
	/// Euler rotation that turns the rolled face upward, set by SetFace.
	/// </summary>
	private Vector3 faceRotation;
	/// <summary>
	/// Yaw used while the die is not selected; faceRotationYSelected is the yaw used while it is
	/// selected.
	/// </summary>
	private float faceRotationY;
	/// <summary>
	/// Yaw the die is at or is animating toward, and the start point of the next AnimateRotation.
	/// </summary>
	private float currentFaceRotationY;
	private float faceRotationYSelected;
	private Coroutine yRotationCoroutine;
	private Coroutine diceRollingAnimationCoroutine;

    Color startColor;

	public bool IsRolling
	{
		get { return diceRollingAnimationCoroutine != null; }
	}

	/// <summary>
	/// Skips every step when the value does not change. While a roll is running it logs an error
	/// and keeps the old value. It does not check the game state, so Reset can use it to clear a
	/// selection at any time.
	/// </summary>
	public void SetSelected(bool value)
    {
		if (selected != value)
		{
			MLog.Log(transform.parent.gameObject.name, value);

			if (diceRollingAnimationCoroutine != null)
			{
				Debug.LogError("Set selected while diceRollingAnimationCoroutine was running");
				return;
			}

			selected = value;
			// The GUI controller is told before any visuals change, and selected already holds the
			// new value at that point.
			guiController.DiceSelectionChanged(this);
			mr.material = selected ? highlightMaterial : originalMaterial;
			SetSelectedRotation(selected);

			if (selected && particleSystemInstance != null)
            {
				particleSystemInstance.transform.position = transform.position;
				particleSystemInstance.Emit(10);
			}

			if (selected)
			{
				if (outline != null)
				{
					outline.EnableEffect();
				}

				if (dropShadow != null)
				{
					dropShadow.SetMaterial(dropGlowMaterial);
				}

				// While selected, the die casts no shadow and the drop shadow takes the glow
				// material in its place.
				mr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
			}
			else
			{
				if (outline != null)
				{
					outline.DisableEffect();
				}

				if (dropShadow != null)
				{
					dropShadow.SetMaterial(dropShadowMaterial);
				}

				mr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
			}

			if (glowScript)
			{
                glowScript.LightOn = selected;
            }

            Vector3 pos = this.transform.position;
            // The ground particles sit just above y = 0 under the die's current position.
            pos.y = 0.001f;
			groundParticleSystems.transform.position = pos;
			foreach (ParticleSystem ps in childParticleSystems)
            {
				if (selected)
				{
					ps.Play();
                }
                else
                {
					// Clear as well as Stop, so particles already emitted vanish at once rather
					// than fading out.
					ps.Stop();
					ps.Clear();
				}
			}

			if (selected)
            {
				audio.hold.Play();
            }
            else
            {
				audio.release.Play();
			}
		}
	}

	public bool Selected
	{
		// Only acts in the PlayerSelection state; in any other state the assignment is silently
		// ignored.
		set
		{
			if (guiController.game.gameState != YatzyGameState.PlayerSelection)
			{
				return;
			}

			SetSelected(value);
		}
		get { return selected; }
	}

    /// <summary>
    /// Runs its body only once, while mr is still null. It is called from Awake, Start,
    /// MoveOutOfScreen and OnMouseDown, so any of them can come first.
    /// </summary>
    private void LazyInit()
    {
		if (mr == null)
		{
			childParticleSystems = GetComponentsInChildren<ParticleSystem>();
			mr = GetComponentInChildren<MeshRenderer>();
			parentTransform = transform.parent;

			if (particleSystemPrefab != null)
			{
				var go = Instantiate(particleSystemPrefab);
				particleSystemInstance = go.GetComponent<ParticleSystem>();
			}
			else
			{
				particleSystemInstance = null;
			}

			originalMaterial = mr.material;
			selected = false;

			var diceRenderer = GetComponent<MeshRenderer>();
			var dimsizes = diceRenderer.bounds.size;
			dimsizes.y = 0;
			// radius2D is half the diagonal of the horizontal bounds: for 1 x 1 x 1 bounds, y is
			// zeroed, the magnitude is about 1.414 and the radius about 0.707.
			radius2D = dimsizes.magnitude / 2;
		}
	}
	
    public void OnDrawGizmosSelected()
    {
        Gizmos.DrawWireSphere(transform.position, radius2D);
    }

	void Awake()
	{
		// camera and guiController must be set before anything calls MoveOutOfScreen or
		// OnMouseDown.
		camera = Camera.main;
		guiController = FindObjectOfType<YatzyGUIController>();
		audio = FindObjectOfType<AudioManager>();
		LazyInit();
	}

	void Start()
	{
		LazyInit();
	}

	void OnDisable()
	{
		StopDiceRollingAnimation();
		StopSelectionAnimation();
	}

	/// <summary>
	/// Snaps the parent to the roll's end pose before stopping, so an interrupted roll still leaves
	/// the die resting at target.
	/// </summary>
	private void StopDiceRollingAnimation()
	{
		if (diceRollingAnimationCoroutine != null)
		{
			parentTransform.localRotation = endRotation;
			parentTransform.position = target;
			StopCoroutine(diceRollingAnimationCoroutine);
			diceRollingAnimationCoroutine = null;
		}
	}

	public void SetTargetPos(Vector3 target)
	{
		this.target = target;
	}

	public void StartAnimateRollDice()
	{
		diceRollingAnimationCoroutine = StartCoroutine(AnimateRollDice());
	}

    /// <summary>
    /// The parent moves from off screen to target along the translation curve, while a randomly
    /// chosen height curve, scaled by a random height up to diceMaxHeight, lifts it. The rotation
    /// factor is (1 - translation) * speed, so it falls to 0 and the die settles at endRotation as
    /// the translation curve reaches 1.
    /// </summary>
    IEnumerator AnimateRollDice()
    {
		AnimationCurve[] heightCurves = new AnimationCurve[] { diceHeightCurve, diceHeightCurveAlt1, diceHeightCurveAlt2 };
		// The integer Random.Range excludes its upper bound, so one of the three curves (0, 1 or
		// 2) is picked.
		var heightCurve = heightCurves[Random.Range(0, 3)];
        var animateFrom = MoveOutOfScreen();
		float diceRotationSpeed = Random.Range(diceRotationSpeedFrom, diceRotationSpeedTo);
        float time = Time.deltaTime;
		// The rotation the parent has when the roll starts is kept as the pose it ends in.
		endRotation = parentTransform.localRotation;
		float currentHeight = Random.Range(0, diceMaxHeight);
		while (time < diceRollingTime)
        {
			float fractionTime = (time + 0.0001f) / diceRollingTime;
			parentTransform.position = Vector3.Lerp(animateFrom, target, diceRollTranslationCurve.Evaluate(fractionTime)) + Vector3.up*heightCurve.Evaluate(fractionTime)*currentHeight;
			parentTransform.localRotation = Quaternion.SlerpUnclamped(endRotation, Quaternion.Euler(0, 0, -90), (1-diceRollTranslationCurve.Evaluate(fractionTime))*diceRotationSpeed);
            yield return null;
            time += Time.deltaTime;
        }
        parentTransform.localRotation = endRotation;
        parentTransform.position = target;
		// Clearing the handle makes IsRolling false, so clicks and selection work again.
		diceRollingAnimationCoroutine = null;
		yield return null;
    }

	Quaternion endRotation;
	public Vector3 target;
	private Quaternion selectEndRotation;
	private Camera camera;

	/// <summary>
	/// Places the parent at target's y and z, with x at the world x of the screen's right edge
	/// (taken at the far clip plane) plus radius2D, so the whole die starts beyond the edge.
	/// </summary>
	public Vector3 MoveOutOfScreen()
    {
		LazyInit();
		Vector3 fromTopRight = camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height * 0.5f, camera.farClipPlane));
		Vector3 animateFrom = target;
		animateFrom.x = (fromTopRight.x + radius2D);

		parentTransform.localPosition = animateFrom;
		return parentTransform.localPosition;
	}

	public void OnMouseDown()
	{
		LazyInit();

		// Clicks are ignored while locked (Reset sets this), while rolling, and outside
		// PlayerSelection.
		if (locked || IsRolling)
		{
			return;
        }

		if (guiController.game.gameState != YatzyGameState.PlayerSelection)
		{
			return;
		}

		Selected = !selected;

        if (diceClicked != null)
        {
			diceClicked(this);
		}
	}

	/// <summary>
	/// Any selection yaw animation is snapped to its end first. An unknown value logs an error and
	/// keeps the previous faceRotation.
	/// </summary>
	public void SetFace(DiceValue number)
    {
		StopSelectionAnimation();
		
		face = number;

        if (number == DiceValue.One)
        {
            faceRotation = new Vector3(90, 0, 0);
        }
        else if (number == DiceValue.Two)
        {
			faceRotation = new Vector3(0, 0, 90);
		}
        else if (number == DiceValue.Three)
        {
			faceRotation = new Vector3(0, 0, 0);
		}
		else if (number == DiceValue.Four)
		{
			faceRotation = new Vector3(180, 0, 0);
		}
		else if (number == DiceValue.Five)
		{
			faceRotation = new Vector3(0, 0, -90);
		}
		else if (number == DiceValue.Six)
		{
			faceRotation = new Vector3(-90, 0, 0);
		}
        else
        {
			Debug.LogError("Invalid face number");
		}

		// The unselected yaw is random in 10..80 degrees, and the selected yaw snaps to the nearer
		// of 0 or 90: 30 gives 0, 60 gives 90.
		faceRotationY = Random.Range(10f, 80f);
		faceRotationYSelected = (faceRotationY < 45) ? 0 : 90;

        // A random quarter turn (0, 90, 180 or 270) is added to both yaws; for example 60 and 90
        // with 180 added become 240 and 270.
        float offs = Random.Range(0, 4) * 90;
        faceRotationY += offs;
		faceRotationYSelected += offs;
        currentFaceRotationY = faceRotationY;
		transform.localRotation = Quaternion.Euler(0, currentFaceRotationY, 0) * Quaternion.Euler(faceRotation);
	}

	private void SetSelectedRotation(bool selected)
	{
		StopSelectionAnimation();
		yRotationCoroutine = StartCoroutine(AnimateRotation(selected ? faceRotationYSelected : faceRotationY));
	}

	private void StopSelectionAnimation()
    {
		if (yRotationCoroutine != null)
		{
			StopCoroutine(yRotationCoroutine);
			transform.localRotation = selectEndRotation;
			yRotationCoroutine = null;
		}
	}

	/// <summary>
	/// Turns the yaw at 250 degrees per second with SmoothStep easing; going from 60 to 90 takes 30
	/// / 250 = 0.12 s. When the yaw does not change, animTime is 0 and the die snaps to the end
	/// pose at once. currentFaceRotationY and selectEndRotation are set at the start, so a stop can
	/// snap to the right end pose.
	/// </summary>
	IEnumerator AnimateRotation(float target)
    {
		float animSpeed = 250;
		float animTime = Mathf.Abs(target - currentFaceRotationY) / animSpeed;
		float t = Time.deltaTime;
		float initVal = currentFaceRotationY;
		currentFaceRotationY = target;
		selectEndRotation = Quaternion.Euler(0, target, 0) * Quaternion.Euler(faceRotation);
		while (t < animTime)
		{
			float currentFaceRotationY_ = Mathf.SmoothStep(initVal, target, t/animTime);
			transform.localRotation = Quaternion.Euler(0, currentFaceRotationY_, 0) * Quaternion.Euler(faceRotation);
			yield return null;
			t += Time.deltaTime;
		}
		transform.localRotation = selectEndRotation;
	}

	/// <summary>
	/// Leaves the die deselected, locked against clicks and parked off screen, ready for the next
	/// roll.
	/// </summary>
	public void Reset()
	{
		StopDiceRollingAnimation();
		StopSelectionAnimation();
		SetSelected(false);
		locked = true;
		MoveOutOfScreen();
	}
}
