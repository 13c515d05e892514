/*
 * Drives the first-person player: it builds up to two guns from resources, parents them under a
 * scene container and gives each its configured properties, then binds the in-game HUD's fire,
 * reload, aim, grenade and change-weapon actions to the gun in hand. CreateWeapon must run before
 * ThrowGrenade or GetBarrelPosition, since it sets usingWeapon. Switching weapons rebinds the HUD
 * through initGunWithHUd. The AK47VIP reload event and the aim toggle share the aiming flag to
 * drive a camera zoom. Hit points live here, while armor points are read and written through
 * PlayerSave.
 */
using UnityEngine;
using System;

public class Player : MonoBehaviour
{
	int hp = 100;//max hp = 100
	[HideInInspector]
	public GrenadeThrower grenadeThrower;
	Transform weaponContainer;
	BaseGun firstWeapon;
	BaseGun secondWeapon;
	BaseGun usingWeapon;
	Transform container;

	bool aiming;
	bool isZoomedIn;

	private AlphaGlowScreenFx cameraFx;

	/// <summary>
	/// With no second weapon this returns null, and the change-weapon action keeps the gun in hand.
	/// </summary>
	BaseGun GetOtherWeapon()
	{
		if (usingWeapon == firstWeapon)
			return secondWeapon;
		if (usingWeapon == secondWeapon)
			return firstWeapon;

		return usingWeapon;
	}

	public void ThrowGrenade()
	{
		grenadeThrower.gameObject.SetActive(true);
		usingWeapon.ShowModel(false);
		IngameHUD.Ins.EnableInputRightCorner(false);
		// The completion callback undoes the three steps above. It reads usingWeapon when it runs,
		// not when the throw starts.
		grenadeThrower.Throw(() => {
			grenadeThrower.gameObject.SetActive(false);
			usingWeapon.ShowModel(true);
			IngameHUD.Ins.EnableInputRightCorner(true);
		});
	}

	public AlphaGlowScreenFx GetCameraFx()
	{
		return cameraFx;
	}

	public void CreateWeapon(Constants.ZCWeapon firstWeapon, Constants.ZCWeapon secondWeapon)
	{
		if (container == null)
		{
			InitContainer();
		}

		// Only the first weapon is bound to the HUD here. The second stays unbound until the
		// change-weapon action calls initGunWithHUd on it.
		this.firstWeapon = CreateWeapon(firstWeapon);
		initGunWithHUd(this.firstWeapon, IngameHUD.Ins);
		if (secondWeapon != Constants.ZCWeapon.None)
		{
			this.secondWeapon = CreateWeapon(secondWeapon);
		}

		this.usingWeapon = this.firstWeapon;

		this.firstWeapon.PerformShowUp();
	}

	internal float GetHPRatio()
	{
		// The int hp is divided by a float max, so the result is fractional: 45 hp gives 0.45.
		return this.GetCurHP() / this.GetMaxHP();
	}

	internal bool IsAlive()
	{
		return this.GetCurHP() > 0;
	}

