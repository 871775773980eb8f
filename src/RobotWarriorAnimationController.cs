/*
 * Drives the robot's legacy animations from messages sent to it about waypoints, chasing,
 * attacking and death, and plays footstep sounds and camera shakes while it walks. Update blends
 * the walk clip toward a target weight and scales its speed by the NavMeshAgent's velocity.
 * LateUpdate turns the body bone toward the player after animation has been applied and sets the
 * rotation sound's pitch from how fast the facing changes. On death it disables itself and spawns
 * destruction effects one after another.
 */
using UnityEngine;

/// <summary>
/// Animates the RobotWarrior.
/// </summary>
public class RobotWarriorAnimationController : CharacterAnimationController {

	public Animation animation;
	public CharacterController character;
	public Transform bodyBone;

	public float turningSpeed = 90;
	public AudioSource rightStepAudio;
	public AudioSource leftStepAudio;
	public float rightStepLoopTime = 1f;

	public float leftStepLoopTime = 1f;
	public float stepCameraShakeDelay = 0;
	public float stepCameraShakeMagnitude = 0.5f;

	public AudioSource rotateAudio;
	public float rotatePitchMin;
	public float rotatePitchMax = 1.0f;
	public float attackAnimationSpeedModifier = 1;
	
	public GameObject destructionPrefab;
	public Transform[] destructionOrigins;
	public float[] destructionDelays;
	
	private Transform player;
	
	private float targetMovementWeight;
	private NavMeshAgent navMeshAgent;
	public float runSpeedFactor = 5f;
	
	public float smoothLookAtDamping = 6;
	private Quaternion previousBodyBoneRotation;
	private bool isAttacking;
	private bool isWalking;
	private float previousDotProduct;
	
	private void Awake() {
		navMeshAgent = GetComponent<NavMeshAgent>();
		previousBodyBoneRotation = bodyBone.rotation;
	}
	
	private void Start() {
		// Higher layers take priority, so the shoot clips on layer 3 override walk on layer 1.
		animation["destroyed"].layer = 2;
		animation["destroyed"].wrapMode = WrapMode.ClampForever;
		
		animation["walk"].layer = 1;
		animation["walk"].wrapMode = WrapMode.Loop;
		
		animation["shoot"].layer = 3;
		animation["shoot"].wrapMode = WrapMode.Loop;
		
		animation["shootprepare"].layer = 3;
		animation["shootprepare"].wrapMode = WrapMode.Once;
		
		animation["shootfinish"].layer = 3;
		animation["shootfinish"].wrapMode = WrapMode.Once;
		
		// The mixing transform limits shoot to bodyBone and its children, so the legs can keep the
		// walk pose.
		animation["shoot"].AddMixingTransform(bodyBone);
		animation["shoot"].speed = attackAnimationSpeedModifier;
		
		player = Player.Instance.transform;
		if (player != null) {
			Stats stats = player.GetComponent<Stats>();
			stats.OnDied += HandlePlayerStatsOnDied;
		}
	}
	
	private void OnDestroy() {
		if (player) {
			player.GetComponent<Stats>().OnDied -= HandlePlayerStatsOnDied;
		}
	}
	
	private void Update() {
		// adjust movement blend
		animation.Blend("walk", targetMovementWeight, 0.5f);
		
		// adjust movement animation speed, if NavMeshAgent is in use (it should be)
		float characterMovementMagnitude = navMeshAgent.velocity.magnitude;

		// With runSpeedFactor 5, moving at 5 plays walk at normal speed and moving at 2.5 plays it
		// at half.
		animation["walk"].speed = characterMovementMagnitude/runSpeedFactor;
	}
	
	private void OnGoToWaypoint(Waypoint waypoint) {
		OnWalkForward(waypoint.transform);
	}
	
	private void OnPausedAtWaypoint() {
		OnStopWalking();
	}
	
	private void OnStopFollowingWaypoints() {
		OnStopWalking();
	}
	
	private void OnWalkForward(Transform toWhere) {
		animation.Stop("shoot");
		if (isAttacking) {
			isAttacking = false;
		}
			targetMovementWeight = 1;
			// The isWalking guard keeps a single pair of step coroutines running; a pair still waiting
			// from an earlier walk is stopped first. The right step waits before playing while the
			// left plays at once, so the steps alternate.
			if (!isWalking) {
				isWalking = true;
				StopAllCoroutines();
				StartCoroutine(PlayRightStepAudio());
				StartCoroutine(PlayLeftStepAudio());
			}
	}
	
