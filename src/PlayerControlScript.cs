/*
 * Aims and fires the player's gun from touch input, tracks ammunition and score, and launches
 * homing missiles. Start wires up the bullet pool, HUD, gameplay root and tank-destroyed event,
 * then shows or hides the two side guns (top1, top2) according to the current bullet type. Touch
 * start and touch move turn the gun toward the pointer, and touch end calls FireBullet. FireBullet
 * either spends one bullet or, when none remain, pulses the hunter button. After the last bullet,
 * checkLevelFail polls until no bullet objects are left and then decides on failure; score and
 * remaining bullets are mirrored into static Constant fields for the HUD.
 */
using UnityEngine;
using System.Collections;

public class PlayerControlScript : TouchHandler {

	/// <summary>
	/// Seconds before the first level-fail check after the last bullet, and also the gap between
	/// later checks.
	/// </summary>
	const float LVLFAIL_DELAY = 3f;
	/// <summary>
	/// Seconds after a missile spawns before its movement script is enabled; FireBullet also waits
	/// this long before restoring the hunter icon.
	/// </summary>
	const float HUNTER_START_DELAY = 1f;

	[SerializeField]
	private GameObject btnHunter;
	[SerializeField]
	private Bullet BulletPrefab;
	[SerializeField]
	private HunterMissileMovementScript HunterPrefab;
	public float bulletSpeed;
	public int maxBullets;
	/// <summary>
	/// Shots fired since setBullets; firing is allowed while this is below maxBullets.
	/// </summary>
	private int counterBullet = 0;
	[SerializeField]
	private tk2dSpriteAnimator SmokeAnimator;
	[SerializeField]
	private tk2dSpriteAnimator hunterSmokeAnimator;
	private GameplayScript GPScript;
	/// <summary>
	/// Cancels the parent's z rotation so the world-space aim angle can be applied as a local
	/// rotation; set once in Start.
	/// </summary>
	private float AngleOffset;
	private int totalScore = 0;
	private GameObject touchedGameObject;
	private HUDScript mHud;
	public float pAngleChangeCluster;
	public float pAngleChangeTwinLaser;
	[SerializeField]
	private GameObject top1;
	[SerializeField]
	private GameObject top2;
	[SerializeField]
	private GameObject hunter;

	public bool isbtnScaling = false;

	/// <summary>
	/// The most recently spawned missile, which ActivateHunter reads later.
	/// </summary>
	private GameObject tempHunter;

	/// <summary>
	/// Cleared by fireHunter and set again by EnableHunter, so missiles can be launched at most
	/// once per delay.
	/// </summary>
	private bool isHunterAvailableToShoot = true;

	void Start () {
		Constant.Current_Scene = Constant.Scenes.Gameplay;
		cam = GameObject.FindGameObjectWithTag("MainCamera").gameObject.camera;
		btnHunter = GameObject.Find("btnHunter");
		Input.multiTouchEnabled = false;
		ObjectPool.CreatePool<Bullet>(BulletPrefab);
	
		GPScript = GameObject.FindGameObjectWithTag("GameRoot").gameObject.GetComponent<GameplayScript>();
		// This runs before mHud is looked up, so its HUD refresh is skipped here and done
		// explicitly below.
		setBullets();
	
		// Unsubscribed in OnDestroy, so the static event stops calling this instance once it is
		// destroyed.
		EnemyCollisionScript.onTankDestroyed += onTankDestroyed;
		AngleOffset = -transform.parent.transform.localEulerAngles.z;

		mHud = GameObject.FindGameObjectWithTag("HUD").gameObject.GetComponent<HUDScript>();
		mHud.updateHudText();

		// CLUSTER shows both side guns, splayed symmetrically by plus and minus
		// pAngleChangeCluster; TWINLASER shows only top1; LASER hides both.
		if (Constant.CurrentBulletType == Constant.BulletType.CLUSTER) {

			top1.SetActive (true);
			top2.SetActive (true);
			top1.transform.localRotation = Quaternion.Euler(0, 0, pAngleChangeCluster);
			top2.transform.localRotation = Quaternion.Euler(0, 0, -pAngleChangeCluster);
		}
		if (Constant.CurrentBulletType == Constant.BulletType.TWINLASER) {

			Debug.Log("twin laser");
			top1.SetActive (true);
			top1.transform.localRotation = Quaternion.Euler(0, 0, pAngleChangeTwinLaser);
		}
		if (Constant.CurrentBulletType == Constant.BulletType.LASER) {

			Debug.Log("twin laser");
			top1.SetActive (false);
			top2.SetActive (false);
			top1.transform.localRotation = Quaternion.Euler(0, 0, pAngleChangeTwinLaser);
		}
	}