	BaseGun CreateWeapon(Constants.ZCWeapon weapon)
	{
		BaseGun createdWeapon = null;
		// By default the gun has no extra rotation. The P90, P90VIP and AK47VIP branches tilt it
		// by -4.43 degrees about X.
		Vector3 localRotation = Vector3.zero;
		Vector3 localPosition = Vector3.zero;

		// For None nothing is built and null is returned.
		if (weapon != Constants.ZCWeapon.None)
		{
			if (weapon == Constants.ZCWeapon.M4A1)
			{
				createdWeapon = Instantiate((GameObject)ResourceLoader.Ins.GetMiscResource(Constants.ZCResName.M4A1_WithHand.ToString())).GetComponent<GunM4A1>();
			}
			if (weapon == Constants.ZCWeapon.M4A1VIP)
			{
				createdWeapon = Instantiate((GameObject)ResourceLoader.Ins.GetMiscResource(Constants.ZCResName.M4A1VIP_WithHand.ToString())).GetComponent<GunM4A1VIP>();
			}

			else if (weapon == Constants.ZCWeapon.Glock)
			{
				createdWeapon = Instantiate((GameObject)ResourceLoader.Ins.GetMiscResource(Constants.ZCResName.Glock_WithHand.ToString())).GetComponent<GunGlock>();
			}
			else if (weapon == Constants.ZCWeapon.KSG)
			{
				createdWeapon = Instantiate((GameObject)ResourceLoader.Ins.GetMiscResource(Constants.ZCResName.KSG_WithHand.ToString())).GetComponent<GunKSG>();
			}
			else if (weapon == Constants.ZCWeapon.P90) {
				createdWeapon = Instantiate((GameObject)ResourceLoader.Ins.GetMiscResource(Constants.ZCResName.P90_WithHand.ToString())).GetComponent<GunP90>();
				localRotation = new Vector3(-4.43f, 0, 0);
			}
			else if (weapon == Constants.ZCWeapon.P90VIP) {
				createdWeapon = Instantiate((GameObject)ResourceLoader.Ins.GetMiscResource(Constants.ZCResName.P90VIP_WithHand.ToString())).GetComponent<GunP90VIP>();
				localRotation = new Vector3(-4.43f, 0, 0);
			}
			else if (weapon == Constants.ZCWeapon.AK47){
				createdWeapon = Instantiate((GameObject)ResourceLoader.Ins.GetMiscResource(Constants.ZCResName.AK47_WithHand.ToString())).GetComponent<GunAK47>();
			}
			else if (weapon == Constants.ZCWeapon.AK47VIP){
				createdWeapon = Instantiate((GameObject)ResourceLoader.Ins.GetMiscResource(Constants.ZCResName.AK47VIP_WithHand.ToString())).GetComponent<GunAK47VIP>();
				localRotation = new Vector3(-4.43f, 0, 0);
			}
			else if (weapon == Constants.ZCWeapon.Tesla)
			{
				createdWeapon = Instantiate((GameObject)ResourceLoader.Ins.GetMiscResource(Constants.ZCResName.Tesla_WithHand.ToString())).GetComponent<GunTesla>();
			}
			else if (weapon == Constants.ZCWeapon.Katana)
			{
				// Katana is loaded by path rather than as a named misc resource. It keeps the
				// local position its prefab was instantiated with instead of a gun offset.
				Katana gun = ((GameObject)Instantiate(ResourceLoader.Ins.Load<UnityEngine.Object>("InGameWeapon/Katana", false))).GetComponent<Katana>();
				createdWeapon = gun;
				localPosition = gun.transform.localPosition;
			}

			if (createdWeapon.GetWeaponName() != Constants.ZCWeapon.Katana)
			{
				localPosition = createdWeapon.GetOffsetPosition();
			}

			createdWeapon.transform.SetParent(container);
			zeroOut(createdWeapon.transform);

			// Of what zeroOut sets, only the unit scale remains, since these two lines replace the
			// local position and rotation.
			createdWeapon.transform.localPosition = localPosition;
			createdWeapon.transform.localRotation = Quaternion.Euler(localRotation);

			// Controller turns the weapon config into player-specific technical values. These
			// reach the gun on a later frame through Invoker, so the gun has no properties yet
			// when this method returns.
			GunConfigurator gunCfg = Configurator.Ins.GetWeaponConfig(weapon);
			GunTechnicalProperties playerGunProp = Controller.Ins.CreatePlayerGunProperties(gunCfg);
	
			GunProperties gunProp = CreateGunCompPropertiesFrom(playerGunProp, gunCfg);
			Invoker.invokeLaterFrame(() => {
				createdWeapon.SetProperties(gunProp);
			});
		}

		return createdWeapon;
	}
		
	public void Recoil(float recoil)
	{
		// Kicks the weapon container up instantly (zero duration) by the recoil angle, then tweens
		// it back over the configured recoil speed.
		LeanTween.rotateAroundLocal(weaponContainer.gameObject, Vector3.right, -recoil, 0);
		LeanTween.rotateAroundLocal(weaponContainer.gameObject, Vector3.right, recoil, Configurator.Ins.GetRecoilSpeed());
	}