	private void OnStopWalking() {
		targetMovementWeight = 0;
		isWalking = false;
	}
	
	private void OnChaseObject(Transform objectTransform) {
		OnWalkForward(objectTransform);
	}
	
	private void OnAttack(Enemy.AttackType attackType) {
		targetMovementWeight = 0;
		// The rotation sound starts only when moving into the attack, not on every repeated
		// OnAttack.
		if (!isAttacking) {
			if (rotateAudio) {
				rotateAudio.Play();
			}
		}
		isAttacking = true;
		animation.CrossFade("shoot", 0.4f);
	}
	
	private void OnReturnFromKite() {
		isAttacking = false;
		if (rotateAudio) {
			rotateAudio.Stop();
		}
		animation.Stop("shoot");
	}
	
	private void OnKilled() {
		targetMovementWeight = 0;
		animation.Stop("shoot");
		isAttacking = false;
		isWalking = false;
		if (rotateAudio) {
			rotateAudio.Stop();
		}
		animation.Play("destroyed");
		
		StartCoroutine(BlowUp());
		
		// Disabling stops Update and LateUpdate, but the BlowUp coroutine keeps running.
		enabled = false;
	}
	
	private System.Collections.IEnumerator BlowUp() {
		for (int i = 0; i < destructionOrigins.Length; i++) {
			// Delays add up because each waits after the last spawn: delays 0.5 and 1 place the
			// second blast at 1.5 seconds. destructionDelays needs at least as many entries as
			// destructionOrigins.
			yield return new WaitForSeconds(destructionDelays[i]);
			Instantiate(destructionPrefab, 
				destructionOrigins[i].position + Vector3.up * 0.1f, 
				destructionOrigins[i].rotation
			);
			Camera.main.SendMessage("ShakeNow");
		}
	}
	
	private void LateUpdate() {
		if (player) {
			Quaternion targetRotation = Quaternion.LookRotation(player.position - bodyBone.position);
			// Slerping from the stored rotation rather than the bone's current one keeps the turn
			// smooth, since animation resets the bone before each LateUpdate.
			bodyBone.rotation = Quaternion.Slerp(previousBodyBoneRotation, targetRotation, Time.deltaTime * smoothLookAtDamping);
			previousBodyBoneRotation = bodyBone.rotation;
			
			// adjust audio pitch according to rotation speed
			Vector3 toTarget = player.position - bodyBone.position;
			float dotProductFacing = Vector3.Dot(bodyBone.forward, toTarget);
			float dotProductChange = Mathf.Abs(dotProductFacing - previousDotProduct);
			previousDotProduct = dotProductFacing;
			if (rotateAudio) {
				// A facing change of 0.025 in one frame gives 0.5, halfway between the two
				// pitches; 0.05 or more reaches rotatePitchMax. toTarget is not normalized, so the
				// same turn changes the pitch more at greater distance.
				rotateAudio.pitch = Mathf.Lerp(rotatePitchMin, rotatePitchMax, Mathf.Clamp01(dotProductChange*20));
			}
		}
	}
	
	private void HandlePlayerStatsOnDied(Stats stats) {
		// Only an attacking robot is reset; a walking one keeps walking.
		if (isAttacking) {
			targetMovementWeight = 0;
			animation.Stop("shoot");
			isAttacking = false;
			isWalking = false;
		}
	}
	
	private System.Collections.IEnumerator PlayRightStepAudio() {
		while (isWalking) {
			yield return new WaitForSeconds(rightStepLoopTime);
			// The second check stops a step from playing when walking ended during the wait.
			if (isWalking) {
				rightStepAudio.Play();
				yield return new WaitForSeconds(stepCameraShakeDelay);
				Camera.main.SendMessage("ShakeNowScaled", stepCameraShakeMagnitude);
			}
		}
	}

	private System.Collections.IEnumerator PlayLeftStepAudio() {
		while (isWalking) {
			leftStepAudio.Play();
			yield return new WaitForSeconds(stepCameraShakeDelay);
			Camera.main.SendMessage("ShakeNowScaled", stepCameraShakeMagnitude);
			yield return new WaitForSeconds(leftStepLoopTime);
		}
	}
}