	public void setBullets(){

		maxBullets = Constant.getBullets();
		Constant.totalBullets = maxBullets;
		counterBullet = 0;
	
		if(mHud != null)
		{
			mHud.updateHudText();
		}

	}

	public void onTankDestroyed(string objectName){
		// Each destroyed tank adds 750; the running total is kept here and copied into both static
		// score fields.
		totalScore += 750;
		Constant.totalScore = Constant.GameplayData.Score = totalScore;
		mHud.updateHudText();
	}
	void Update () {
	}

	protected override void OnTouchStart(Vector3 tapPosition, ScreenTouchType touchType) {


				// Touches while paused, or on an object tagged Button, are ignored so that UI taps
				// don't aim or fire; the move and end handlers apply the same guard.
				if (Constant.isGamePaused) {
						return;
				}
						touchedGameObject = GetTouchedGameObj (tapPosition);
						if (touchedGameObject != null && UtilMethods.checkTag (touchedGameObject, "Button")) {
								return;
						}

						setTopRotation ();
		
	}


	protected override void OnTouchMoved(Vector3 tapPosition, Vector3 deltaMove, float duration, ScreenTouchType touchType) {

						if (Constant.isGamePaused) {
								return;
						}
						touchedGameObject = GetTouchedGameObj (tapPosition);
						if (touchedGameObject != null && UtilMethods.checkTag (touchedGameObject, "Button")) {
								return;
						}
						setTopRotation ();
		
	}

	protected override void OnTouchEnd(Vector3 tapPosition, float duration, ScreenTouchType touchType) {


		if (Constant.isGamePaused) {
			return;
		}
				touchedGameObject = GetTouchedGameObj (tapPosition);
						if (touchedGameObject != null && UtilMethods.checkTag (touchedGameObject, "Button")) {
								return;
						}
						// Firing happens on release, after the start and move events have already
						// aimed the gun.
						FireBullet ();


	}



	private void setTopRotation() {
		// Aims at Input.mousePosition rather than tapPosition; getAngle's result is treated as
		// radians and converted to degrees before the offset is added.
		float angle = UtilMethods.getAngle (Camera.main.ScreenToWorldPoint (Input.mousePosition), transform.position);
		float afterAngle = Mathf.Rad2Deg * angle;
		transform.localRotation = Quaternion.Euler(0, 0, (afterAngle + AngleOffset));
		setSubGunRotation ();
	}
	private void FireBullet() {

		// The shot direction is the vector from the gun pivot to its first child, flattened to the
		// XY plane.
		Vector3 muzzlePosition = transform.GetChild (0).position;
		Vector3 shotDirection = (muzzlePosition - transform.position).normalized;
		Vector3 direction = new Vector3 (shotDirection.x, shotDirection.y, 0);

		if(Constant.CurrentBulletType == Constant.BulletType.HUNTER)
		{
			// The missile starts at the hunter icon with z at -20 and gets an impulse of 100. It
			// only begins its own movement when ActivateHunter runs HUNTER_START_DELAY later.
			Vector3 hunterPosition = new Vector3(hunter.transform.position.x,hunter.transform.position.y, -20);
			HunterMissileMovementScript bullet = ObjectPool.Spawn<HunterMissileMovementScript> (HunterPrefab,hunterPosition,  transform.rotation);
			bullet.gameObject.rigidbody.AddForce ((direction) * 100, ForceMode.Impulse);
			tempHunter = bullet.gameObject;
			Invoke("ActivateHunter", HUNTER_START_DELAY);

			SmokeAnimator.gameObject.SetActive(true);
			SmokeAnimator.PlayFrom(0);

			hunter.SetActive(false);
			StartCoroutine(EnableHunter(HUNTER_START_DELAY));

			mHud.consumeAndUpdateHunterDetails();
		}
		else if (maxBullets > counterBullet) {
			counterBullet++;
			// The shot that uses the last bullet starts polling for level failure. For example,
			// with maxBullets 5 the fifth shot starts it, and a sixth tap goes to the else branch.
			if (counterBullet == maxBullets) {
				InvokeRepeating("checkLevelFail", LVLFAIL_DELAY, LVLFAIL_DELAY);
			}

			Bullet newBullet = ObjectPool.Spawn<Bullet> (BulletPrefab, muzzlePosition, transform.rotation);
			newBullet.resetBullet();
			newBullet.gameObject.rigidbody.AddForce ((direction) * bulletSpeed, ForceMode.Impulse);
			SmokeAnimator.gameObject.SetActive(true);
			SmokeAnimator.PlayFrom(0);
			fireSubGun(top1);
			fireSubGun(top2);

			//decrement total bullets count and update hud
			Constant.totalBullets = maxBullets - counterBullet;
			mHud.updateHudText ();

			if (Constant.isMusicEnabled) {
				audio.Play ();
			}
		} else {
			// Out of ammo: a tap pulses the hunter button and starts the HUD fade instead of
			// firing.
			startScaleUp();
			mHud.startFading();
		}
	}