	private GunProperties CreateGunCompPropertiesFrom(GunTechnicalProperties playerGunProp, GunConfigurator gunCfg)
	{
		GunProperties properties = new GunProperties();

		properties.gun = gunCfg.weaponName;
		properties.accuracyPerShot = playerGunProp.acc;
		properties.canvasW = Controller.Ins.getCanvasRect().rect.width;
		properties.canvasH = Controller.Ins.getCanvasRect().rect.height;
		properties.clipSize = gunCfg.clipSize;
		properties.fireRate = playerGunProp.fRate;
		properties.fpsCamera = Camera.main;
		properties.dmg = playerGunProp.dmg;
		properties.recoil = playerGunProp.reCoil;
		properties.reloadTime = playerGunProp.reloadTime;
		// Both speeds are base-to-player ratios. A base reload time of 2 against a player reload
		// time of 1.6 gives 1.25, and the shoot speed is formed the same way from fire rates.
		properties.reloadSpeed = gunCfg.GetBaseProp().reloadTime/playerGunProp.reloadTime;
		properties.shootSpeed = gunCfg.GetBaseProp().fRate/playerGunProp.fRate;
		return properties;
	}

	internal void SetCurHP(int value)
	{
		hp = value;
	}

	public void zeroOut(Transform trans)
	{
		trans.localPosition = Vector3.zero;
		trans.localScale = Vector3.one;
		// The rotation is set in world space to match the player's, not zeroed locally.
		trans.rotation = transform.rotation;
	}

	void InitContainer()
	{
		// Both objects must exist in the scene under these exact names.
		Transform playerContainer = GameObject.Find("PlayerContainer").transform;
		container = playerContainer.transform.Find("Player").transform;
	}

	public void ZoomOut()
	{
		// The guard stops repeated calls from starting overlapping field-of-view tweens.
		if (!isZoomedIn)
		{
			return;
		}
		isZoomedIn = false;

		IngameHUD.Ins.ShowAimHUD(false);

		// Tweens the main camera's field of view from 30 back to 60 over 0.25 seconds, twice as
		// fast as ZoomIn's 60 to 30.
		LeanTween.value(gameObject, (float fFiewOfView) =>
		{
			Camera.main.fieldOfView = fFiewOfView;
		}, 30, 60, 0.25f);
	}

	void ZoomIn()
	{
		if (isZoomedIn)
		{
			return;
		}
		isZoomedIn = true;

		IngameHUD.Ins.ShowAimHUD(true);

		LeanTween.value(gameObject, (float fFiewOfView) =>
		{
			Camera.main.fieldOfView = fFiewOfView;
		}, 60, 30, 0.5f);
	}
		
	void Awake()
	{
		// Recoil rotates this deep child named Player. It is found separately from the container
		// that weapons are parented to.
		weaponContainer = Utils.FindDeepChild(this.transform, "Player");

		// The listener is registered here and removed in OnDestroy, so a destroyed player leaves
		// no listener behind.
		EventManager.registerIfNotRegister(Constants.ZCEvent.AK47VIP_Reload.ToString(), OnAK47VIPReload); 
		cameraFx = Camera.main.GetComponent<AlphaGlowScreenFx>();

	}

	void OnDestroy()
	{
		EventManager.removeListener(Constants.ZCEvent.AK47VIP_Reload.ToString(), OnAK47VIPReload); 
	}

	void OnAK47VIPReload(object data)
	{
		// An AK47VIP reload ends aiming, so the zoom and aim HUD close when that gun reloads.
		if (aiming) {
			ZoomOut ();
			aiming = false;
		}
	}
		

	void OnTouchAim()
	{
		// Each aim press flips aiming and zooms to match. Only this method and OnAK47VIPReload
		// change aiming.
		this.aiming = !this.aiming;

		if (aiming) {
			ZoomIn ();
		} else {
			ZoomOut ();
		}
			
	}