	public void fireHunter()
	{
		if (isHunterAvailableToShoot) {

			isHunterAvailableToShoot = false;
			hunter.SetActive(false);
			hunterSmokeAnimator.gameObject.SetActive(true);
			hunterSmokeAnimator.PlayFrom(0);

			// The icon and the availability flag come back after 2 seconds, independent of
			// HUNTER_START_DELAY.
			StartCoroutine(EnableHunter(2f));

			Vector3 muzzlePosition = transform.GetChild (0).position;
			Vector3 shotDirection = (muzzlePosition - transform.position).normalized;
			Vector3 direction = new Vector3 (shotDirection.x, shotDirection.y, 0);

			Vector3 hunterPosition = new Vector3(hunter.transform.position.x,hunter.transform.position.y, -20);
			HunterMissileMovementScript bullet = ObjectPool.Spawn<HunterMissileMovementScript> (HunterPrefab, hunterPosition, transform.rotation);

			// The launch impulse is 25 here, versus 100 when the missile is fired through
			// FireBullet.
			bullet.gameObject.rigidbody.AddForce ((direction) * 25, ForceMode.Impulse);

			tempHunter = bullet.gameObject;
			
			Invoke("ActivateHunter",HUNTER_START_DELAY);



			//decrement total hunter count and update hud
			mHud.consumeAndUpdateHunterDetails ();
		}	
	}

	private void ActivateHunter()
	{
		// Enables whichever missile tempHunter holds at the moment the delayed call runs.
		tempHunter.GetComponent<HunterMissileMovementScript>().enabled = true;
	}
	IEnumerator EnableHunter(float delay)
	{
		yield return new WaitForSeconds(delay);
		hunter.SetActive(true);
		isHunterAvailableToShoot = true;
	}

	public void checkLevelFail() {
		// A completed level never counts as failed; the repeating check keeps running but does
		// nothing.
		if (GPScript.isLevelComplete) {
			return;
		}
		GameObject[] bullets = GameObject.FindGameObjectsWithTag("Bullet");
		// Fails only when no Bullet-tagged object remains and enemies are still alive. If the
		// enemy count is zero, the check keeps repeating without failing.
		if(bullets.Length == 0){
			print ("no bullets");
			if(GPScript.getTotalEnemies()  != 0){
				GPScript.onLevelFailed();
				CancelInvoke("checkLevelFail");
			}

		}
	}


	/// <summary>
	/// Spawns one cluster fragment as a MORTAR bullet travelling at pRotation degrees from the
	/// contact point. For example, pRotation 90 gives direction (0, 1), so the fragment appears 10
	/// units above contactVect at z -1 and is pushed upward with bulletSpeed. Collisions with
	/// baseBullet and ignoreBullet, when they are given, are disabled for the new bullet.
	/// </summary>
	public Bullet fireForCluser(Vector3 contactVect, float pRotation, Bullet ignoreBullet, GameObject baseBullet){

		float directionX = Mathf.Cos(pRotation * Mathf.Deg2Rad);
		float directionY = Mathf.Sin(pRotation * Mathf.Deg2Rad);

		Bullet newBullet = ObjectPool.Spawn<Bullet> (BulletPrefab);
		newBullet.ignoreCollision ();
		if (baseBullet != null) {
			print ("ignoring base bullet");
			Physics.IgnoreCollision(baseBullet.collider, newBullet.collider);
		}

		if (ignoreBullet != null) {
			Physics.IgnoreCollision(ignoreBullet.collider, newBullet.collider);		

		}
		Vector3 spawnPosition = new Vector3 (contactVect.x + directionX*10,  contactVect.y + directionY *10, -1);
		newBullet.BulletType = Constant.BulletType.MORTAR;
		newBullet.resetBullet ();
		newBullet.transform.localRotation = Quaternion.Euler(0,0,pRotation);
		newBullet.transform.localPosition = spawnPosition;
		
		newBullet.gameObject.rigidbody.AddForce (new Vector3 (directionX, directionY, 0) * bulletSpeed, ForceMode.Impulse);

		return newBullet;

	}



	public void fireAtAngle() {

	}

	public void ignoreCollision(GameObject[] bullets){
	
		// Disables collisions for every distinct pair in the array; each pair is handled once in
		// each order.
		foreach (GameObject thisBullet in bullets) {
			foreach (GameObject otherBullet in bullets) {
				if(thisBullet.collider != otherBullet.collider){
					Physics.IgnoreCollision(otherBullet.collider, thisBullet.collider);
				}
			}			
		}

	}
	public void onLevelFail(){

		if (!GPScript.isLevelComplete) {
			Debug.Log ("Level failed !!");
		}
	}
	void OnDestroy() {
		EnemyCollisionScript.onTankDestroyed -= onTankDestroyed;
	}

	public void fireSubGun(GameObject gun) {
		// Side guns that Start left inactive are skipped.
		if(gun.activeSelf)
		{
			gun.GetComponent<SubFireScript>().Fire();
			}
	}
	public void setSubGunRotation() {
	}
	public void setBulletsAndScore(int pBullets, int pScore) {
		// Replaces the bullet limit and the score without resetting counterBullet or refreshing
		// the HUD.
		Constant.totalBullets = maxBullets = pBullets;
		Constant.totalScore = totalScore = pScore;
	}
	public void startHunterScale() {
		// The flag keeps a second call from starting another pulse loop.
		if(!isbtnScaling)
		{
			isbtnScaling = true;
		startScaleUp();
		}
	}

	/// <summary>
	/// Scales btnHunter up to 1.2 over 0.2 s. The completion callback scales it back down, and
	/// onScaleDownComplete starts it again, so once started the pulse keeps repeating.
	/// </summary>
	public void startScaleUp()
	{
		Hashtable iTweenEventAttributes = new Hashtable();
		Vector3 scaleEvent = new Vector3(1.2f, 1.2f, 1f);
		iTweenEventAttributes.Add ("scale", scaleEvent);
		iTweenEventAttributes.Add ("time", 0.2f);
		iTweenEventAttributes.Add ("oncompletetarget", gameObject);
		iTweenEventAttributes.Add ("oncomplete", "onScaleUpComplete");
		iTweenEventAttributes.Add ("islocal", true);
		
		iTween.ScaleTo (btnHunter, iTweenEventAttributes);
	}	
	
	public void startScaleDown()
	{
		Hashtable iTweenEventAttributes = new Hashtable();
		Vector3 scaleEvent = new Vector3(1f, 1f, 1f);
		iTweenEventAttributes.Add ("scale", scaleEvent);
		iTweenEventAttributes.Add ("time", 0.2f);
		iTweenEventAttributes.Add ("oncompletetarget", gameObject);
		iTweenEventAttributes.Add ("oncomplete", "onScaleDownComplete");
		iTweenEventAttributes.Add ("islocal", true);
		
		iTween.ScaleTo (btnHunter, iTweenEventAttributes);
	}

	void onScaleUpComplete()
	{
		startScaleDown();
	}

	void onScaleDownComplete()
	{
		startScaleUp();
	}
}