	public void initGunWithHUd(BaseGun gun, IngameHUD hud)
	{
		// Every optional HUD control is turned off and its callback cleared first, so a previous
		// gun's aim or grenade button doesn't stay active. Only an exact type match, not a
		// subclass, turns one back on.
		hud.ShowOutOfAmmo(false);
		hud.EnableGrenadeButton (false);
		hud.EnableAimButton (false);
		hud.SetActionWhenTouchAim (null);
		hud.SetActionWhenGrenadeLaunched (null);
		if (gun.GetType () == typeof(GunAK47VIP)) {
			hud.EnableAimButton (true);
			hud.SetActionWhenTouchAim (OnTouchAim);
		}
		else if (gun.GetType () == typeof(GunM4A1VIP)) {
			hud.EnableGrenadeButton (true);
			GunM4A1VIP gunM4A1VIP = gun as GunM4A1VIP;
			hud.SetActionWhenGrenadeLaunched (OnTouchGrenadeLaucher);
			// Starts the launcher cooldown display from the gun's current ability cooldown against
			// the configured full cooldown.
			hud.CountDownGrenadeLaucher (gunM4A1VIP.GetAbilityCoolDownTime(), Configurator.Ins.GetM4A1VIPLaunchCoolDownTime());
		}

		hud.setActionOnHoldDownFire (() => {
			gun.PullTrigger();
		});

		hud.setActionOnReleaseFire (() => {
			gun.ReleaseTrigger();
		});

		hud.setActionOnPressReload (() => {
			gun.OnPressReload();
		});

		hud.SetActionOnPressChangeWeapon(() => {
			// The switch happens only when there is another gun and PerformShowDown returns true
			// for the current one. GetOtherWeapon is read again before usingWeapon changes, so it
			// yields the same gun. Rebinding replaces all these HUD actions with the new gun's.
			if (GetOtherWeapon() != null && usingWeapon.PerformShowDown())
			{
				BaseGun newWeapon = GetOtherWeapon();
				newWeapon.PerformShowUp();
				usingWeapon = newWeapon;
				initGunWithHUd(usingWeapon, hud);
			}
		});
	}

	void OnTouchGrenadeLaucher()
	{
		GunM4A1VIP gun = GetUsingWeapon() as GunM4A1VIP;
		// The cooldown restarts at full length only when FireGrenade reports that a grenade was
		// fired.
		bool ok = gun.FireGrenade ();
		if (ok) {
			IngameHUD.Ins.CountDownGrenadeLaucher (Configurator.Ins.GetM4A1VIPLaunchCoolDownTime(), Configurator.Ins.GetM4A1VIPLaunchCoolDownTime());
		}
	}

	internal BaseGun GetUsingWeapon()
	{
		return this.usingWeapon;
	}

	void Update()
	{
		// The crosshair follows the current gun's precision every frame.
		if (this.usingWeapon != null)
			IngameHUD.Ins.SetCrossHairPrecision(this.usingWeapon.GetPrecisionValue());
	}

	public Vector3 GetBarrelPosition()
	{
		return this.usingWeapon.GetBarrel().position;
	}

	internal int GetCurHP()
	{
		return hp;
	}

	internal float GetMaxHP()
	{
		return 100f;
	}

	public bool IsDead()
	{
		return this.hp <= 0;
	}

	public bool TakeDamaged(int damage, out bool hitArmor)
	{
		hitArmor = false;
		// At zero hp nothing changes and the hit reports death.
		if (hp <= 0)
		{
			return true;
		}
		// Check armor
		if (PlayerSave.Ins.GetArmorHP () <= 0) {
			this.hp -= damage;

			if (this.hp < 0) {
				this.hp = 0;
			}
		} else {
			hitArmor = true;
			PlayerSave.Ins.SetArmorHP (PlayerSave.Ins.GetArmorHP () - damage);

			if (PlayerSave.Ins.GetArmorHP () < 0) {
				PlayerSave.Ins.SetArmorHP (0);
			}
		}

		// An armor hit returns false, since hp was above zero and was left as is.
		return this.hp <= 0;
	}

	internal int GetCurArmor()
	{
		return PlayerSave.Ins.GetArmorHP ();
	}

	internal int GetMaxArmor()
	{
		// Armor levels are 1-based: level 1 reads the first armor config entry.
		return Configurator.Ins.GetListArmorCfg () [PlayerSave.Ins.GetArmorLevelNum() - 1].hp;
	}
}
